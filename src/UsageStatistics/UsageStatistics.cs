/*
 * Collects usage statistics for the application and sends them on. An instance is built or loaded
 * from MTDB, then filled by Append* calls as devices connect, start, stop, reset, download and
 * stream readings. Per-model counters live in LoggerInfos, which AddOrUpdateDeviceUsageInfo
 * creates on first use. UpdateSystemInfo takes a fresh snapshot of the machine, OS, culture,
 * screen and driver details on construction and again on Post. Save persists the object as XML and
 * Post uploads it; Load, Save and Post all do nothing unless the CollectUsageStatistics setting is
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Reports;
using LORRIRIA.ErrorReporting;
using LORRIRIA.Helper_Classes;
using VelleNix;
using System.Xml.Serialization;
using Microsoft.VisualBasic.Devices;
using System.Threading;

using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using System.Security.Cryptography;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// Root object of the usage report. Properties marked XmlAttribute serialize as attributes,
    /// while ScreenSizes, LoggerInfos, StatisticUsages and Ids serialize as child elements.
    /// </summary>
    public class UsageStatistics
    {
        /// <summary>
        /// XmlSerializer also runs this constructor when Load deserializes. The system snapshot and
        /// StartOfCollection set here are therefore overwritten by any values present in the stored
        /// XML.
        /// </summary>
        public UsageStatistics()
        {
            // -1 marks a value that was never measured. Nothing in this class writes ScreenSizeX,
            // ScreenSizeY, RunTimeSeconds or RAMCount afterwards, so they keep -1 unless the XML
            // or other code supplies a value.
            ScreenSizeX = -1;
            ScreenSizeY = -1;
            RunTimeSeconds = -1;
            RAMCount = -1;
            LinkedStatisticsCreated = 0;
            LinkedDataTablesCreated = 0;
            LinkedGraphsCreated = 0;
            NewStatisticsCreated = NewDataTablesCreated = NewGraphsCreated = ReportSearchCount = DatasetSearchCount = DeviceSearchCount = 0;
            StartOfCollection = DateTime.Now;
            SerialHashes = new List<string>();
            LoggerInfos = new List<LoggerInfoUsageStatistic>();
            StatisticUsages = new ItemVoter();

            // Must come after the collections are created, so every field the report needs is
            // filled before any Append call.
            UpdateSystemInfo();
        }

        [XmlAttribute("RunTimeSeconds")]
        public int RunTimeSeconds { get; set; }

        [XmlAttribute("ScreenSizeX")]
        public double ScreenSizeX { get; set; }

        [XmlAttribute("ScreenSizeY")]
        public double ScreenSizeY { get; set; }

        [XmlAttribute("RAMCount")]
        public double RAMCount { get; set; }

        [XmlAttribute("Internal")]
        public bool Internal { get; set; }

        [XmlAttribute("OSPlatform")]
        public string OSPlatform { get; set; }
        [XmlAttribute("OSVersion")]
        public string OSVersionString { get; set; }
        [XmlAttribute("OSServicePack")]
        public string OSServicePack { get; set; }
        [XmlAttribute("OSArchitecture")]
        public int OSArchitecture { get; set; }
        [XmlAttribute("LORRIRIAVersion")]
        public string LORRIRIAVersionString { get; set; }
        [XmlAttribute("DLLVersion")]
        public string DLLVersionString { get; set; }
        [XmlAttribute("DDDVersion")]
        public string DDDVersionString { get; set; }
        [XmlAttribute("ReportVersion")]
        public int ReportVersion { get; set; }
        [XmlAttribute("Runs")]
        public int Runs { get; set; }
        [XmlAttribute("TotalBootTime")]
        public double TotalBootTime { get; set; }
        [XmlAttribute("StartOfCollection")]
        public DateTime StartOfCollection { get; set; }
        [XmlAttribute("EndOfCollection")]
        public DateTime EndOfCollection { get; set; }
        [XmlAttribute("TotalRunTimeSeconds")]
        public int TotalRunTimeSeconds { get; set; }
        [XmlAttribute("ProcessorCount")]
        public int ProcessorCount { get; set; }
        [XmlAttribute("TotalSystemRAM")]
        public ulong TotalSystemRAM { get; set; }
        [XmlAttribute("TotalRAMCount")]
        public double TotalRAMCount { get; set; }

        [XmlAttribute("CLRVersionString")]
        public string CLRVersionString { get; set; }

        [XmlAttribute("CurrentCulture")]
        public string CurrentCulture { get; set; }

        [XmlAttribute("CurrentUICulture")]
        public string CurrentUICulture { get; set; }

        [XmlAttribute("InstalledUICulture")]
        public string InstalledUICulture { get; set; }

        [XmlAttribute("USBVersion")]
        public string USBVersion { get; set; }

        [XmlAttribute("USBAPIVersion")]
        public string USBAPIVersion { get; set; }

        [XmlAttribute("USBHIDVersion")]
        public string USBHIDVersion { get; set; }

        [XmlAttribute("USBHIDAPIVersion")]
        public string USBHIDAPIVersion { get; set; }

        [XmlAttribute("ScreenCount")]
        public int ScreenCount { get; set; }

        [XmlAttribute("PrimaryScreenSizeX")]
        public double PrimaryScreenSizeX { get; set; }

        [XmlAttribute("PrimaryScreenSizeY")]
        public double PrimaryScreenSizeY { get; set; }

        [XmlAttribute("TotalScreenSizeX")]
        public double TotalScreenSizeX { get; set; }

        [XmlAttribute("TotalScreenSizeY")]
        public double TotalScreenSizeY { get; set; }

        public ScreenBounds[] ScreenSizes { get; set; }

        /// <summary>
        /// XmlIgnore means the hashes never reach storage or the upload. After Load the list starts
        /// empty, and only UniqueSerials, set in Post, carries a count out.
        /// </summary>
        [XmlIgnore]
        public List<string> SerialHashes { get; set; }

        public List<LoggerInfoUsageStatistic> LoggerInfos { get; set; }

        public ItemVoter StatisticUsages { get; set; }

        [XmlAttribute("TotalStartedDevices")]
        public int TotalStartedDevices { get; set; }

        [XmlAttribute("TotalDatasets")]
        public int TotalDatasets { get; set; }

        [XmlAttribute("DatasetFolders")]
        public int DatasetFolders { get; set; }

        [XmlAttribute("ReportFolders")]
        public int ReportFolders { get; set; }

        [XmlAttribute("TotalReports")]
        public int TotalReports { get; set; }

        [XmlAttribute("UniqueSerials")]
        public int UniqueSerials { get; set; }

        [XmlAttribute("DeviceSearchCount")]
        public int DeviceSearchCount { get; set; }

        [XmlAttribute("DatasetSearchCount")]
        public int DatasetSearchCount { get; set; }

        [XmlAttribute("ReportSearchCount")]
        public int ReportSearchCount { get; set; }

        [XmlAttribute("NewGraphsCreated")]
        public int NewGraphsCreated { get; set; }

        [XmlAttribute("NewDataTablesCreated")]
        public int NewDataTablesCreated { get; set; }

        [XmlAttribute("NewStatisticsCreated")]
        public int NewStatisticsCreated { get; set; }

        [XmlAttribute("LinkedGraphsCreated")]
        public int LinkedGraphsCreated { get; set; }

        [XmlAttribute("LinkedDataTablesCreated")]
        public int LinkedDataTablesCreated { get; set; }

        [XmlAttribute("LinkedStatisticsCreated")]
        public int LinkedStatisticsCreated { get; set; }

        [XmlAttribute("OSName")]
        public string OSName { get; set; }

        public string[] Ids { get; set; }

        [XmlAttribute("DotNetVersionReg")]
        public int DotNetVersionReg { get; set; }
        [XmlAttribute("OSVersionReg")]
        public string OSVersionReg { get; set; }
        [XmlAttribute("OSCurVerReg")]
        public string OSCurVerReg { get; set; }
        [XmlAttribute("OSInstallType")]
        public string OSInstallType { get; set; }
        [XmlAttribute("OSReleaseId")]
        public string OSReleaseId { get; set; }
        [XmlAttribute("OSEdition")]
        public string OSEdition { get; set; }
        [XmlAttribute("WindowsUICulture")]
        public string WindowsUICulture { get; set; }
        [XmlAttribute("OSDisplayVersion")]
        public string OSDisplayVersion { get; set; }
        [XmlAttribute("OSBuild")]
        public string OSBuild { get; set; }
        [XmlAttribute("OSBuildNumber")]
        public string OSBuildNumber { get; set; }
        [XmlAttribute("OSUbr")]
        public string OSUbr { get; set; }


        /// <summary>
        /// Kind of start passed to AppendStartStatistics and on to
        /// LoggerInfoUsageStatistic.UpdateInfoStart. FullStart is 0 and the rest count up to
        /// RealTimeStart = 3.
        /// </summary>
        public enum StartType
        {
            FullStart = 0,
            QuickStart,
            BatchStart,
            RealTimeStart,
        }


        /// <summary>
        /// Adds the whole time from startTime to now, truncated to whole seconds. For example, 90.7
        /// s adds 90. Each call adds the full span again, so the caller must not pass the same
        /// start twice for overlapping periods.
        /// </summary>
        public void UpdateRunTime(DateTime startTime)
        {
            TimeSpan elapsedRunTime = DateTime.Now - startTime;

            TotalRunTimeSeconds += (int)elapsedRunTime.TotalSeconds;
        }

        /// <summary>
        /// Counts each use by the statistic's runtime type name, so two instances of the same class
        /// add to one entry.
        /// </summary>
        public void AppendStatisticUse(Statistic statistic)
        {
            try
            {
                StatisticUsages.AddOrUpdate(statistic.GetType().Name);
            }
            catch (Exception e)
            {
                // Non-critical failures are dropped so statistics never interrupt the caller. Only
                // exceptions that Utils.IsCriticalException flags are rethrown, and the same
                // pattern guards every Append method.
                if (Utils.IsCriticalException(e))
                    throw;
            }

        }

        public void AppendConnectionStatistics(Device device)
        {


            try
            {
                // Counters are kept per device model, not per physical device. Every logger of one
                // model increments the same ConnectionCount.
                var loggerInfo = AddOrUpdateDeviceUsageInfo(device);
                loggerInfo.ConnectionCount++;

                // Runs only after the counter step succeeds. If the model lookup throws, the
                // serial is not recorded either.
                UpdateSerialHash(device.SerialNumber);
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }
        }

        /// <summary>
        /// Stores the serial's string hash code as text, so a repeated serial adds nothing. The
        /// list only grows until Post reads its count and clears it.
        /// </summary>
        private void UpdateSerialHash(string serialNumber)
        {
            int hashCode = serialNumber.GetHashCode();

            // Contains is a linear scan, so each call costs time proportional to the serials seen
            // since the last Post.
            if (!SerialHashes.Contains(hashCode.ToString()))
                SerialHashes.Add(hashCode.ToString());
        }

        public void AppendStopStatistics(Device device)
        {
            try
            {
                var loggerInfo = AddOrUpdateDeviceUsageInfo(device);
                loggerInfo.StopCount++;
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }
        }

        public void AppendResetStatistics(Device device)
        {
            try
            {
                var loggerInfo = AddOrUpdateDeviceUsageInfo(device);
                loggerInfo.ResetCount++;
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }
        }

        /// <summary>
        /// Records one download: the count, the number of readings, and every value per channel.
        /// With 3 readings on a 2-channel device, ReadingCount gets one update of 3 and each of
        /// ChannelStats[0] and ChannelStats[1] gets 3 values.
        /// </summary>
        public void AppendDownloadStatistics(Dataset dSet)
        {
            LoggerInfoUsageStatistic loggerInfo = null;
            try
            {
                loggerInfo = AddOrUpdateDeviceUsageInfo(dSet.Device);
                loggerInfo.DownloadCount++;

                loggerInfo.ReadingCount.UpdateValues(dSet.Readings.Count);

                // The lambda below captures the loop variable i. This works because the foreach
                // enumerates the query inside the same iteration; deferring the enumeration would
                // read a later i.
                for(int i = 0; i<dSet.Device.Channels.Count; i++)
                {
                    foreach (double value in dSet.Readings.Select(a => a.ChannelValues[i].Value))
                    {
                        // ChannelStats was sized by the channel count of the first device of this
                        // model seen. A device with more channels throws here, and the catch drops
                        // the rest of the update while earlier increments stay.
                        loggerInfo.ChannelStats[i].UpdateValues(value);
                    }
                }
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }
        }

        /// <summary>
        /// TotalRealtimePoints counts every reading in the batch. Channel value statistics are
        /// taken only for channels that are enabled at the time of the call.
        /// </summary>
        public void AppendRealTimeReadingStatistics(Device device, IList<Device.ReadingValue> readings)
        {
            LoggerInfoUsageStatistic loggerInfo = null;

            try
            {
                loggerInfo = AddOrUpdateDeviceUsageInfo(device);

                loggerInfo.TotalRealtimePoints += readings.Count;
                for (int i = 0; i < device.Channels.Count; i++)
                {
                    if (device.Channels[i].Enabled)
                    {
                        // Indexes ChannelValues by the device channel index, so each reading must
                        // carry an entry for every channel up to the highest enabled one.
                        foreach (double value in readings.Select(a => a.ChannelValues[i].Value))
                        {
                            loggerInfo.ChannelStats[i].UpdateValues(value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }
        }

        public void AppendStartStatistics(Device sender, StartType type)
        {
            try
            {
                // Incremented before the per-model update. If that update throws, the total still
                // counts this start.
                TotalStartedDevices++;

                AddOrUpdateDeviceUsageInfoStart(sender, type);
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }
        }

        /// <summary>
        /// Finds the entry whose Model equals the device's model number, or creates and registers
        /// one. A new entry gets one empty ChannelInfoUsageStatistic per channel of the device that
        /// triggered its creation.
        /// </summary>
        private LoggerInfoUsageStatistic AddOrUpdateDeviceUsageInfo(Device device)
        {
            var devInfo = LoggerInfos.FirstOrDefault(a => a.Model == (int)device.ModelInformation.Model);
            if (devInfo == null)
            {
                devInfo = new LoggerInfoUsageStatistic()
                {
                    Model = (int)device.ModelInformation.Model
                };
                foreach (var channel in device.Channels)
                {
                    devInfo.ChannelStats.Add(new ChannelInfoUsageStatistic());
                }

                LoggerInfos.Add(devInfo);
            }
            return devInfo;
        }

        private void AddOrUpdateDeviceUsageInfoStart(Device sender, StartType type)
        {
            this.AddOrUpdateDeviceUsageInfo(sender).UpdateInfoStart(sender, type);
        }

        /// <summary>
        /// Returns null in three cases: collection is disabled, nothing is stored, or a
        /// non-critical error occurs while loading. Callers must handle null, for example by
        /// constructing a fresh instance.
        /// </summary>
        public static UsageStatistics Load()
        {
            String inputXML = null;

            try
            {
                if (!Properties.Settings.Default.CollectUsageStatistics)
                    return null;

                inputXML = MTDB.LoadUsageStatistics();

                if (inputXML == null)
                    return null;

                return LORRIRIA.Helper_Classes.XMLSerializationHelpers.Deserialize<UsageStatistics>(inputXML);
            } 
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
            }

            return null;
        }

        /// <summary>
        /// Refreshes the machine snapshot in place and keeps the collected counters. Several steps
        /// are wrapped or tested so a missing value leaves the field as it was rather than failing
        /// the whole refresh.
        /// </summary>
        public void UpdateSystemInfo()
        {
            // Fixed on every call, so a loaded report is relabelled with this value before it is
            // saved or posted again.
            ReportVersion = 7;
            Internal = LORRIRIA.Helpers.IsNetworkInternal;

            var computerInfo = new ComputerInfo();

            LORRIRIAVersionString = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            DLLVersionString = System.Reflection.Assembly.GetAssembly(typeof(VelleNix.AssemblyReferenceDummy)).GetName().Version.ToString();
            CLRVersionString = Environment.Version.ToString();
            ProcessorCount = Environment.ProcessorCount;

            OSPlatform = Environment.OSVersion.Platform.ToString();
            OSVersionString = Environment.OSVersion.Version.ToString();
            // Any failure reading the full OS name is ignored, and OSName keeps its previous
            // value, which is null on a fresh object.
            try
            {
                OSName = computerInfo.OSFullName;
            }
            catch
            {

            }
                

            OSServicePack = Environment.OSVersion.ServicePack;
            OSArchitecture = (Environment.Is64BitOperatingSystem ? 64 : 32);

            TotalSystemRAM = computerInfo.TotalPhysicalMemory;

            // A thread that never runs is created only to read the UI culture a new thread would
            // get. That value can differ from the current thread's UI culture read below.
            var unstarted = new Thread(() => { return; });
            WindowsUICulture = unstarted.CurrentUICulture.ToString();

            CurrentCulture = System.Globalization.CultureInfo.CurrentCulture.ToString();
            CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture.ToString();
            InstalledUICulture = System.Globalization.CultureInfo.InstalledUICulture.ToString();

            USBVersion = VelleNix.Communications.CP2102_USB.DriverVersionString;
            USBAPIVersion = VelleNix.Communications.CP2102_USB.DLLVersionString;
            USBHIDVersion = VelleNix.Communications.CP2110.DriverVersionString;
            USBHIDAPIVersion = VelleNix.Communications.CP2110.DLLVersionString;

            ScreenCount = System.Windows.Forms.Screen.AllScreens.Length;
            PrimaryScreenSizeX = System.Windows.SystemParameters.PrimaryScreenWidth;
            PrimaryScreenSizeY = System.Windows.SystemParameters.PrimaryScreenHeight;
            TotalScreenSizeX = System.Windows.SystemParameters.VirtualScreenWidth;
            TotalScreenSizeY = System.Windows.SystemParameters.VirtualScreenHeight;
            // Bounds of each screen in Screen.AllScreens order. ScreenCount above is the length of
            // the same array.
            ScreenSizes = System.Windows.Forms.Screen.AllScreens.Select(a => ScreenBounds.FromRectangle(a.Bounds)).ToArray();

            try
            {
                // Only Ethernet and Wi-Fi adapters are used. Each physical address is SHA-1 hashed
                // and Base64 encoded, so Ids holds one entry per matching adapter and no raw
                // address.
                var validNetworkTypes = new[] { System.Net.NetworkInformation.NetworkInterfaceType.Ethernet, System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211 };
                using (var hasher = new SHA1CryptoServiceProvider())
                {
                    // If enumeration or hashing throws, the empty catch leaves Ids with its
                    // previous value, which may be null.
                    Ids = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                        .Where(a => validNetworkTypes.Contains(a.NetworkInterfaceType))
                        .Select(a => Convert.ToBase64String(hasher.ComputeHash(a.GetPhysicalAddress().GetAddressBytes()))).ToArray();
                }
            }
            catch { }

            int dotNetVersionReg;
            // Reads the Release value of the .NET Framework 4 Full setup key. -1 records that the
            // value was absent or unreadable.
            if (Helpers.TryGetHKLMValue("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full", "Release", out dotNetVersionReg))
            {
                DotNetVersionReg = dotNetVersionReg;
            }
            else
            {
                DotNetVersionReg = -1;
            }

            // These four are reset so a missing registry value reports as empty. OSEdition,
            // OSDisplayVersion, OSBuild, OSBuildNumber and OSUbr are not reset and keep any
            // earlier value when their key is absent.
            OSVersionReg = string.Empty;
            OSCurVerReg = string.Empty;
            OSInstallType = string.Empty;
            OSReleaseId = string.Empty;
            
            int OSMajor, OSMinor;
            string TempCurVer, TempInstallType, TempReleaseId, TempOSEdition, TempDisplayVersion, TempBuild, TempBuildNumber;
            int UBR;
            var ntcurver = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            // OSVersionReg is set only when both numbers are present. Major 10 and minor 0 give
            // "10.0"; if the minor number is missing, it stays empty.
            if (Helpers.TryGetHKLMValue<int>(ntcurver, "CurrentMajorVersionNumber", out OSMajor))
            {
                if(Helpers.TryGetHKLMValue<int>(ntcurver, "CurrentMinorVersionNumber", out OSMinor))
                {
                    OSVersionReg = string.Format("{0}.{1}", OSMajor, OSMinor);
                }
            }

            if (Helpers.TryGetHKLMValue<string>(ntcurver, "CurrentVersion", out TempCurVer))
            {
                OSCurVerReg = TempCurVer;
            }

            if (Helpers.TryGetHKLMValue<string>(ntcurver, "InstallationType", out TempInstallType))
            {
                OSInstallType = TempInstallType;
            }

            if (Helpers.TryGetHKLMValue<string>(ntcurver, "ReleaseId", out TempReleaseId))
            {
                OSReleaseId = TempReleaseId;
            }

            if (Helpers.TryGetHKLMValue<string>(ntcurver, "EditionID", out TempOSEdition))
            {
                OSEdition = TempOSEdition;
            }

            if (Helpers.TryGetHKLMValue<string>(ntcurver, "DisplayVersion", out TempDisplayVersion))
            {
                OSDisplayVersion = TempDisplayVersion;
            }

            if(Helpers.TryGetHKLMValue<string>(ntcurver, "BuildBranch", out TempBuild))
            {
                OSBuild = TempBuild;
            }

            if (Helpers.TryGetHKLMValue<string>(ntcurver, "BuildLabEx", out TempBuildNumber))
            {
                OSBuildNumber = TempBuildNumber;
            }

            if (Helpers.TryGetHKLMValue<int>(ntcurver, "UBR", out UBR))
            {
                OSUbr = UBR.ToString();
            }

        }

        /// <summary>
        /// Serializes the whole object, including system info and counters but not SerialHashes,
        /// and hands the XML to MTDB. It does nothing while collection is disabled.
        /// </summary>
        public void Save()
        {
            if (!Properties.Settings.Default.CollectUsageStatistics)
                return;

            var xml = LORRIRIA.Helper_Classes.XMLSerializationHelpers.Serialize<UsageStatistics>(this);

            MTDB.SaveUsageStatistics(xml);
        }

        /// <summary>
        /// Finalizes and uploads the report. It does not call Save or reset any counters, so
        /// persisting or clearing afterwards is up to the caller.
        /// </summary>
        public void Post()
        {
            if (!Properties.Settings.Default.CollectUsageStatistics)
                return;

            EndOfCollection = DateTime.Now;

            // The count must be taken before Clear. After the clear, distinct serials start
            // counting again from zero for the next report.
            UniqueSerials = SerialHashes.Count;
            SerialHashes.Clear();

            // Re-reads the system snapshot so the upload describes the machine at send time, not
            // the time the object was created or loaded.
            UpdateSystemInfo();

            HTTPErrorReporter.SubmitUsageStatistics(LORRIRIA.Helper_Classes.XMLSerializationHelpers.Serialize(this));
        }
    }
}
