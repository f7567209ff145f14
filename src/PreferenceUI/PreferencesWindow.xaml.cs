using System.Windows;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// Hosts one preferences page: the page is filled from the stored settings on opening and
    /// stored on OK.
    /// </summary>
    public partial class PreferencesWindow : Window
    {
        private readonly PrefsVM _page;

        public PreferencesWindow(PrefsVM page)
        {
            InitializeComponent();
            _page = page;
            _page.LoadSettings();
            DataContext = _page;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _page.SaveChanges();
            Properties.Settings.Default.Save();
            DialogResult = true;
        }
    }
}
