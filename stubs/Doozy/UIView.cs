// Stand-in for Doozy UI's Doozy.Engine.UI namespace (asset not available here): the game only imports it, no view is used.
using UnityEngine;

namespace Doozy.Engine.UI
{
    public class UIView : MonoBehaviour
    {
    }
}
