/*
 * Opens a detail screen for a content id through a plugin assembly loaded at run time from another
 * installed app's shared resource folder. On first use, Launch loads that assembly and creates a
 * hidden full-window root view. Each call records the current focus, shows the root view, builds
 * the plugin type by reflection and calls RenderView and ShowView. The plugin is handed
 * ExitUBDetailCB, which restores the recorded focus and calls DestoryDetail to hide and destroy
 * the plugin view and hide the root view. isDetailShown marks the time between a successful Launch
 * and DestoryDetail.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using LitJson;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// main UB detail view
    /// </summary>
    internal class UBDetailView
    {
        /// <summary>
        /// Set to true only when Launch obtains a plugin instance, and set back to false by
        /// DestoryDetail.
        /// </summary>
        public bool isDetailShown = false;
        /// <summary>
        /// Null until a load succeeds. While it stays null, each Launch tries to load it again.
        /// </summary>
        private Assembly UBDetailAssembly = null;
        /// <summary>
        /// A full-window container on the default layer. It is passed to the plugin constructor as
        /// its parent and kept hidden between launches.
        /// </summary>
        private View rootView = null;
        /// <summary>
        /// Captured in Launch and given focus again by the exit callback.
        /// </summary>
        private View lastFocusedView = null;
        private IBaseView UBdetailInstance;

        /// <summary>
        /// Created eagerly when the class is first used, and shared through Instance.
        /// </summary>
        private static readonly UBDetailView instance = new UBDetailView();

        /// <summary>
        /// global static singleton instance
        /// </summary>
        public static UBDetailView Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public UBDetailView()
        {
            SearchLogger.Log($"-----");

        }

        public bool Launch(string contentID)
        {
            SearchLogger.Log($"-----start");

            if (UBDetailAssembly == null)
            {
                LoadUBDetail();
            }
            // Checked a second time because LoadUBDetail can return without setting the assembly,
            // for example when the app or its dll is missing.
            if (UBDetailAssembly == null)
            {
                SearchLogger.Log($"----- UBDetailAssembly == null !!!");
                return false;
            }
            // Focus is recorded before anything is shown, so that the exit callback can return to
            // the view that had it.
            lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
            if (lastFocusedView != null)
            {
                SearchLogger.Log($"-----last focus[{lastFocusedView.Name}]");
            }

            // rootView is non-null here because the assembly can only be set after CreateRootView
            // has run in LoadUBDetail.
            rootView.Show();
            UBdetailInstance = CreateUBDetailInstance(contentID);
            if (UBdetailInstance != null)
            {
                // Separate try blocks let ShowView run even if RenderView throws. Either failure
                // is only logged, and Launch still returns true.
                try
                {
                    UBdetailInstance.RenderView(null);
                }
                catch (Exception ex)
                {
                    SearchLogger.Log($"----- UBdetailInstance.RenderView() error  : " + ex.Message);
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                }
                try
                {
                    UBdetailInstance.ShowView(null);
                }
                catch (Exception ex)
                {
                    SearchLogger.Log($"----- UBdetailInstance.ShowView() error  : " + ex.Message);
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                }
                isDetailShown = true;
                SearchLogger.Log($"-----end return true");
                return true;
            }
            SearchLogger.Log($"-----end return false");
            return false;
        }

        //call back when exit UBDetail
        private void ExitUBDetailCB()
        {
            SearchLogger.Log($"-----start");

            // Focus returns to the view recorded in Launch before the plugin views are hidden and
            // destroyed.
            if (lastFocusedView != null)
            {
                SearchLogger.Log($"-----lastFocusedView focus name: " + lastFocusedView.Name);
                SAFFocusMgr.GetInstance().SetFocus(lastFocusedView);
            }
            DestoryDetail();

            SearchLogger.Log($"-----end");
        }

        /// <summary>
        /// destory UB detail
        /// </summary>
        public void DestoryDetail()
        {
            SearchLogger.Log($"-----start");

            // Unlike in Launch, exceptions from HideView or DestroyView are not caught, so they
            // reach the caller, including the plugin that invoked the exit callback.
            if (UBdetailInstance != null)
            {
                SearchLogger.Log($"-----Destroy UBdetailInstance");
                UBdetailInstance.HideView(null);
                UBdetailInstance.DestroyView(null);
            }
            if (rootView != null)
            {
                rootView.Hide();
            }
            isDetailShown = false;

            SearchLogger.Log($"-----end");
        }


        /// <summary>
        /// load external UB detail
        /// </summary>
        private void LoadUBDetail()
        {
            SearchLogger.Log($"-----start");

            // The root view is created before the lookup, so it exists even when loading the
            // assembly then fails.
            CreateRootView();

            if (UBDetailAssembly == null)
            {
                // Without the app's info or a shared resource path, this returns with the assembly
                // still null, so the next Launch tries again.
                var appInfo = new ApplicationInfo("com.quavilor.tv.UBDetail");
                if (appInfo == null || string.IsNullOrEmpty(appInfo.SharedResourcePath))
                {
                    try
                    {
                        appInfo.Dispose();
                    }
                    catch (Exception e)
                    {
                        SearchLogger.Log($"----- error:" + e.Message);
                    }
                    SearchLogger.Log($"-----no app info or SharedResourcePath for com.quavilor.tv.UBDetail");
                    return;
                }

                // No separator is inserted, so the path is correct only when SharedResourcePath
                // ends with one.
                var dllPath = appInfo.SharedResourcePath + "lib/netstandard2.0/";
                var dllFile = dllPath + "CommonDetail.dll";

                SearchLogger.Log($"-----Load UBDetailAssembly, file = " + dllFile);
                if (File.Exists(dllFile))
                {
                    try
                    {
                        // Loads into the default context. A failure is logged and leaves the
                        // assembly null.
                        UBDetailAssembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllFile);
                    }
                    catch (Exception ex)
                    {
                        SearchLogger.Log($"-----load UBCommon detail exception. error Message = " + ex.Message);
                        Tizen.Tv.App.FirstScreen.Common.Logger.Exception(ex);
                    }
                }
                else
                {
                    SearchLogger.Log($"-----UBCommon Detail file: " + dllFile + ", is not exists");
                }

                if (appInfo != null)
                {
                    appInfo.Dispose();
                    appInfo = null;
                }
            }

            SearchLogger.Log($"-----end");
        }


        private void CreateRootView()
        {
            if (rootView == null)
            {
                rootView = new View();
                // Sized once from the window at creation time and not resized afterwards.
                rootView.Size2D = new Size2D(Window.Instance.Size.Width, Window.Instance.Size.Height);
                rootView.ParentOrigin = ParentOrigin.TopLeft;
                rootView.Position = new Position(0, 0, 0);
                Window.Instance.GetDefaultLayer().Add(rootView);

                rootView.Hide();
            }
        }

        /// <summary>
        /// create UB Detail Instance
        /// </summary>
        /// <param name="contentID">content id</param>
        /// <returns>
        /// UB detail instance -  Success
        /// null - failure
        /// </returns>
        private IBaseView CreateUBDetailInstance(string contentID)
        {
            SearchLogger.Log($"-----start");
            IBaseView baseView;
            Type type = null;
            try
            {
                // GetType returns null when the assembly has no type with this full name, and the
                // method then returns null.
                type = UBDetailAssembly.GetType("Tizen.TV.UB.CommonDetail.UBDetail");
            }
            catch (Exception e)
            {
                SearchLogger.Log($"----- error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                return null;
            }
            baseView = null;

            // The exit callback is passed to the plugin as its Action parameter.
            Action callback = ExitUBDetailCB;

            if (type != null)
            {
                SearchLogger.Log($"-----Type.string = " + type.FullName);
                try
                {
                    // Requires a public constructor taking (View, string, string, Action,
                    // JsonData). It is given the root view, the search-all app name, the content
                    // id, the exit callback and a null JsonData.
                    Type[] constParameter = new Type[] { typeof(View), typeof(string), typeof(string), typeof(Action), typeof(JsonData) };
                    Object[] parameterData = { rootView, TVStatusGetter.Instance.GetSearchAllAppName(), contentID, callback, null };
                    if (constParameter != null && parameterData != null && constParameter.Length > 0 && constParameter.Length == parameterData.Length)
                    {
                        SearchLogger.Log($"-----Deliver specified parameter to create instance");
                        var instanceConstructor = type.GetConstructor(constParameter);
                        // Without a matching constructor, no instance is made and null is
                        // returned.
                        if (instanceConstructor != null)
                        {
                            SearchLogger.Log($"-----Create Instance [" + type.FullName + "] with specified parameter contructor");
                            Object o = Activator.CreateInstance(type, parameterData);
                            // The "as" cast yields null when the created object does not implement
                            // IBaseView.
                            baseView = o as IBaseView;
                        }
                        else
                        {
                            SearchLogger.Log($"-----Not find constructor includes specified parameter");
                            baseView = null;
                        }
                    }
                    else
                    {
                        SearchLogger.Log($"-----Create Instance with no parameter contructor");
                        Object o = Activator.CreateInstance(type);
                        baseView = o as IBaseView;
                    }
                }
                catch (Exception e)
                {
                    // Reflection failures end up here, including constructor exceptions wrapped in
                    // TargetInvocationException. The method then returns null.
                    SearchLogger.Log($"-----CreateInstance error: " + e.Message);
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                }
            }

            if (baseView == null)
            {
                SearchLogger.Log($"-----Not find UBCommonDetail");
            }

            SearchLogger.Log($"-----end");
            return baseView;
        }
    }
}
