/*
 * Builds the UI json for a native app element from the config.json in its package's shared/res
 * folder. Update first resolves that folder. It then reads only the version field to pick one of
 * the ProcessVer methods, stores the JObject that method returns as UIJson text, and finally pulls
 * the title back out of that text. Each processor deserializes the whole file into its version's
 * schema, picks the normal or high-contrast icon pair from the platform HighContrast setting, and
 * chooses the launcher type from parentId. Versions 6 to 8 also pick a language block by the
 * current culture, and version 8 can add a tooltip while FocusedCount is below its limit.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;

namespace Tizen.TV.Service.CoBA.Core
{
    // UI json configuration
    class CompNativeAppElement : Element
    {
        /// <summary>
        /// Maximum count to show string/ICON overlay window
        /// </summary>
        static readonly int MAX_COUNT_TO_SHOW_TOOLTIP = 1;

        /// <summary>
        /// configuration data
        /// </summary>
        public class ConfigCommon
        {
            /// <summary>
            /// Kept as a string in the json; Version parses it with int.Parse, so "6" gives 6,
            /// while a null or non-numeric value makes Version return 0.
            /// </summary>
            public string version;
        }

        /// <summary>
        /// UI json configuration 5.0
        /// </summary>
        public class ConfigVer5 : ConfigCommon
        {
            /// <summary>
            /// Initialized here so that ProcessVer5 can read title, normal and highconstrast
            /// without null checks when config.json leaves one of them out.
            /// </summary>
            public Title title = new Title();
            public Normal normal = new Normal();
            public HighConstrast highconstrast = new HighConstrast();
            public class Title {
                public string normal;
            }
            public class Normal {
                public string focused_icon = null;
                public string unfocused_icon = null;
            }
            public class HighConstrast {
                public string focused_icon = null;
                public string unfocused_icon = null;
            }
        }

        /// <summary>
        /// UI json configuration 6.0
        /// </summary>
        public class ConfigVer6 : ConfigCommon
        {
            /// <summary>
            /// Per-language blocks; ProcessVer6 takes the entry whose language equals the current
            /// culture name and falls back to the entry named "default".
            /// </summary>
            public Language[] language;
            public class Language
            {
                public string language;
                /// <summary>
                /// Reuses the version 5 shapes, so each language block carries its own title and
                /// icon pairs.
                /// </summary>
                public ConfigVer5.Title title;
                public ConfigVer5.Normal normal;
                public ConfigVer5.HighConstrast highconstrast;
            }
        }

        /// <summary>
        /// UI json configuration 8
        /// </summary>
        public class ConfigVer8 : ConfigCommon
        {
            /// <summary>
            /// ProcessVer8 compares this with "icon+text": that value selects AmbientLauncherV2,
            /// and any other value selects AmbientLauncher.
            /// </summary>
            public string type;
            public class Tooltip {
                public string message = null;
            }
            public Language[] language;
            public class Language
            {
                public string language;
                public ConfigVer5.Title title;
                public ConfigVer5.Normal normal;
                public ConfigVer5.HighConstrast highconstrast;
                /// <summary>
                /// Optional; its message goes under extension.tooltip_msg only while ShowTooltip is
                /// true and the message is non-empty.
                /// </summary>
                public Tooltip tooltip;
            }
        }

        /// <summary>
        /// title text
        /// </summary>
        public string title;

        /// <summary>
        /// Root path to package. This path contain {@code config.json} and ICONs
        /// </summary>
        public string rootpath = "";

        /// <summary>
        /// parentId
        /// </summary>
        public string parentId;

        /// <summary>
        /// focusedCount indicate the count of how many times contents focused
        /// if it less then MAX_COUNT_TO_SHOW_TOOLTIP, START will show tooltip
        /// </summary>
        int focusedCount = 0;

        /// <summary>
        /// Setter/Getter method of FocusedCount
        /// </summary>
        public int FocusedCount{
            get
            {
                return focusedCount;
            }
            set
            {
                // Values above MAX_COUNT_TO_SHOW_TOOLTIP are dropped without error: with the limit
                // of 1, setting 2 leaves the count unchanged, while 0 or 1 is stored.
                if(value <= MAX_COUNT_TO_SHOW_TOOLTIP)
                {
                    focusedCount = value;
                }
            }
        }


        /// <summary>
        /// Flag whether show tooltip or not. If FocusedCount is less then MAX_COUNT_TO_SHOW_TOOLTIP
        /// Then START UI show tooltip with ICON
        /// </summary>
        private bool ShowTooltip
        {
            get
            {
                // With the limit of 1 this holds only while the count is 0 or below; once
                // FocusedCount is set to 1, ProcessVer8 stops adding the tooltip.
                return (focusedCount < MAX_COUNT_TO_SHOW_TOOLTIP);
            }
        }

        // CONSTRUCTOR
        //
        // <param name="entity"></param>
        /// <param name="parentId"></param>
        public CompNativeAppElement(Entity entity, string parentId) : base(entity)
        {
            // parentId decides the launcher type later: a value equal to
            // ComponentAppLayer.CLASS_ID gives WebAppLauncher, and any other value gives an
            // ambient launcher type.
            this.parentId = parentId;
            FSLogger.Debug("parentId: " + parentId);
        }

        /// <summary>
        /// Get configuration json version
        /// </summary>
        /// <param name="path">configuration file path</param>
        /// <returns>version</returns>
        int Version(string path)
        {
            ConfigCommon common = null;
            try
            {
                using (StreamReader rd = new StreamReader(path))
                {
                    string raw = rd.ReadToEnd();
                    // Only the version field matters here; the chosen ProcessVer method reads and
                    // parses the whole file again with its own schema.
                    common = JsonConvert.DeserializeObject<ConfigCommon>(raw);
                    int ver = int.Parse(common.version);
                    return ver;
                }
            }catch(Exception e) {
                FSLogger.Error(e);
            }

            // Reached on a missing file, bad json, a null version or a non-numeric one; Update
            // treats 0 as an unknown version.
            return 0;
        }

        /// <summary>
        /// process for version 5
        /// </summary>
        /// <returns>JObject which is UI json</returns>
        public JObject ProcessVer5()
        {
            ConfigVer5 ver5 = new ConfigVer5();
            string    file;

            // These names stay in effect only if reading or parsing config.json fails; a
            // successful parse replaces ver5 with a new object whose icon fields come from the
            // json, or are null when absent.
            ver5.highconstrast.focused_icon = file = "focused_icon.jpg";
            ver5.highconstrast.unfocused_icon = file = "unfocused_icon.jpg";
            ver5.normal.focused_icon        = file = "focused_icon.jpg";
            ver5.normal.unfocused_icon      = file = "unfocused_icon.jpg";

            try
            {
                using (StreamReader rd = new StreamReader(rootpath + "config.json"))
                {
                    string raw = rd.ReadToEnd();
                    ver5 = JsonConvert.DeserializeObject<ConfigVer5>(raw);
                    FSLogger.Debug("DATA:" + raw);
                }
            }
            catch(Exception e) {
                FSLogger.Error(e);
            }

            FSLogger.Debug("Version                     : " + ver5.version);
            FSLogger.Debug("normal.focused_icon         : " + ver5.normal.focused_icon);
            FSLogger.Debug("normal.unfocused_icon       : " + ver5.normal.unfocused_icon);
            FSLogger.Debug("highconstrast.focused_icon  : " + ver5.highconstrast.focused_icon);
            FSLogger.Debug("highconstrast.unfocused_icon: " + ver5.highconstrast.unfocused_icon);
            FSLogger.Debug("title.normal                : " + ver5.title.normal);

            /*
             * default
             */
            int hconst;
            // A HighContrast value of 0 selects the normal icons, and any other value selects the
            // highconstrast pair; each path is rootpath plus the file name, e.g. ".../shared/res/"
            // + "focused_icon.jpg".
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out hconst);
            string fcused_icon     = "";
            string unfocused_icon  = "";

            if (hconst == 0) {
                fcused_icon     = rootpath + ver5.normal.focused_icon;
                unfocused_icon  = rootpath + ver5.normal.unfocused_icon;
            } else {
                fcused_icon     = rootpath + ver5.highconstrast.focused_icon;
                unfocused_icon  = rootpath + ver5.highconstrast.unfocused_icon;
            }

            // Turns a null title into an empty string so the JObject always gets a string value.
            string title    = (string.IsNullOrEmpty(ver5.title.normal))? "" : ver5.title.normal;

            FSLogger.Debug("focused_icon   : " + fcused_icon);
            FSLogger.Debug("unfocused_icon : " + unfocused_icon);
            FSLogger.Debug("title          : " + title);

            // Under ComponentAppLayer the element is described as a WebAppLauncher; under any
            // other parent it is an AmbientLauncher.
            if (parentId.Equals(ComponentAppLayer.CLASS_ID))
            {
                JObject uiJson = new JObject
                {
                    { "title",              title},
                    { "type",               "WebAppLauncher"},
                    { "focused_icon",       fcused_icon},
                    { "unfocused_icon",     fcused_icon}
                };
                return uiJson;
            }

            JObject _uiJson = new JObject
            {
                { "title",              title},
                { "type",               "AmbientLauncher"},
                { "focused_icon",       fcused_icon},
                { "unfocused_icon",     unfocused_icon}
            };
            return _uiJson;
        }

        /// <summary>
        /// process for version 6
        /// </summary>
        /// <returns>JObject which is UI json</returns>
        public JObject ProcessVer6(bool useV7 = false)
        {
            ConfigVer6 ver6 = new ConfigVer6();
            // The culture name, such as "en-US", must match a language entry exactly, including
            // case.
            string   culture = CultureInfo.CurrentCulture.ToString();

            FSLogger.Debug(string.Format("Culture : {0} / {1}", CultureInfo.CurrentCulture, culture));

            string raw = "";
            try
            {
                using (StreamReader rd = new StreamReader(rootpath + "config.json"))
                {
                    raw = rd.ReadToEnd();
                    ver6 = JsonConvert.DeserializeObject<ConfigVer6>(raw);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            ConfigVer6.Language lang = null;
            ConfigVer6.Language defLang = null;

            /*
             * Search language config
             */
            FSLogger.Debug("Version                     : " + ver6.version);
            // A culture match is kept and skips the default check; if several entries match, the
            // last one wins. The "default" entry is remembered as the fallback.
            foreach(var _lang in ver6.language)
            {
                if( _lang.language == culture){
                    lang = _lang;
                    continue;
                }
                if(_lang.language == "default"){
                    defLang = _lang;
                }
            }

            if( lang == null){
                lang = defLang;
            }

            // When neither the current culture nor "default" is present, the raw json is logged
            // and null is returned, and Update then logs an error when it tries to convert that
            // result to text.
            if( lang == null ){
                FSLogger.Exception(new Exception("Can't search language code : curr:" + culture + " , " + raw));
                return null;
            }

            /*
             * default
             */
            int hconst;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out hconst);
            string fcused_icon     = "";
            string unfocused_icon  = "";

            if( hconst == 0 ){
                fcused_icon     = rootpath + lang.normal.focused_icon;
                unfocused_icon  = rootpath + lang.normal.unfocused_icon;
            }else{
                fcused_icon     = rootpath + lang.highconstrast.focused_icon;
                unfocused_icon  = rootpath + lang.highconstrast.unfocused_icon;
            }

           /*
            * for version 6
            */
            string title    = (string.IsNullOrEmpty(lang.title.normal))? "" : lang.title.normal;

            FSLogger.Debug("focused_icon   : " + fcused_icon);
            FSLogger.Debug("unfocused_icon : " + unfocused_icon);
            FSLogger.Debug("title          : " + title);

            if (parentId.Equals(ComponentAppLayer.CLASS_ID))
            {
                JObject uiJson = new JObject
                {
                    { "title",              title},
                    { "type",               "WebAppLauncher"},
                    { "focused_icon",       fcused_icon},
                    { "unfocused_icon",     fcused_icon}
                };
                return uiJson;
            }

            // useV7 is true only for config version 7, and it switches the ambient type to
            // AmbientLauncherV2.
            JObject _uiJson = new JObject
            {
                { "title",              title},
                { "type",               useV7? "AmbientLauncherV2" : "AmbientLauncher"},
                { "focused_icon",       fcused_icon},
                { "unfocused_icon",     unfocused_icon}
            };
            return _uiJson;
        }


        /// <summary>
        /// process for version 8
        /// </summary>
        /// <returns>JObject which is UI json</returns>
        public JObject ProcessVer8()
        {
            ConfigVer8 ver8 = new ConfigVer8();
            string    culture = CultureInfo.CurrentCulture.ToString();

            FSLogger.Debug(string.Format("Culture : {0} / {1}", CultureInfo.CurrentCulture, culture));

            string raw = "";
            try
            {
                using (StreamReader rd = new StreamReader(rootpath + "config.json"))
                {
                    raw = rd.ReadToEnd();
                    ver8 = JsonConvert.DeserializeObject<ConfigVer8>(raw);
                    FSLogger.Debug("DATA:" + raw);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            ConfigVer8.Language lang = null;
            ConfigVer8.Language defLang = null;

            /*
             * Search language config
             */
            FSLogger.Debug("Version                     : " + ver8.version);
            FSLogger.Debug("type                        : " + ver8.type);
            // Logs every language entry before the selection; the ?. operators keep the logging
            // from throwing when a block omits normal, highconstrast, title or tooltip. The
            // selection rule is the same as for version 6.
            foreach(var _lang in ver8.language){
                FSLogger.Debug("language                    : " + _lang.language);
                FSLogger.Debug("normal.focused_icon         : " + _lang.normal?.focused_icon);
                FSLogger.Debug("normal.unfocused_icon       : " + _lang.normal?.unfocused_icon);
                FSLogger.Debug("highconstrast.focused_icon  : " + _lang.highconstrast?.focused_icon);
                FSLogger.Debug("highconstrast.unfocused_icon: " + _lang.highconstrast?.unfocused_icon);
                FSLogger.Debug("title.normal                : " + _lang.title?.normal);
                FSLogger.Debug("tooltip.message             : " + _lang.tooltip?.message);

                if( _lang.language == culture){
                    lang = _lang;
                    continue;
                }
                if(_lang.language == "default"){
                    defLang = _lang;
                }
            }

            if( lang == null){
                lang = defLang;
            }

            // With no culture or "default" entry, null is returned after logging, as in
            // ProcessVer6.
            if( lang == null ){
                FSLogger.Exception(new Exception("Can't search language code : curr:" + culture + " , " + raw));
                return null;
            }

            /*
             * default
             */
            int hconst;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HighContrast, out hconst);

            string fcused_icon     = "";
            string unfocused_icon  = "";

            if( hconst == 0 ){
                fcused_icon     = rootpath + lang.normal.focused_icon;
                unfocused_icon  = rootpath + lang.normal.unfocused_icon;
            }else{
                fcused_icon     = rootpath + lang.highconstrast.focused_icon;
                unfocused_icon  = rootpath + lang.highconstrast.unfocused_icon;
            }

            string title    = (string.IsNullOrEmpty(lang.title.normal))? "" : lang.title.normal;

            FSLogger.Debug("focused_icon   : " + fcused_icon);
            FSLogger.Debug("unfocused_icon : " + unfocused_icon);
            FSLogger.Debug("title          : " + title);
            FSLogger.Debug("tooltip_msg    : " + lang.tooltip?.message);

            if (parentId.Equals(ComponentAppLayer.CLASS_ID))
            {
                JObject uiJson = new JObject
                {
                    { "title",              title},
                    { "type",               "WebAppLauncher"},
                    { "focused_icon",       fcused_icon},
                    { "unfocused_icon",     fcused_icon}
                };

                // The tooltip is attached as "extension": {"tooltip_msg": message} only while
                // ShowTooltip holds and the chosen language has a non-empty message.
                if (ShowTooltip && !string.IsNullOrEmpty(lang.tooltip?.message))
                {
                    JObject tooltip = new JObject
                    {
                        {"tooltip_msg", lang.tooltip.message}
                    };

                    uiJson.Add("extension", tooltip);
                }

                return uiJson;
            }

            // Version 8 takes the ambient type from the file's type field instead of a parameter:
            // "icon+text" gives AmbientLauncherV2.
            JObject _uiJson = new JObject
            {
                { "title",              title},
                { "type",               (ver8.type == "icon+text")? "AmbientLauncherV2" : "AmbientLauncher"},
                { "focused_icon",       fcused_icon},
                { "unfocused_icon",     unfocused_icon}
            };

            // Same tooltip rule as in the WebAppLauncher branch.
            if (ShowTooltip && !string.IsNullOrEmpty(lang.tooltip?.message))
            {
                JObject tooltip = new JObject
                {
                    {"tooltip_msg", lang.tooltip.message}
                };

                _uiJson.Add("extension", tooltip);
            }

            return _uiJson;
        }

        /// <summary>
        /// Update method overrided from BPI
        /// It figure out configuration version and run process
        /// </summary>
        public override void Update()
        {
            try
            {
                // rootpath must be set first, because Version and every ProcessVer method read
                // rootpath + "config.json"; the trailing slash lets file names be appended
                // directly.
                rootpath = FSPackageManagerAgent.GetInstance().Path(Parent.InstanceID) + "/shared/res/";
            }
            catch(Exception e)
            {
                FSLogger.Exception(e);
                // If the package manager lookup throws, the path is built from the instance ID
                // under /usr/apps instead.
                rootpath = "/usr/apps/" + Parent.InstanceID + "/shared/res/";
            }

            FSLogger.Debug("PkgRootPath:" + rootpath);

            /*
             * Decide which configuration version is used
             */
		    int ver = Version(rootpath + "config.json");
            JObject uiJson = null;
		    // Versions 6 and 7 share one schema, and 7 only changes the ambient launcher type; any
		    // other value, including the 0 from a failed read, leaves uiJson null.
		    switch(ver)
		    {
		        case 5:
			        uiJson = ProcessVer5();
			        break;
		        case 6:
			        uiJson = ProcessVer6();
			        break;
		        case 7:
			        uiJson = ProcessVer6(true);
			        break;
		        case 8:
			        uiJson = ProcessVer8();
			        break;
                default:
                    FSLogger.Exception(new Exception(String.Format("Unknown version : {0}", ver)));
                    break;
            }

            /*
             * Update
             */
            try
            {
                // A null uiJson throws here; the exception is logged and UIJson keeps its previous
                // value.
                UIJson = uiJson.ToString();
                FSLogger.Debug("UIJson : " + UIJson);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            /*
             * Extract Title for App List
             * Application List brfore show make init List. so it need title info.
             */
            ExtractTitle();
        }

        /// <summary>
        /// Extract Title from UIJson
        /// for app list
        /// </summary>
        private void ExtractTitle()
        {
            try
            {
                // Reads the title back from the stored UIJson text, so it reflects whatever Update
                // last managed to set.
                JObject jsonValues = JObject.Parse(UIJson);
                title = jsonValues["title"].ToString();
                FSLogger.Debug("Extracted Tile : " + title);
            }catch(Exception e){
                FSLogger.Debug("No Title : " + e);
                // A single space marks that no title could be read, e.g. when UIJson is not valid
                // json or has no title key.
                title = " "; // Theres is no title
            }
        }
    }
}
