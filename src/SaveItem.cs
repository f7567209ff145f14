/*
 * Pairs a report with the save choice offered for it, defaulting that choice from where the report
 * was last saved. Both properties raise change notifications for binding.
 */
using MTCommon;
using LORRIRIA;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    public class SaveItem : NotifyPropertyChangedBase
    {
        private MTReport report;
        private SaveDecision decision = SaveDecision.SaveToDB;

        public SaveItem(MTReport reportItem)
        {
            this.Report = reportItem;
            // Only a last save to File picks SaveToFile; every other destination falls back to
            // saving to the database.
            switch (reportItem.LastSaveDestination)
            {
                case (SaveDestination.File):
                    this.Decision = SaveDecision.SaveToFile;
                    break;

                default:
                    Decision = SaveDecision.SaveToDB;
                    break;
            }

        }

        public MTReport Report
        {
            get { return report; }
            // Report is set only by the constructor.
            private set
            {
                this.report = value;
                OnPropertyChanged("Report");
            }
        }

        public SaveDecision Decision
        {
            get { return decision; }
            set
            {
                decision = value;
                OnPropertyChanged("Decision");
            }
        }


    }
}
