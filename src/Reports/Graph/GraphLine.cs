using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using MTCommon;
using MTControls;
using static MTglobal;

namespace LORRIRIA.Reports.Graph
{
    public abstract class GraphLine : NotifyPropertyChangedBase, IReportElement<MTGraph>, IComparable<GraphLine>, IComparable, ISerializable
    {
        #region Members
        private Plotter2D _plotter;
        private SimpleLine _line;
        private ViewportHostPanel _panel;
        private TextBlock _labelBlock;
        private GraphLineLabelPosition _labelPosition;
        private const double LABELBG_OPACITY = 0.85;
        #endregion
        #region Abstract properties
        /// <summary>
        /// Determines the orientation of the line
        /// </summary>
        protected abstract Orientation Orientation { get; }

        /// <summary>
        /// Readable name of the tool
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Detailed description of the tool
        /// </summary>
        public abstract string Description { get; }
        #endregion
                #region Constructors
        /// <summary>
        /// Both constructors run SetDefaults first so that _line and _labelBlock exist before any
        /// property setter tries to update them.
        /// </summary>
        protected GraphLine() { SetDefaults(); }

        protected GraphLine(SerializationInfo info, StreamingContext context)
        {
            SetDefaults();
            // Entries are matched by name, so keys that are absent keep the defaults from
            // SetDefaults and the field initializers, and unknown keys are skipped.
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case DisplayLabelKey: DisplayLabel = info.GetString(entry.Name); break;
                    case LabelPositionKey: LabelPosition = (GraphLineLabelPosition)info.GetValue(entry.Name, typeof(GraphLineLabelPosition)); break;
                    case nameof(Thickness): Thickness = info.GetDouble(entry.Name); break;
                    case nameof(IsUserVisible): IsUserVisible = info.GetBoolean(entry.Name); break;
                    case LineColorKey: LineBrush = new SolidColorBrush(ColorHelper.FromRgba32(info.GetInt32(entry.Name))); break;
                    default: break;
                }
            }
        }
        #endregion
        #region Properties 
        /// <summary>
        /// Gets the control shown to the user that represents the line 
        /// </summary>
        protected SimpleLine Line { get => _line; }

        /// <summary>
        /// Gets or sets the plotter that this line belongs to
        /// </summary>
        protected Plotter2D Plotter
        {
            get => _plotter;
            set
            {
                if (_plotter == value) return;

                // The old plotter is fully unhooked before the new one is attached, so the line,
                // panel and viewport handlers are never registered on two plotters. Setting null
                // only detaches.
                if (_plotter != null)
                {
                    _plotter.Children.Remove(_line);
                    _plotter.Children.Remove(_panel);
                    _plotter.Viewport.PropertyChanged -= Viewport_PropertyChanged;
                    _plotter.Viewport.ContentBoundsChanged -= Viewport_SizeChanged;
                }

                _plotter = value;

                if (value != null)
                {
                    _plotter.Children.Add(_line);
                    _plotter.Children.Add(_panel);
                    _plotter.Viewport.PropertyChanged += Viewport_PropertyChanged;
                    _plotter.Viewport.ContentBoundsChanged += Viewport_SizeChanged;

                    UpdateLinePlacement();
                    UpdateLabelPlacement();
                }
            }
        }
        #region Label Text
        string _displayLabel = String.Empty;
        /// <summary>
        /// Gets or sets the editable display name that represents the line
        /// </summary>
        public string DisplayLabel
        {
            get => String.IsNullOrWhiteSpace(_displayLabel) ? DefaultDisplayLabel : _displayLabel;
            set
            {
                if (_displayLabel.Equals(value)) return;
                _displayLabel = value;
                UpdateLabelText();
                UpdateLabelPlacement();
                OnPropertyChanged(nameof(DisplayLabel));
            }
        }

        string _fullLabel = String.Empty;
        /// <summary>
        /// Gets the label that includes the value this line is pointing to or the display label, if it exists
        /// </summary>
        public string FullLabel
        {
            get => String.IsNullOrWhiteSpace(_fullLabel) ? DisplayLabel : _fullLabel;
            private set
            {
                if (_fullLabel.Equals(value)) return;
                _fullLabel = value;
                OnPropertyChanged(nameof(FullLabel));
            }
        }

        /// <summary>
        /// Gets whether the line can be dragged by the user
        /// </summary>
        protected virtual bool CanDrag => false;

        /// <summary>
        /// Get the default display label any time one isn't explicitly specified
        /// </summary>
        protected virtual string DefaultDisplayLabel => Name;
        #endregion
        /// <summary>
        /// Gets whether the line is visible
        /// </summary>
        public virtual bool IsVisible => _isUserVisible;

        /// <summary>
        /// Gets or sets how thick the line is
        /// </summary>
        public double Thickness
        {
            get => _thickness;
            set
            {
                if (_thickness == value) return;
                _thickness = value;
                OnPropertyChanged(nameof(Thickness));
                UpdateLabelPlacement();
            }
        }
        double _thickness = 2.0;


        /// <summary>
        /// Gets or sets the color of the line
        /// </summary>
        public SolidColorBrush LineBrush
        {
            // Goes through the virtual GetBrush, so a derived class may return a brush other than
            // the one stored.
            get => GetBrush();
            set
            {
                // Only the colour is compared, so assigning a new brush of the same colour raises
                // no change.
                if (_lineBrush != null && _lineBrush.Color == value.Color) return;
                _lineBrush = value;
                OnPropertyChanged(nameof(LineBrush));
            }
        }
        SolidColorBrush _lineBrush = Brushes.Black;

        /// <summary>
        /// Gets or sets the position when the label is displayed
        /// </summary>
        public GraphLineLabelPosition LabelPosition
        {
            get => _labelPosition;
            set
            {
                if (_labelPosition.Equals(value)) return;
                _labelPosition = value;
                OnPropertyChanged(nameof(LabelPosition));
                UpdateLabelPlacement();
            }
        }

        /// <summary>
        /// Gets or sets whether the line should be visible
        /// </summary>
        public bool IsUserVisible
        {
            get => _isUserVisible;
            set
            {
                if (_isUserVisible == value) return;
                _isUserVisible = value;
                OnPropertyChanged(nameof(IsUserVisible));
                // The line and label panel bind to IsVisible, so this notification is needed for
                // them to re-read it.
                OnPropertyChanged(nameof(IsVisible));
                UpdateLabelPlacement();
            }
        }
        bool _isUserVisible = true;

        /// <summary>
        /// Gets or sets whether the label displayed with the line should be visible
        /// </summary>
        public bool IsLabelUserVisible
        {
            get => _isLabelUserVisible;
            set
            {
                if (_isLabelUserVisible.Equals(value)) return;
                _isLabelUserVisible = value;
                OnPropertyChanged(nameof(IsLabelUserVisible));
                UpdateLabelText();
                UpdateLabelPlacement();
            }
        }
        bool _isLabelUserVisible = true;

        #endregion
        #region Helpers
        /// <summary>
        /// Get the line color
        /// </summary>
        /// <returns>The color</returns>
        protected virtual SolidColorBrush GetBrush()
        {
            return _lineBrush;
        }

        /// <summary>
        /// Update the position of the line based on the derived line value
        /// </summary>
        protected void UpdateLinePlacement()
        {
            _line.Value = GetNormalizedValue();
        }

        /// <summary>
        /// Update the label text to reflect the line value
        /// </summary>
        protected void UpdateLabelText()
        {
            FullLabel = GetFullLabel();
            // FullLabel already falls back to DisplayLabel and then to Name. The label is hidden
            // only when all of these are blank or the user hid it.
            if (String.IsNullOrWhiteSpace(FullLabel) || IsLabelUserVisible == false)
            {
                _labelBlock.Visibility = Visibility.Hidden;
                return;
            }

            _labelBlock.Visibility = Visibility.Visible;
            _labelBlock.UpdateLayout();
        }

        /// <summary>
        /// Update the location of the label to match the value this line is pointing to
        /// </summary>
        protected void UpdateLabelPlacement()
        {
            // When any condition fails, the label keeps its last position.
            if (_report != null && Plotter != null && IsVisible && _labelBlock.Visibility == Visibility.Visible)
            {
                // Forces a measure so that ActualWidth and ActualHeight match the current text
                // before they are used in the offsets below.
                _labelBlock.UpdateLayout();

                DataRect visible = Plotter.Transform.ViewportRect;

                #region Position

                Point p, p2;
                // On a horizontal line both top positions put the label above it.
                int ydir = LabelPosition == GraphLineLabelPosition.TopRight
                    || (Orientation == Orientation.Horizontal && LabelPosition == GraphLineLabelPosition.TopLeft) ? -1 : 1;
                if (Orientation == Orientation.Horizontal)
                {
                    // Anchors at the left edge of the visible area, on the line. Screen Y grows
                    // downward, so ydir = -1 (TopLeft, TopRight) moves the label above the line. Example:
                    // with width 80, height 20 and thickness 2, TopRight gives (p.X + 40, p.Y -
                    // 12).
                    p = Plotter.Transform.DataToScreen(new Point(visible.XMin, _line.Value));
                    p2 = new Point(p.X + (_labelBlock.ActualWidth / 2), p.Y + (ydir * (_labelBlock.ActualHeight / 2)) + (ydir * _line.StrokeThickness));
                }
                else
                {
                    // Anchors at the bottom of the visible area, on the line. Because the label is
                    // rotated, its height becomes its horizontal extent, so BottomRight adds it.
                    // Example: with width 80, height 20, thickness 2 and BottomRight, this gives
                    // (p.X + 62, p.Y - 10).
                    p = Plotter.Transform.DataToScreen(new Point(_line.Value, visible.YMin));
                    double offset = LabelPosition == GraphLineLabelPosition.BottomRight ? _labelBlock.ActualHeight : 0;

                    p2 = new Point(
                        p.X + (_labelBlock.ActualWidth / 2) + (offset) + (ydir * _line.StrokeThickness),
                        p.Y - (_labelBlock.ActualHeight / 2));
                }

                // The offsets are in pixels, but the panel places children in data coordinates, so
                // the point is converted back. A zoom or scroll therefore changes the data-space
                // offset.
                Point n = Plotter.Transform.ScreenToData(p2);
                ViewportPanel.SetX(_labelBlock, n.X);
                ViewportPanel.SetY(_labelBlock, n.Y);

                #endregion
            }
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Called from the base constructor, so the Orientation and CanDrag overrides run before
        /// any derived constructor body. They must not depend on state that a derived constructor
        /// sets.
        /// </summary>
        private void SetDefaults()
        {
            //Prepare line
            if (Orientation == Orientation.Horizontal) _line = new HorizontalLine();
            else _line = new VerticalLine();

            _line.CanDrag = CanDrag;
            _line.SetBinding(Shape.StrokeProperty, new CultureAwareBinding(nameof(LineBrush)) { Source = this });
            _line.SetBinding(UIElement.VisibilityProperty, new CultureAwareBinding(nameof(IsVisible)) { Source = this, Converter = new BooleanToVisibilityConverter() });
            _line.SetBinding(Shape.StrokeThicknessProperty, new CultureAwareBinding(nameof(Thickness)) { Source = this });

            //Prepare label
            _labelBlock = new TextBlock()
            {
                Padding = new Thickness(5, 2, 5, 2),
                FontWeight = FontWeights.DemiBold,
            };

            if (Orientation == Orientation.Vertical)
            {
                // Rotating -90 degrees about the bottom-left corner makes the text read upward
                // along the vertical line.
                _labelBlock.RenderTransform = new RotateTransform(-90);
                _labelBlock.RenderTransformOrigin = new Point(0, 1);
            }

            _labelBlock.SetBinding(TextBlock.ForegroundProperty, new CultureAwareBinding(nameof(LineBrush)) { Source = this });
            _labelBlock.SetBinding(TextBlock.TextProperty, new CultureAwareBinding(nameof(FullLabel)) { Source = this });
            // The label background uses the line colour at LABELBG_OPACITY.
            _labelBlock.SetBinding(TextBlock.BackgroundProperty, new CultureAwareBinding(nameof(LineBrush))
            {
                Source = this,
                Converter = BrushToOpaqueBrushConverter.Instance,
                ConverterParameter = LABELBG_OPACITY
            });

            //Prepare label panel
            _panel = new ViewportHostPanel();
            _panel.SetBinding(ViewportHostPanel.VisibilityProperty, new CultureAwareBinding(nameof(IsVisible)) { Source = this, Converter = new BooleanToVisibilityConverter() });
            _panel.BeginBatchAdd();
            _panel.Children.Add(_labelBlock);
        }

        protected void OnLineValueChanged(object sender, EventArgs e)
        {
            // Only changes made by a user drag are processed. Values set from code, such as by
            // UpdateLinePlacement, are ignored here.
            if (!_line.IsDragging)
            {
                return;
            }
            // UpdateLinePlacement below writes _line.Value, which would call this handler again.
            // It is detached around the update and reattached afterwards to avoid that reentry.
            DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine)).RemoveValueChanged(_line, OnLineValueChanged);
            ProcessLineValue(_line.Value);
            UpdateLabelText();
            UpdateLinePlacement();
            UpdateLabelPlacement();
            DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine)).AddValueChanged(_line, OnLineValueChanged);
        }


        private void Viewport_SizeChanged(object sender, EventArgs e)
        {
            UpdateLabelPlacement();
        }

        private void Viewport_PropertyChanged(object sender, ExtendedPropertyChangedEventArgs e)
        {
            // Visible and Transform changes alter the pixel-to-data mapping, so the label position
            // has to be recomputed.
            if (e.PropertyName.Equals(nameof(Viewport2D.Visible)) || e.PropertyName.Equals(nameof(Viewport2D.Transform)))
                UpdateLabelPlacement();
        }
        #endregion
        #region Public Members

        public virtual void Refresh()
        {
            UpdateLabelText();
            UpdateLabelPlacement();
        }
        #endregion
        #region Abstract Members
        /// <summary>
        /// Determines what the line is pointing to in a 0-1 scale in which 0 is the lowest and 1 is the highest value of the range applicable
        /// </summary>
        /// <returns></returns>
        protected abstract double GetNormalizedValue();

        /// <summary>
        /// Get the label along with the value the line is pointing to
        /// </summary>
        protected abstract string GetFullLabel();

        /// <summary>
        /// Process the line's new value
        /// </summary>
        protected abstract void ProcessLineValue(double value);
        #endregion
        #region Common Members

        public override string ToString()
        {
            return Name;
        }

        #endregion
        #region IReportElement Members

        public MTGraph Report => _report;
        MTGraph _report;

        public void OnReportAttached(MTGraph report)
        {
            // _report must be set before Plotter, because the Plotter setter calls
            // UpdateLabelPlacement, which does nothing while _report is null.
            _report = report;
            OnPropertyChanged(nameof(Report));
            Plotter = _report.Chart;

            // Both the line and the label get the same z-index, 50, so they are drawn above
            // plotter children that have a lower z-index.
            Panel.SetZIndex(_line, 50);
            Panel.SetZIndex(_panel, 50);
            DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine)).AddValueChanged(_line, OnLineValueChanged);

            // Derived setup runs before the label and line updates so that GetFullLabel and
            // GetNormalizedValue see a fully attached state.
            ProcessReportAttached();

            UpdateLabelText();
            UpdateLinePlacement();
            UpdateLabelPlacement();

            OnPropertyChanged(nameof(IsVisible));
        }

        protected virtual void ProcessReportAttached()
        {

        }

        public void OnReportDetached(MTGraph report)
        {
            // Derived cleanup runs while Report and Plotter are still set.
            ProcessReportDetached();
            DependencyPropertyDescriptor.FromProperty(SimpleLine.ValueProperty, typeof(SimpleLine)).RemoveValueChanged(_line, OnLineValueChanged);
            Plotter = null;
            _report = null;
        }

        protected virtual void ProcessReportDetached()
        {

        }

        #endregion
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The raw field is stored rather than DisplayLabel, so a default label derived from
            // Name is not saved as if the user had set it.
            info.AddValue(DisplayLabelKey, _displayLabel);

            // TopRight is never written. On load, a missing entry leaves LabelPosition at the
            // value it had after construction.
            if (_labelPosition != GraphLineLabelPosition.TopRight)
            {
                info.AddValue(LabelPositionKey, _labelPosition);
            }
            info.AddValue(nameof(Thickness), _thickness);
            info.AddValue(nameof(IsUserVisible), IsUserVisible);
            // Stored as a packed int and read back with ColorHelper.FromRgba32 in the
            // deserializing constructor.
            info.AddValue(LineColorKey, ColorHelper.ToRgba32(_lineBrush.Color));
        }


        public int CompareTo(GraphLine other)
        {
            // Any instance sorts before null.
            if (other == null)
                return -1;
            return Name.CompareTo(other.Name);
        }

        public virtual int CompareTo(object obj)
        {
            return CompareTo(obj as GraphLine);
        }
    }
}
