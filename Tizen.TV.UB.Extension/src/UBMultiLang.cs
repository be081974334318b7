using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
namespace Tizen.TV.UB.Extension
{
using Tizen.Applications;

/// <summary>
/// This class gives methods for multi-language support.
/// </summary>
/// <since_tizen> 6 </since_tizen>
public static class UBMultiLang
{
    /// <summary>
    /// Gets current culture's CultureInfo.
    /// <since_tizen> 6 </since_tizen>
    /// </summary>
    public static CultureInfo CurrentCultureInfo
    {
        // Each read builds a new CultureInfo from the current menu language, so a language change
        // shows up on the next read without any cache.
        get
        {
            return getCurrentCultureInfo();
        }
    }

    /// <summary>
    /// Load resources from depend App.
    /// </summary>
    /// <param name="packageID">resource App packageID</param>
    /// <since_tizen> 6 </since_tizen>
    public static void LoadCurCultureResourcesAss(string packageID)
    {
        UBFLogger.Log("packageID = " + packageID);
        IList<string> list  = GetPanelResourceFile(packageID);
        // An empty list means neither directory held a match; a missing base directory gives the
        // same empty list, not null.
        if (list != null && list.Count > 0)
        {
            AssemblyUtility.GetAssemblies(list);
        }
        else
        {
            UBFLogger.E(packageID + " resource file is not exist, plz check");
        }
        UBFLogger.Log("end load text resources dll");
    }
    /// <summary>
    /// Collects the resource files of the package: the "*Resources.dll" files in the base directory
    /// and the "*resources.dll" files in the directory of the current locale.
    /// </summary>
    /// <param name="packageID">resource file packageid.</param>
    /// <returns>resource file path list</returns>
    /// <since_tizen> 6 </since_tizen>
    public static IList<string> GetPanelResourceFile(string packageID)
    {
        UBFLogger.Log("packageID = " + packageID);
        List<string> resourceFilePath = new List<string>();
        string baseDir = getBaseDir(packageID);
        // A package that is not installed, or a path that does not exist, skips both searches and
        // returns an empty list.
        if (Directory.Exists(baseDir))
        {
            if (Directory.Exists(baseDir))
            {
                // The pattern here uses "Resources" while the locale search below uses
                // "resources"; whether both match the same files depends on the file system's case
                // rules.
                string[] panelDll = Directory.GetFiles(baseDir, "*Resources.dll");
                foreach (string f in panelDll)
                {
                    resourceFilePath.Add(f);
                }

            }
            UBFLogger.E("current culture name: " + CultureInfo.CurrentCulture.Name +
                ", cultureInfo.currentCulTure.englishName = " + CultureInfo.CurrentCulture.EnglishName);
            //add resource
            string locale = TizenToDotnetLocale();
            // The locale folder sits directly under the base directory, e.g.
            // ".../lib/netstandard2.0/" + "el-GR".
            if (Directory.Exists(baseDir + locale))
            {
                string[] strDllFiles = Directory.GetFiles(baseDir + locale, "*resources.dll");
                foreach (string f in strDllFiles)
                {
                    resourceFilePath.Add(f);
                }
            }
        }
        return resourceFilePath;
    }
    /// <summary>
    /// 通过深度资源的Locale （格式： xx-XX，例如 el-GR）获取当前的CultureInfo（也称 Locale）。
    /// </summary>
    /// <returns></returns>
    static CultureInfo getCurrentCultureInfo()
    {
        string locale = TizenToDotnetLocale();
        // This throws CultureNotFoundException if the converted name is not a culture that .NET
        // knows.
        global::System.Globalization.CultureInfo cultureInfo = new global::System.Globalization.CultureInfo(locale);
        UBFLogger.E(" cultureInfo = " + cultureInfo.Name);
        return cultureInfo;
    }

    /// <summary>
    /// Get dependent resource directory.
    /// </summary>
    /// <param name="packageID">resource file packageid.</param>
    /// <returns>file base dir</returns>
    static string getBaseDir(string packageID)
    {
        ApplicationInfo app = new ApplicationInfo(packageID);
        // The suffix is added before the empty check, so baseDir is never empty and the log below
        // never runs.
        string baseDir = app.SharedResourcePath + "lib/netstandard2.0/";
        if (string.IsNullOrEmpty(baseDir))
        {
            UBFLogger.E("Get the package" + packageID + " basePath is empty. it is not install?");
        }
        // Dispose runs only when the constructor and the path read succeed; an exception in either
        // skips it.
        app.Dispose();
        return baseDir;

    }
    /// <summary>
    /// Tizen Locale to Dotnet Locale. 
    /// please refer http://tizen.org/privilege/system.setting.read
    /// </summary>
    /// <returns>new locale</returns>
    static string TizenToDotnetLocale()
    {

        string locale = DeviceInfo.Instance.LangCode;
        UBFLogger.Log("menuLang = " + locale);
        // Tizen language codes can carry an encoding suffix, e.g. "el_GR.UTF-8", which becomes
        // "el_GR".
        if (locale.Contains("."))
        {
            locale = locale.Split('.')[0];
        }

        UBFLogger.Log("locale.split(.)[0] = " + locale);
        // These cases are compared before the underscore swap, so they must stay in Tizen form
        // with "_".
        switch (locale)
        {
            // conversion from Tizen to .Net convention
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
                // The modifier form "uz_UZ@cyrillic" only matches if it has no "."; a suffix such
                // as ".UTF-8" before "@" would cut the modifier away.
                locale = "uz-Cyrl-UZ";
                break;
            case "pa_PK":
                locale = "pa-IN";
                break;

        }
        // Codes not listed above only get the separator swapped, e.g. "en_US" becomes "en-US".
        string newlocale = locale.Replace('_', '-');
        UBFLogger.E("TizenToDotnetLocale() = " + newlocale);

        return newlocale;
    }
};
}
