// Stand-in for UnityEngine.Jobs: src only imports the namespace, which TransformAccess keeps in being.
namespace UnityEngine.Jobs
{
    public struct TransformAccess
    {
    }
}
