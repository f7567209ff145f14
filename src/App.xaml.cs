using System;
using System.Windows;
using ActiproSoftware.Windows.Themes;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Security;
using VelleNix;
using LORRIRIA.Email;
using LORRIRIA.Workflows;
using LORRIRIA.UsageStatistics;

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
            ThemeManager.RegisterThemeCatalog(new CustomThemeCatalog());
            // Every device found or created takes the private label's name and description.
            DeviceRegistry.Devices.CollectionChanged += (sender, args) =>
            {
                foreach (Device device in args.NewItems ?? new Device[0])
                {
                    PrivateLabel.PrivateLabel.LabelingInformation.ApplyDeviceLabeling(device);
                    StatisticsManager.UsageStats.AppendConnectionStatistics(device);
                }
            };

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

        private readonly DateTime _started = DateTime.Now;

        /// <summary>
        /// The run's time is counted and the usage statistics kept for the next run.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            StatisticsManager.UsageStats.UpdateRunTime(_started);
            StatisticsManager.UsageStats.Save();
            base.OnExit(e);
        }

        private void ShowPrimaryWindow()
        {
            PrimaryWindow = new MainWindow();
            MainWindow = PrimaryWindow;
            PrimaryWindow.Show();
            RealtimeAlarming.IgnoreNoReadings = LORRIRIA.Properties.Settings.Default.IgnoreNoReadingsAlarms;
            // Usage statistics go out every 30 days when the user allows it.
            StatisticsManager.CheckAndPost();

            // The saved workflows run from now on, and the test e-mail goes out if it is on.
            WorkflowScheduler.Start(Preferences.Workflows);
            if (Preferences.EmailTestSettings.IsAutoTestEnabled)
                EmailSettingsTestTimer.Start();
        }
    }
}
