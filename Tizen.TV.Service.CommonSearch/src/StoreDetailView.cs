/*
 * Loads an external store assembly once, builds its app detail view by reflection inside a
 * full-window root view, and asks that view to render one app ID. ShowDetail drives the flow:
 * LoadStoreDetail (which also creates the hidden root view), then CreateDetailInstance, then
 * RenderView with a JSON parameter. The detail view receives HideStoreDetailCB as its close
 * callback, which restores the focus saved at show time and calls DestoryDetail to hide and
 * destroy the view and raise the main-root-view event. While a detail view exists, window focus
 * changes are forwarded to it. All state sits in the fields of the single shared instance.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.Applications;
using Tizen.TV.Service.Seal;
using Window = Tizen.NUI.Window;

namespace Tizen.TV.Service.CommonSearch {
    class StoreDetailView {
        /// <summary>
        /// Created eagerly when the type initializes; the constructor stays public, so the shared
        /// instance is only used if callers go through Instance.
        /// </summary>
        private static StoreDetailView instance = new StoreDetailView();
        public static StoreDetailView Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Captured by ShowDetail and handed back to the focus manager by HideStoreDetailCB when
        /// the detail view closes.
        /// </summary>
        private View lastFocusedView;

        /// <summary>
        /// Set only once RenderView has been reached, and cleared by DestoryDetail.
        /// </summary>
        public bool isDetailShown = false;

        private View rootView = null;
        /// <summary>
        /// Replaced on every successful CreateDetailInstance call and used by both RenderView and
        /// the focus forwarding.
        /// </summary>
        private SAFBaseView storeDetailInstance = null;

        public StoreDetailView() {
            SearchLogger.Log("-----");
        }

        /// <summary>
        /// Stays null when loading fails, so the next ShowDetail call tries to load it again.
        /// </summary>
        private Assembly storeDetailAssembly = null;

        /// <summary>
        /// Gates DestoryDetail, so teardown only runs after a detail instance was created.
        /// </summary>
        private bool isCreated = false;

        public void ShowDetail(string appID) {
            SearchLogger.Log("-----start");

            // LoadStoreDetail creates rootView before trying the assembly, so rootView exists even
            // when this load fails.
            if(storeDetailAssembly == null) LoadStoreDetail();
            
            if(storeDetailAssembly == null) {
                SearchLogger.Log("----- storeDetailAssembly == null !!!");
                return;
            }

            // Saved before the root view is shown and the detail view built, so the focus the new
            // view takes is not the one restored later.
            lastFocusedView = SAFFocusMgr.GetInstance().GetFocus();
            if( lastFocusedView != null ) {
                SearchLogger.Log("-----last focus["+lastFocusedView.Name+"]");
            }

            // Shown before creation because the detail constructor receives rootView as its
            // parent; it is hidden again if creation fails.
            rootView.Show();

            isCreated = CreateDetailInstance();
            SearchLogger.Log("----- isCreated:"+isCreated.ToString());
            if( !isCreated ) {
                rootView.Hide();
                return;
            }

            // CreateRootView already subscribes on first load, so removing first keeps one
            // subscription and each focus event reaches the detail view once.
            Window.Instance.WindowFocusChanged -= OnWindowFocusChanged;
            Window.Instance.WindowFocusChanged += OnWindowFocusChanged;

            if( appID == null || "" == appID ) {
                SearchLogger.Log("appID error");
                return;
            }

            if( storeDetailInstance != null ) {
                ViewInfo viewInfo = new ViewInfo();

                // The detail view gets a JSON object with one key, "appID", through
                // navigateViewInfo.Parameter.
                LitJson.JsonData param = new LitJson.JsonData();
                param["appID"] = appID;
                viewInfo.navigateViewInfo.Parameter = param;

                storeDetailInstance.RenderView(viewInfo);
            } else {
                SearchLogger.Log("----- storeDetailInstance is null");
            }

            isDetailShown = true;
            SearchLogger.Log("-----end");
        }

        private void HideStoreDetailCB() {
            SearchLogger.Log("-----start");

            if( lastFocusedView != null ) {
                SearchLogger.Log("-----lastFocusedView focus name: " + lastFocusedView.Name);
                SAFFocusMgr.GetInstance().SetFocus(lastFocusedView);
            }

            // Focus is restored before teardown so it goes back to the view that held it before
            // the detail opened.
            DestoryDetail();

            SearchLogger.Log("-----end");
        }

        public void DestoryDetail() {
            SearchLogger.Log("-----start");

            if( isCreated == false ) {
                SearchLogger.Log("-----bCreated == false");
                return;
            }

            // The main root view is asked to show again before the detail view is hidden and
            // destroyed below.
            EventMediator.Trigger(CommonDefine.Event.SHOW_MAIN_ROOT_VIEW);
            // This is the only place the handler is removed. ShowDetail adds it again on each
            // successful show.
            Window.Instance.WindowFocusChanged -= OnWindowFocusChanged;

            if( storeDetailInstance != null ) {
                storeDetailInstance.HideView();
                storeDetailInstance.DestroyView();
            }
            if( rootView != null ) {
                rootView.Hide();
            }
            isDetailShown = false;

            SearchLogger.Log("-----end");
        }

        /// <summary>
        /// The DLL path is built by plain string concatenation, so SharedResourcePath must end with
        /// a separator: for a SharedResourcePath of "/opt/res/", filePath becomes
        /// "/opt/res/lib/netstandard2.0/CommonStore.dll". A missing app info, a missing file or a
        /// load exception only logs and leaves storeDetailAssembly null.
        /// </summary>
        private void LoadStoreDetail() {
            SearchLogger.Log("-----start");

            CreateRootView();

            ApplicationInfo storeInfo = null;

            if( null == storeDetailAssembly ) {
                const string CONTROL_INFO_RELATIVE_PATH = "lib/netstandard2.0/";

                storeInfo = new ApplicationInfo("com.quavilor.tv.store");
                if(storeInfo == null || string.IsNullOrEmpty(storeInfo.SharedResourcePath))
                {
                    try{
                        storeInfo.Dispose();
                    } catch (Exception e) {
                        SearchLogger.Log("----- error:"+e.Message);
                    }

                    SearchLogger.Log("-----no app info or SharedResourcePath for com.quavilor.tv.store");
                    return ;
                }            

                string strParentPath = storeInfo.SharedResourcePath + CONTROL_INFO_RELATIVE_PATH;
                string filePath = strParentPath + "CommonStore.dll";

                SearchLogger.Log("----- Load storeDetailAssembly, file = "+filePath);

                if( File.Exists(filePath) ) {
                    try {
                        // The default AssemblyLoadContext cannot unload, so the assembly stays
                        // loaded for the life of the process.
                        storeDetailAssembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(filePath);
                    } catch (Exception e) {
                        SearchLogger.Log("----- load storeDetailAssembly exception. Message = "+e.Message);
                        Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                    }
                } else {
                    SearchLogger.Log("----- Common Detail file: "+filePath+", is not exists");
                }

                // The ApplicationInfo is only needed to read the path, so it is disposed once the
                // load attempt is over.
                if(storeInfo != null) {
                    storeInfo.Dispose();
                    storeInfo = null;
                }
            }

            SearchLogger.Log("-----end");
        }

        private void CreateRootView() {
            if( rootView == null ) {
                rootView = new View();
                // Sized to the window at creation time; it is created once and not resized
                // afterwards.
                rootView.Size2D = new Size2D(Window.Instance.Size.Width, Window.Instance.Size.Height);
                rootView.ParentOrigin = ParentOrigin.TopLeft;
                rootView.Position = new Position(0, 0, 0);

                Window changedWindow = Window.Instance;
                changedWindow.GetDefaultLayer().Add(rootView);

                Window.Instance.WindowFocusChanged += OnWindowFocusChanged;

                rootView.Hide();
            }
        }

        /// <summary>
        /// Passes only e.FocusGained on; with no detail instance the event is just logged.
        /// </summary>
        private void OnWindowFocusChanged(object sender, Window.WindowFocusChangedEventArgs e) {
            SearchLogger.Log("-----WindowFocusChanged e = "+e.FocusGained);
            if(storeDetailInstance != null)
                storeDetailInstance.WinFocusChange(e.FocusGained);
        }

        /// <summary>
        /// Looks the type up by its full name and prefers a constructor taking (View parent, string
        /// app name, Action hide callback). It returns false when the lookup or construction
        /// throws, or when no SAFBaseView ends up in storeDetailInstance.
        /// </summary>
        private bool CreateDetailInstance() {
            SearchLogger.Log("-----start");
            Type theType = null;
            try{
                theType = storeDetailAssembly.GetType("Tizen.TV.Service.CommonStore.CommonDetail");
            }catch(Exception e){
                SearchLogger.Log("----- error : " + e.Message);
                Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                return false;
            }
            
            // The detail view calls this delegate to close itself, which leads to
            // HideStoreDetailCB and DestoryDetail.
            Action HideCB = HideStoreDetailCB;

            if (theType != null) {
                SearchLogger.Log("Type.string = " + theType.FullName);
                try{
                    Type[] paramTypes = new Type[] { typeof(Tizen.NUI.BaseComponents.View),typeof(string), typeof(Action) };
                    object[] param = new object[] { rootView, TVStatusGetter.Instance.GetSearchAllAppName(), HideCB};

                    if (paramTypes != null && param != null && paramTypes.Length > 0 && param.Length == paramTypes.Length) {
                        SearchLogger.Log("Deliver specified parameter to create instance");

                        // GetConstructor checks that the exact three-parameter signature exists
                        // before Activator.CreateInstance is called with matching arguments.
                        ConstructorInfo theConstructor = theType.GetConstructor(paramTypes);
                        if (theConstructor != null) {
                            SearchLogger.Log("Create Instance [" + theType.FullName + "] with specified parameter contructor");
                            object obj = Activator.CreateInstance(theType, param);
                            // The `as` cast gives null when the created object is not a
                            // SAFBaseView, and the check below then returns false.
                            storeDetailInstance = obj as SAFBaseView;
                        } else {
                            SearchLogger.Log(" Not find constructor includes specified parameter");
                            storeDetailInstance = null;
                        }
                    } else {
                        SearchLogger.Log("Create Instance with no parameter contructor");
                        storeDetailInstance = Activator.CreateInstance(theType) as SAFBaseView;
                    }
                } catch (Exception e) {
                    SearchLogger.Log("----- error : " + e.Message);
                    Tizen.Tv.App.FirstScreen.Common.Logger.Exception(e);
                    return false;
                }
            }

            if( storeDetailInstance == null) {
                SearchLogger.Log("Not find CommonDetail");
                return false;
            }

            SearchLogger.Log("-----end");

            return true;
        }
    }
}
