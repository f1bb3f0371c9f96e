// Stand-in for the Opsive Third Person Controller kit's other abilities, which the game uses only as components (enabled, IsActive, indicator, start/stop).
namespace Opsive.ThirdPersonController.Abilities
{
    public class Generic : Ability { }
    public class Hang : Ability { }
    public class HeightChange : Ability { }
    public class Jump : Ability { }
    public class LedgeStrafe : Ability { }
    public class MoveObject : Ability { }
    public class PickupItem : Ability { }
    public class Push : Ability { }
    public class QuickMovement : Ability { }
    public class RestrictRotation : Ability { }
    public class Ride : Ability { }
    public class Roll : Ability { }
    public class ShortClimb : Ability { }
    public class SpeedChange : Ability { }
    public class Vault : Ability { }
}
