/*
 * Edits the scheduled e-mail test settings held in Preferences.EmailTestSettings. LoadSettings
 * copies the stored values into bindable properties and splits the stored TimeSpan into a whole
 * amount in the chosen unit. SaveChanges rebuilds the TimeSpan from that amount and unit and
 * writes everything back. Recipients is edited through two commands: one adds contacts chosen in a
 * selection dialog, and the other removes the items selected in EmailRecipientsVM. Saving starts
 * or stops EmailSettingsTestTimer only when the auto-test flag differs from the stored one.
 */
using MTControls.Helpers;
using MTControls.ViewModels;
using LORRIRIA.Controls;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LORRIRIA.PreferenceUI
{
    public class EmailTestNotificationSettingsVM : ViewModelViewServiceBase
    {
        private bool _isAutoTestEnabled;
        private int _testIntervalAmount;
        private EmailTestIntervalType _testIntervalType;
        private readonly ObservableCollection<Contact> _recipients;
        private readonly SelectedItemCollectionVM2<Contact> _recipientsVM;
        private readonly ICommand _addRecipientsCommand;
        private readonly ICommand _removeRecipientsCommand;

        public EmailTestNotificationSettingsVM(ViewService viewService)
            : base(viewService)
        {
            _recipients = new ObservableCollection<Contact>();
            // The selection wrapper is given Recipients itself, which RemoveRecipients relies on
            // when it removes the selected contacts from that list.
            _recipientsVM = new SelectedItemCollectionVM2<Contact>(Recipients);
            _addRecipientsCommand = new RelayCommand(_ => AddRecipients());
            // Remove is enabled only while at least one recipient is selected.
            _removeRecipientsCommand = new RelayCommand(_ => RemoveRecipients(), _ => EmailRecipientsVM.SelectedItems.Any());
        }

        public bool IsAutoTestEnabled
        {
            get { return _isAutoTestEnabled; }
            set
            {
                if (_isAutoTestEnabled == value)
                    return;

                _isAutoTestEnabled = value;

                OnPropertyChanged("IsAutoTestEnabled");
            }
        }

        public int TestIntervalAmount
        {
            get { return _testIntervalAmount; }
            set
            {
                if (_testIntervalAmount == value)
                    return;

                _testIntervalAmount = value;

                OnPropertyChanged("TestIntervalAmount");
            }
        }

        public EmailTestIntervalType TestIntervalType
        {
            get { return _testIntervalType; }
            set
            {
                if (_testIntervalType == value)
                    return;

                _testIntervalType = value;
                OnPropertyChanged("TestIntervalType");
            }
        }

        public ObservableCollection<Contact> Recipients
        {
            get { return _recipients; }
        }

        public SelectedItemCollectionVM2<Contact> EmailRecipientsVM
        {
            get { return _recipientsVM; }
        }

        public ICommand AddRecipientsCommand
        {
            get { return _addRecipientsCommand; }
        }

        public ICommand RemoveRecipientsCommand
        {
            get { return _removeRecipientsCommand; }
        }

        private void AddRecipients()
        {
            // Contacts already in Recipients are left out of the choices, so this path adds no
            // duplicates.
            ListSelectionDialog listDialog = new ListSelectionDialog(Preferences.Contacts.Except(Recipients), Resources.AddContacts, false);
            // ShowDialog yields a nullable bool; comparing it with true treats both false and null
            // as a cancel.
            if (ViewService.ShowDialog(listDialog) == true)
            {
                foreach (Contact contact in listDialog.SelectedItems)
                {
                    Recipients.Add(contact);
                }
            }
        }

        private void RemoveRecipients()
        {
            // The selection is copied to an array first, so the loop does not enumerate a
            // collection that the removals may change.
            foreach (Contact contact in EmailRecipientsVM.SelectedItems.ToArray())
            {
                Recipients.Remove(contact);
            }
        }

        public void SaveChanges()
        {
            EmailTestNotificationSettings settings = Preferences.EmailTestSettings;
            // This must be computed before the next line overwrites the stored flag; afterwards
            // the two values would always be equal, and the timer would never be started or
            // stopped.
            bool restartTest = settings.IsAutoTestEnabled != IsAutoTestEnabled;
            settings.IsAutoTestEnabled = IsAutoTestEnabled;
            settings.TestIntervalType = TestIntervalType;

            // For example, Hours with an amount of 3 stores a TimeSpan of three hours; a unit
            // outside these three cases leaves the stored interval unchanged.
            switch (TestIntervalType)
            {
                case EmailTestIntervalType.Minutes:
                    settings.TestInterval = TimeSpan.FromMinutes(TestIntervalAmount);
                    break;
                case EmailTestIntervalType.Hours:
                    settings.TestInterval = TimeSpan.FromHours(TestIntervalAmount);
                    break;
                case EmailTestIntervalType.Days:
                    settings.TestInterval = TimeSpan.FromDays(TestIntervalAmount);
                    break;
            }
            settings.Recipients = Recipients.ToArray();

            Preferences.EmailTestSettings = settings;

            // The timer is touched only when the enabled flag changed, so saving with the flag
            // unchanged does not restart a running timer.
            if (restartTest)
            {
                if (IsAutoTestEnabled)
                    EmailSettingsTestTimer.Start();
                else
                    EmailSettingsTestTimer.Stop();
            }
        }

        public void LoadSettings()
        {
            EmailTestNotificationSettings settings = Preferences.EmailTestSettings;
            IsAutoTestEnabled = settings.IsAutoTestEnabled;

            TestIntervalType = settings.TestIntervalType;
            // Each case truncates to a whole count: a stored 90-minute interval under Hours gives
            // TotalHours 1.5 and an amount of 1, which a later save writes back as one hour.
            switch (TestIntervalType)
            {
                case EmailTestIntervalType.Minutes:
                    TestIntervalAmount = (int)settings.TestInterval.TotalMinutes;
                    break;
                case EmailTestIntervalType.Hours:
                    TestIntervalAmount = (int)settings.TestInterval.TotalHours;
                    break;
                case EmailTestIntervalType.Days:
                    TestIntervalAmount = (int)settings.TestInterval.TotalDays;
                    break;
            }

            // Recipients are appended without clearing the list first, so this expects the empty
            // list left by the constructor.
            foreach (Contact contact in settings.Recipients)
            {
                Recipients.Add(contact);
            }
        }
    }
}
