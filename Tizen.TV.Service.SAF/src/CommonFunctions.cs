/*
 * Provides two static helpers. One reads the menu language from Vconf and reshapes it into a .NET
 * culture name. The other copies matching JSON fields onto an object's public properties as
 * strings, logging any exception instead of throwing it.
 */
using System;
using Tizen.TV.System;
using LitJson;
using System.Reflection;

namespace Tizen.TV.Service.SAF
{
    public class CommonFunctions
    {
		
		public static string TizenToDotnetLocale()
		{
			string locale = Vconf.GetString("db/menu_widget/language");

			SAFLogger.Log("menuLang = " + locale);

			// Keeps only the text before the first dot, e.g. "en_US.UTF-8" becomes "en_US".
			if (locale.Contains("."))
			{
				locale = locale.Split('.')[0];
			}

			SAFLogger.Log("locale.split(.)[0] = " + locale);

			// Only these values get a special mapping; every other value just has its underscores
			// turned into hyphens below, e.g. "ko_KR" becomes "ko-KR".
			switch (locale)
			{
				case "az_AZ":
					locale = "az-AZ";
					break;
				case "bs_BA":
					locale = "bs";
					break;
				case "sr_RS":
					locale = "sr";
					break;
				case "uz_UZ":
				case "uz_UZ@cyrillic":
					locale = "uz-Cyrl-UZ";
					break;
				case "pa_PK":
					locale = "pa-IN";
					break;
			}
			
			string resultLocale = locale.Replace('_', '-');
			SAFLogger.E("TizenToDotnetLocale() = " + resultLocale);
			return resultLocale;
		}

        public static void DeserializeObjectFromJson(Object model, JsonData jObj)
        {
            try
            {
                if (model != null)
                {
                    var type = model.GetType();
                    foreach (var pi in type.GetProperties())
                    {
                        string name = pi.Name;
                        object value = pi.GetValue(model, null);
                        string val = "";

                        if (jObj.ContainsKey(name) && jObj[name] != null)
                        {
                            val = jObj[name].ToString();

                            // Each matched JSON value is assigned in its string form; if SetValue
                            // throws, the catch below logs it and the remaining properties are not
                            // visited.
                            pi.SetValue(model, val);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SAFLogger.Log("e = " + e.Message);
            }
        }
    }
}
