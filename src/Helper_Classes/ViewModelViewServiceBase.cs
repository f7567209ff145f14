using MTControls.Helpers;
using MTCommon;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// The Base form of a ViewModel with access to the viewService and a close command
    /// </summary>
    public abstract class ViewModelViewServiceBase : NotifyPropertyChangedBase
    {
        #region Private Members

        private ViewService _viewService;
        private RelayCommand _closeCommand;

        #endregion

        protected ViewModelViewServiceBase( ViewService viewService )
        {
            ViewService = viewService;
            CloseCommand = new RelayCommand( DoClose );
        }

        #region Public Properties

        /// <summary>
        /// The viewservice for this viewmodel
        /// </summary>
        public ViewService ViewService
        {
            get { return _viewService; }
            private set { _viewService = value; }
        }

        /// <summary>
        /// the close command for this viewmodel
        /// </summary>
        public RelayCommand CloseCommand
        {
            get { return _closeCommand; }
            private set { _closeCommand = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the closing of an encapsulating window
        /// </summary>
        /// <param name="dialogResult"></param>
        private void DoClose( object dialogResult )
        {
            // The command parameter may be anything. Only a boxed bool chooses the dialog result;
            // null or any other value closes with true.
            if ( dialogResult is bool )
            {
                // OnClosing runs before the window closes, so overrides can still reach the view
                // and its state.
                OnClosing( (bool)dialogResult );
                ViewService.Close( (bool)dialogResult );
            }
            else
            {
                OnClosing( true );
                ViewService.Close( true );
            }
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// A virtual function to allow the viewmodel to cleanup resources on close
        /// </summary>
        /// <param name="dialogResult"></param>
        protected virtual void OnClosing( bool dialogResult ) { }

        #endregion
    }
}
