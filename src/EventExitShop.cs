using UnityEngine.Events;

// Scene event raised when the player comes back in through the shop door.
[System.Serializable]
public class EventExitShop : UnityEvent
{
}
