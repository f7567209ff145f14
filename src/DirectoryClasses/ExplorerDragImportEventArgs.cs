/*
 * Routed event data for an import: two sequences of path strings (files and folders) and the ID of
 * the destination folder, all set once in the constructor and read-only afterwards.
 */
using System.Collections.Generic;
using System.Windows;

namespace LORRIRIA.DirectoryClasses
{
    public class ExplorerDragImportEventArgs : RoutedEventArgs
    {
        IEnumerable<string> _files, _folders;
        long _destID;

        public ExplorerDragImportEventArgs(IEnumerable<string> files, IEnumerable<string> folders, long destinationFolderID)
        {
            // The sequences are stored as the caller's references, so a later change to those
            // collections shows through these properties.
            Files = files;
            Folders = folders;
            DestinationFolderID = destinationFolderID;
        }

        public IEnumerable<string> Files { get { return _files; } private set { _files = value; } }

        public IEnumerable<string> Folders { get { return _folders; } private set { _folders = value; } }

        public long DestinationFolderID { get { return _destID; } private set { _destID = value; } }

    }
}
