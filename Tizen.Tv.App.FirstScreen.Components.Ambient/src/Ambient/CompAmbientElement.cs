/*
 * Builds the UI JSON for an ambient launcher element from the config.json in its package's shared
 * resource folder. Update resolves that folder, reads only the version field to choose a parser,
 * and hands off to ProcessVer5 for version 5 or ProcessVer6 for versions 6 and 7. Both parsers
 * pick normal or high-contrast icon file names from the HighContrast config value, prefix them
 * with rootpath, and return a JObject with title, type and the two icon paths. Update then adds an
 * empty extension object, stores the text in UIJson and reads the title back from it. rootpath
 * must be set before either parser runs.
 */
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Components.Ambient
{
    class CompAmbientElement : Element
    {
        /// <summary>
        /// Holds only the version field, so any config layout can be read far enough to pick a
        /// parser.
        /// </summary>
        public class ConfigCommon
        {
            public string version;
        }

        /// <summary>
        /// Flat layout: a single title and one set of normal and high-contrast icon names for every
        /// language.
        /// </summary>
        public class ConfigVer5 : ConfigCommon
        {
            public Title title = new Title();
            public Normal normal = new Normal();
            public HighConstrast highconstrast = new HighConstrast();

            public class Title
            {
                public string normal;
            }

            public class Normal
            {
                public string focused_icon = null;
                public string unfocused_icon = null;
            }

            public class HighConstrast
            {
                public string focused_icon = null;
                public string unfocused_icon = null;
            }
        }

        /// <summary>
        /// Per-language layout: each entry reuses the version 5 title and icon types and is keyed
        /// by a culture name or "default".
        /// </summary>
        public class ConfigVer6 : ConfigCommon
        {
            public Language[] language;

            public class Language
            {
                public string language;
                public ConfigVer5.Title title;
                public ConfigVer5.Normal normal;
                public ConfigVer5.HighConstrast highconstrast;
            };
        }
        /// <summary>
        /// Filled by ExtractTitle after each successful Update; set to a single space when
        /// extraction fails.
        /// </summary>
        public string title;
        public CompAmbientElement(Entity entity)
            :base(entity)
        {

        }

        //루트경로(config.json)을 읽어 버전을 알아낸다음
        //버전에따라서 처리를해서, 같은형태(normal+title+focused_icon+unfocused_icon)의 JObject만듦

        public string rootpath = "";

        /// <summary>
        /// Returns the parsed version number, or 0 when the file can't be read, parsed or holds a
        /// non-integer version; 0 falls to the unknown-version branch in Update.
        /// </summary>
        private int Version(string path)
        {
            ConfigCommon config = null;
            try
            {
                using (StreamReader r = new StreamReader(path))
                {
                    string json = r.ReadToEnd();
                    config = JsonConvert.DeserializeObject<ConfigCommon>(json);
                    Logger.Debug(string.Format("DATA:{0}, {1}", json, config.version));
                    // int.Parse turns "6" into 6; a missing version makes it throw, which lands in
                    // the catch below.
                    return int.Parse(config.version);

                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return 0;
        }

        public JObject ProcessVer5()
        {
            ConfigVer5 config = new ConfigVer5();

            // These default names survive only if reading or parsing throws, since a successful
            // parse replaces the whole config object.
            config.highconstrast.focused_icon = config.normal.focused_icon = "focused_icon.jpg";
            config.highconstrast.unfocused_icon = config.normal.unfocused_icon = "unfocused_icon.jpg";

            try
            {
                using (StreamReader r = new StreamReader(rootpath + "config.json"))
                {
                    string json = r.ReadToEnd();
                    config = JsonConvert.DeserializeObject<ConfigVer5>(json);
                    Logger.Debug(string.Format("DATA:{0}", json));

                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }


            //Deserialize된 정보를 샘플로 출력
            Logger.Debug(string.Format("Version                     : {0}", config.version));
            Logger.Debug(string.Format("normal.focused_icon         : {0}", config.normal.focused_icon));
            Logger.Debug(string.Format("normal.unfocused_icon       : {0}", config.normal.unfocused_icon));
            Logger.Debug(string.Format("highconstrast.focused_icon  : {0}", config.highconstrast.focused_icon));
            Logger.Debug(string.Format("highconstrast.unfocused_icon: {0}", config.highconstrast.unfocused_icon));
            Logger.Debug(string.Format("title.normal                : {0}", config.title.normal));

            int isEnableHCFeature;
            // The value read here picks the icon set: 0 selects the normal icons, any other value
            // the high-contrast ones.
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out isEnableHCFeature);

            string focusedPath = "";
            string unfocusedPath = "";

            if (isEnableHCFeature == 0)
            {
                // Icon names are relative to rootpath, e.g. "focused_icon.jpg" becomes rootpath +
                // "focused_icon.jpg".
                focusedPath = rootpath + config.normal.focused_icon;
                unfocusedPath = rootpath + config.normal.unfocused_icon;
            }
            else
            {
                focusedPath = rootpath + config.highconstrast.focused_icon;
                unfocusedPath = rootpath + config.highconstrast.unfocused_icon;
            }

            // A null or empty title is stored as "" so the JSON always has a string title.
            var title = string.IsNullOrEmpty(config.title.normal) ? "" : config.title.normal;


            Logger.Debug("focused_icon   : " + focusedPath);
            Logger.Debug("unfocused_icon : " + unfocusedPath);
            Logger.Debug("title          : " + title);

            // Key names here are the ones ExtractTitle and the UI read back from UIJson.
            JObject json_output = new JObject();
            json_output.Add("title", title);
            json_output.Add("type", "AmbientLauncher");
            json_output.Add("focused_icon", focusedPath);
            json_output.Add("unfocused_icon", unfocusedPath);

            return json_output;
        }

        /// <summary>
        /// Serves versions 6 and 7; useV7 only changes the type field of the result.
        /// </summary>
        public JObject ProcessVer6(bool useV7 = false)
        {
            ConfigVer6 config = new ConfigVer6();

            // The culture string, such as "en-US", is matched exactly against each entry's
            // language value.
            string currentCulture = CultureInfo.CurrentCulture.ToString();
            Logger.Debug(string.Format("Culture : {0} / {1}", CultureInfo.CurrentCulture, currentCulture));
            string json = "";
            try
            {
                using (StreamReader r = new StreamReader(rootpath + "config.json"))
                {
                    json = r.ReadToEnd();
                    config = JsonConvert.DeserializeObject<ConfigVer6>(json);
                    Logger.Debug(string.Format("DATA:{0}", json));

                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            //Deserialize된 정보를 샘플로 출력
            ConfigVer6.Language call = null;
            ConfigVer6.Language defaultLanguage = null;
            Logger.Debug(string.Format("Version                     : {0}", config.version));
            foreach (ConfigVer6.Language search in config.language)
            {
                Logger.Debug(string.Format("language                    : {0}", search.language));
                Logger.Debug(string.Format("normal.focused_icon         : {0}", search.normal.focused_icon));
                Logger.Debug(string.Format("normal.unfocused_icon       : {0}", search.normal.unfocused_icon));
                Logger.Debug(string.Format("highconstrast.focused_icon  : {0}", search.highconstrast.focused_icon));
                Logger.Debug(string.Format("highconstrast.unfocused_icon: {0}", search.highconstrast.unfocused_icon));
                Logger.Debug(string.Format("title.normal                : {0}", search.title.normal));

                // An exact culture match wins over "default"; if several entries match, the last
                // one in the array is used.
                if (search.language == currentCulture)
                {
                    call = search;
                }
                else if (search.language == "default")
                {
                    defaultLanguage = search;
                }
            }

            // Falls back to the "default" entry when no entry names the current culture.
            if (call == null)
            {
                call = defaultLanguage;
            }

            // With neither a match nor a default entry there is nothing to show, so null is
            // returned and Update stops without setting UIJson.
            if (call == null)
            {
                Logger.Exception(new Exception(string.Format("Can't search language code : curr:{0} , {1}", currentCulture, json)));
                return null;
            }

            int isEnableHCFeature;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.HighContrast, out isEnableHCFeature);

            string focusedPath = "";
            string unfocusedPath = "";

            if (isEnableHCFeature == 0)
            {
                focusedPath = rootpath + call.normal.focused_icon;
                unfocusedPath = rootpath + call.normal.unfocused_icon;
            }
            else
            {
                focusedPath = rootpath + call.highconstrast.focused_icon;
                unfocusedPath = rootpath + call.highconstrast.unfocused_icon;
            }

            var title = string.IsNullOrEmpty(call.title.normal) ? "" : call.title.normal;


            Logger.Debug("focused_icon   : " + focusedPath);
            Logger.Debug("unfocused_icon : " + unfocusedPath);
            Logger.Debug("title          : " + title);

            JObject json_output = new JObject();
            json_output.Add("title", title);
            // Version 7 configs are marked "AmbientLauncherV2", versions 5 and 6
            // "AmbientLauncher".
            json_output.Add("type", useV7 ? "AmbientLauncherV2" : "AmbientLauncher");
            json_output.Add("focused_icon", focusedPath);
            json_output.Add("unfocused_icon", unfocusedPath);

            return json_output;
        }

        /// <summary>
        /// Must run before the element is shown: it sets rootpath, which both parsers read, and
        /// then UIJson and title.
        /// </summary>
        public override void Update()
        {
            try
            {
                Package pkg =PackageManager.GetPackage(Parent.InstanceID);
                // The package root plus "/shared/res/" is the folder holding config.json and the
                // icon files.
                rootpath = pkg.RootPath + "/shared/res/";
            }
            catch (Exception e)
            {
                // On failure rootpath is built from a fixed apps path and the instance ID, so
                // later reads still have a folder to try.
                Logger.Exception(e);

                // Failed to get the root path with given app_id, attempt to get it with the static path
                rootpath = string.Format("/usr/apps/{0}/shared/res/", Parent.InstanceID);
            }
            Logger.Debug("PkgRootPath:" + rootpath);

            // Get Configuration Version from [rootpath]config.json
            int version = Version(rootpath + "config.json");

            JObject json = null;

            // Only versions 5, 6 and 7 produce output; 0 from a failed read or any other value is
            // logged and leaves json null.
            switch (version)
            {
                case 5:
                    json = ProcessVer5();
                    break;
                case 6:
                    json = ProcessVer6();
                    break;
                case 7:
                    json = ProcessVer6(true);
                    break;
                default:
                    Logger.Exception(new Exception(string.Format("Unknown version : {0}", version)));
                    break;
            }
            // A null result leaves UIJson and title unchanged from any earlier Update.
            if (json == null)
            {
                return;
            }
            var extenion = new JObject();
            // An empty extension object is always added, so the JSON has the same keys for every
            // config version.
            json.Add("extension", extenion);

            UIJson = json.ToString();
            Logger.Debug(string.Format("UIJson : {0}", UIJson));

            // Runs after UIJson is set because it parses that text rather than the JObject.
            ExtractTitle();

        }

        //UIJson으로부터 타이틀을 읽어들인다.
        //타이틀을 구하지 못해도 예외를 처리하지 않는다.
        private void ExtractTitle()
        {
            try
            {
                var root = JObject.Parse(UIJson);
                // A missing title key makes the indexer return null, so ToString throws and the
                // catch below runs.
                title = root["title"].ToString();
                Logger.Debug(string.Format("Extracted Tile : {0}", title));
            }
            catch (Exception e)
            {
                Logger.Debug(string.Format("No Title : {0}", e));
                // A single space rather than an empty string is stored when no title can be read.
                title = " ";
            }
        }
    }
}
