/*
 * View model for one set of workflow settings: action retry, retry count, failure email and email
 * recipients, copied from a WorkflowSettings when it is built. Each real change to those values,
 * and each add or remove of recipients, calls the save callback. That callback can read the
 * current values back through ToSettings, which is how the management view model stores the
 * defaults in Preferences. OverrideDefaultSettings is stored and notified but does not trigger a
 * save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;

namespace LORRIRIA.Workflows.VMs
{
	public class WorkflowSettingsVM : ViewModelViewServiceBase
	{
		private bool _overrideDefaultSettings;

		private bool _isActionRetryEnabled;
		private int _actionRetryCount;
		private bool _isFailureEmailEnabled;

		private Action _saveAction;

		private readonly ICommand _addEmailRecipientsCommand;
		private readonly ICommand _removeEmailRecipientsCommand;

		public WorkflowSettingsVM(ViewService viewService, WorkflowSettings settings, Action saveAction, bool overrideDefault = false)
			: base(viewService)
		{
			_saveAction = saveAction;
			_overrideDefaultSettings = overrideDefault;

			_isActionRetryEnabled = settings.IsActionRetryEnabled;
			_actionRetryCount = settings.ActionRetryCount;
			_isFailureEmailEnabled = settings.IsFailureEmailEnabled;

			// A null recipient list becomes an empty collection; EmailRecipientsVM wraps this same
			// collection to track which recipients are selected.
			EmailRecipients = new ObservableCollection<Contact>(settings.EmailRecipients ?? Enumerable.Empty<Contact>());
			EmailRecipientsVM = new SelectedItemCollectionVM2<Contact>(EmailRecipients);

			// Checked once at construction, whereas the commands below re-check the permission
			// each time they are queried.
			AreSettingsEditable = Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows);

			_addEmailRecipientsCommand = new RelayCommand(_ => AddEmailRecipients(), _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows));
			_removeEmailRecipientsCommand = new RelayCommand(_ => RemoveEmailRecipients(), _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && EmailRecipientsVM.SelectedItems.Any());
		}

		public bool AreSettingsEditable { get; }

		public bool OverrideDefaultSettings
		{
			get => _overrideDefaultSettings;
			set
			{
				if (_overrideDefaultSettings == value)
					return;

				_overrideDefaultSettings = value;
				OnPropertyChanged(nameof(OverrideDefaultSettings));
			}
		}

		public bool IsActionRetryEnabled
		{
			get => _isActionRetryEnabled;
			set
			{
				if (_isActionRetryEnabled == value)
					return;

				_isActionRetryEnabled = value;
				// Saving runs before the change notification, and only for a real change, because
				// equal values return early.
				SaveChanges();

				OnPropertyChanged(nameof(IsActionRetryEnabled));
			}
		}

		public int ActionRetryCount
		{
			get => _actionRetryCount;
			set
			{
				if (_actionRetryCount == value)
					return;

				// No range check is made here, so any int, including zero or a negative number, is
				// stored and saved.
				_actionRetryCount = value;
				SaveChanges();

				OnPropertyChanged(nameof(ActionRetryCount));
			}
		}

		public bool IsFailureEmailEnabled
		{
			get => _isFailureEmailEnabled;
			set
			{
				if (_isFailureEmailEnabled == value)
					return;

				_isFailureEmailEnabled = value;
				SaveChanges();

				OnPropertyChanged(nameof(IsFailureEmailEnabled));
			}
		}

		public ObservableCollection<Contact> EmailRecipients { get; }
		public SelectedItemCollectionVM2<Contact> EmailRecipientsVM { get; }

		public ICommand AddEmailRecipientsCommand => _addEmailRecipientsCommand;
		public ICommand RemoveEmailRecipientsCommand => _removeEmailRecipientsCommand;

		/// <summary>
		/// The settings as edited here.
		/// </summary>
		public WorkflowSettings ToSettings()
		{
			// EmailRecipients is copied into a new array, so the returned settings do not follow
			// later changes to the list.
			return new WorkflowSettings
			{
				IsActionRetryEnabled = IsActionRetryEnabled,
				ActionRetryCount = ActionRetryCount,
				IsFailureEmailEnabled = IsFailureEmailEnabled,
				EmailRecipients = EmailRecipients.ToArray(),
			};
		}

		private void AddEmailRecipients()
		{
			// Only contacts that are not already recipients are offered, so adding cannot create
			// duplicates under the Except comparison.
			var dialog = new ListSelectionDialog(Preferences.Contacts.Except(EmailRecipients), Resources.AddContacts, false);
			var viewService = new ViewService(dialog);

			if (ViewService.ShowDialog(dialog) ?? false)
            {
                foreach (Contact contact in dialog.SelectedItems)
                    EmailRecipients.Add(contact);
            }

			// Saving happens even when the dialog was cancelled.
			SaveChanges();
		}

		private void RemoveEmailRecipients()
		{
			// A copy of the selection is taken before recipients are removed from the list.
			foreach (var contact in EmailRecipientsVM.SelectedItems.ToArray())
				EmailRecipients.Remove(contact);

			SaveChanges();
		}

		private void SaveChanges()
		{
			// With no save action, edits stay in this view model until ToSettings is read.
			if (_saveAction == null)
				return;

			_saveAction();
		}
	}
}
