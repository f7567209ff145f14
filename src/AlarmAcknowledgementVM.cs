/*
 * Backs the alarm acknowledgement dialog. It wraps a fresh AlarmAcknowledgement and exposes its
 * action and comments, and offers the shared Preferences.AlarmCommentTemplates list. When a
 * template is chosen, its text is copied into Comments so the user can start from it.
 */
using LORRIRIA.Helper_Classes;
using System;
using System.Collections.ObjectModel;

namespace LORRIRIA
{
    public class AlarmAcknowledgementVM : ViewModelViewServiceBase
    {
        AlarmAcknowledgement _acknowledgement;

        AlarmAcknowledgementCommentTemplate _selectedCommentTemplate;

        public AlarmAcknowledgementVM(ViewService service) : base(service)
        {
            _acknowledgement = new AlarmAcknowledgement();
        }

        public string Action { get { return _acknowledgement.ActionName; } set { _acknowledgement.ActionName = value; OnPropertyChanged(nameof(Action)); } }
        public string Comments { get { return _acknowledgement.Comments; } set { _acknowledgement.Comments = value; OnPropertyChanged(nameof(Comments)); } }

        public ObservableCollection<AlarmAcknowledgementCommentTemplate> CommentTemplates { get { return Preferences.AlarmCommentTemplates; } }

        public AlarmAcknowledgementCommentTemplate SelectedTemplate
        {
            get { return _selectedCommentTemplate; }
            set 
            {
                if (Object.Equals(_selectedCommentTemplate, value)) { return; }
                _selectedCommentTemplate = value;
                // Choosing null keeps the current comments instead of clearing them. The copy goes
                // through the Comments setter, so its change is announced too.
                if (_selectedCommentTemplate != null)
                    this.Comments = _selectedCommentTemplate.Comments;
                OnPropertyChanged(nameof(SelectedTemplate)); 
            }
        }
    }
}
