using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// User messages for the Cloud.
    /// </summary>
    public class CloudAccountMessageVM : ViewModelViewServiceBase
    {
        #region Fields
        private readonly string _title;
        private readonly string _message;
        private readonly string _urlText;

        #region Commands
        private readonly MTControls.Helpers.RelayCommand _urlCommand;
        private readonly MTControls.Helpers.RelayCommand _okCommand;

        #endregion //Commands
        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CloudAccountMessageVM(ViewService service, string title, string message, string url, string urlText) : base(service)
        {
            _title = title;
            _message = message;
            _urlText = urlText;

            // The url is captured by the delegate rather than stored, so it is fixed for the life
            // of this view model and no property exposes it.
            _urlCommand = new MTControls.Helpers.RelayCommand(
                delegate (object o)
                {
                    Helpers.OpenBrowser(url);
                }
                );

            _okCommand = new MTControls.Helpers.RelayCommand(
                delegate (object o)
                {
                    // This is the only close path in this view model, and it always reports the
                    // dialog as accepted.
                    ViewService.Close(true);
                }
                );
        }

        #endregion //Constructors
        #region Properties

        /// <summary>
        /// Title of the dialog.
        /// </summary>
        public string Title { get { return _title; } }
        /// <summary>
        /// Message of the dialog.
        /// </summary>
        public string Message { get { return _message; } }
        /// <summary>
        /// Text to describe the link
        /// </summary>
        public string UrlText { get { return _urlText; } }
        #region Commands
        /// <summary>
        /// Command to open a browser to the URL
        /// </summary>
        public MTControls.Helpers.RelayCommand UrlCommand { get { return _urlCommand; } }

        /// <summary>
        /// Command to close the dialog
        /// </summary>
        public MTControls.Helpers.RelayCommand OkCommand { get { return _okCommand; } }
        #endregion //Commands
        #endregion //Properties
    }
}
