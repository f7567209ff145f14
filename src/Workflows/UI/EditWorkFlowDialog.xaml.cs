/*
 * Code-behind that keeps a time trigger's day flags and a day list box in step: on load the list
 * selects each day whose flag is set, and on each selection change the flags are rebuilt from the
 * list's whole selection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.UI
{
	public partial class EditWorkFlowDialog : Window
	{
		public EditWorkFlowDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The weekdays picked in the list become the weekly trigger's day flags.
		/// </summary>
		private void Days_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var trigger = ((FrameworkElement)sender).DataContext as TimeWorkFlowTrigger;
			// Aggregate starts from zero, so an empty selection clears the flags; two selected
			// days give the bitwise OR of their two flags.
			if (trigger != null)
				trigger.DayOfWeekFlagged = ((ListBox)sender).SelectedItems.Cast<RecurrenceDayOfWeek>().Aggregate((RecurrenceDayOfWeek)0, (a, b) => a | b);
		}

		private void Days_Loaded(object sender, RoutedEventArgs e)
		{
			var list = (ListBox)sender;
			var trigger = list.DataContext as TimeWorkFlowTrigger;
			if (trigger == null)
				return;
			foreach (RecurrenceDayOfWeek day in Enum.GetValues(typeof(RecurrenceDayOfWeek)))
				if (trigger.DayOfWeekFlagged.HasFlag(day))
					list.SelectedItems.Add(day);
		}
	}
}
