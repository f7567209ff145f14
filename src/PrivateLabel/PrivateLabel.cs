using static VelleNix.Device;
using MTCommon;
using PsychroLib;
using System.Dynamic;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Static class for accessing of current private label options
    /// </summary>
    public static class PrivateLabel
    {
        private static PrivateLabelInfo info;

        static PrivateLabel()
        {
            // The brand in use is fixed here, and every caller of LabelingInformation gets this
            // one shared instance for the life of the process.
            info = VelnovikPrivateLabelInfo.Instance;
        }

        /// <summary>
        /// Gets an instance of PrivateLabelInfo holding private label information
        /// </summary>
        public static PrivateLabelInfo LabelingInformation
        {
            get { return info; }
        }
    }
}
