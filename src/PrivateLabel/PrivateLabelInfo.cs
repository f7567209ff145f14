using static VelleNix.Device;
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Holds private label information for a given host application
    /// </summary>
    public abstract class PrivateLabelInfo
    {
        //Hold the default Assembly name that will show up on each users computer
        //ie this assembly's name
        private string assemblyName = string.Empty;
        //Holds the default properties for private labeling

        #region Base\Default properties values

        private string legalNotice = string.Empty;
        private string logoPath = "Image/MTL_Logo.png";

        // If there is an SVG, it should reuse old filename, but with a different extension
        private string iconPath = "Image/MTLf_Logo_Small.png";

        private string splashResourcePath = "SplashScreenImage.png";
        private string helpFilePath = "Image/MTLHelp.chm";

        /// <summary>
        /// These defaults apply unless a subclass assigns VID or PID.
        /// </summary>
        private string _vid = "0332";
        private string _pid = "007C";

        private bool _hasCloudService;
        private string _cloudServiceUri = string.Empty;
        private string _cloudWebUrl = string.Empty;
        private string _cloudSignupUrl = string.Empty;
        private string _cloudForgotPasswordUrl = string.Empty;
        private string _cloudSummaryUrl = string.Empty;
        #endregion

        /// <summary>
        /// Obtains a list of devices that are supported in the specific configuration
        /// </summary>
        private ReadOnlyCollection<DeviceModel> supportedDevices;
        /// <summary>
        /// Lookup table for DeviceModel to DeviceLabelingInfo
        /// </summary>
        private Dictionary<DeviceModel, DeviceLabelingInfo> deviceLabels;
        /// <summary>
        /// Lookup table of DeviceModel and default text string
        /// </summary>
        private Dictionary<DeviceModel, string> deviceDefaultLabels;
        /// <summary>
        /// Stores list of the interfaces labels
        /// </summary>
        private Dictionary<string, string> interfaceLabels;
        /// <summary>
        /// Cached copy of logo source generated from LogoSourcePath
        /// </summary>
        private ImageSource logoSource;
        /// <summary>
        /// Cached copy of icon source generated from IconSourcePath
        /// </summary>
        private ImageSource iconSource;

        /// <summary>
        /// These virtual calls run before the derived constructor body. Overrides must not read
        /// fields or properties that the derived constructor sets, such as SupportUnlabeledDevices.
        /// That is why the supported device list is built lazily rather than here.
        /// </summary>
        protected PrivateLabelInfo()
        {
            CloudInfo = GetCloudSettings();
            InitializeDeviceLabeling();
            InitializeInterfaceLabels();
        }

        #region Contact Info
        //~ There are senarios where the private label does not have value. Null/Empty checks are implemented in HasX properties.

        public string CompanyName { get; protected set; }

        public Address CompanyAddress { get; protected set; }

        public string Phone { get; protected set; }

        public string TollFreePhone { get; protected set; }

        public string Fax { get; protected set; }

        public string Email { get; protected set; }

        public string WebsiteURL { get; protected set; }

        /// <summary>
        /// A value that is null, empty or only whitespace counts as absent; the same applies to the
        /// other Has properties below.
        /// </summary>
        public bool HasPhone { get { return !String.IsNullOrWhiteSpace(Phone); } }

        public bool HasTollFreePhone { get { return !String.IsNullOrWhiteSpace(TollFreePhone); } }

        public bool HasFax { get { return !String.IsNullOrWhiteSpace(Fax); } }

        public bool HasEmail { get { return !String.IsNullOrWhiteSpace(this.Email); } }

        public bool HasWebsiteURL { get { return !String.IsNullOrWhiteSpace(WebsiteURL); } }
        #endregion

        /// <summary>
        /// Gets the VID this private label should be associated with
        /// </summary>
        public string VID
        {
            get { return _vid; }
            protected set { _vid = value; }
        }

        /// <summary>
        /// Gets the PID this private label should be associated with
        /// </summary>
        public string PID
        {
            get { return _pid; }
            protected set { _pid = value; }
        }

        /// <summary>
        /// Gets the CloudPrivateLabelInfo instance to allow for easy filling of private label parameters
        /// </summary>
        public CloudPrivateLabelInfo CloudInfo { get; private set; }

        /// <summary>
        /// Returns the name of the executable file EX: ConditionMonitoring.exe
        /// </summary>
        public abstract string ExeName { get; }

        /// <summary>
        /// Obtains the Name of the software EX: Condition Monitoring
        /// </summary>
        public string SoftwareTitle { get; protected set; }

        /// <summary>
        /// Obtains the Company code used in folder structure EX: Company\CM
        /// </summary>
        public abstract string CompanyCode { get; }

        /// <summary>
        /// Returns the default directory of the software EX: Company\CM
        /// </summary>
        public string DirectoryRelativePath { get; protected set; }

        /// <summary>
        /// Obtains the Name of the software help file EX: Image\CMHelp.chm
        /// </summary>
        public string HelpFileName
        {
            get { return helpFilePath; }
            protected set { helpFilePath = value; }
        }

        /// <summary>
        /// Obtains the resource string for the Splash Screen image resource EX: SplashIcon.png
        /// </summary>
        public string SplashScreenResourcePath
        {
            get { return splashResourcePath; }
            protected set { splashResourcePath = value; }
        }
        
        /// <summary>
        /// Obtains the file path of the source image for the software logo
        /// </summary>
        public string LogoSourcePath
        {
            get { return logoPath; }
            protected set { logoPath = value; }
        }

        /// <summary>
        /// Obtains the file path of the source image for the software icon
        /// </summary>
        public string IconSourcePath
        {
            get { return iconPath; }
            protected set { iconPath = value; }
        }

        /// <summary>
        /// Obtains the private label version of the legal notice stored as a string to display the software EULA
        /// </summary>
        public string LegalNotice
        {
            get
            {
                // Only a non-empty notice is cached; an empty result is fetched again on every
                // read.
                if (String.IsNullOrEmpty(legalNotice))
                    legalNotice = GetLegalNotice();
                return legalNotice;
            }
        }

        /// <summary>
        /// Obtains the private label version of the software default assembly name EX: ConditionMonitoring
        /// </summary>
        public string DefaultAssembly
        {
            get
            {
                // This resolves to the assembly that defines PrivateLabelInfo, whichever subclass
                // is in use.
                if (String.IsNullOrWhiteSpace(assemblyName))
                    assemblyName = typeof(PrivateLabelInfo).Assembly.GetName().Name;

                return assemblyName;
            }
        }

        /// <summary>
        /// Obtains whether .mtb files are allowed to be imported
        /// </summary>
        public bool CanImportMtb { get; protected set; }

        /// <summary>
        /// Obtains a list of devices that are supported in the specific configuration
        /// </summary>
        internal ReadOnlyCollection<DeviceModel> SupportedDevices
        {
            get
            {
                // The list is built on first read and never rebuilt. SupportUnlabeledDevices must
                // therefore be set before anything reads SupportedDevices, GetDefaultDeviceName or
                // GetSupportedDevicesList.
                if (this.supportedDevices == null)
                    InitializeSupportedDevices();
                return this.supportedDevices;
            }
        }
        
        /// <summary>
        /// Obtains whether the software should allow generic devices to be used
        /// If true, SupportedDevices list will contain all device models, not only the private labeled ones
        /// </summary>
        public bool SupportUnlabeledDevices { get; protected set; }

        /// <summary>
        /// Obtains the logo image source for the WPF Interface
        /// </summary>
        public ImageSource LogoSource
        {
            get
            {
                // The image is cached on first read, so setting LogoSourcePath afterwards has no
                // effect.
                if (logoSource == null)
                    logoSource = GetLogoSource();
                return logoSource;
            }
        }

        /// <summary>
        /// Obtains the icon image source for the WPF Interface
        /// </summary>
        public ImageSource IconSource
        {
            get
            {
                // The image is cached on first read, so setting IconSourcePath afterwards has no
                // effect.
                if (iconSource == null)
                    iconSource = GetIconSource();
                return iconSource;
            }
        }

        /// <summary>
        /// Gets the cloud information
        /// </summary>
        /// <returns></returns>
        protected virtual CloudPrivateLabelInfo GetCloudSettings()
        {
            // This runs from the base constructor, so an override sees the derived object before
            // its constructor body has run.
            return new CloudPrivateLabelInfo();
        }

        /// <summary>
        /// Converts the string path into a Image object
        /// </summary>
        /// <param name="path">The source path of the image EX: Image/myImage.png</param>
        /// <returns>ImageSource for the specified resource</returns>
        protected ImageSource GetImageSource(string path)
        {
            System.Windows.Media.ImageSourceConverter converter = new System.Windows.Media.ImageSourceConverter();
            return converter.ConvertFromString(string.Format("pack://application:,,,/{0}", path)) as ImageSource;
        }

        /// <summary>
        /// Converts the string path obtained from LogoSourcePath property into a Image object
        /// </summary>
        /// <returns>ImageSource for the resource specified in the LogoSourcePath property</returns>
        protected ImageSource GetLogoSource()
        {
            return GetImageSource(logoPath);
        }

        /// <summary>
        /// Converts the string path obtained from IconSourcePath property into a Image object
        /// </summary>
        /// <returns>ImageSource for the resource specified in the IconSourcePath property</returns>
        protected ImageSource GetIconSource()
        {
            return GetImageSource(iconPath);
        }

        /// <summary>
        /// Gets the displayable name of an interface hardware name from the desired device
        /// </summary>
        /// <param name="interfaceHardwareName">The name of the interface port as returned by DownloadPlan, "USB", "COM", ect.</param>
        /// <returns>The private-label-specific static string to represent this interface type or the same value passed in if there is no mapping</returns>
        public string GetInterfaceLabel(string interfaceHardwareName)
        {
            string result;
            // Lookup uses the default case-sensitive comparer, so "usb" does not match "USB". A
            // null name throws. A mapping to an empty string falls back to the raw name.
            if (interfaceLabels.TryGetValue(interfaceHardwareName, out result) && !String.IsNullOrEmpty(result))
                return result;
            return interfaceHardwareName;
        }

        /// <summary>
        /// Initializes the display labels that interface names are mapped to
        /// </summary>
        private void InitializeInterfaceLabels()
        {
            interfaceLabels = new Dictionary<string, string>();
            // The map is a generic dictionary passed as IDictionary. Overrides must add string
            // keys and values; a wrong type or a repeated key makes Add throw.
            PopulateInterfaceLabels(interfaceLabels);
        }

        /// <summary>
        /// Initializes mappings of interface names to display labels, and registers them all
        /// </summary>
        protected virtual void PopulateInterfaceLabels(IDictionary labels)
        {
        }

        /// <summary>
        /// Applies special device labeling transforms for a device
        /// </summary>
        /// <param name="device">The device to check</param>
        /// <returns>Whether the device is supported by this private label</returns>
        public bool ApplyDeviceLabeling(Device device)
        {
            DeviceLabelingInfo labeling;
            // For a labeled model, the delegate decides support and may rename the device. Any
            // other model is supported only when SupportUnlabeledDevices is true. A null device
            // throws.
            if (deviceLabels.TryGetValue(device.ModelInformation.Model, out labeling))
                return labeling.Label(device);
            else
                return SupportUnlabeledDevices;
        }

        /// <summary>
        /// Gets a list of all supported devices of the current software package as a dictionary of device names
        /// Private labeled devices use their labeled default names, devices without a name are left out
        /// </summary>
        /// <returns>A Dictionary of devices, names dictionary, ordered by name</returns>
        public Dictionary<DeviceModel, string> GetSupportedDevicesList()
        {
            // The list is computed once. Later changes to labeling or SupportUnlabeledDevices are
            // not reflected.
            if (this.deviceDefaultLabels == null)
            {
                Dictionary<DeviceModel, string> supportedDevicesDictionary = new Dictionary<DeviceModel, string>();
                string deviceName = string.Empty;

                foreach (DeviceModel deviceType in SupportedDevices)
                {
                    switch (deviceType)
                    {
                        // These two models are always left out of the list, even when supported or
                        // labeled.
                        case DeviceModel.EL_USB_1_PRO_RTD_CG:
                        case DeviceModel.EL_USB_2_REMOTE_RTD_PRO_CG:
                            continue;
                        default:
                            deviceName = GetDefaultDeviceName(deviceType);
                            // Models with no name are dropped. Enum.GetValues yields an aliased
                            // value once per member name, so the same model can appear twice, and
                            // the ContainsKey guard keeps Add from throwing.
                            if (!String.IsNullOrEmpty(deviceName) &&
                                !supportedDevicesDictionary.ContainsKey(deviceType))
                            {
                                supportedDevicesDictionary.Add(deviceType, deviceName);
                            }
                            break;
                    }
                }
                // The result is sorted by display name before caching. Two models with the same
                // name both stay, because keys are models.
                this.deviceDefaultLabels = supportedDevicesDictionary.OrderBy(pair => pair.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            // Callers get a copy, so changing the returned dictionary never alters the cache.
            return new Dictionary<DeviceModel, string>(this.deviceDefaultLabels);
        }

        /// <summary>
        /// Initializes supported device lists, from what is supported from this private labeling implementation
        /// </summary>
        private void InitializeSupportedDevices()
        {
            List<DeviceModel> availableDevices = new List<DeviceModel>();
            PopulateSupportedDevices(availableDevices);
            this.supportedDevices = new ReadOnlyCollection<DeviceModel>(availableDevices);
        }
        /// <summary>
        /// Populates a list of valid, supported Device models based on the private labeling implementation being used
        /// </summary>
        /// <param name="devices">A list of device models to populate.</param>
        private void PopulateSupportedDevices(IList devices)
        {
            // With unlabeled support, every enum value is listed. Otherwise only the models
            // registered in PopulateDeviceLabeling are listed, so a label without a delegate entry
            // makes a model unsupported.
            if (SupportUnlabeledDevices)
            {
                // Allow all defined device models as unlabeled device models
                foreach (DeviceModel model in Enum.GetValues(typeof(DeviceModel)))
                {
                    devices.Add(model);
                }
            }
            else
            {
                // Filter devices to only return device models with private labeling setups
                foreach (DeviceModel model in deviceLabels.Keys)
                {
                    devices.Add(model);
                }
            }
        }



        /// <summary>
        /// Initializes special device labeling
        /// </summary>
        private void InitializeDeviceLabeling()
        {
            deviceLabels = new Dictionary<DeviceModel, DeviceLabelingInfo>();
            // Overrides must add DeviceModel keys with DeviceLabelingInfo values. A repeated model
            // throws from Add, which aborts construction of the label.
            PopulateDeviceLabeling(deviceLabels);
        }
        /// <summary>
        /// Populates the mapping of device models to function delegates to perform custom labeling of those device models
        /// </summary>
        /// <param name="labels">The lookup table to insert labelings into</param>
        protected virtual void PopulateDeviceLabeling(IDictionary labels)
        {
        }

        internal string GetDefaultDeviceName(DeviceModel model)
        {
            // An unsupported model gets an empty name, and GetSupportedDevicesList then leaves it
            // out.
            if (!SupportedDevices.Contains(model))
                return string.Empty;

            DeviceLabelingInfo labeling;
            // On a miss, labeling is left null and the model's own description is used.
            deviceLabels.TryGetValue(model, out labeling);
            if (labeling != null)
                return labeling.DefaultName;

            return model.GetDescription();
        }

        #region Default message methods
        /// <summary>
        /// Gets the legal notice(EULA) text users must accept to use the software
        /// </summary>
        /// <returns>Text as string</returns>
        protected virtual string GetLegalNotice()
        {
            return Properties.Resources.LegalNoticeGeneric;
        }
        #endregion

        /// <summary>
        /// Combines the base url with the relative path
        /// Fixes issue if \ vs / is used, and / begining
        ///   Main issue case was if relative path was /Account/myPage INSTEAD of Account/myPage, the path would bypass the \VXA-Device portion
        /// </summary>
        /// <param name="baseUrl">The absolute path to utilize there relative paths on</param>
        /// <param name="relativePath">The relative path to append EX: 'account/signup'</param>
        /// <returns></returns>
        protected string Combine(string baseUrl, string relativePath)
        {
            // All leading and trailing slashes of either kind are stripped before joining with one
            // '/'. For example, Combine("a/b/", "/c/d/") gives "a/b/c/d". Separators inside either
            // part are kept as given, and a null argument throws.
            var trimmedBase = baseUrl.Trim(new char[] { '/', '\\' });
            var trimmedRelative = relativePath.Trim(new char[] { '/', '\\' });
            return string.Format("{0}/{1}", trimmedBase, trimmedRelative);
        }
    }
}
