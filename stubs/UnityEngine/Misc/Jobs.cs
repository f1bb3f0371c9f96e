// Stand-in for UnityEngine.Jobs: src only imports the namespace; TransformAccess holds a transform's values for a job.
namespace UnityEngine.Jobs
{
    public struct TransformAccess
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }
    }
}
