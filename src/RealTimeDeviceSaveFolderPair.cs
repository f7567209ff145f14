/*
 * Keeps a device and a folder path together, both fixed at construction and exposed only through
 * read-only properties.
 */
using VelleNix;

namespace LORRIRIA
{
    public class RealTimeDeviceSaveFolderPair
    {
        private readonly Device device;
        private readonly string saveFolder;

        /// <summary>
        /// Neither argument is checked, so either property may return null.
        /// </summary>
        public RealTimeDeviceSaveFolderPair(Device device, string folder)
        {
            this.device = device;
            this.saveFolder = folder;
        }

        public Device Device
        {
            get { return this.device; }
        }

        public string SaveFolder
        {
            get { return this.saveFolder; }
        }
    }
}
