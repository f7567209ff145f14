using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Forms = System.Windows.Forms;
using LORRIRIA.Reports;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Properties;
using LORRIRIA.FileFormat;
using LORRIRIA.Exporters;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Contains static methods to streamline common user interface calls such as promping the user to save directories, reports and datasets.
    /// </summary>
    static class UIResponseHelpers
    {
        /// <summary>
        /// Returns a safe name by removing illegal characters.
        /// </summary>
        /// <returns></returns>
        public static string SanitizeStringForFileName(string input)
        {
            // Escaping makes regex metacharacters among the invalid characters, such as '\' and
            // '|', literal inside the character class.
            string invalidChars = System.Text.RegularExpressions.Regex.Escape( new string( System.IO.Path.GetInvalidFileNameChars() ) );
            // A single character class replaces each invalid character with one underscore, so
            // "Run 1/2: A" becomes "Run 1_2_ A".
            string invalidRegStr = string.Format( @"[{0}]", invalidChars );

            // Regex.Replace throws ArgumentNullException for null input, so the title must not be
            // null.
            return System.Text.RegularExpressions.Regex.Replace( input, invalidRegStr, "_" );
        }

        /// <summary>
        /// Prompts the user to save the report to a file.
        /// </summary>
        public static bool UISave( MTReport report )
        {
            // Default to title
            Forms.SaveFileDialog fDialog = new Forms.SaveFileDialog() { AutoUpgradeEnabled = true, FileName = SanitizeStringForFileName( report.Title ), DefaultExt = VelleNixFileFormat.Extension, Filter = VelleNixFileFormat.Filter + "|" + Resources.ExcelFiles + "|*.xlsx", ValidateNames = true };
            // The filter lists the native format first and xlsx second; the FilterIndex switch
            // below relies on that order.
            fDialog.Title = Resources.SaveToFile;
            
            Forms.DialogResult dResult = fDialog.ShowDialog();
            bool success = true;

            // If they selected OK, save
            if (dResult == Forms.DialogResult.OK)
            {
                // The previous override, possibly null, is kept so finally restores it whether the
                // save succeeds or throws.
                Cursor previousCursor = Mouse.OverrideCursor;
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    
                    MainWindow.WriteStatus( String.Format( Resources.SavingFormat, report.Title ) );

                    // FilterIndex is 1-based: 1 is the native format and 2 is the Excel export.
                    switch ( fDialog.FilterIndex )
                    {
                        case 1:
                            report.Save( fDialog.FileName );
                            break;
                        case 2:
                            OpenXmlExporter exporter = new OpenXmlExporter( report );
                            exporter.Save( fDialog.FileName );
                            break;
                    }
                    
                    MainWindow.WriteStatus( String.Format( Resources.SuccessfullySavedFormat, report.Title ) );

                    // The audit entry is written only after a save returns normally; an exception
                    // skips it.
                    Security.Secure.WriteToAuditTrail( String.Format( AuditTrailRes.SavedReportToFileFormat, report.Title, fDialog.FileName ) );
                }
                catch ( Exception e )
                {
                    // Save errors are reported here instead of propagating, so callers only see
                    // false.
                    MessageBox.Show( String.Format( Resources.ErrorOccurredWhileSavingFormat, e.GetInnerMessage() ), Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error );

                    success = false;
                }
                finally
                {
                    Mouse.OverrideCursor = previousCursor;
                }
            }

            // False means the dialog was cancelled or the save failed.
            return ( dResult == Forms.DialogResult.OK && success );
        }

        /// <summary>
        /// Saves a collection of reports based on the fileype.
        /// </summary>
        /// <returns></returns>
        public static bool UISave( MTReportCollection reports )
        {
            // Only the native format is offered, so no FilterIndex check is needed.
            Forms.SaveFileDialog fDialog = new Forms.SaveFileDialog() { 
                FileName = reports.Name, 
                DefaultExt = VelleNixFileFormat.Extension, 
                Filter = VelleNixFileFormat.Filter, 
                ValidateNames = true };

            Forms.DialogResult dResult = fDialog.ShowDialog();

            // If they selected OK, save
            if (dResult == Forms.DialogResult.OK)
            {
                Cursor previousCursor = Mouse.OverrideCursor;
                // There is no catch: a failed save propagates to the caller after the cursor is
                // restored.
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    MainWindow.WriteStatus( String.Format( Resources.SavingFormat, reports.Name ) );

                    reports.Save( fDialog.FileName );

                    MainWindow.WriteStatus( String.Format( Resources.SuccessfullySavedFormat, reports.Name ) );

                    Security.Secure.WriteToAuditTrail( String.Format( AuditTrailRes.SavedReportToFileFormat, reports.Name, fDialog.FileName ) );
                }
                finally
                {
                    Mouse.OverrideCursor = previousCursor;
                }
            }

            // True whenever the user pressed OK; failures arrive as exceptions, not as false.
            return ( dResult == Forms.DialogResult.OK );
        }

        /// <summary>
        /// Saves a report to a database. If the key on the report is 0, it prompts the user to select a folder
        /// </summary>
        /// <returns>True if the report was saved.</returns>
        public static bool UISaveToDatabase( MTReport report, Window owner )
        {
            // Don't continue if this report is not modified and its last save
            // destination was the database.
            if ( !report.Modified && report.LastSaveDestination == SaveDestination.Database )
            {
                // Nothing is written and no audit entry is made; this still counts as saved.
                return true;
            }

            // Save to the database using the report key
            if ( report.DatabaseKey > 0 )
            {
                // A positive key skips the folder prompt; a key of 0 or below falls through to it.
                report.Save( SaveDestination.Database, null );

                Security.Secure.WriteToAuditTrail( String.Format( Properties.AuditTrailRes.SavedReportToDBFormat, report.Title ) );
                return true;
            }

            // Open the window now.
            TreeViewSelectWindow selectWindow = new TreeViewSelectWindow( false, true );
            // Deleted items cannot be chosen as the destination.
            selectWindow.AllowDeletedItemsSelection = false;
            selectWindow.Title = Resources.SelectFolder;
            selectWindow.Owner = owner;

            // ShowDialog returns bool?; only true proceeds, while false and null both count as
            // cancel.
            if ( selectWindow.ShowDialog() == true )
            {
                // Trying to save to a dataset
                RPTDirectoryViewModel dbDir = selectWindow.SelectedDirectory as RPTDirectoryViewModel;

                // Any selection that is not a report directory, including none, falls back to the
                // report root.
                Database.RPTDirectory saveDir = (dbDir == null) ? MTDB.RPTRoot : dbDir.Directory;
                report.Save( SaveDestination.Database, saveDir );

                Security.Secure.WriteToAuditTrail( String.Format( Properties.AuditTrailRes.SavedReportToDBFormat, report.Title ) );
                return true;
            }

            // Cancelled: the report is not saved and no audit entry is written.
            return false;
        }

        /// <summary>
        /// Confirms delete for a list of datasets.
        /// Note: Cannot delete datasets which are used by open reports.
        /// </summary>
        /// <param name="removeSet"></param>
        public static void ConfirmDatasetDelete( IEnumerable<Database.Dataset> removeSet, bool permanent = false )
        {
            // List to save the items to be removed.
            List<Database.Dataset> removeList = new List<Database.Dataset>();

            // Accumulate reports in use which cannot be deleted.
            List<string> inUseList = new List<string>();

            // Add to the remove list if we can remove it.
            foreach ( Database.Dataset dataset in removeSet )
            {
                // Make sure the dataset is not open. If so, we cannot delete the dataset.
                if ( MainWindow.OpenReports.Any( (a) => { return a.Children.Datasets.Select( ( d ) => { return ( (VelleNix.IHaveDatabaseKey)d ).DatabaseKey; } ).Contains( dataset.DatasetID ); } ) )
                {
                    // A dataset used by any open report is matched by DatabaseKey against
                    // DatasetID and skipped.
                    inUseList.Add( dataset.GetFullString() );

                    continue;
                }

                // Grab all of the reports that reference the dataset.
                Database.Report[] referenced = MTDB.GetReferencedReports( dataset ).ToArray();

                // This indicates that the dataset is in use and by which reports.
                if ( referenced.Length > 0 )
                {
                    // The titles of reports that reference the dataset are listed one per line in
                    // the confirmation.
                    string reportList = string.Empty;
                    foreach ( Database.Report report in referenced )
                    {
                        reportList += report.Title + "\n";
                    }

                    // If the user says that this is a problem, then don't include the dataset in list of items to delete..
                    if ( MessageBox.Show( string.Format( Resources.ConfirmRemoveDatasetFromReportsFormat, dataset.GetFullString(), reportList ), dataset.User_DeviceID, MessageBoxButton.YesNo ) != MessageBoxResult.Yes )
                    {
                        // Answering No keeps only this dataset; the loop goes on with the rest.
                        continue;
                    }
                }

                // Everything is clear to proceed; add the dataset to the remove list.
                removeList.Add( dataset );
            }

            // Tell the user about datasets that will not be deleted.
            if ( inUseList.Count > 0 )
            {
                // Aggregate has no seed, so it would throw on an empty list; the Count check above
                // prevents that.
                MessageBox.Show( String.Format( Properties.Resources.DatasetsInUseFormat, inUseList.Aggregate( ( u, v ) => u + "\n" + v ) ), Properties.Resources.CannotDeleteSelectedDatasets );
                // If any dataset is open, nothing is deleted or moved, including datasets the user
                // already confirmed.
                return;
            }

            // Remove all of the datasets from the database.
            if ( removeList.Count > 0 )
            {
                // A permanent delete asks once more for the whole batch; declining leaves every
                // dataset untouched.
                if ( permanent )
                {
                    if ( MessageBox.Show( Properties.Resources.ConfirmPermDeleteDatasets, Properties.Resources.AreYouSure, MessageBoxButton.YesNo ) != MessageBoxResult.Yes )
                        return;

                    foreach ( Database.Dataset dataset in removeList )
                        MTDB.DeleteDataset( dataset );
                }
                else
                {
                    // A non-permanent delete moves the datasets to the recycle directory without
                    // another prompt.
                    foreach ( Database.Dataset dataset in removeList )
                        MTDB.MoveDataset( dataset, MTDB.RecycleDSDirectory );
                }
            }
        }

        /// <summary>
        /// Confirms delete for a list of reports.
        /// </summary>
        /// <param name="removeSet"></param>
        public static void ConfirmReportDelete( IEnumerable<Database.Report> removeSet, bool permanent = false )
        {
            // Save and, then, remove the selected reports.
            List<Database.Report> removeList = new List<Database.Report>();

            // Add to the remove list if we can remove it.
            foreach ( Database.Report report in removeSet )
            {
                // Ensure that the report is not in use.
                if ( MainWindow.OpenReports.Count( ( r ) => r.DatabaseKey == report.ReportID ) > 0 )
                {
                    // An open report is reported and skipped individually; unlike datasets, the
                    // other reports are still removed.
                    MessageBox.Show( string.Format( Properties.Resources.ReportCannotBeDeletedWhileOpenFormat, report.Title ) );
                    continue;
                }

                // Everything is clear to proceed; add the dataset to the remove list.
                removeList.Add( report );
            }

            // Proceed to delete
            if ( removeList.Count > 0 )
            {
                if ( permanent )
                {
                    // A permanent delete needs one confirmation for all remaining reports; No
                    // leaves them all untouched.
                    if ( MessageBox.Show( Properties.Resources.ConfirmPermDeleteReports, Properties.Resources.AreYouSure, MessageBoxButton.YesNo ) != MessageBoxResult.Yes )
                        return;

                    foreach ( Database.Report report in removeList )
                        MTDB.DeleteReport( report );
                }
                else
                {
                    // Without permanent, reports go to the recycle directory with no prompt at
                    // all.
                    foreach ( Database.Report report in removeList )
                        MTDB.MoveReport( report, MTDB.RecycleRPTDirectory );
                }
            }
        }

        /// <summary>
        /// Prompts the user to save a report if it has unsaved changes.
        /// </summary>
        /// <param name="report">The matching report to close</param>
        /// <returns>True if the report can close, false if the user cancels.</returns>
        public static bool PromptSaveReport( MTReport report )
        {
            bool canClose = true;
            // An unmodified report closes without a prompt and is still purged from the cache.
            if ( report.Modified )
            {
                MessageBoxResult saveRes = MessageBox.Show( String.Format( Resources.PromptSaveReportFormat, report.Title ),
                                                            Resources.UnsavedChanges, MessageBoxButton.YesNoCancel );

                switch ( saveRes )
                {
                    case MessageBoxResult.Yes:
                        {
                            try
                            {
                                // Handles saving to database/file
                                report.Save();

                                // The audit entry follows wherever report.Save() actually wrote,
                                // read back after the save.
                                if ( report.LastSaveDestination == SaveDestination.Database )
                                {
                                    Security.Secure.WriteToAuditTrail( String.Format( Properties.AuditTrailRes.SavedReportToDBFormat, report.Title ) );
                                }
                                else if ( report.LastSaveDestination == SaveDestination.File )
                                {
                                    Security.Secure.WriteToAuditTrail( String.Format( Properties.AuditTrailRes.SavedReportToFileFormat, report.Title, report.LastSaveLocation ) );
                                }
                            }
                            catch ( Exception e )
                            {
                                MessageBox.Show( String.Format( Resources.ErrorOccurredWhileSavingFormat, e.GetInnerMessage() ),
                                                 Resources.UnableToSave, MessageBoxButton.OK, MessageBoxImage.Error );
                                // A failed save keeps the report open so the changes are not lost.
                                canClose = false;
                            }
                        } break;
                    // No closes the report and discards the unsaved changes.
                    case MessageBoxResult.No:
                        break;
                    // Closing the message box with its close button also returns Cancel for
                    // YesNoCancel.
                    case MessageBoxResult.Cancel:
                        canClose = false;
                        break;
                }
            }

            if ( canClose )
            {
                // Purging happens only when the report really closes, so a cancelled close keeps
                // its cached data.
                report.PurgeFromCache();
            }

            return canClose;
        }

        /// <summary>
        /// Prompts the user for a folder to save a data set to. Returns true on OK.
        /// </summary>
        /// <param name="selectedFolder"></param>
        public static bool PromptDatasetFolder( ViewService viewService, out string selectedFolder )
        {
            // Create a tree view for the user to select a folder to save the file to.
            bool showDatasetsDir = true;
            bool showReportsDir = false;

            return PromptDatabaseFolder( showDatasetsDir, showReportsDir, viewService, out selectedFolder );
        }

        /// <summary>
        /// Prompts the user for a folder to save a report to. Returns true on OK.
        /// </summary>
        /// <param name="selectedFolder"></param>
        public static bool PromptReportFolder( ViewService viewService, out string selectedFolder )
        {
            // Create a tree view for the user to select a folder to save the file to.
            bool showDatasetsDir = false;
            bool showReportsDir = true;

            return PromptDatabaseFolder( showDatasetsDir, showReportsDir, viewService, out selectedFolder );
        }

        /// <summary>
        /// Get a database folder to save a data set or report to
        /// </summary>
        /// <param name="selectedFolder"></param>
        /// <returns></returns>
        static bool PromptDatabaseFolder( bool showDatasetsDir, bool showReportsDir, ViewService viewService, out string selectedFolder )
        {
            TreeViewSelectWindow selectWindow = new TreeViewSelectWindow( showDatasetsDir, showReportsDir );
            selectWindow.AllowDeletedItemsSelection = false;

            if ( viewService.ShowDialog( selectWindow ) == true )
            {
                // A selection that is not a database directory is treated like a cancel.
                if ( selectWindow.SelectedDirectory is DBDirectoryViewModel )
                {
                    selectedFolder = ( (DBDirectoryViewModel)selectWindow.SelectedDirectory ).Directory.GetFullDirectoryPath();
                    return true;
                }
            }

            // The out parameter must be assigned on every path; callers get an empty string with
            // false.
            selectedFolder = String.Empty;
            return false;
        }

        
    }

}
