// Stand-in for the Databox asset's namespace (asset not available here): the game only imports it, no database is used.
using UnityEngine;

namespace Databox
{
    public class DataboxObject : ScriptableObject
    {
    }
}
