/*
 * Base for view models that own command bindings: the constructor creates the collection, then
 * calls the derived class's setup, which adds bindings through AddCommandBinding.
 */
using System.Windows;
using System.Windows.Input;
using MTCommon;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// The Base form of a ViewModel with CommandBindings
    /// </summary>
    public abstract class ViewModelCBBase : NotifyPropertyChangedBase
    {
        #region Private Members

        private CommandBindingCollection _commandBindings;

        #endregion

        protected ViewModelCBBase()
        {
            // Must come first so AddCommandBinding has a collection to add to.
            CommandBindings = new CommandBindingCollection();
            // Runs before the derived constructor's body, so fields set there are not yet
            // assigned.
            InitializeCommandBindings();
        }

        #region Protected Methods

        /// <summary>
        /// Initializes the CommandBindings for this viewmodel
        /// </summary>
        protected abstract void InitializeCommandBindings();

        #endregion

        public CommandBindingCollection CommandBindings
        {
            get { return _commandBindings; }
            private set { _commandBindings = value; }
        }

        protected void AddCommandBinding( CommandBinding binding )
        {
            CommandBindings.Add( binding );
        }
    }
}
