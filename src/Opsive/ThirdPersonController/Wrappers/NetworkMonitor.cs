namespace Opsive.ThirdPersonController.Wrappers
{
    using UnityEngine;
    using UnityEngine.Networking;

    /// <summary>
    /// Overrides UNet serialization only to pass through to the base class.
    /// </summary>
    public class NetworkMonitor : Opsive.ThirdPersonController.NetworkMonitor
    {
        /// <summary>
		/// Network version information.
		/// </summary>
		private void UNetVersion() 
        {

        }

        /// <summary>
        /// Writes network data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="forceAll">Should all of the data be written?</param>
        /// <returns>True if data was written.</returns>
        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            // Any extra fields written here must be read in the same order in OnDeserialize.
            var dataWritten = base.OnSerialize(writer, forceAll);

            // Returns the base result so UNet still knows whether anything changed.
            return dataWritten;
        }

        /// <summary>
        /// Reads network data.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="initialState">Is this the initial state?</param>
        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            // Reads exactly what the base wrote, keeping the stream in step with OnSerialize.
            base.OnDeserialize(reader, initialState);
        }
    }
}
