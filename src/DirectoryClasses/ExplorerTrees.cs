using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LORRIRIA.Database;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Builds the dataset and report folder trees from the database roots, and the tree views
    /// that show them.
    /// </summary>
    public static class ExplorerTrees
    {
        public static List<DirectoryViewModel> DatasetRoots()
        {
            return Initialized(new DSDirectoryViewModel(MTDB.DSRoot, null),
                new DSRecycleDirectoryViewModel((DSRecycleDirectory)MTDB.RecycleDSDirectory, null));
        }

        public static List<DirectoryViewModel> ReportRoots()
        {
            return Initialized(new RPTHiddenRootDirectoryViewModel(MTDB.RPTRoot, null),
                new RPTRecycleDirectoryViewModel((RPTRecycleDirectory)MTDB.RecycleRPTDirectory, null),
                new RPTCollectionFileDirectoryViewModel());
        }

        private static List<DirectoryViewModel> Initialized(params DirectoryViewModel[] roots)
        {
            foreach (DirectoryViewModel root in roots)
                root.InitializeCommands();
            return new List<DirectoryViewModel>(roots);
        }

        /// <summary>
        /// A tree of folders: each shows its name, edited in place while the folder is in edit
        /// mode; the children of a folder get their commands when they are shown.
        /// </summary>
        public static TreeView CreateTreeView(IEnumerable<DirectoryViewModel> roots)
        {
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            var edit = new FrameworkElementFactory(typeof(TextBox));
            edit.SetBinding(TextBox.TextProperty, new Binding("Name") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            edit.SetBinding(UIElement.VisibilityProperty, new Binding("IsInEditMode") { Converter = new BooleanToVisibilityConverter() });
            edit.AddHandler(UIElement.LostFocusEvent, new RoutedEventHandler((s, e) => EndEdit(s)));
            edit.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler((s, e) => { if (e.Key == Key.Enter) EndEdit(s); }));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(name);
            panel.AppendChild(edit);

            var itemStyle = new Style(typeof(TreeViewItem));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new EventSetter(FrameworkElement.LoadedEvent, new RoutedEventHandler((s, e) =>
            {
                var folder = ((FrameworkElement)s).DataContext as DirectoryViewModel;
                if (folder != null)
                    folder.InitializeCommands();
            })));

            return new TreeView
            {
                ItemsSource = roots,
                ItemContainerStyle = itemStyle,
                ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding("Children"), VisualTree = panel, ItemContainerStyle = itemStyle }
            };
        }

        private static void EndEdit(object textBox)
        {
            var folder = ((FrameworkElement)textBox).DataContext as DirectoryViewModel;
            if (folder != null && folder.IsInEditMode)
                folder.IsInEditMode = false;
        }
    }
}
