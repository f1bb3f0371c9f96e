// Stand-in for UnityEngine.Jobs: src only imports the namespace; TransformAccess holds a transform's values for a job.
namespace UnityEngine.Jobs
{
    public struct TransformAccess
    {
    }
}
