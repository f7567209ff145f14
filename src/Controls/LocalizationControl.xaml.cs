/*
 * Lays out a sentence template with embedded controls in ControlPanel. Text is split at
 * placeholders of the form {n}, where n is a single digit. The text between placeholders becomes
 * trimmed Labels, and each placeholder is replaced by the Controls element at that index. The row
 * is rebuilt when Text changes and when the control loads, and also on every Controls change while
 * the handler attached in OnLoaded stays subscribed until OnUnloaded. The outer margins of the
 * first and last child are zeroed so the row sits flush.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LORRIRIA.Controls
{
    /// <summary>
    /// Interaction logic for LocalizationControl.xaml
    /// </summary>
    [ContentProperty("Controls")]
    public partial class LocalizationControl : UserControl
    {
        public LocalizationControl()
        {
            InitializeComponent();
            // Each instance gets its own list; the registered default would be shared by all.
            SetValue(ControlsProperty, new ObservableCollection<FrameworkElement>());
        }

        #region Depdendency Properties

        public static readonly DependencyProperty ControlsProperty =
            DependencyProperty.Register("Controls", typeof(ObservableCollection<FrameworkElement>), typeof(LocalizationControl),
            new PropertyMetadata(new ObservableCollection<FrameworkElement>()));

        public ObservableCollection<FrameworkElement> Controls
        {
            get { return (ObservableCollection<FrameworkElement>)GetValue(ControlsProperty); }
            set { SetValue(ControlsProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LocalizationControl),
            new PropertyMetadata(string.Empty, OnTextChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LocalizationControl)?.UpdateContent();
        }

        #endregion


        #region Methods

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Controls.CollectionChanged += this.Controls_CollectionChanged;
            UpdateContent();
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.Controls.CollectionChanged -= this.Controls_CollectionChanged;
        }

        void Controls_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateContent();
        }

        private void UpdateContent()
        {
            // This returns before clearing, so with an empty Controls list any earlier children
            // stay and Text alone is not rendered.
            if (this.Controls.Count == 0)
            {
                return;
            }

            ControlPanel.Children.Clear();

            string remainder = this.Text;

            while (!string.IsNullOrWhiteSpace(remainder))
            {
                string label = string.Empty;

                // Only single-digit placeholders match: in "Pay {0} now {12}", {0} matches, while
                // {12} never does and stays inside the final label "now {12}".
                var index = Regex.Match(remainder, @"\{\d\}");

                if (index.Success)
                {
                    label = remainder.Substring(0, index.Index);
                }
                else
                {
                    label = remainder;
                }

                if (!string.IsNullOrWhiteSpace(label))
                {
                    var lbl = new Label();
                    lbl.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    lbl.Margin = new Thickness(2.5, 0, 2.5, 0);
                    lbl.Content = label.Trim();
                    ControlPanel.Children.Add(lbl);
                }

                if (!index.Success)
                    break;
                else
                {
                    int i = int.Parse(Regex.Match(index.Value, @"\d").Value);
                    // An index beyond the list stops parsing, so the rest of the text is dropped.
                    if (i >= this.Controls.Count)
                        break;

                    var c = this.Controls[i];
                    // Placed controls get the same 2.5 horizontal spacing as labels, which
                    // replaces any margin they already had.
                    c.Margin = new Thickness(2.5, 0, 2.5, 0);
                    ControlPanel.Children.Add(c);
                }

                // For "Show {0} rows", the first pass adds the label "Show" and Controls[0]. The
                // remainder then becomes " rows", which the next pass adds as the final label.
                remainder = remainder.Substring(index.Index + index.Length);
            }

            if(ControlPanel.Children.Count>0)
            {
                // Margin is a struct, so it is copied, edited and reassigned. The first child
                // keeps no left gap and the last no right gap, and a single child loses both.
                var elements = ControlPanel.Children.OfType<FrameworkElement>();
                
                var first = elements.First();
                var m = first.Margin;
                m.Left = 0;
                first.Margin = m;

                var last = elements.Last();
                m = last.Margin;
                m.Right = 0;
                last.Margin = m;
            }
        }
        #endregion
    }
}
