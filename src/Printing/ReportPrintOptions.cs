/*
 * Keeps print options for each report type plus a legend flag, and serializes them by hand. Graph
 * starts in landscape, and GetSettings answers any type without an entry with a fresh portrait
 * PrintOptions. Writing flattens the dictionary into an array of type/settings pairs. Reading
 * stores that array and merges it back in OnDeserialized, after the object graph is complete.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

using LORRIRIA.Reports;

namespace LORRIRIA.Printing
{
    [Serializable()]
    public class ReportPrintOptions : ISerializable
    {
        #region Constants

        private const string GraphSettingsSerializationName = "GraphSettings";
        private const string GridSettingsSerializationName = "GridSettings";
        private const string StatisticsSettingsSerializationName = "StatisticsSettings";
        private const string SettingsSerializationName = "Settings";
        private const string ShowLegendSerializationName = "ShowLegend";
        
        #endregion

        #region Fields

        /// <summary>
        /// The constructor seeds this with Graph; other types appear only through UpdateSettings.
        /// </summary>
        private Dictionary<ReportType, PrintOptions> _settings;
        /// <summary>
        /// Array read by the deserializing constructor, held until OnDeserialized merges it.
        /// </summary>
        private ReportSettingsItem[] _deserializedSettings;
        private bool _showLegend;

        #endregion

        #region Constructors

        public ReportPrintOptions()
        {
            _settings = new Dictionary<ReportType, PrintOptions>();

            PrintOptions graphOptions = new PrintOptions();
            graphOptions.PrintTicket.PageOrientation = System.Printing.PageOrientation.Landscape;
            _settings.Add(ReportType.Graph, graphOptions);

            this.ShowLegend = true;
        }

        /// <summary>
        /// Chains to the default constructor, so the landscape Graph entry and a true legend flag
        /// stand unless the stream overrides them; entry names other than the two read here are
        /// ignored.
        /// </summary>
        private ReportPrintOptions(SerializationInfo info, StreamingContext context)
            : this()
        {
            foreach (SerializationEntry e in info)
            {
                switch (e.Name)
                {
                    case SettingsSerializationName:
                        // Objects read from the stream may not be complete inside this
                        // constructor, so the array is only stored here.
                        _deserializedSettings = (ReportSettingsItem[])info.GetValue(e.Name, typeof(ReportSettingsItem[]));
                        break;
                    case ShowLegendSerializationName:
                        this.ShowLegend = info.GetBoolean(e.Name);
                        break;
                }
            }
        }

        #endregion

        #region Properties
        public bool ShowLegend
        {
            get { return _showLegend; }
            set { _showLegend = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the stored object itself, so edits to it change these options; the fallback for
        /// a missing type is not stored, so each call makes a new one.
        /// </summary>
        public PrintOptions GetSettings(ReportType type)
        {
            PrintOptions settings;
            if (_settings.TryGetValue(type, out settings) == false)
            {
                settings = new PrintOptions();
                settings.PrintTicket.PageOrientation = System.Printing.PageOrientation.Portrait;
            }
            
            return settings;
        }

        public void UpdateSettings(ReportType type, PrintOptions settings)
        {
            if (_settings.ContainsKey(type))
            {
                _settings[type] = settings;
            }
            else
            {
                _settings.Add(type, settings);
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Stored pairs replace entries of the same type, such as the default Graph options.
        /// </summary>
        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
            foreach(ReportSettingsItem item in _deserializedSettings)
            {
                UpdateSettings(item.Type, item.Settings);
            }
        }

        // Implement this method to serialize data. The method is called 
        // on serialization.
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each key/value pair becomes one item, e.g. Graph with its landscape options.
            ReportSettingsItem[] items = _settings.Select(a => new ReportSettingsItem()
                {
                    Type = a.Key,
                    Settings = a.Value
                }).ToArray();
            info.AddValue(SettingsSerializationName, items);

            info.AddValue(ShowLegendSerializationName, this.ShowLegend);

        }
        #endregion

        [Serializable()]
        private sealed class ReportSettingsItem
        {
            public ReportType Type { get; set; }
            public PrintOptions Settings { get; set; }
        }
    }
}
