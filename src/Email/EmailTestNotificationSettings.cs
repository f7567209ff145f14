using System;
using System.Threading;
using LORRIRIA.Properties;
using VelleNix;

namespace LORRIRIA.Email
{
    public enum EmailTestIntervalType
    {
        Minutes,
        Hours,
        Days
    }

    /// <summary>
    /// Whether and how often a test e-mail goes to the recipients, to show that mail still gets
    /// through.
    /// </summary>
    [Serializable]
    public class EmailTestNotificationSettings
    {
        public bool IsAutoTestEnabled { get; set; }

        /// <summary>
        /// The unit the interval is shown in.
        /// </summary>
        public EmailTestIntervalType TestIntervalType { get; set; } = EmailTestIntervalType.Days;

        public TimeSpan TestInterval { get; set; } = TimeSpan.FromDays(1);

        public Contact[] Recipients { get; set; } = new Contact[0];
    }

    /// <summary>
    /// Sends the test e-mail of Preferences.EmailTestSettings once every interval while started.
    /// </summary>
    public static class EmailSettingsTestTimer
    {
        private static readonly object _lock = new object();
        private static Timer _timer;

        public static void Start()
        {
            lock (_lock)
            {
                Stop();
                var interval = Preferences.EmailTestSettings.TestInterval;
                if (interval <= TimeSpan.Zero)
                    return;
                // A timer waits at most just under 50 days.
                interval = TimeSpan.FromMilliseconds(Math.Min(interval.TotalMilliseconds, uint.MaxValue - 1.0));
                _timer = new Timer(_ => SendTest(), null, interval, interval);
            }
        }

        public static void Stop()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private static void SendTest()
        {
            foreach (Contact contact in Preferences.EmailTestSettings.Recipients)
            {
                try
                {
                    EmailHelper.Send(contact.Email, Resources.EmailTestSubject, string.Format(Resources.EmailTestBodyFormat, DateTime.Now), false);
                }
                catch (Exception e)
                {
                    if (Utils.IsCriticalException(e))
                        throw;
                    MainWindow.WriteStatus(e.GetInnerMessage());
                }
            }
        }
    }
}
