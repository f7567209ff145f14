/*
 * Tests preference view models and saved files: the addresses built from the interop settings,
 * search interfaces and providers that the communications page reads from and writes to static
 * registries, a device template written to a temporary file and read back, and binary data
 * labelled with an older assembly version that still loads. Tests that add to static state take it
 * back out in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.Cloud;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PreferenceUI;
using VelleNix;
using VelleNix.Communications;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    // DeviceTemplate.GetTemplates/SaveTemplate are not tested: their folder comes from
    // Preferences.PrefDir, which reads the settings (unresolved here). DeviceSelectionDialog's
    // serial rule (six digits below model 256, else seven) runs only in its WPF OK handler. The
    // private labels (supported models, default names, labeling) keep WPF image fields, so their
    // classes do not load under Mono.
    public class BrandingAndDeviceTests
    {
        [Fact]
        public void InteropAddresses_FollowNamePortAndScheme()
        {
            var vm = new InteropVM { ServiceName = "logger", HTTPPort = 8080 };
            Assert.Equal("http://localhost:8080/logger", vm.HTTPAddress);
            vm.UseHTTPS = true;
            Assert.Equal("https://localhost:8080/logger", vm.HTTPAddress);
            Assert.Equal("net.pipe://localhost/logger", vm.NamedPipeAddress);
        }

        [Fact]
        public void CommunicationsPage_SwitchesSearchInterfaces_AndFollowsProviders()
        {
            // EnabledInterfaces is static, and the page turns single flags on and off in it
            // without touching the others.
            CommManager.EnabledInterfaces = SearchInterfaces.Serial;
            var page = new CommunicationsPrefsVM();
            page.SearchForUSB = true;
            Assert.Equal(SearchInterfaces.Serial | SearchInterfaces.USB, CommManager.EnabledInterfaces);
            page.SearchForSerial = false;
            Assert.Equal(SearchInterfaces.USB, CommManager.EnabledInterfaces);
            Assert.False(page.SearchForSerial);

            // The provider list follows DeviceRegistry.CommProviders and wraps this provider in
            // its own view model.
            var manager = new MiWiManager();
            DeviceRegistry.CommProviders.Add(manager);
            try
            {
                Assert.IsType<MiWiManagerVM>(page.Providers.Single(p => p.Provider == manager));
            }
            finally
            {
                DeviceRegistry.CommProviders.Remove(manager);
            }
            // After the provider is removed from the registry, the page lists no providers.
            Assert.Empty(page.Providers);
        }

        [Fact]
        public void DeviceTemplate_IsSavedAndReadBackAsAVirtualDevice()
        {
            Device device = Device.CreateVirtualDevice(DeviceModel.DTXLoc);
            device.SerialNumber = "123456";
            // A real temporary file is used so the helper's file reading and writing run, and the
            // file is deleted in finally.
            string path = Path.GetTempFileName();
            try
            {
                SerializerHelper.SerializePreferencesFile(path, new DevTemplate { Name = "cold room", Device = device }, false);
                var read = (DevTemplate)SerializerHelper.DeserializePreferencesFile(path, false);
                Assert.Equal("cold room", read.ToString());
                Assert.Equal(DeviceModel.DTXLoc, read.Device.ModelInformation.Model);
                Assert.Equal("123456", read.Device.SerialNumber);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Writes binary data as if it came from an older build of the same assembly.
        /// </summary>
        private sealed class OlderVersionWriter : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Returning null leaves type resolution to the formatter's default binding.
                return null;
            }

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                // The stream names the same assembly with the older version, so reading it back
                // must match the name across versions.
                assemblyName = serializedType.Assembly.GetName().Name + ", Version=0.9.0.0, Culture=neutral, PublicKeyToken=null";
                typeName = serializedType.FullName;
            }
        }

        [Fact]
        public void DataWrittenByAnOlderVersion_IsReadBackByTheLoadedOne()
        {
            byte[] data;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter { Binder = new OlderVersionWriter() }.Serialize(stream, new CloudConfiguration { Key = "k1" });
                data = stream.ToArray();
            }
            // With the hidden patterns unresolved here the binder names no type itself, and the
            // formatter binds the older name to the loaded assembly.
            Assert.Null(new VersionTolerantSerializationBinder().BindToType(typeof(CloudConfiguration).Assembly.GetName().Name + ", Version=0.9.0.0", typeof(CloudConfiguration).FullName));
            Assert.Equal("k1", ((CloudConfiguration)SerializerHelper.DeserializeFromFile(data)).Key);
        }
    }
}
