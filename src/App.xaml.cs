using System.Windows;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using LORRIRIA.Workflows;

namespace LORRIRIA
{
    public partial class App : Application
    {
        /// <summary>
        /// The program's main window, created on start-up.
        /// </summary>
        public MainWindow PrimaryWindow { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            UITaskFactoryHelper.Initialize();

            // With security on, the main window opens only after a log-in; closing the log-in
            // window instead ends the program.
            if (Secure.IsEnabled)
            {
                var login = new LoginWindow();
                login.LoginSuccessful += (sender, args) => ShowPrimaryWindow();
                MainWindow = login;
                login.Show();
                return;
            }
            ShowPrimaryWindow();
        }

        private void ShowPrimaryWindow()
        {
            PrimaryWindow = new MainWindow();
            MainWindow = PrimaryWindow;
            PrimaryWindow.Show();

            // The saved workflows run from now on, and the test e-mail goes out if it is on.
            WorkflowScheduler.Start(Preferences.Workflows);
            if (Preferences.EmailTestSettings.IsAutoTestEnabled)
                EmailSettingsTestTimer.Start();
        }
    }
}
