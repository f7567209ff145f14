namespace LORRIRIA
{
    using VelleNix;
    using System;
    using System.Threading;

    /// <summary>
    /// realtime data
    /// </summary>
    public class RealtimeDataset
    {
        private DateTime scheduledEndTime;
        private Timer stopTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="RealtimeDataset" /> class.
        /// </summary>
        /// <param name="dataset">set</param>
        /// <param name="endTime">the scheduled endTime</param>
        public RealtimeDataset(Dataset dataset, DateTime endTime)
        {
            this.Dataset = dataset;
            // Fixed at construction; no member changes it.
            this.scheduledEndTime = endTime;
        }

        /// <summary>
        /// Gets the <see cref="Dataset"/> associated with this <see cref="RealtimeDataset"/>.
        /// </summary>
        public Dataset Dataset { get; }

        /// <summary>
        /// When the session opened, in UTC: no-readings checks count from it until the first reading.
        /// </summary>
        public DateTime OpenedUtc { get; } = DateTime.UtcNow;

        /// <summary>
        /// Gets the scheduled end time
        /// </summary>
        public DateTime ScheduledEndTime
        {
            get { return this.scheduledEndTime; }
        }

        /// <summary>
        /// Gets if the start time has past. (If current is greater than or equal to scheduled)
        /// </summary>
        public bool HasStarted
        {
            // Both sides are in UTC, so local offsets don't skew the result; a start equal to now
            // counts as started.
            get { return this.Dataset.StartTime.ToUniversalTime() <= DateTime.UtcNow; }
        }

        /// <summary>
        /// Gets and sets the timer that will call the stop activity
        /// </summary>
        public Timer StopTimer
        {
            get { return this.stopTimer; }
            // Replaces the reference only; an earlier timer is neither stopped nor disposed here.
            set { this.stopTimer = value; }
        }

        /// <summary>
        /// Gets and sets the timer that checks the alarm rules between readings
        /// </summary>
        public Timer CheckTimer { get; set; }
    }
}
