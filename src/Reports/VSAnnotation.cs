/*
 * Represents a serializable text note attached to a graph region by index, with a database key for
 * persistence. Changes to the text and the index raise property-change notifications.
 */
using VelleNix;
using MTCommon;
using System;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Used to annotate visible graph region.
    /// </summary>
    [Serializable]
    public class VSAnnotation : NotifyPropertyChangedBase, IHaveDatabaseKey
    {
        private string _annotationText;
        private int _Index;
        private long _databaseKey;

        /// <summary>
        /// The constructor writes the fields directly, so no change notification fires for the
        /// initial values.
        /// </summary>
        public VSAnnotation(int index, string annotation)
        {
            _annotationText = annotation;
            _Index = index;
        }

        public string AnnotationText
        {
            get { return _annotationText; }
            set
            {
                // Assigning the current value again returns early, so listeners hear only of real
                // changes.
                if (value == _annotationText) return;
                _annotationText = value;
                OnPropertyChanged("AnnotationText");
            }
        }

        public int Index
        {
            get { return _Index; } 
            private set
            {
                if (value == _Index) return;
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// The key is plain storage and raises no notification when it is set.
        /// </summary>
        public long DatabaseKey
        {
            get
            {
                return _databaseKey;
            }             
            set
            {
                _databaseKey = value;
            }
        }
    }
}
