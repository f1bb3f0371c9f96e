// Stand-in for UnityEngine.EventSystems' event data (AbstractEventData, BaseEventData, PointerEventData).
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
    }

    /// <summary>
    /// Unlike Unity's, this needs no EventSystem to construct.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public InputButton button { get; set; }
    }
}
