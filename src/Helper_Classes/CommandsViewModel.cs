/*
 * Groups a set of command entries under a notifying Name, so a view can show a named block of
 * commands.
 */
using MTCommon;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;

namespace LORRIRIA.Helper_Classes
{
    public class CommandsViewModel : NotifyPropertyChangedBase
    {
        public CommandsViewModel(params CommandViewModel[] commands)
        {
            // Collection wraps the params array rather than copying it, so the list keeps the
            // array's fixed size and Add or Remove on it throws.
            CommandList = new Collection<CommandViewModel>(commands);
        }

        #region Properties

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;

                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        public Collection<CommandViewModel> CommandList { get; private set; }

        #endregion // Properties
    }
}
