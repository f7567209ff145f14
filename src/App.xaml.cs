using System.Windows;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;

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
        }
    }
}
