/*
 * Shows the communication device providers and the USB and serial search switches on the
 * preferences screen. Providers is filled once from DeviceRegistry.CommProviders, with each entry
 * wrapped by DeviceProviderVMFactory, and is then kept in step with that collection through a weak
 * collection-changed subscription. The search switches keep no state of their own. They read and
 * write CommManager.EnabledInterfaces directly, so a change takes effect at once. LoadSettings
 * copies the stored flags into CommManager, and SaveChanges copies CommManager's current flags
 * back into the application settings.
 */
using VelleNix.Communications;
using MTControls.Helpers;
using MTCommon.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace LORRIRIA.PreferenceUI
{
    public class CommunicationsPrefsVM : PrefsVM
    {
        private WeakEventListener.CollectionChangedWeakEventSource _sourceChanged;
        private ObservableCollection<DeviceProviderVM> _providers;

        public CommunicationsPrefsVM()
        {
            Providers = new ObservableCollection<DeviceProviderVM>(DeviceRegistry.CommProviders.Select(a => DeviceProviderVMFactory.GetVM(a as DeviceProviderBase)));

            // Changes to the registry collection reach this VM through the weak event source
            // rather than through a direct subscription on DeviceRegistry.CommProviders.
            _sourceChanged = new WeakEventListener.CollectionChangedWeakEventSource();
            _sourceChanged.CollectionChanged += _sourceChanged_CollectionChanged;
            _sourceChanged.SetEventSource(DeviceRegistry.CommProviders);
        }

        public ObservableCollection<DeviceProviderVM> Providers
        {
            get { return _providers; }
            private set { _providers = value; }
        }

        public bool SearchForIP
        {
            // IP search is not offered: the getter reports false, assignments are discarded, and
            // SaveChanges stores false as well.
            get { return false; }
            set { return; }
        }

        public bool SearchForUSB
        {
            get
            {
                // Tests a single flag in the mask; for example, with Serial and USB both enabled
                // the AND keeps the USB bit, so this returns true.
                return (CommManager.EnabledInterfaces & SearchInterfaces.USB) == SearchInterfaces.USB;
            }
            set
            {
                if (value)
                {
                    // EnabledInterfaces is a flags value, so the value returned by Add has to be
                    // written back to CommManager.
                    CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Add(SearchInterfaces.USB);
                    return;
                }
                CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Remove(SearchInterfaces.USB);
            }
        }

        public bool SearchForSerial
        {
            get
            {
                return (CommManager.EnabledInterfaces & SearchInterfaces.Serial) == SearchInterfaces.Serial;
            }
            set
            {
                if (value)
                {
                    CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Add(SearchInterfaces.Serial);
                    return;
                }
                CommManager.EnabledInterfaces = CommManager.EnabledInterfaces.Remove(SearchInterfaces.Serial);
            }
        }

        private void _sourceChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                // New providers go through the same factory the constructor uses, so a MiWiManager
                // added later still gets its own VM type.
                foreach (DeviceProviderBase provider in e.NewItems.OfType<DeviceProviderBase>())
                {
                    Providers.Add(DeviceProviderVMFactory.GetVM(provider));
                }
            }

            if (e.OldItems != null)
            {
                foreach (DeviceProviderBase provider in e.OldItems.OfType<DeviceProviderBase>())
                {
                    // A removed provider is matched by reference against the Provider wrapped by
                    // each VM.
                    Providers.Remove(Providers.First(a => a.Provider == provider));
                }
            }
        }

        public override void SaveChanges()
        {
            Properties.Settings.Default.AllowSerialSearch = SearchForSerial;
            Properties.Settings.Default.AllowUSBSearch = SearchForUSB;
            Properties.Settings.Default.AllowIPSearch = false;
        }

        public override void LoadSettings()
        {
            // Starts from None and ORs in only serial and USB, so the stored IP flag is never
            // applied.
            SearchInterfaces interfaces = SearchInterfaces.None;

            if(Properties.Settings.Default.AllowSerialSearch)
                interfaces |= SearchInterfaces.Serial;

            if(Properties.Settings.Default.AllowUSBSearch)
                interfaces |= SearchInterfaces.USB;

            CommManager.EnabledInterfaces = interfaces;
        }
    }
}
