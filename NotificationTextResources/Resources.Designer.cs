namespace TextResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TextResources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread&apos;s CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string COM_SID_CANCEL {
            get {
                return ResourceManager.GetString("COM_SID_CANCEL", resourceCulture);
            }
        }
        
        public static string COM_SID_CLOSE {
            get {
                return ResourceManager.GetString("COM_SID_CLOSE", resourceCulture);
            }
        }
        
        public static string COM_SID_DELETE {
            get {
                return ResourceManager.GetString("COM_SID_DELETE", resourceCulture);
            }
        }
        
        public static string COM_SID_DELETE_ALL {
            get {
                return ResourceManager.GetString("COM_SID_DELETE_ALL", resourceCulture);
            }
        }
        
        public static string COM_SID_OK {
            get {
                return ResourceManager.GetString("COM_SID_OK", resourceCulture);
            }
        }
        
        public static string COM_SID_PLEASE_WAIT_DOT_KR_MEDIA {
            get {
                return ResourceManager.GetString("COM_SID_PLEASE_WAIT_DOT_KR_MEDIA", resourceCulture);
            }
        }
        
        public static string COM_SID_POPUP_WIDGET_SHOW_GUIDE {
            get {
                return ResourceManager.GetString("COM_SID_POPUP_WIDGET_SHOW_GUIDE", resourceCulture);
            }
        }
        
        public static string COM_SID_SETTINGS {
            get {
                return ResourceManager.GetString("COM_SID_SETTINGS", resourceCulture);
            }
        }
        
        public static string COM_SID_VOICE_NOTIFICATION {
            get {
                return ResourceManager.GetString("COM_SID_VOICE_NOTIFICATION", resourceCulture);
            }
        }
        
        public static string TV_SID_BUTTON {
            get {
                return ResourceManager.GetString("TV_SID_BUTTON", resourceCulture);
            }
        }
        
        public static string TV_SID_NOTIFICATION_MIX_VIEW_ALL {
            get {
                return ResourceManager.GetString("TV_SID_NOTIFICATION_MIX_VIEW_ALL", resourceCulture);
            }
        }
        
        public static string TV_SID_NOTIFI_DO_U_WANT_DEL_ALL_NOTI {
            get {
                return ResourceManager.GetString("TV_SID_NOTIFI_DO_U_WANT_DEL_ALL_NOTI", resourceCulture);
            }
        }
        
        public static string TV_SID_NOTIFI_NEW_NOTI {
            get {
                return ResourceManager.GetString("TV_SID_NOTIFI_NEW_NOTI", resourceCulture);
            }
        }
        
        public static string TV_SID_THERE_NO_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("TV_SID_THERE_NO_NOTIFICATIONS", resourceCulture);
            }
        }
    }
}
