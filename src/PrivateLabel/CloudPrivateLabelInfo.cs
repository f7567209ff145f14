/*
 * Describes a label's cloud service: whether it exists, whether data download is allowed, its web
 * addresses, its icon paths and the control types shown for logged-in and logged-out states. Every
 * value is set once through the constructor and exposed read-only. The parameterless constructor
 * leaves everything false or null. The details controls are not stored but built anew from their
 * types on each property read.
 */
using System;
using System.Windows.Controls;

namespace LORRIRIA.PrivateLabel
{
    public sealed class CloudPrivateLabelInfo
    {
        /// <summary>
        /// When false, CanDownloadData also reports false whatever _canDownloadData holds.
        /// </summary>
        private bool _hasCloudService;
        private bool _canDownloadData;
        private string _baseUrl;
        private string _signupUrl;
        private string _forgotPasswordUrl;
        private string _summaryUrl;
        private string _learnMoreUrl;
        private string _accountUrl;

        private string _addDeviceIconPathLarge;
        private string _addDeviceIconPathSmall;
        private string _removeDeviceIconPathLarge;
        private string _removeDeviceIconPathSmall;
        private string _viewCloudIconPathLarge;
        private string _viewCloudIconPathSmall;
        private string _cloudDownloadIconPathLarge;
        private string _cloudDownloadIconPathSmall;
        private string _cloudDisabledIconPath;
        private string _cloudEnabledIconPath;
        private string _cloudHeaderLogoPath;

        /// <summary>
        /// Types rather than instances, so each read of the matching property makes a new control.
        /// </summary>
        private Type _loggedOutDetailsControlType;
        private Type _loggedInDetailsControlType;

        /// <summary>
        /// A label without a cloud service.
        /// </summary>
        public CloudPrivateLabelInfo()
        {
        }

        /// <summary>
        /// The logged-in control type comes before the logged-out one here, the reverse of the
        /// field order; cloudDownloadPathLarge and cloudDownloadPathSmall feed the
        /// CloudDownloadIcon fields.
        /// </summary>
        public CloudPrivateLabelInfo(bool hasService, bool canDownloadData, string url, string signupUrl, string forgotPasswordUrl, string summaryUrl, string learnMoreUrl, string accountUrl,
            string addDeviceIconPathLarge, string addDeviceIconPathSmall, string removeDeviceIconPathLarge, string removeDeviceIconPathSmall, string viewCloudIconPathLarge,
            string viewCloudIconPathSmall, string cloudDownloadPathLarge, string cloudDownloadPathSmall, string cloudDisabledIconPath, string cloudEnabledIconPath, string cloudHeaderLogoPath,
            Type loggedInDetailsControlType, Type loggedOutDetailsControlType)
        {
            _hasCloudService = hasService;
            _canDownloadData = canDownloadData;
            _baseUrl = url;
            _signupUrl = signupUrl;
            _forgotPasswordUrl = forgotPasswordUrl;
            _summaryUrl = summaryUrl;
            _learnMoreUrl = learnMoreUrl;
            _accountUrl = accountUrl;

            _addDeviceIconPathLarge = addDeviceIconPathLarge;
            _addDeviceIconPathSmall = addDeviceIconPathSmall;
            _removeDeviceIconPathLarge = removeDeviceIconPathLarge;
            _removeDeviceIconPathSmall = removeDeviceIconPathSmall;
            _viewCloudIconPathLarge = viewCloudIconPathLarge;
            _viewCloudIconPathSmall = viewCloudIconPathSmall;
            _cloudDownloadIconPathLarge = cloudDownloadPathLarge;
            _cloudDownloadIconPathSmall = cloudDownloadPathSmall;
            _cloudDisabledIconPath = cloudDisabledIconPath;
            _cloudEnabledIconPath = cloudEnabledIconPath;
            _cloudHeaderLogoPath = cloudHeaderLogoPath;

            _loggedInDetailsControlType = loggedInDetailsControlType;
            _loggedOutDetailsControlType = loggedOutDetailsControlType;
        }

        /// <summary>
        /// False for labels built with the parameterless constructor.
        /// </summary>
        public bool HasCloudService
        {
            get { return _hasCloudService; }
        }

        public bool CanDownloadData
        {
            // Download counts only when a service exists: hasService false with canDownloadData
            // true reads as false.
            get { return _hasCloudService && _canDownloadData; }
        }

        public string BaseUrl
        {
            get { return _baseUrl; }
        }

        public string SignupUrl
        {
            get { return _signupUrl; }
        }

        public string ForgotPasswordUrl
        {
            get { return _forgotPasswordUrl; }
        }

        public string SummaryUrl
        {
            get { return _summaryUrl; }
        }

        public string LearnMoreUrl
        {
            get { return _learnMoreUrl; }
        }

        public string AccountUrl
        {
            get { return _accountUrl; }
        }

        /// <summary>
        /// Icon paths come in large and small pairs and are returned as given, with no check that
        /// the files exist.
        /// </summary>
        public string AddDeviceIconPathLarge
        {
            get { return _addDeviceIconPathLarge; }
        }
        public string AddDeviceIconPathSmall
        {
            get { return _addDeviceIconPathSmall; }
        }

        public string RemoveDeviceIconPathLarge
        {
            get { return _removeDeviceIconPathLarge; }
        }
        public string RemoveDeviceIconPathSmall
        {
            get { return _removeDeviceIconPathSmall; }
        }

        public string ViewCloudIconPathLarge
        {
            get { return _viewCloudIconPathLarge; }
        }
        public string ViewCloudIconPathSmall
        {
            get { return _viewCloudIconPathSmall; }
        }

        public string CloudDownloadIconPathLarge
        {
            get { return _cloudDownloadIconPathLarge; }
        }
        public string CloudDownloadIconPathSmall
        {
            get { return _cloudDownloadIconPathSmall; }
        }

        /// <summary>
        /// Single paths rather than pairs for the enabled and disabled cloud states and the header
        /// logo.
        /// </summary>
        public string CloudDisabledIconPath
        {
            get { return _cloudDisabledIconPath; }
        }
        public string CloudEnabledIconPath
        {
            get { return _cloudEnabledIconPath; }
        }

        public string CloudHeaderLogoPath
        {
            get { return _cloudHeaderLogoPath; }
        }

        /// <summary>
        /// Creates a new instance on every get through Activator.CreateInstance, so the type needs
        /// a public parameterless constructor and must derive from UserControl or the cast throws;
        /// callers that need the same control again should keep the result rather than read the
        /// property twice.
        /// </summary>
        public UserControl LoggedOutDetailsControl
        {
            get { return _loggedOutDetailsControlType == null ? null : (UserControl)Activator.CreateInstance(_loggedOutDetailsControlType); }
        }

        public UserControl LoggedInDetailsControl
        {
            // Works like LoggedOutDetailsControl for the logged-in type, and is null when no type
            // was given.
            get { return _loggedInDetailsControlType == null ? null : (UserControl)Activator.CreateInstance(_loggedInDetailsControlType); }
        }

    }
}
