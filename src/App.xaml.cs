using System.Windows;
using LORRIRIA.Helper_Classes;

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

            PrimaryWindow = new MainWindow();
            MainWindow = PrimaryWindow;
            PrimaryWindow.Show();
        }
    }
}
