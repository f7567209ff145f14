/*
 * Holds the interop service settings edited on the preferences screen as change-notifying
 * properties. Every setter ignores an unchanged value and raises PropertyChanged under its own
 * name. ServiceName, HTTPPort and UseHTTPS also rebuild the derived HTTPAddress, and ServiceName
 * rebuilds NamedPipeAddress too. LoadSettings fills the properties from the application settings
 * and SaveChanges writes them back, with the key stored encrypted and read back decrypted.
 */
using VelleNix.Mvvm;
using System;

namespace LORRIRIA.PreferenceUI
{
    public class InteropVM : PrefsVM
    {

        #region Fields

        #region _fields

        private String _ServiceName;
        private String _UserName;

        private int _HTTPPort;
        private Boolean _UseHTTPS;

        private Boolean _EnableHTTP;
        private Boolean _EnableNamedPipes;
        private Boolean _EnableMaster;

        /// <summary>
        /// Held in plain text while editing; SaveChanges encrypts it and LoadSettings decrypts it.
        /// </summary>
        private String _Key;

        /// <summary>
        /// Both address fields are derived from ServiceName, HTTPPort and UseHTTPS by the update
        /// methods, and SaveChanges does not store them.
        /// </summary>
        private String _HTTPAddress;
        private String _NamedPipeAddress;

        #endregion _fields

        #endregion Fields

        #region Properties

        #region Public Properties

        #region ServiceName

        public String ServiceName
        {
            get { return _ServiceName; }
            set
            {

                // Skip invalid changes.
                if (value == _ServiceName) { return; }

                _ServiceName = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("ServiceName");

                // Both addresses contain the service name, so both are rebuilt here; port and
                // scheme changes touch only the HTTP address.
                UpdateNamedPipeAddress();
                UpdateHTTPAddress();
            }
        }

        #endregion ServiceName

        #region UserName

        public String UserName
        {
            get { return _UserName; }
            set
            {

                // Skip invalid changes.
                if (value == _UserName) { return; }

                _UserName = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("UserName");

            }
        }

        #endregion UserName

        #region HTTPPort

        public int HTTPPort
        {
            get { return _HTTPPort; }
            set
            {

                // Skip invalid changes.
                if (value == _HTTPPort) { return; }

                _HTTPPort = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("HTTPPort");

                UpdateHTTPAddress();

            }
        }

        #endregion HTTPPort

        #region UseHTTPS

        public Boolean UseHTTPS
        {
            get { return _UseHTTPS; }
            set
            {

                // Skip invalid changes.
                if (value == _UseHTTPS) { return; }

                _UseHTTPS = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("UseHTTPS");

                UpdateHTTPAddress();

            }
        }

        #endregion UseHTTPS

        #region EnableHTTP

        public Boolean EnableHTTP
        {
            get { return _EnableHTTP; }
            set
            {

                // Skip invalid changes.
                if (value == _EnableHTTP) { return; }

                _EnableHTTP = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("EnableHTTP");
            }
        }

        #endregion EnableHTTP

        #region EnableNamedPipes

        public Boolean EnableNamedPipes
        {
            get { return _EnableNamedPipes; }
            set
            {

                // Skip invalid changes.
                if (value == _EnableNamedPipes) { return; }

                _EnableNamedPipes = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("EnableNamedPipes");

            }
        }

        #endregion EnableNamedPipes

        #region EnableMaster

        public Boolean EnableMaster
        {
            get { return _EnableMaster; }
            set
            {

                // Skip invalid changes.
                if (value == _EnableMaster) { return; }

                _EnableMaster = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("EnableMaster");
            }
        }

        #endregion EnableMaster

        #region Key

        public String Key
        {
            get { return _Key; }
            set
            {

                // Skip invalid changes.
                if (value == _Key) { return; }

                _Key = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("Key");

            }
        }

        #endregion Key

        #endregion Public Properties

        #region Address Properties

        #region HTTPAddress

        private void UpdateHTTPAddress()
        {
            string format = "{0}://localhost:{1}/{2}";
            string protocol = (UseHTTPS) ? "https" : "http";
            HTTPAddress = string.Format(format, protocol, HTTPPort, ServiceName);
        }

        private void UpdateNamedPipeAddress()
        {
            string format = "net.pipe://localhost/{0}";
            NamedPipeAddress = string.Format(format, ServiceName);
        }


        /// <summary>
        /// Setting this directly is allowed, but any later change to ServiceName, HTTPPort or
        /// UseHTTPS overwrites it.
        /// </summary>
        public String HTTPAddress
        {
            get { return _HTTPAddress; }
            set
            {

                // Skip invalid changes.
                if (value == _HTTPAddress) { return; }

                _HTTPAddress = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("HTTPAddress");

            }
        }

        #endregion HTTPAddress

        #region NamedPipeAddress

        public String NamedPipeAddress
        {
            get { return _NamedPipeAddress; }
            set
            {

                // Skip invalid changes.
                if (value == _NamedPipeAddress) { return; }

                _NamedPipeAddress = value;

                // Raise PropertyChanged event.
                OnPropertyChanged("NamedPipeAddress");

            }
        }

        #endregion NamedPipeAddress

        #endregion Address Properties

        #endregion Properties

        #region Methods

        #region SaveChanges()

        public override void SaveChanges()
        {
            // Assigns to the settings object only; no Save call is made on it here.
            LORRIRIA.Properties.Settings prefs = Properties.Settings.Default;
            prefs.InteropServiceName = ServiceName;
            prefs.InteropUserName = UserName;
            prefs.InteropHTTPPort = HTTPPort;
            prefs.InteropUseHTTPS = UseHTTPS;
            prefs.InteropEnableHTTP = EnableHTTP;
            prefs.InteropEnableNamedPipes = EnableNamedPipes;
            prefs.InteropEnableMaster = EnableMaster;
            // The key is stored only in the form returned by the Encrypt extension.
            prefs.InteropPassword = this.Key.Encrypt();
        }

        #endregion SaveChanges()

        #region LoadSettings()

        public override void LoadSettings()
        {
            LORRIRIA.Properties.Settings prefs = Properties.Settings.Default;
            // ServiceName is assigned first, so the addresses are first built with whatever port
            // and scheme were current. The HTTPPort and UseHTTPS assignments that follow rebuild
            // HTTPAddress if they change those values, which leaves it consistent with the loaded
            // settings.
            ServiceName = prefs.InteropServiceName;
            UserName = prefs.InteropUserName;
            HTTPPort = prefs.InteropHTTPPort;
            UseHTTPS = prefs.InteropUseHTTPS;
            EnableHTTP = prefs.InteropEnableHTTP;
            EnableNamedPipes = prefs.InteropEnableNamedPipes;
            EnableMaster = prefs.InteropEnableMaster;
            // A failure while decrypting is caught here, so loading still completes and the
            // properties assigned above stay set.
            try
            {
                Key = prefs.InteropPassword.Decrypt();
            }
            catch (Exception e)
            {
                // Exceptions that the VelleNix helper classes as critical are rethrown unchanged;
                // any other exception sets Key to an empty string.
                if (VelleNix.Utils.IsCriticalException(e))
                    throw;

                Key = String.Empty;
            }
        }

        #endregion LoadSettings()

        #endregion Methods
    }
}
