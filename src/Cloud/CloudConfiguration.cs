/*
 * Holds the settings a local install uses to send data to a server: an account name, a key, an
 * optional custom server address and an upload retry switch. The class is marked serializable, and
 * the enabled state is derived from the key rather than stored.
 */
using System;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Configuration items for the local software to properly send data to the server
    /// </summary>
    [Serializable]
    public sealed class CloudConfiguration
    {
        #region Fields
        private bool _useCustomServer;
        private string _username = String.Empty, _key = String.Empty;
        private string _customServerAndPort = String.Empty;
        private bool _unlimitedUploadRetries = true;
        #endregion //Fields

        /// <summary>
        /// Returns true only when the key has a non-whitespace character, so a null, empty or blank
        /// key all count as disabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return !String.IsNullOrWhiteSpace(Key);
            }
        }
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        public bool UseCustomServer
        {
            get { return _useCustomServer; }
            set { _useCustomServer = value; }
        }
        public string CustomServerAndPort
        {
            get { return _customServerAndPort; }
            set { _customServerAndPort = value; }
        }
        public bool UnlimitedUploadRetries
        {
            get { return _unlimitedUploadRetries; }
            set { _unlimitedUploadRetries = value; }
        }
    }
}
