using System;
using System.Windows;
using System.Windows.Interop;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// ViewService that allows viewmodels to communicate with the view
    /// </summary>
    public sealed class ViewService : IViewService
    {
        #region Private Members

        private Window _parent;
        private readonly IntPtr _handle;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a ViewService for the given window
        /// </summary>
        /// <param name="parent"></param>
        /// <exception cref="ArgumentNullException">Thrown if the parent window is null</exception>
        public ViewService( Window parent )
        {
            // The parent is required: every method below dispatches through its Dispatcher.
            if ( parent == null )
                throw new ArgumentNullException();
            _parent = parent;
            // The handle is read once here. If the window has no HWND yet, this is IntPtr.Zero and
            // stays that way.
            _handle = new WindowInteropHelper( parent ).Handle;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// The parenting window
        /// </summary>
        public Window Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the windows handle, for things like Win32Api stuff
        /// </summary>
        public IntPtr Handle
        {
            get { return _handle; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows a Modal Dialog
        /// </summary>
        /// <param name="dialog">The window to show as a Modal Dialog</param>
        /// <returns>The dialog result of the window</returns>
        public bool? ShowDialog( Window dialog )
        {
            bool? result = null;

            // Dispatcher.Invoke is synchronous, so result is set before it is returned, and the
            // method works from any thread.
            _parent.Dispatcher.Invoke( new Action( () =>
            {
                // Owner must be set on the owning window's thread, which is why this happens
                // inside the dispatched action.
                dialog.Owner = _parent;
                result = dialog.ShowDialog();
            } ) );

            return result;

        }

        /// <summary>
        /// Show method to show a nonModal window
        /// </summary>
        /// <param name="dialog">The window to show</param>
        /// <param name="closeHandler">The handler localy attached to the Show call for the closed event</param>
        public void Show( Window dialog, EventHandler closeHandler )
        {
            _parent.Dispatcher.Invoke( new Action( () =>
            {
                dialog.Owner = _parent;
                // The handler is attached before Show so it cannot miss the Closed event; Invoke
                // returns once the window is shown, not when it closes.
                dialog.Closed += closeHandler;
                dialog.Show();
            } ) );
        }

        /// <summary>
        /// Display a MessageBox with just an OK button
        /// </summary>
        /// <param name="text">The information text to display</param>
        /// <param name="caption">The message title</param>
        public MessageBoxResult ShowMessage( string text, string caption )
        {
            return ShowMessage( text, caption, MessageBoxButton.OK );
        }

        /// <summary>
        /// Displays a MessageBox
        /// </summary>
        /// <param name="text">The message to show</param>
        /// <param name="button">The way you want to display the result of the message</param>
        /// <param name="caption">The messages title</param>
        public MessageBoxResult ShowMessage( string text, string caption, MessageBoxButton button )
        {
            MessageBoxResult result = MessageBoxResult.None;
            // MessageBox is shown on the parent's thread; None is returned only if the box never
            // sets a result.
            _parent.Dispatcher.Invoke( new Action( () =>
            {
                result = MessageBox.Show( text, caption, button );
            } ) );

            return result;
        }

        /// <summary>
        /// Sets the dialogresult of the window and closes it if it is Modal
        /// </summary>
        /// <param name="dialogResult"></param>
        /// <exception cref="InvalidOperationException">Thrown if the method fails to close the dialog</exception>
        public void Close( bool dialogResult = true )
        {
            _parent.Dispatcher.Invoke( new Action( () =>
            {
                // DialogResult may only be set on a window shown with ShowDialog, and setting it
                // closes that window; other windows are closed directly.
                if ( _parent.IsModal() )
                    _parent.DialogResult = dialogResult;
                else
                    _parent.Close();
            } ) );
        }

        #endregion
    }
}
