/*
 * Code-behind that mirrors two list boxes' selections into view-model lists, the workflow list
 * into SelectedWorkflows and the recipient list into the default settings'
 * EmailRecipientsVM.SelectedItems, both through Sync.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Email;
using LORRIRIA.Workflows.VMs;

namespace LORRIRIA.Workflows.UI
{
	/// <summary>
	/// The view of WorkflowManagementVM; the lists' selections are handed to the view model here.
	/// </summary>
	public partial class WorkflowManagementDialog : Window
	{
		public WorkflowManagementDialog()
		{
			InitializeComponent();
		}

		private void Workflows_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = (WorkflowManagementVM)DataContext;
			Sync(vm.SelectedWorkflows, e);
		}

		private void Recipients_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var vm = (WorkflowManagementVM)DataContext;
			Sync(vm.DefaultSettings.EmailRecipientsVM.SelectedItems, e);
		}

		/// <summary>
		/// Applies only the change carried by e, removals before additions, so the target list
		/// matches the list box only if it matched before the change.
		/// </summary>
		internal static void Sync(IList selected, SelectionChangedEventArgs e)
		{
			foreach (object item in e.RemovedItems)
				selected.Remove(item);
			foreach (object item in e.AddedItems)
				selected.Add(item);
		}
	}
}
