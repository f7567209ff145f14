/*
 * Holds the action name and comments of one alarm acknowledgement; each setter stores the value
 * and raises a change notification only when it differs from the stored one.
 */
using System;

namespace LORRIRIA
{
    public class AlarmAcknowledgement : MTCommon.NotifyPropertyChangedBase
    {
        string _actionName;

        public string ActionName
        {
            get { return _actionName; }
            set
            {
                // Object.Equals compares the strings by value and treats two nulls as equal, so
                // reassigning the same text stays silent.
                if (Object.Equals(_actionName, value)) { return; }
                _actionName = value;
                OnPropertyChanged(nameof(ActionName));
            }
        }

        string _comments;

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (Object.Equals(_comments, value)) { return; }
                _comments = value;
                OnPropertyChanged(nameof(Comments));
            }
        }
    }
}
