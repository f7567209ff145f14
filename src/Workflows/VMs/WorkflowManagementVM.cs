/*
 * View model behind a workflow management window. It exposes the workflow list from Preferences,
 * the user's current selection, and commands to add, edit, delete, duplicate, run, enable, disable
 * and close. All of these except Close are gated by a user permission and by what is selected.
 * Changes are made on the workflow objects themselves, then the whole list is assigned back to
 * Preferences.Workflows and an audit trail entry is written. Add, edit and duplicate go through a
 * modal edit dialog, while enabling and running first warn about workflows that share devices.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MTControls.Helpers;
using MTCommon;
using LORRIRIA.Controls;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.Workflows.UI;
using LORRIRIA.Workflows.WorkFlowTriggers;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.VMs
{
	public class WorkflowManagementVM : NotifyPropertyChangedBase
	{
		private readonly ViewService _viewService;
		private readonly ObservableCollection<WorkFlow> _workflows;
		private readonly ObservableCollection<WorkFlow> _selectedWorkflows;

		private readonly ICommand _addCommand;
		private readonly ICommand _editCommand;
		private readonly ICommand _deleteCommand;
		private readonly ICommand _duplicateCommand;
		private readonly ICommand _runCommand;
		private readonly ICommand _enableCommand;
		private readonly ICommand _disableCommand;
		private readonly ICommand _closeCommand;

		private readonly WorkflowSettingsVM _defaultWorkflowSettings;

		public WorkflowManagementVM(ViewService viewService)
		{
			// Model data
			_viewService = viewService;
			// Every workflow gets its next run time recomputed when the window's view model is
			// built.
			_workflows = Preferences.Workflows;
			foreach (var workflow in _workflows)
				workflow.UpdateNextRunTime();

			_selectedWorkflows = new ObservableCollection<WorkFlow>();

			// VMs
			_defaultWorkflowSettings = new WorkflowSettingsVM(viewService, Preferences.DefaultWorkflowSettings, () => Preferences.DefaultWorkflowSettings = DefaultSettings.ToSettings());

			// Commands
			_addCommand = new RelayCommand(AddWorkflow, _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows));
			// Edit needs exactly one selected workflow because it acts on
			// SelectedWorkflows.FirstOrDefault().
			_editCommand = new RelayCommand(EditWorkflow, _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count == 1);
			_deleteCommand = new RelayCommand(DeleteSelectedWorkflows, _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count > 0);
			_duplicateCommand = new RelayCommand(DuplicateWorkflow, _ => Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) && SelectedWorkflows.Count == 1);
			// One disabled or already running workflow in the selection blocks Run for the whole
			// selection.
			_runCommand = new RelayCommand(RunSelectedWorkflows, _ => Secure.CurrentUserHasPermission(UserPermissions.RunWorkflows) && SelectedWorkflows.Count > 0 && SelectedWorkflows.All(e => e.Enabled && e.Status != WorkflowStatus.Running));
			// Enable is offered when at least one selected workflow is disabled, but Disable below
			// requires all of them enabled, so a mixed selection can be enabled and not disabled.
			_enableCommand = new RelayCommand(_ => ToggleSelectedWorkflows(true), _ => (Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) || Secure.CurrentUserHasPermission(UserPermissions.ToggleWorkflows)) && SelectedWorkflows.Count > 0 && SelectedWorkflows.Any(e => !e.Enabled));
			_disableCommand = new RelayCommand(_ => ToggleSelectedWorkflows(false), _ => (Secure.CurrentUserHasPermission(UserPermissions.ManageWorkflows) || Secure.CurrentUserHasPermission(UserPermissions.ToggleWorkflows)) && SelectedWorkflows.Count > 0 && SelectedWorkflows.All(e => e.Enabled));
			_closeCommand = new RelayCommand(_ => _viewService.Close(true));
		}

		public ObservableCollection<WorkFlow> Workflows => _workflows;
		public ObservableCollection<WorkFlow> SelectedWorkflows => _selectedWorkflows;

		public WorkflowSettingsVM DefaultSettings => _defaultWorkflowSettings;

		public ICommand AddCommand => _addCommand;
		public ICommand EditCommand => _editCommand;
		public ICommand DeleteCommand => _deleteCommand;
		public ICommand DuplicateCommand => _duplicateCommand;
		public ICommand RunCommand => _runCommand;
		public ICommand EnableCommand => _enableCommand;
		public ICommand DisableCommand => _disableCommand;
		public ICommand CloseCommand => _closeCommand;

		private void AddWorkflow(object o)
		{
			var workflow = new WorkFlow();
			// A new workflow is kept only when the dialog returns true; on cancel it is simply
			// dropped.
			if (DisplayEditDialog(workflow, true))
				AddWorkflowToList(workflow);
		}

		private void EditWorkflow(object o)
		{
			var workflow = SelectedWorkflows.FirstOrDefault();
			if (workflow == null)
				return;

			// Read before the dialog, which is given this same object, so the audit entry names
			// the workflow as it was before the edit.
			var originalName = workflow.Name;

			if (!DisplayEditDialog(workflow, false))
				return;

			// The schedule may have changed in the dialog, so the next run time is recomputed
			// before saving.
			workflow.UpdateNextRunTime();

			Preferences.Workflows = Workflows;

			Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowModifiedFormat, originalName, GetWorkflowPropertiesString(workflow)));
		}

		private void DeleteSelectedWorkflows(object o)
		{
			if (_viewService.ShowMessage(WorkflowsRes.WorkflowDeleteConfirmation, Resources.AreYouSure, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
				return;

			// Loops over a copy of the selection rather than the live collection while workflows
			// are removed from the list.
			foreach (var workflow in SelectedWorkflows.ToArray())
			{
				// Each workflow is disabled before it is removed from the list.
				workflow.Enabled = false;
				Workflows.Remove(workflow);

				Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowDeletedFormat, workflow.Name));
			}

			Preferences.Workflows = Workflows;
		}

		private void DuplicateWorkflow(object o)
		{
			var original = SelectedWorkflows.FirstOrDefault();
			if (original == null)
				return;

			var copy = original.Clone();

			if (DisplayEditDialog(copy, isNew : true))
				AddWorkflowToList(copy);
		}

		private void ToggleSelectedWorkflows(bool enabled)
		{
			var selected = SelectedWorkflows.ToArray();

			string auditTrailFormat;

			if (enabled)
			{
				// Only enabling runs the conflict check; disabling skips it.
				if (!ConfirmConflictingWorkflows(selected, WorkflowsRes.EnableWarning, compareSelected: true))
					return;

				auditTrailFormat = AuditTrailRes.WorkflowEnabledFormat;
			}
			else
			{
				auditTrailFormat = AuditTrailRes.WorkflowDisabledFormat;
			}

			// Every selected workflow is set and audited, including ones already in that state;
			// enabling one enabled and one disabled workflow logs both.
			foreach (var selectedWorkflow in SelectedWorkflows)
			{
				selectedWorkflow.Enabled = enabled;
				Secure.WriteToAuditTrail(string.Format(auditTrailFormat, selectedWorkflow.Name));
			}

			Preferences.Workflows = Workflows;
		}

		private void RunSelectedWorkflows(object o)
		{
			var selected = SelectedWorkflows.ToArray();

			// Runs happen on a background task, one workflow after another in selection order, so
			// the UI thread is not held up.
			if (ConfirmConflictingWorkflows(selected, WorkflowsRes.ManualRunWarning, compareSelected: true))
			{
				Task.Factory.StartNew(() =>
				{
					// The new thread takes the UI's localization culture so that text produced
					// during the run matches the interface language.
					Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
					foreach (var workflow in selected)
						workflow.Run();
				});
			}
		}

		private void AddWorkflowToList(WorkFlow workflow)
		{
			// All triggers are switched on when a workflow is added, including triggers cloned by
			// Duplicate.
			foreach (var trigger in workflow.Triggers)
				trigger.IsEnabled = true;

			Workflows.Add(workflow);

			workflow.Enabled = true;
			workflow.UpdateNextRunTime();

			Preferences.Workflows = Workflows;

			Secure.WriteToAuditTrail(string.Format(AuditTrailRes.WorkflowCreatedFormat, workflow.Name, GetWorkflowPropertiesString(workflow)));
		}

		/// <summary>
		/// Returns true only when ShowDialog returns true; a null result counts as false. The
		/// dialog gets its own ViewService so its view model can close it.
		/// </summary>
		private bool DisplayEditDialog(WorkFlow workflow, bool isNew)
		{
			var editDialog = new EditWorkFlowDialog();
			var viewService = new ViewService(editDialog);
			var viewModel = new EditWorkFlowVM(workflow, viewService, isNew);
			editDialog.DataContext = viewModel;
			return (_viewService.ShowDialog(editDialog) ?? false);
		}

		/// <summary>
		/// Builds the audit text. It writes a name line, a triggers heading, and one "target:
		/// description" line per trigger. Then comes the actions heading with each action name on a
		/// new line, and there is no newline after the last action.
		/// </summary>
		private string GetWorkflowPropertiesString(WorkFlow workflow)
		{
			var sb = new StringBuilder();

			sb.AppendLine(string.Format(WorkflowsRes.WorkflowDescNameFormat, workflow.Name));

			sb.AppendLine(WorkflowsRes.WorkflowDescTriggersHeading);
			foreach (WorkFlowTrigger trigger in workflow.Triggers)
			{
				sb.AppendLine($"{trigger.Target.GetDescription()}: {trigger.Description}");
			}

			sb.Append(WorkflowsRes.WorkflowDescActionsHeading);
			foreach (var action in workflow.Actions)
			{
				sb.AppendLine();
				sb.Append(action.Name);
			}

			return sb.ToString();
		}

		private bool ConfirmConflictingWorkflows(IEnumerable<WorkFlow> selectedWorkflows, string messageFormat, bool compareSelected)
		{
			// The candidates are all enabled workflows plus the selected ones that are still
			// disabled. For example, enabled A and disabled selected B that share a device are
			// both listed.
			IEnumerable<WorkFlow> workflows = Workflows.Where(_ => _.Enabled).Concat(selectedWorkflows.Where(_ => !_.Enabled));
			// ReferenceEquals keeps a workflow from being compared with itself.
			var conflictingWorkflows = workflows.Where(e => workflows.Any(w => !ReferenceEquals(e, w) && e.ContainsConflictingDevices(w))).Distinct();

			if (conflictingWorkflows.Any())
			{
				var sb = new StringBuilder();
				foreach (var workflow in conflictingWorkflows)
					sb.AppendLine(workflow.Name);

				// The format receives the conflicting names, one per line, as its first argument;
				// anything but Yes cancels the operation.
				var result = MessageBox.Show(string.Format(messageFormat, sb.ToString()), Resources.Warning, MessageBoxButton.YesNo);
				if (result != MessageBoxResult.Yes)
					return false;
			}

			return true;
		}
	}
}
