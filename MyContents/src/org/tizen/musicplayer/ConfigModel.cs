/*
 * Holds the player's shuffle and repeat settings as strings in one shared instance, created when
 * the type is first used. The constructor loads both from a JSON string stored under a fixed vconf
 * key and falls back to "false" and "off" when nothing is stored. The property setters change only
 * memory. Save writes both values back as JSON under the same key, so a change survives a restart
 * only if Save is called after it.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using LitJson;

namespace org.tizen.musicplayer
{
    public class ConfigModel
    {
        private static readonly ConfigModel instance = new ConfigModel();
        private string shuffleMode;
        private string repeatMode;

        private string key = "db/mycontents/playerInfo";

        private ConfigModel()
        {
            shuffleMode = "false";
            repeatMode = "off";
            String valueStr = Vconf.GetString(key);
            // A null or empty stored string keeps the defaults set just above.
            if (valueStr != null && valueStr != "")
            {
                JsonData data = JsonMapper.ToObject(valueStr);
                shuffleMode = (String)data["shuffleMode"];
                repeatMode = (String)data["repeatMode"];
            }
        }

        public static ConfigModel GetInstance()
        {
            return instance;
        }

        public string ShuffleMode
        {
            get
            {
                return shuffleMode;
            }
            set
            {
                this.shuffleMode = value;
            }
        }

        public string RepeatMode
        {
            get
            {
                return repeatMode;
            }
            set
            {
                this.repeatMode = value;
            }
        }

        public void Save()
        {

            VconfParam param = new VconfParam();
            param.shuffleMode = shuffleMode;
            param.repeatMode = repeatMode;
            string jsonString = JsonHelper.Convert2Json<VconfParam>(param);
            Logger.E("Save :" + jsonString);
            Vconf.SetString(key, jsonString);
        }
    }
}
