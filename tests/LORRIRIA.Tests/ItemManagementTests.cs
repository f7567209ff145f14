/*
 * Checks the move and remove commands of ItemManagementVM through a subclass that records each
 * ProcessMove and ProcessRemoveItem call. Items are added to Items directly, and the selection
 * decides which commands can run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Reports;
using MTControls.ViewModels;
using Xunit;

namespace LORRIRIA.Tests
{
    public class ItemManagementTests
    {
        public class Line : IComparable
        {
            public string Name { get; set; }

            /// <summary>
            /// Lines are ordered by Name using an ordinal string comparison.
            /// </summary>
            public int CompareTo(object obj)
            {
                return string.Compare(Name, ((Line)obj).Name, StringComparison.Ordinal);
            }
        }

        private class Lines : ItemManagementVM<Line>
        {
            /// <summary>
            /// Each removal and move is logged here as a string, so the test can check the order of
            /// the calls.
            /// </summary>
            public readonly List<string> Done = new List<string>();

            public Lines() : base("Item.Name", true) { }

            public override string DialogTitle => null;
            public override string ItemListHeaderText => null;
            public override string PropertiesHeaderText => null;
            public override string SelectionDialogTitle => null;
            public override string NoneAddedText => null;
            public override string NoneSelectedText => null;

            protected override ViewModelBase<Line> GetItemVM(Line item) => new ViewModelBase<Line>(item);
            protected override void ProcessRemoveItem(Line item) => Done.Add("remove " + item.Name);
            protected override void ProcessMove(int oldIndex, int newIndex) => Done.Add("move " + oldIndex + ">" + newIndex);
        }

        // Adding opens a WPF selection dialog when several kinds exist, so the items are put in
        // directly and the move and remove commands are tested.
        [Fact]
        public void Items_AreMovedAndRemovedThroughTheCommands()
        {
            var vm = new Lines();
            vm.Items.Add(new ViewModelBase<Line>(new Line { Name = "a" }));
            vm.Items.Add(new ViewModelBase<Line>(new Line { Name = "b" }));
            vm.SelectedItem = vm.Items[1];

            // The selected item is last, so it cannot move down but can move up. After the move it
            // is first and cannot move up.
            Assert.False(vm.MoveDownCommand.CanExecute(null));
            Assert.True(vm.MoveUpCommand.CanExecute(null));
            vm.MoveUpCommand.Execute(null);
            Assert.Equal(new[] { "b", "a" }, vm.Items.Select(i => i.Item.Name));
            Assert.False(vm.MoveUpCommand.CanExecute(null));

            // Removing b selects the remaining a. Removing a leaves no selection, which disables
            // the remove command.
            vm.RemoveCommand.Execute(null);
            Assert.Equal("a", vm.SelectedItem.Item.Name);
            vm.RemoveCommand.Execute(null);
            Assert.Null(vm.SelectedItem);
            Assert.False(vm.RemoveCommand.CanExecute(null));
            // Done holds one ProcessMove from index 1 to 0, then one removal per item in the order
            // they were removed.
            Assert.Equal(new[] { "move 1>0", "remove b", "remove a" }, vm.Done);
        }
    }
}
