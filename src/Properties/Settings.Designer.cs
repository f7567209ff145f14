namespace LORRIRIA.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("31")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DeviceSearch {
            get {
                return ((int)(this[global::StringResolver.A(-1285026064)]));
            }
            set {
                this[global::StringResolver.A(-1285026064)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int ReportSearch {
            get {
                return ((int)(this[global::StringResolver.A(-1285026171)]));
            }
            set {
                this[global::StringResolver.A(-1285026171)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CallUpgrade {
            get {
                return ((bool)(this[global::StringResolver.A(-1285026134)]));
            }
            set {
                this[global::StringResolver.A(-1285026134)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public int CalIntervalMonths {
            get {
                return ((int)(this[global::StringResolver.A(-1285026120)]));
            }
            set {
                this[global::StringResolver.A(-1285026120)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Time24Hour {
            get {
                return ((bool)(this[global::StringResolver.A(-1285025984)]));
            }
            set {
                this[global::StringResolver.A(-1285025984)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TimeUTC {
            get {
                return ((bool)(this[global::StringResolver.A(-1285025961)]));
            }
            set {
                this[global::StringResolver.A(-1285025961)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TimeUTCAbbrev {
            get {
                return ((bool)(this[global::StringResolver.A(-1285025951)]));
            }
            set {
                this[global::StringResolver.A(-1285025951)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int GraphTitleNamingMethod {
            get {
                return ((int)(this[global::StringResolver.A(-1285025931)]));
            }
            set {
                this[global::StringResolver.A(-1285025931)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int GraphNamingInclude {
            get {
                return ((int)(this[global::StringResolver.A(-1285026032)]));
            }
            set {
                this[global::StringResolver.A(-1285026032)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("White")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Color GridBG {
            get {
                return ((global::System.Drawing.Color)(this[global::StringResolver.A(-1285025985)]));
            }
            set {
                this[global::StringResolver.A(-1285025985)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double LineThickness {
            get {
                return ((double)(this[global::StringResolver.A(-1285025846)]));
            }
            set {
                this[global::StringResolver.A(-1285025846)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string SMTPName {
            get {
                return ((string)(this[global::StringResolver.A(-1285025826)]));
            }
            set {
                this[global::StringResolver.A(-1285025826)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int SMTPPort {
            get {
                return ((int)(this[global::StringResolver.A(-1285025809)]));
            }
            set {
                this[global::StringResolver.A(-1285025809)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SMTPUsername {
            get {
                return ((string)(this[global::StringResolver.A(-1285025800)]));
            }
            set {
                this[global::StringResolver.A(-1285025800)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SearchSubfolders {
            get {
                return ((bool)(this[global::StringResolver.A(-1285025907)]));
            }
            set {
                this[global::StringResolver.A(-1285025907)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool PreserveFolderStructure {
            get {
                return ((bool)(this[global::StringResolver.A(-1284990211)]));
            }
            set {
                this[global::StringResolver.A(-1284990211)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoImportDeviceUnits {
            get {
                return ((bool)(this[global::StringResolver.A(-1285025898)]));
            }
            set {
                this[global::StringResolver.A(-1285025898)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public double WindowHeight {
            get {
                return ((double)(this[global::StringResolver.A(-1285025870)]));
            }
            set {
                this[global::StringResolver.A(-1285025870)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        public double WindowWidth {
            get {
                return ((double)(this[global::StringResolver.A(-1285017529)]));
            }
            set {
                this[global::StringResolver.A(-1285017529)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Windows.WindowState WindowState {
            get {
                return ((global::System.Windows.WindowState)(this[global::StringResolver.A(-1285017515)]));
            }
            set {
                this[global::StringResolver.A(-1285017515)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int DefaultViewHeaderText {
            get {
                return ((int)(this[global::StringResolver.A(-1285017477)]));
            }
            set {
                this[global::StringResolver.A(-1285017477)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool EnableCalPopup {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017593)]));
            }
            set {
                this[global::StringResolver.A(-1285017593)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int CalPopupDays {
            get {
                return ((int)(this[global::StringResolver.A(-1285017558)]));
            }
            set {
                this[global::StringResolver.A(-1285017558)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SMTPPassword {
            get {
                return ((string)(this[global::StringResolver.A(-1285017537)]));
            }
            set {
                this[global::StringResolver.A(-1285017537)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool SMTPSecurity {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017396)]));
            }
            set {
                this[global::StringResolver.A(-1285017396)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MailFrom {
            get {
                return ((string)(this[global::StringResolver.A(-1285017391)]));
            }
            set {
                this[global::StringResolver.A(-1285017391)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShowDataOnRealTime {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017374)]));
            }
            set {
                this[global::StringResolver.A(-1285017374)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int DisplayDistanceUnit {
            get {
                return ((int)(this[global::StringResolver.A(-1285017463)]));
            }
            set {
                this[global::StringResolver.A(-1285017463)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PrefDir {
            get {
                return ((string)(this[global::StringResolver.A(-1285017449)]));
            }
            set {
                this[global::StringResolver.A(-1285017449)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShowGraphOnStartup {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017439)]));
            }
            set {
                this[global::StringResolver.A(-1285017439)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IgnoreNoReadingsAlarms {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017272)]));
            }
            set {
                this[global::StringResolver.A(-1285017272)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShowGraphOnDownload {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017237)]));
            }
            set {
                this[global::StringResolver.A(-1285017237)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShowGridOnDownload {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017231)]));
            }
            set {
                this[global::StringResolver.A(-1285017231)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowStatisticsOnDownload {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017320)]));
            }
            set {
                this[global::StringResolver.A(-1285017320)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("26")]
        public int CurrentTheme {
            get {
                return ((int)(this[global::StringResolver.A(-1285017287)]));
            }
            set {
                this[global::StringResolver.A(-1285017287)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowSerialSearch {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017138)]));
            }
            set {
                this[global::StringResolver.A(-1285017138)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool AllowIPSearch {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017130)]));
            }
            set {
                this[global::StringResolver.A(-1285017130)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool AllowUSBSearch {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017094)]));
            }
            set {
                this[global::StringResolver.A(-1285017094)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutomaticErrorSend {
            get {
                return ((bool)(this[global::StringResolver.A(-1284926025)]));
            }
            set {
                this[global::StringResolver.A(-1284926025)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool FilterMiWiMine {
            get {
                return ((bool)(this[global::StringResolver.A(-1284906063)]));
            }
            set {
                this[global::StringResolver.A(-1284906063)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int WirelessOfflineTimeoutMinutes {
            get {
                return ((int)(this[global::StringResolver.A(-1285017203)]));
            }
            set {
                this[global::StringResolver.A(-1285017203)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int WirelessUpdateRatePercentage {
            get {
                return ((int)(this[global::StringResolver.A(-1284904256)]));
            }
            set {
                this[global::StringResolver.A(-1284904256)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool WirelessOfflineTimeoutEnabled {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017183)]));
            }
            set {
                this[global::StringResolver.A(-1285017183)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool WirelessNotifyOnOffline {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017019)]));
            }
            set {
                this[global::StringResolver.A(-1285017019)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NotifyOnLowBattery {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016985)]));
            }
            set {
                this[global::StringResolver.A(-1285016985)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool SplitNewReportTab {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017074)]));
            }
            set {
                this[global::StringResolver.A(-1285017074)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TimeFormat {
            get {
                return ((int)(this[global::StringResolver.A(-1285017066)]));
            }
            set {
                this[global::StringResolver.A(-1285017066)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool MinimizeToTray {
            get {
                return ((bool)(this[global::StringResolver.A(-1285017051)]));
            }
            set {
                this[global::StringResolver.A(-1285017051)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool ShowTimeZone {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016888)]));
            }
            set {
                this[global::StringResolver.A(-1285016888)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool PassE {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016867)]));
            }
            set {
                this[global::StringResolver.A(-1285016867)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DownloadSingleReport {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016855)]));
            }
            set {
                this[global::StringResolver.A(-1285016855)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool CollectUsageStatistics {
            get {
                return ((bool)(this[global::StringResolver.A(-1284925858)]));
            }
            set {
                this[global::StringResolver.A(-1284925858)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int PulseInterval {
            get {
                return ((int)(this[global::StringResolver.A(-1285016842)]));
            }
            set {
                this[global::StringResolver.A(-1285016842)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("1033")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int Culture {
            get {
                return ((int)(this[global::StringResolver.A(-1284926043)]));
            }
            set {
                this[global::StringResolver.A(-1284926043)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ResetCO2Color {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016934)]));
            }
            set {
                this[global::StringResolver.A(-1285016934)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MT4Data")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string InteropServiceName {
            get {
                return ((string)(this[global::StringResolver.A(-1285016914)]));
            }
            set {
                this[global::StringResolver.A(-1285016914)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mt4datauser")]
        public string InteropUserName {
            get {
                return ((string)(this[global::StringResolver.A(-1285016907)]));
            }
            set {
                this[global::StringResolver.A(-1285016907)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8080")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int InteropHTTPPort {
            get {
                return ((int)(this[global::StringResolver.A(-1285016737)]));
            }
            set {
                this[global::StringResolver.A(-1285016737)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool InteropUseHTTPS {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016735)]));
            }
            set {
                this[global::StringResolver.A(-1285016735)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InteropEnableHTTP {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016821)]));
            }
            set {
                this[global::StringResolver.A(-1285016821)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InteropEnableNamedPipes {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016813)]));
            }
            set {
                this[global::StringResolver.A(-1285016813)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool InteropEnableMaster {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016771)]));
            }
            set {
                this[global::StringResolver.A(-1285016771)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InteropPassword {
            get {
                return ((string)(this[global::StringResolver.A(-1285016613)]));
            }
            set {
                this[global::StringResolver.A(-1285016613)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int EmailConfigType {
            get {
                return ((int)(this[global::StringResolver.A(-1285016595)]));
            }
            set {
                this[global::StringResolver.A(-1285016595)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool IsExchangeAutodiscoverEnabled {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016585)]));
            }
            set {
                this[global::StringResolver.A(-1285016585)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExchangeURL {
            get {
                return ((string)(this[global::StringResolver.A(-1285016661)]));
            }
            set {
                this[global::StringResolver.A(-1285016661)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisplayAlarmsColumnInDataTable {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016647)]));
            }
            set {
                this[global::StringResolver.A(-1285016647)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string AlarmLogDir {
            get {
                return ((string)(this[global::StringResolver.A(-1285016484)]));
            }
            set {
                this[global::StringResolver.A(-1285016484)] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string CurrentThemeAccent {
            get {
                return ((string)(this[global::StringResolver.A(-1285016478)]));
            }
            set {
                this[global::StringResolver.A(-1285016478)] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OfficeSilver")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CurrentThemeName {
            get {
                return ((string)(this[global::StringResolver.A(-1285016567)]));
            }
            set {
                this[global::StringResolver.A(-1285016567)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool UpgradeTheme {
            get {
                return ((bool)(this[global::StringResolver.A(-1285016558)]));
            }
            set {
                this[global::StringResolver.A(-1285016558)] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("[{\"Model\":424,\"MajorRevMin\":3,\"NotificationThreshold\":25,\"PopupThreshold\":200},{\"Model\":425,\"MajorRevMin\":3,\"NotificationThreshold\":25,\"PopupThreshold\":200}]")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BootCountWarnSettings {
            get {
                return ((string)(this[global::StringResolver.A(-1285016537)]));
            }
        }
    }
}
