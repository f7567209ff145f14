/*
 * Marks the hidden top report folder, which acts as an RPTDirectoryViewModel except that it claims
 * to be the root and shows a root-folder icon.
 */
using System;
using LORRIRIA.Database;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTHiddenRootDirectoryViewModel : RPTDirectoryViewModel
    {
        public RPTHiddenRootDirectoryViewModel(RPTDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        protected override Uri IconURI
        {
            get
            {
                // A new Uri is built on each read and points to an image packed into the
                // application's resources.
                return new Uri(@"pack://application:,,,/Resources/rootFolder_16.png", UriKind.Absolute);
            }
        }

        #region IsRoot
        /// <summary>
        /// Only true for the root folder
        /// </summary>
        public override bool IsRoot
        {
            get
            {
                // True whatever directory is passed in.
                return true;
            }
        }
        #endregion
    }


}
