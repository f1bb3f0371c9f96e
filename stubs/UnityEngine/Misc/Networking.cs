// Stand-in for UnityEngine.Networking's legacy UNet: NetworkBehaviour and the NetworkWriter/NetworkReader types of its signatures.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        // This base has no synchronised variables: it writes nothing and says so.
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }
}
