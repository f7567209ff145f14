/*
 * The constructor copies the workflow's triggers and actions into observable collections and its
 * settings into a WorkflowSettingsVM; the commands edit those copies and the selections, and Save,
 * reachable only while IsValid holds, writes them back and closes the view with true. Added
 * triggers always get a target, which SetTarget can replace from TargetText or TargetModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MTControls.Helpers;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Workflows.VMs;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Workflows.WorkFlowTriggers;
using DeviceModel = VelleNix.Device.DeviceModel;

namespace LORRIRIA.Workflows.UI
{
	/// <summary>
	/// Edits copies of a workflow's name, triggers, actions and settings; OK writes them into the
	/// workflow, Cancel leaves it as it was.
	/// </summary>
	public class EditWorkFlowVM : ViewModelViewServiceBase
	{
		private readonly WorkFlow _workflow;
		private string _name;
		private WorkFlowTrigger _selectedTrigger;
		private WorkFlowAction _selectedAction;

		public EditWorkFlowVM(WorkFlow workflow, ViewService viewService, bool isNew)
			: base(viewService)
		{
			_workflow = workflow;
			IsNew = isNew;
			_name = workflow.Name;
			// Clones, so edits here leave the workflow's own triggers and actions untouched until
			// Save.
			Triggers = new ObservableCollection<WorkFlowTrigger>(workflow.Triggers.Select(a => a.Clone()));
			Actions = new ObservableCollection<WorkFlowAction>(workflow.Actions.Select(a => a.Clone()));
			// Without an override the editor is filled from Preferences.DefaultWorkflowSettings;
			// the last argument carries the override flag, which Save reads back.
			Settings = new WorkflowSettingsVM(viewService, workflow.OverrideDefaultSettings ? workflow.Settings : Preferences.DefaultWorkflowSettings, null, workflow.OverrideDefaultSettings);

			AddTimeTriggerCommand = new RelayCommand(_ => AddTrigger(new TimeWorkFlowTrigger()));
			AddConnectTriggerCommand = new RelayCommand(_ => AddTrigger(new DeviceConnectedWorkFlowTrigger()));
			RemoveTriggerCommand = new RelayCommand(_ => Triggers.Remove(SelectedTrigger), _ => SelectedTrigger != null);
			SetTargetCommand = new RelayCommand(SetTarget, _ => SelectedTrigger != null);
			// The parameter is a template from AvailableActions; cloning keeps each added action
			// apart from the template and from earlier additions, and CanExecute rejects any other
			// parameter.
			AddActionCommand = new RelayCommand(a => AddAction(((WorkFlowAction)a).Clone()), a => a is WorkFlowAction);
			RemoveActionCommand = new RelayCommand(_ => Actions.Remove(SelectedAction), _ => SelectedAction != null);
			// OK is enabled only while IsValid holds, so Save never writes a nameless workflow or
			// one without triggers or actions.
			OkCommand = new RelayCommand(_ => Save(), _ => IsValid());
		}

		public bool IsNew { get; }

		public string Name
		{
			get => _name;
			set
			{
				if (_name == value)
					return;
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

		public ObservableCollection<WorkFlowTrigger> Triggers { get; }
		public ObservableCollection<WorkFlowAction> Actions { get; }
		public WorkflowSettingsVM Settings { get; }

		public WorkFlowTrigger SelectedTrigger
		{
			get => _selectedTrigger;
			set
			{
				if (_selectedTrigger == value)
					return;
				_selectedTrigger = value;
				OnPropertyChanged(nameof(SelectedTrigger));
			}
		}

		public WorkFlowAction SelectedAction
		{
			get => _selectedAction;
			set
			{
				if (_selectedAction == value)
					return;
				_selectedAction = value;
				OnPropertyChanged(nameof(SelectedAction));
			}
		}

		/// <summary>
		/// The actions offered; each added action is a copy of one of these.
		/// </summary>
		public IEnumerable<WorkFlowAction> AvailableActions { get; } = new WorkFlowAction[]
		{
			new QuickStartDeviceWorkFlowAction(), new StopDeviceWorkFlowAction(), new RealTimeStartDeviceWorkFlowAction(), new SendEmailWorkFlowAction(),
		};

		public IEnumerable<Contact> Contacts => Preferences.Contacts;
		/// <summary>
		/// The model choices are the keys of DeviceTypeWorkFlowTarget.Devices, the models a model
		/// target is built from.
		/// </summary>
		public IEnumerable<DeviceModel> Models => DeviceTypeWorkFlowTarget.Devices.Keys;
		public Array Recurrences => Enum.GetValues(typeof(Recurrence));
		public Array DaysOfWeek => Enum.GetValues(typeof(DayOfWeek));
		public Array WeeksOfMonth => Enum.GetValues(typeof(RecurrenceWeekOfMonth));
		public Array MonthsOfYear => Enum.GetValues(typeof(RecurrenceMonthOfYear));
		public Array DaysFlagged => Enum.GetValues(typeof(RecurrenceDayOfWeek));

		/// <summary>
		/// What the target buttons apply to the selected trigger: a serial number or a device ID.
		/// </summary>
		public string TargetText { get; set; }
		public DeviceModel TargetModel { get; set; }

		public ICommand AddTimeTriggerCommand { get; }
		public ICommand AddConnectTriggerCommand { get; }
		public ICommand RemoveTriggerCommand { get; }
		public ICommand SetTargetCommand { get; }
		public ICommand AddActionCommand { get; }
		public ICommand RemoveActionCommand { get; }
		public ICommand OkCommand { get; }

		private void AddTrigger(WorkFlowTrigger trigger)
		{
			// Each new trigger starts with the all-devices target, so it meets IsValid's target
			// check until another target is set.
			trigger.Target = new AllDevicesWorkFlowTarget();
			Triggers.Add(trigger);
			SelectedTrigger = trigger;
		}

		private void AddAction(WorkFlowAction action)
		{
			Actions.Add(action);
			SelectedAction = action;
		}

		/// <summary>
		/// The parameter names the kind of target: All, Serial, Model, ID or ModelAndSerial.
		/// </summary>
		private void SetTarget(object kind)
		{
			// TargetText and TargetModel are read at the click, e.g. "Serial" with TargetText set
			// replaces the selected trigger's target with a SerialWorkFlowTarget holding that
			// text; any other parameter, null included, gives the all-devices target.
			switch (kind as string)
			{
				case "Serial":
					SelectedTrigger.Target = new SerialWorkFlowTarget { Serial = TargetText };
					break;
				case "Model":
					SelectedTrigger.Target = new DeviceTypeWorkFlowTarget(TargetModel);
					break;
				case "ID":
					SelectedTrigger.Target = new DeviceIDWorkFlowTarget { DeviceID = TargetText };
					break;
				case "ModelAndSerial":
					SelectedTrigger.Target = new DeviceAndSerialWorkFlowTarget(TargetModel, TargetText);
					break;
				default:
					SelectedTrigger.Target = new AllDevicesWorkFlowTarget();
					break;
			}
		}

		private bool IsValid()
		{
			// Every trigger must be valid and have a valid target, and every action must be valid;
			// a name of only spaces fails the first test.
			return !string.IsNullOrWhiteSpace(Name) && Triggers.Count > 0 && Actions.Count > 0 &&
				Triggers.All(a => a.IsValid() && a.Target != null && a.Target.IsValid()) && Actions.All(a => a.IsValid());
		}

		private void Save()
		{
			_workflow.Name = Name;
			// Clear then AddRange keeps the workflow's own list instances and puts the edited
			// clones in place of the old entries.
			_workflow.Triggers.Clear();
			_workflow.Triggers.AddRange(Triggers);
			_workflow.Actions.Clear();
			_workflow.Actions.AddRange(Actions);
			_workflow.OverrideDefaultSettings = Settings.OverrideDefaultSettings;
			// Without an override only the flag changes; the workflow's earlier Settings object
			// stays as it was.
			if (Settings.OverrideDefaultSettings)
				_workflow.Settings = Settings.ToSettings();
			// The new triggers follow the workflow's state.
			_workflow.Enabled = _workflow.Enabled;
			// Closing with true tells the caller the edit was saved, after every field has been
			// written.
			ViewService.Close(true);
		}
	}
}
