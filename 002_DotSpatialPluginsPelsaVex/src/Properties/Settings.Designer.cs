namespace DotSpatial.Plugins.PelsaVex.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SKS_Skogsdataportalen_GetCapabilities_Url {
            get {
                return ((string)(this["SKS_Skogsdataportalen_GetCapabilities_Url"]));
            }
            set {
                this["SKS_Skogsdataportalen_GetCapabilities_Url"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Lmv_AllmannaKartor_SLU_GetCapabilties_Url {
            get {
                return ((string)(this["Lmv_AllmannaKartor_SLU_GetCapabilties_Url"]));
            }
            set {
                this["Lmv_AllmannaKartor_SLU_GetCapabilties_Url"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NV_Natura2000_GetCapabilties_Url {
            get {
                return ((string)(this["NV_Natura2000_GetCapabilties_Url"]));
            }
            set {
                this["NV_Natura2000_GetCapabilties_Url"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Topowebb_GetCapabilities_Url {
            get {
                return ((string)(this["Topowebb_GetCapabilities_Url"]));
            }
            set {
                this["Topowebb_GetCapabilities_Url"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("www.google.com")]
        public string InternetCheckHost {
            get {
                return ((string)(this["InternetCheckHost"]));
            }
            set {
                this["InternetCheckHost"] = value;
            }
        }
    }
}
