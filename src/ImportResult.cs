/*
 * Holds an imported file's path, split into name and directory, plus a status; only Status can
 * change, and each change raises a notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA
{
    public class ImportResult : MTCommon.NotifyPropertyChangedBase
    {
        string _fullPath = String.Empty;
        string _fileName = string.Empty;
        string _dirPath = string.Empty;
        string _status = string.Empty;

        public ImportResult(string fullPath, string status)
        {
            _status = status;
            _fullPath = fullPath;

            if (fullPath.Contains("\\"))
            {
                // Index is one past the last backslash, so "C:\data\a.txt" gives FileName "a.txt"
                // and Path "C:\data\" with its trailing backslash; forward slashes are not split.
                int index = fullPath.LastIndexOf("\\")+1;
                _fileName = fullPath.Substring(index);
                _dirPath = fullPath.Remove(index);
            }
            else
            {
                // Without a backslash the whole input is the file name and Path stays empty.
                _fileName = fullPath;
            }
        }
        public string FullPath
        {
            get { return _fullPath; }
        }
        public string FileName
        {
            get { return _fileName; }
        }
        public string Path
        {
            get { return _dirPath; }
        }
        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }
    }
}
