/*
 * A background thread started by the constructor finds installed apps whose metadata flags FS
 * widget support with "true". For each read-only package it loads FSWidget.dll from shared/res and
 * creates an FSWidget object. It then invokes every public method named Load without arguments and
 * keeps the object in listObj.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class WidgetLoader : Singleton<WidgetLoader>
    {
        /// <summary>
        /// Holds created widget objects; an object is added once per method named Load that it
        /// exposes.
        /// </summary>
        private List<object> listObj = new List<object>();
        private static readonly string FS_WIDGET_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-widget";
        private static readonly string FS_WIDGET_FILENAME = "FSWidget.dll";

        private static readonly string CLASSNAME = "FSWidget";

        private WidgetLoader()
        {
            // Measures only starting the thread; the load itself is timed inside LoadWidgets.
            using (new CheckTime("WidgetLoader Start"))
            {
                global::System.Threading.Thread thread = new global::System.Threading.Thread((unused) => LoadWidgets());
                thread.Start();
            }
        }

        private void LoadWidgets()
        {
            FSThread.SetName("WidgetLoaderThread");

            using (new CheckTime("Loading Widgets"))
            {
                try
                {
                    ApplicationInfoMetadataFilter filter = new ApplicationInfoMetadataFilter();
                    filter.Filter.Add(FS_WIDGET_METADATA_KEY, "true");
                    // Blocks the loader thread until the async query finishes; its failures arrive
                    // wrapped in an AggregateException and reach the catch below.
                    IEnumerable<ApplicationInfo> listApp = Task<IEnumerable<ApplicationInfo>>.Run(async () => await ApplicationManager.GetInstalledApplicationsAsync(filter)).Result;
                    foreach (var app in listApp)
                    {
                        bool readOnly = false;
                        string installPath = FSPackageManagerAgent.GetInstance().Path(app.PackageId, ref readOnly);
                        // A package without a path or not read-only is skipped; the remaining apps
                        // still load.
                        if (string.IsNullOrEmpty(installPath) || !readOnly)
                        {
                            FSLogger.Error("[" + app.PackageId + "] package is null or package.Privileges is null!!!");
                            continue;
                        }

                        String dllPath = installPath + "/shared/res/" + FS_WIDGET_FILENAME;
                        // A throw here or in Load leaves the whole loop, so packages after the
                        // failing one are not loaded.
                        object obj = AssemblyLoader.CreateByName(dllPath, CLASSNAME);
                        MethodInfo[] methods = obj.GetType().GetMethods();
                        foreach (MethodInfo inf in methods)
                        {
                            if (inf.Name == "Load")
                            {
                                inf.Invoke(obj, null);
                                listObj.Add(obj);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(string.Format("Exception: {0}", e));
                }
            }
        }
    }
}
