/*
 * A named, reusable comment text for alarm acknowledgements, marked serializable so binary
 * serialization can include it; the view models list these and copy Comments into an
 * acknowledgement when one is chosen.
 */
using System;

namespace LORRIRIA
{
    [Serializable]
    public class AlarmAcknowledgementCommentTemplate : MTCommon.NotifyPropertyChangedBase
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Returning early on an equal value keeps bindings from being notified when
                // nothing changed.
                if (Object.Equals(_name, value)) { return; }
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _comments;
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
