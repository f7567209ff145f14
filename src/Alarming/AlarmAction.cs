/*
 * Serializable action of an alarm rule: the action kind (Popup by default), an executable path
 * kept in actionText, and a contact. Every setter raises a change notification, even when the
 * value is unchanged.
 */
using LORRIRIA.Email;
using System;

namespace LORRIRIA.Alarming
{
    [Serializable]
    public class AlarmAction : MTCommon.NotifyPropertyChangedBase, IAlarmPart
    {
        AlarmRuleAction action;

        string actionText = string.Empty;

        Contact contact;

        public AlarmAction()
        {
            ExecutablePath = string.Empty;
            Action = AlarmRuleAction.Popup;
        }

        public AlarmRuleAction Action
        {
            get { return action; }
            set { action = value; OnPropertyChanged(nameof(Action)); }
        }
        public string ExecutablePath

        {
            get { return actionText; }
            set { actionText = value; OnPropertyChanged(nameof(ExecutablePath)); }
        }
        public Contact Contact

        {
            get { return contact; }
            set { contact = value; OnPropertyChanged(nameof(Contact)); }
        }

        /// <summary>
        /// The basic clone copies only Action. ExecutablePath keeps the empty string and Contact
        /// the null set up when the clone is constructed.
        /// </summary>
        public IAlarmPart GetBasicClone()
        {
            AlarmAction clone = new AlarmAction();
            clone.Action = this.Action;
            return clone;
        }
    }
}
