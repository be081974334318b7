/*
 * Provides helpers for the chooser: copying JSON fields onto a BaseModel by reflection, finding
 * the shared resource folder used in image paths, and returning an empty default image name.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;

using System.Reflection;
using LitJson;
using Tizen.Applications;
using Tizen.System;

namespace Tizen.TV.Chooser.Common
{
    public class CommonFunctions
    {
        public static string GetDefaultImg()
        {
            string defaultImg = "";

            return defaultImg;
        }

        /// <summary>
        /// For each public property of the model, a JSON key with the same name and a non-null
        /// value sets that property to the value's ToString; other properties keep their values.
        /// Any exception is logged and swallowed, so properties set before it stay set, and a null
        /// jObj produces only a log entry. A null model does nothing.
        /// </summary>
        public static void DeserializeObjectFromJson(BaseModel model, JsonData jObj)
        {
            try
            {
                if (model != null)
                {
                    Type objAttr = model.GetType();
                    foreach (PropertyInfo pInfo in objAttr.GetProperties())
                    {
                        string propName = pInfo.Name;
                        object targetObj = pInfo.GetValue(model, null);
                        string targetValue = "";

                        if (jObj.ContainsKey(propName) && jObj[propName] != null)
                        {
                            targetValue = jObj[propName].ToString();
                            pInfo.SetValue(model, targetValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ChooserLogger.Log(string.Format("e = {0}", e.Message), ChooserLogger.LogLevel.LOG_ERROR);
            }
        }

        public static string GetPkgSharedResPath(string pkgName)
        {
            string resPath = "";
            // The returned path is the SharedResourcePath of this application info. Both that path
            // and the final result are logged at LOG_ERROR level.
            Tizen.Applications.ApplicationInfo detailAppInfo = new ApplicationInfo("com.quavilor.tv.safLaunchBridge");
            if (detailAppInfo != null)
            {
                ChooserLogger.Log("detailAppInfo.SharedResourcePath = " + detailAppInfo.SharedResourcePath, ChooserLogger.LogLevel.LOG_ERROR);
                resPath = detailAppInfo.SharedResourcePath;
            }
            ChooserLogger.Log("resPath = " + resPath, ChooserLogger.LogLevel.LOG_ERROR);

            return resPath;
        }
    }

}
