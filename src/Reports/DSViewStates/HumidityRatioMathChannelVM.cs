/*
 * Lets a user choose the dry-bulb, wet-bulb and pressure inputs of a humidity-ratio math channel,
 * and writes each choice into the channel's dataset slots 0, 1 and 2. The constructor builds
 * filtered views over ReportChannels, grouped by dataset. It then restores the current selections
 * from the math channel, and falls back to channel temperatures or a fixed pressure value when a
 * stored selection can't be found. Temperatures come either from two chosen channels or from one
 * device, whose channel indices 0 and 1 become dry and wet bulb. Each selection setter raises its
 * change notification and then updates the math channel.
 */
using VelleNix;
using VelleNix.Units;
using PsychroLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA.Reports.DSViewStates
{
    public class HumidityRatioMathChannelVM : MathChannelVM<HumidityRatioMathChannel>
    {
        /// <summary>
        /// Mirror the selections shown in the UI; null means nothing is selected, and the matching
        /// slot then gets index -1.
        /// </summary>
        private DatasetViewState _selectedDryBulbChannel;
        private DatasetViewState _selectedWetBulbChannel;
        private DatasetViewState _selectedPressureChannel;
        private Device _selectedLCSDevice;

        public HumidityRatioMathChannelVM(HumidityRatioMathChannel mathChannel, IEnumerable<DatasetViewState> channels) : base(mathChannel, channels)
        {
            // Each CollectionViewSource creates its own view over the same list, so each picker
            // keeps its own filter and current item.
            DryBulbChannelsView = new CollectionViewSource { Source = ReportChannels }.View;
            WetBulbChannelsView = new CollectionViewSource { Source = ReportChannels }.View;
            PressureChannelsView = new CollectionViewSource { Source = ReportChannels }.View;

            DryBulbChannelsView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(DatasetViewState.Dataset)));
            WetBulbChannelsView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(DatasetViewState.Dataset)));
            PressureChannelsView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(DatasetViewState.Dataset)));

            // Accepts a channel whose base unit converts to Temperature; a non-DatasetViewState
            // item yields null, which fails the == true test.
            DryBulbChannelsView.Filter = WetBulbChannelsView.Filter = a =>
            {
                return (a as DatasetViewState)?.ViewBaseUnit.ConversionTypes.Contains(UnitType.Temperature) == true;
            };
            PressureChannelsView.Filter = a =>
            {
                // Checks the unit's own Type, not its conversion types; a null item falls back to
                // the enum's zero value.
                var unitTypesAllowed = new[] { UnitType.BarometricPressure, UnitType.Pressure };
                return unitTypesAllowed.Contains((a as DatasetViewState)?.ViewBaseUnit.Type ?? 0);
            };

            // Offers each distinct device among the report's channels whose model is MODEL_47402.
            LCSDevices = ReportChannels.Select(a => a.Dataset.Device).Distinct().Where(a => a.ModelInformation.Model == DeviceType.MODEL_47402).ToList();

            // Lists the units offered for a fixed pressure value: barometric units or units
            // convertible to them, grouped by Type.
            PressureUnitsView = CollectionViewSource.GetDefaultView(Unit.AllUnits.Where(a => a.Type == UnitType.BarometricPressure || a.ConversionTypes.Contains(UnitType.BarometricPressure)).ToList());
            PressureUnitsView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(Unit.Type)));

            // Requires MathChannel.Datasets and ChannelIndices to have at least two entries; a
            // channel is restored only if its dataset and index match and it passes the
            // temperature filter.
            _selectedDryBulbChannel = DryBulbChannelsView.OfType<DatasetViewState>().FirstOrDefault(ds => ds.Dataset == MathChannel.Datasets[0] && ds.ChannelIndex == MathChannel.ChannelIndices[0]);
            _selectedWetBulbChannel = DryBulbChannelsView.OfType<DatasetViewState>().FirstOrDefault(ds => ds.Dataset == MathChannel.Datasets[1] && ds.ChannelIndex == MathChannel.ChannelIndices[1]);

            // In LCS mode the device comes from the restored dry-bulb channel, or else the
            // wet-bulb one; if neither was found, the mode reverts to Channels.
            if (MathChannel.TemperatureSource == TemperatureSource.LCS)
            {
                _selectedLCSDevice = _selectedDryBulbChannel?.Dataset.Device ?? _selectedWetBulbChannel?.Dataset.Device;
                if (_selectedLCSDevice == null) MathChannel.TemperatureSource = DSViewStates.TemperatureSource.Channels;
            }

            if (MathChannel.PressureSource == DSViewStates.PressureSource.Channel)
            {
                // Searches the unfiltered ReportChannels; if slot 2 matches nothing, the mode
                // reverts to a fixed value.
                _selectedPressureChannel = ReportChannels.FirstOrDefault(ds => ds.Dataset == MathChannel.Datasets[2] && ds.ChannelIndex == MathChannel.ChannelIndices[2]);
                if (_selectedPressureChannel == null) MathChannel.PressureSource = DSViewStates.PressureSource.Value;
            }
        }
        public ICollectionView DryBulbChannelsView { get; }

        public ICollectionView WetBulbChannelsView { get; }

        public ICollectionView PressureChannelsView { get; }

        public ICollectionView PressureUnitsView { get; }

        public IEnumerable<Device> LCSDevices { get; }

        public TemperatureSource TemperatureSource
        {
            get { return MathChannel.TemperatureSource; }
            set
            {
                // Switching to LCS immediately reassigns both temperature slots from the selected
                // device, or clears them if there is none.
                if (MathChannel.TemperatureSource == value) return;

                MathChannel.TemperatureSource = value;
                if (value == TemperatureSource.LCS) UpdateTemperatureChannelsFromDevice();

                OnPropertyChanged(nameof(TemperatureSource));
            }
        }

        public DSViewStates.PressureSource PressureSource
        {
            get { return MathChannel.PressureSource; }
            set
            {
                if (MathChannel.PressureSource == value) return;

                // Entering Channel mode writes the remembered pressure channel back to slot 2,
                // with index -1 if none is remembered. Any other mode clears slot 2.
                if (value == DSViewStates.PressureSource.Channel)
                {
                    MathChannel.AssignDataset(_selectedPressureChannel?.Dataset, _selectedPressureChannel?.ChannelIndex ?? -1, 2);
                }
                else
                {
                    MathChannel.ClearDataset(2);
                }

                MathChannel.PressureSource = value;

                OnPropertyChanged(nameof(PressureSource));
            }
        }

        public DatasetViewState SelectedDryBulbChannel
        {
            get { return _selectedDryBulbChannel; }
            set
            {
                // Refreshing the wet-bulb list reapplies its filter and grouping after the change.
                if (Equals(_selectedDryBulbChannel, value)) return;

                _selectedDryBulbChannel = value;
                OnPropertyChanged(nameof(SelectedDryBulbChannel));
                WetBulbChannelsView.Refresh();

                MathChannel.AssignDataset(_selectedDryBulbChannel?.Dataset, _selectedDryBulbChannel?.ChannelIndex ?? -1, 0);
            }
        }

        public DatasetViewState SelectedWetBulbChannel
        {
            get { return _selectedWetBulbChannel; }
            set
            {
                if (Equals(_selectedWetBulbChannel, value)) return;

                _selectedWetBulbChannel = value;
                OnPropertyChanged(nameof(SelectedWetBulbChannel));
                DryBulbChannelsView.Refresh();

                MathChannel.AssignDataset(_selectedWetBulbChannel?.Dataset, _selectedWetBulbChannel?.ChannelIndex ?? -1, 1);
            }
        }

        public DatasetViewState SelectedPressureChannel
        {
            get { return _selectedPressureChannel; }
            set
            {
                // Ignored outside Channel mode, so the field keeps its last value until the
                // PressureSource setter assigns it again.
                if (Equals(_selectedPressureChannel, value) || MathChannel.PressureSource != DSViewStates.PressureSource.Channel) return;

                _selectedPressureChannel = value;
                OnPropertyChanged(nameof(SelectedPressureChannel));

                MathChannel.AssignDataset(_selectedPressureChannel?.Dataset, _selectedPressureChannel?.ChannelIndex ?? -1, 2);
            }
        }

        public Device SelectedLCSDevice
        {
            get { return _selectedLCSDevice; }
            set
            {
                // Ignored outside LCS mode, so a device choice made in Channels mode has no
                // effect.
                if (Equals(_selectedLCSDevice, value) || MathChannel.TemperatureSource != TemperatureSource.LCS) return;

                _selectedLCSDevice = value;
                OnPropertyChanged(nameof(SelectedLCSDevice));

                UpdateTemperatureChannelsFromDevice();
            }
        }

        /// <summary>
        /// Goes through the property setters so that notifications, view refreshes and slot
        /// assignments all happen. If the device has no channel with index 0 or 1, that side
        /// becomes null and its slot index -1.
        /// </summary>
        private void UpdateTemperatureChannelsFromDevice()
        {
            if (_selectedLCSDevice != null)
            {
                SelectedDryBulbChannel = ReportChannels.FirstOrDefault(c => c.ChannelIndex == 0 && c.Dataset.Device == _selectedLCSDevice);
                SelectedWetBulbChannel = ReportChannels.FirstOrDefault(c => c.ChannelIndex == 1 && c.Dataset.Device == _selectedLCSDevice);
            }
            else
            {
                // The chained assignment clears dry bulb first and then wet bulb.
                SelectedWetBulbChannel = SelectedDryBulbChannel = null;
            }
        }
    }
}
