using System;
using System.Windows;

namespace LORRIRIA
{
    public partial class MainWindow : Window
    {
        private static MainWindow _current;

        public MainWindow()
        {
            InitializeComponent();
            _current = this;
        }

        /// <summary>
        /// Shows a message in the main window's status line, from any thread.
        /// </summary>
        public static void WriteStatus(string status)
        {
            var window = _current;
            if (window == null)
                return;
            window.Dispatcher.BeginInvoke(new Action(() => window.statusText.Text = status));
        }

        /// <summary>
        /// Adds an error to the main window's log.
        /// </summary>
        public void AppendLogError(MTError error)
        {
            lstLog.Items.Add(error);
            lstLog.ScrollIntoView(error);
        }
    }
}
