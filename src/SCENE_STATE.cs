/// <summary>
/// Shutdown steps of the ad sample scene: MAIN runs normally, QUIT_WAIT and QUIT count down to END.
/// </summary>
public enum SCENE_STATE
{
    MAIN = 0,
    QUIT_WAIT,
    QUIT,
    END
}
