/*
 * Keeps the music player's shuffle and repeat settings in one shared instance. The instance reads
 * them once, as JSON stored under a Vconf string key, when it is built. The setters change only
 * the in-memory values, so callers must call Save to write them back.
 */
using MyContents.Common;
using Tizen.TV.System;
using Tizen.TV.Service.SAF;
using LitJson;

namespace MyContents.Musicplayer
{
    public class ConfigModel
    {
        private static readonly ConfigModel instance = new ConfigModel();
        private string shuffleMode;
        private string repeatMode;
        /// <summary>
        /// Vconf key for a JSON object with the fields shuffleMode and repeatMode.
        /// </summary>
        private string key = "db/mycontents/playerInfo";

        private ConfigModel()
        {
            // These defaults stay only when the stored string is null or empty. Otherwise both
            // values are replaced with the strings read from the stored JSON.
            shuffleMode = "false";
            repeatMode = "off";
            string currentConfigs = Vconf.GetString(key);
            if(currentConfigs != null && currentConfigs != "")
            {
                JsonData jsonData = JsonMapper.ToObject(currentConfigs);
                shuffleMode = (string)jsonData["shuffleMode"]; 
                repeatMode = (string)jsonData["repeatMode"]; 
            }
        }

        public static ConfigModel GetInstance()
        {
            return instance;
        }

        public string ShuffleMode
        {
            get { return shuffleMode; }
            set { shuffleMode = value; }
        }

        public string RepeatMode
        {
            get { return repeatMode; }
            set { repeatMode = value; }
        }

        public void Save()
        {
            // Serializes both current values into one JSON object and overwrites the whole stored
            // string, so a change to either setting rewrites both.
            string jsonObject = JsonHelper.Convert2Json<VconfParam>(new VconfParam()
            {
                shuffleMode = shuffleMode,
                repeatMode = repeatMode
            });
            Logger.E("Save :" + jsonObject);
            Vconf.SetString(key, jsonObject);
        }
    }
}
