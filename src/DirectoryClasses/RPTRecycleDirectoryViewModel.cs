/*
 * Shows the recycle bin as a report folder with a trash-can icon. It refuses subfolders and adding
 * or deleting folders. Anything dropped on it goes to the report delete confirmation instead of
 * being copied in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Recycle bin for deleted reports. It holds no subfolders; reports deleted from here are
    /// deleted for good.
    /// </summary>
    public class RPTRecycleDirectoryViewModel : RPTDirectoryViewModel
    {
        public RPTRecycleDirectoryViewModel(RPTRecycleDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            // Building any child folder view model throws, so a recycle bin's directory must not
            // hold subfolders.
            throw new NotSupportedException(ExceptionsRes.RecycleBinsCannotHaveSubfolders);
        }

        protected override Uri IconURI
        {
            get { return new Uri("pack://application:,,,/Images/TrashCan.png", UriKind.Absolute); }
        }

        public override bool IsRecycleBin
        {
            get { return true; }
        }

        public override bool CanAddFolder
        {
            get { return false; }
        }

        public override bool CanDeleteFolder
        {
            get { return false; }
        }

        /// <summary>
        /// Text shown while items are dragged over the bin, from the delete preview resource.
        /// </summary>
        public override string PreviewText
        {
            get { return Resources.DeletePreviewText; }
        }

        /// <summary>
        /// Reports dropped here go through the report delete confirmation.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            // OfType keeps only dropped database report rows and drops every other object before
            // the confirmation; an empty drop yields an empty sequence.
            UIResponseHelpers.ConfirmReportDelete(o.OfType<ReportDBPreviewViewModel>().Select(a => a.Report), false);
        }
    }
}
