/*
 * A collection header report: it only sets an optional title, always reports its type as
 * CollectionHeader, and leaves serialization entirely to MTReport.
 */
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class PhantomReport : MTReport
    {
        public PhantomReport()
        {
        }

        public PhantomReport(string title)
        {
            Title = title;
        }

        protected PhantomReport(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        public override ReportType Type
        {
            get { return ReportType.CollectionHeader; }
        }
    }
}
