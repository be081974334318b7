using Tizen.NUI;
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class RouterController
    {
        static private RouterController Instance = new RouterController();

        /// <summary>
        /// A cache used to cache all view instance of every RouterHdl
        /// Key = RouterHdlID, or get the RouterHdlID with "activeRouterHdl.ID" if on null
        /// Value = a hash table
        ///     Key = viewName (like UIOSDAdjustMenu with "_"+ViewID if ViewID is not empty or null)
        ///     Value = BaseView of UI layer
        /// </summary>
        private Dictionary<string, Dictionary<string, IBaseView>> routerHdlViewInsCache = null;

        /// <summary>
        /// A map cache used to cache the ViewHistory of every RouterHdl
        /// Key = RouterHdl
        /// Value = A List used to cache view history of the RouterHdl Key
        /// </summary>
        private Dictionary<RouterBase, RouteInfoStack> routerHisMap = null;

        /// <summary>
        /// A List used to cache all routerHdl
        /// </summary>
        private List<RouterBase> routerHdlList = null;

        /// <summary>
        /// current active RouterBase.
        /// </summary>
        private RouterBase activeRouterHdl = null;

        RouterController()
        {
            init();
        }

        /// <summary>
        /// instance the globalRouter, user can use this object to use 
        /// Router functions
        /// </summary>
        public static RouterController GetInstance()
        {
            return Instance;
        }

        void init()
        {
            SAFLogger.Log("init routerCtrl");
            routerHdlList = new List<RouterBase>();
            routerHdlViewInsCache = new Dictionary<string, Dictionary<string, IBaseView>>();
            routerHisMap = new Dictionary<RouterBase, RouteInfoStack>();
        }

        /// <summary>
        /// Set the router Handle
        /// </summary>
        /// <param name="obj"></param>
        public void SetRouterInstance(RouterBase obj)
        {
            if (obj == null)
            {
                SAFLogger.Log("RouterBase obj is null, fatal error. plz check");
                return;
            }

            SAFLogger.Log("Set client router Hdl" + obj.ID + " to activeRouterHdl");
            // The newest registered router always becomes the active one.
            this.activeRouterHdl = obj;
            this.routerHdlList.Add(obj);
            if (false == this.routerHdlViewInsCache.ContainsKey(obj.ID))
            {
                Dictionary<string, IBaseView> hashTable = new Dictionary<string, IBaseView>();
                this.routerHdlViewInsCache.Add(obj.ID, hashTable);
            }
            // Registering the same instance twice throws here, because the history map key is
            // already present; the view cache, in contrast, is shared by ID and created only once.
            this.routerHisMap.Add(obj, new RouteInfoStack());
        }

        Dictionary<string, IBaseView> getRouterInsCache(RouterBase router = null)
        {
            if (router == null)
            {
                router = this.activeRouterHdl;
            }
            Dictionary<string, IBaseView> insCache = null;
            // With no router given the active one is used; if that is null, reading its ID throws.
            routerHdlViewInsCache.TryGetValue(router.ID, out insCache);
            return insCache;
        }


        /// <summary>
        /// Back to last view
        /// </summary>
        /// <param name="isShowTgtView">Whether show the target view
        /// if true, tell the target view to show the view</param>
        /// <returns> true or false</returns>
        public bool Back(string routerID, bool isShowTgtView = true)
        {
            SAFLogger.Log("BackRouterID = " + routerID);
            // Back only works on the active router; a different ID is refused rather than
            // switching routers.
            if (activeRouterHdl == null || activeRouterHdl.ID != routerID)
            {
                SAFLogger.Log("activeRouterHdl = null or not on activeRouterHdl, activeRouterHdl.ID = " +
                    activeRouterHdl?.ID + ", backRouterID = " + routerID);
                return false;
            }

            RouteInfo curRouteInfo = getCurRouteInfo();
            // Both entries are read before anything is popped; with one entry on the stack the
            // target is null, so Back does nothing and the bottom view is never removed.
            RouteInfo tgtRouteInfo = getBackTgtRouteInfo();
            if (curRouteInfo == null || tgtRouteInfo == null)
            {
                SAFLogger.Log("curRouteInfo or tgtRouteInfo is null, return directly");
                return false;
            }

            ViewInfo viewInfo = curRouteInfo.viewInfo;
            IBaseView curViewInstance = curRouteInfo.viewInstance;

            /*If current view want to be destroyed after back done(viewInfo.navigateViewInfo.IsDestroyView = true),
             * hideView and destroyView current view, remove it from cache.
              If View want to pend in stack (viewInfo.navigateViewInfo.IsDestroyView = false),
              just need hideView. But in this case, may have memory questions, Because not destory view, and the original view instance 
              was not destory, if router has a new view instance, it will creat a new view instance, there will be 2 view instance in 
              the cache*/
            if (viewInfo.navigateViewInfo.IsDestroyView)
            {
                curViewInstance.HideView(viewInfo);
                curViewInstance.DestroyView(viewInfo);

                //remove view from cache
                string cacheKey = "";
                cacheKey = makeMapKey(curRouteInfo.viewName, viewInfo);
                // The key must be rebuilt from the same name and ViewInfo used when the view was
                // cached, otherwise Remove finds nothing and the stale instance stays.
                getRouterInsCache().Remove(cacheKey);
            }
            else
            {
                curViewInstance.HideView(viewInfo);
            }
            RouteInfoStack stack = getViewStack(activeRouterHdl);
            if (stack != null)
            {
                stack.Pop(); //pop up current view
            }
            else
            {
                SAFLogger.Log("stack is null!!!!!!");
            }

            if (isShowTgtView)
            {
                SAFLogger.Log("viewName =" + tgtRouteInfo.viewName);
                IBaseView tgtViewInstance = tgtRouteInfo.viewInstance;
                if (viewInfo.navigateViewInfo.ViewType == ViewType.SUBVIEW ||
                    viewInfo.navigateViewInfo.ViewType == ViewType.POPUPVIEW)
                {
                    //resume to default view
                    SAFLogger.Log("will resume view");
                    // The ViewInfo passed here is the one of the view being left, not the target's
                    // own ViewInfo; the same holds for ShowView below.
                    tgtViewInstance.ResumeView(viewInfo);
                }
                else
                {
                    // The branch depends on the type of the view being left: leaving a subview or
                    // popup only resumes the target, because navigate only paused it, while
                    // leaving a full view shows the target again.
                    if (tgtRouteInfo.viewInfo?.navigateViewInfo.ViewType == ViewType.SUBVIEW)
                    {
                        SAFLogger.Log("tgt view of Back is subview, get the instance of subview's parent");
                        // Peek(2) is the entry just below the top, since the current view has
                        // already been popped; for a subview target that is taken to be its
                        // parent, which gets shown in place of the subview itself.
                        RouteInfo paRouteInfo = stack?.Peek(2);
                        tgtViewInstance = paRouteInfo?.viewInstance;
                    }
                    tgtViewInstance.ShowView(viewInfo);
                }

                // Focus is moved to the widget named in the ViewInfo of the view being left, and
                // only when the target is shown.
                if (viewInfo.currentViewInfo.FocusWidget != null)
                {
                    SAFLogger.Log("Set focus to Widget = " + viewInfo.currentViewInfo.FocusWidget);
                    SAFFocusMgr.GetInstance().SetFocus(viewInfo.currentViewInfo.FocusWidget);
                }
            }

            return true;
        }

        /// <summary>
        /// Back #depth views
        /// </summary>
        /// <param name="depth">Target deep</param>
        public void Back(string routerID, int depth)
        {
            int count = 0;
            while (count < depth)
            {
                //只有最后一次回退的时候才去显示
                if (count < depth - 1)
                {
                    //不显示回退的目标view
                    SAFLogger.Log("not show tgt view, count = " + count);
                    Back(routerID, false);
                }
                else
                {
                    //显示回退的目标view
                    SAFLogger.Log("show tgt view, count = " + count);
                    Back(routerID, true);
                }
                count++;
            }
        }

        /// <summary>
        /// Get current RouteInfo on ViewStack
        /// </summary>
        /// <returns>RouteInfo or null</returns>
        RouteInfo getCurRouteInfo()
        {
            RouteInfo info = null;
            if (this.activeRouterHdl == null)
            {
                SAFLogger.Log("this.activeRouterHdl is null, Error!!!! " +
                    "return directly");
                return info;
            }

            RouteInfoStack stack = this.getViewStack(this.activeRouterHdl);
            if (stack != null && stack.Count > 0)
                info = stack.Peek(1);
            return info;
        }

        /// <summary>
        /// Get routeInfo on ViewStack during back operation which you want to back to
        /// Different to "getCurRouteInfo", When doing back operation;
        /// This function will return the ViewInfo next of current view.
        ///  
        /// It is useful to the cases that the back operation view is subview
        ///                             or popupview 
        /// </summary>
        /// <returns>RouteInfo or null</returns>
        RouteInfo getBackTgtRouteInfo()
        {
            RouteInfo info = null;
            if (this.activeRouterHdl == null)
            {
                SAFLogger.Log("this.activeRouterHdl is null, Error!!!! " +
                    "return directly");
                return info;
            }

            RouteInfoStack stack = this.getViewStack(this.activeRouterHdl);
            if (stack != null && stack.Count > 0)
                info = stack.Peek(2);
            return info;
        }

        /// <summary>
        /// Get current view's instance
        /// </summary>
        /// <returns>return current view instance</returns> 
        public IBaseView GetCurrentView()
        {
            IBaseView viewInstance = null;
            RouteInfo info = getCurRouteInfo();
            if (info != null)
                viewInstance = info.viewInstance;
            return viewInstance;
        }

        /// <summary>
        /// Get current view name
        /// </summary>
        /// <returns>return current view name</returns> 
        public string getCurViewName()
        {
            string curViewName = "";
            IBaseView curView = GetCurrentView();
            // Keys are read from the active router's cache, not the router that owns the current
            // view.
            foreach(string name in getRouterInsCache().Keys)
            {
                IBaseView view;
                getRouterInsCache().TryGetValue(name, out view);
                if (view != null && curView != null && curView == view)
                {
                    // This takes the part before the first underscore, so a key of the form
                    // name_ViewID or a plain name both give the view name; a view name that
                    // contains an underscore returns only its first part.
                    string[] names = name.Split('_');
                    curViewName = names[0];
                    break;
                }
            }
            
            return curViewName;
        }

        /// <summary>
        /// Get current view's Parent
        /// </summary>
        /// <returns>return current view parent</returns> 
        public View GetCurrentViewParent()
        {
            View parent = null;
            RouteInfo info = getCurRouteInfo();
            if (info != null)
                parent = info.viewInfo.navigateViewInfo.ParentView;
            return parent;
        }

        /// <summary>
        /// Clear history.
        /// If user want, could clear the cache list.
        /// if you want to clear all of the history, just user the function can clear the history.
        /// </summary>
        /// <param name="routerID">routerHdl tyep</param>
        public void ClearHistory(string routerID = null , bool clearCache = false)
        {
            RouterBase routerHdl = this.activeRouterHdl;

            if (null != routerID)
            {
                SAFLogger.Log("RouterId = " + routerID);
                routerHdl = this.getRouterHandler(routerID);
            }

            RouteInfoStack stack = getViewStack(routerHdl);
            if (stack == null)
            {
                return;
            }

            // The stack of the router given is cleared, but the view cache cleared below is always
            // the active router's, and the views are not hidden or destroyed.
            stack.Clear();

            if (clearCache && getRouterInsCache() != null)
            {
                SAFLogger.Log("Clear all of dicViewIntanceCache.count = "+ getRouterInsCache().Count);
                getRouterInsCache().Clear();
            }
        }

        /// <summary>
        /// Get current RouterBase
        /// </summary>
        /// <returns>current Handler</returns>
        public RouterBase GetCurrentRouterHdl()
        {
            return activeRouterHdl;
        }

        /// <summary>
        /// Get Current Handle's View history list count
        /// </summary>
        /// <param name="routerID">Get the #routerID's view history list count, or current on null</param>
        /// <returns> list count or -1</returns>
        public int GetListCount(string routerID = null)
        {
            RouterBase routerHdl = this.activeRouterHdl;

            if (null != routerID)
            {
                SAFLogger.Log("RouterId = " + routerID);
                routerHdl = this.getRouterHandler(routerID);
            }

            RouteInfoStack stack = this.getViewStack(routerHdl);
            // Returns -1 when the router is unknown or null, so that case is told apart from an
            // empty history of 0.
            if (stack == null)
                return -1;
            return stack.Count;
        }

        /// <summary>
        /// Navigate between 2 views
        /// </summary>
        /// <param name="routerID">The ID of the handle of router you want to operation with</param>
        /// <param name="viewName">name of the target view</param>
        /// <param name="viewInfo">ViewInfo, sometime can be null</param>
        /// <param name="objArr">param list to new an instance, sometime the param too. depends on user's design</param>
        /// <param name="typeArr">type array to new an instance, sometime the param too. depends on user's design</param>
        /// <returns> view instance which new </returns>
        public IBaseView Navigate(string routerID, string viewName, ViewInfo viewInfo = null,
            Type[] typeArr = null, object[] objArr = null)
        {
            IBaseView tgtViewInstance = null;
            // Without a ViewInfo nothing is created and null is returned, since cache keys and
            // view types both come from it.
            if (viewInfo == null)
                return tgtViewInstance;

            //Update RouterHandler and clear Cache(if needClearCache = true)
            this.UpdateRouterHdl(routerID);

            bool isCacheView = false; // flag of current view was cache or not
            
            //Get/create target view instance
            tgtViewInstance = create(
                routerID, viewName, viewInfo, typeArr, objArr, out isCacheView);
            SAFLogger.Log(tgtViewInstance == null ? "tgtViewIns = null " : "");
            if (tgtViewInstance == null)
            {
                SAFLogger.Log("create target view instance failed, can't navigate");
                return tgtViewInstance;
            }

            navigate(viewName, tgtViewInstance, viewInfo, isCacheView);
            return tgtViewInstance;
        }

        IBaseView create(string routerID, string viewName, ViewInfo viewInfo, 
            Type[] typeArr, object[] objArr, out bool isCache)
        {
            IBaseView tgtViewInstance = null;
            SAFLogger.Log("Create view instant " + viewName);

            //Key of dicViewCache
            string strMapKey = "";
            strMapKey = makeMapKey(viewName, viewInfo);

            //Create view's instance, if dicViewIntanceCache has this view, get it; or create a new one
            if (getRouterInsCache().ContainsKey(strMapKey) &&
                false == viewInfo.navigateViewInfo.IsReplaceHistory)
            {
                SAFLogger.Log(" Will getCacheView ");
                isCache = true;
                tgtViewInstance = getCacheView(viewName, viewInfo);
            }
            else
            {
                isCache = false;
                tgtViewInstance = createView(viewName, viewInfo, typeArr, objArr);
            }

            return tgtViewInstance;
        }

        bool navigate(string viewName, IBaseView tgtViewInstance,
            ViewInfo viewInfo, bool isCacheView)
        {
            SAFLogger.Log("tgt ViewName: " + viewName + ", "
                + "tgtViewInstance = " + tgtViewInstance.GetType());

            bool result = false;
            RouteInfoStack stack = getViewStack(activeRouterHdl);
            if (stack == null)
                return result;

            //Get current view instance and ViewInfo on the stack
            RouteInfo curRouteInfo = getCurRouteInfo();
            IBaseView curViewInstance = curRouteInfo?.viewInstance;
            ViewInfo curViewInfo = curRouteInfo?.viewInfo;

            // Destroy current view if IsReplaceHistory is true
            // while will never return to current view
            SAFLogger.Log("isReplaceHistory = " + viewInfo?.navigateViewInfo.IsReplaceHistory);
            // With IsReplaceHistory the current view is destroyed and popped before the new one is
            // pushed, so the new view takes its place in the history, and the view below becomes
            // the one to pause or hide.
            if (viewInfo?.navigateViewInfo.IsReplaceHistory == true)
            {
                SAFLogger.Log("Will destroyCurrentView");
                this.destroyView(curRouteInfo, curViewInfo);

                stack.Pop();

                //Get lastView's instance and ViewInfo for hideView operation
                curRouteInfo = getCurRouteInfo();
                curViewInstance = curRouteInfo?.viewInstance;
                curViewInfo = curRouteInfo?.viewInfo;
            }

            // Make lastView pend in stack
            if (viewInfo?.navigateViewInfo.ViewType == ViewType.POPUPVIEW ||
                viewInfo?.navigateViewInfo.ViewType == ViewType.SUBVIEW)
            {
                SAFLogger.Log("tgtViewType is popup or subview, PauseView srcview");
                if (curViewInstance != null)
                    curViewInstance.PauseView(curViewInfo);
            }
            else
            {
                SAFLogger.Log("tgtViewType is default, HideView lastview");
                // When the view being left is a subview, its parent, the entry below it, is hidden
                // as well; the subview instance itself gets no hide call here.
                if (curViewInfo?.navigateViewInfo.ViewType == ViewType.SUBVIEW)
                {
                    SAFLogger.Log("srcview is subview , will hide the parent of the subview");
                    RouteInfo paRouteInfo = stack.Peek(2);
                    IBaseView paViewInstance = paRouteInfo?.viewInstance;
                    ViewInfo paViewInfo = paRouteInfo?.viewInfo;
                    if (paViewInstance != null)
                        paViewInstance.HideView(paViewInfo);
                }
                else
                {
                    SAFLogger.Log("srcview is default view , will hide srcview");
                    if (curViewInstance != null)
                        curViewInstance.HideView(curViewInfo);
                }
            }

            //Push new view into stack
            SAFLogger.Log("pushView");
            // The push must come before RenderView and ShowView so that the new view is already
            // current on the stack while it renders.
            this.pushView(tgtViewInstance, viewName, viewInfo);

            // Render view if view was new or was replaced, otherwise just show cache view
            if (isCacheView == false || viewInfo?.navigateViewInfo.IsReplaceHistory == true)
            {
                SAFLogger.Log("if isCache = false or IsReplaceHistory = true, need renderView again");
                tgtViewInstance.RenderView(viewInfo);
            }

            SAFLogger.Log("ShowView");
            tgtViewInstance.ShowView(viewInfo);

            //Cache view's instance
            string mapKey = "";
            mapKey = this.makeMapKey(viewName, viewInfo);
            // Only new instances are stored; a key already cached, which is possible when
            // IsReplaceHistory forced a new instance, is overwritten with the new instance.
            if (false == isCacheView)
            {
                getRouterInsCache()[mapKey] = tgtViewInstance;
            }
            return result;
        }

        /// <summary>
        /// Update RouterHandler ID when the router changed, clear cache if specific really need.
        /// Generally, RouterHdl will never be changed after set as activeRouterHdl,
        /// but there are some cases need to set later. Like some sub modules view change the
        /// activeRouterHdl, and they need to switch the RouterHdl back after their end.
        /// </summary>
        /// <param name="routerID">new Router ID will be update</param>
        /// <param name="needClearCache">whether need to clear cache</param>
        public void UpdateRouterHdl(string routerID, bool needClearCache = true)
        {
            SAFLogger.Log("RouterID = " + routerID + ", needClearCache = " + needClearCache);
            if (activeRouterHdl != null)
            {
                SAFLogger.Log("this.activeRouterHdl.ID = " + activeRouterHdl.ID
                    + ", routerID = " + routerID);
                // Before the switch, getRouterInsCache reads the old active router, so it is the
                // outgoing router's cache that is cleared, not the new one's.
                if (!activeRouterHdl.ID.Equals(routerID))
                {
                    //Clear cache while change the RouterHandle
                    SAFLogger.Log("A new router handler is enter");
                    if (needClearCache && getRouterInsCache() != null)
                    {
                        SAFLogger.Log("needClearCache = true");
                        getRouterInsCache().Clear();
                    }

                    //Get the new Hdl and set it as Active
                    SAFLogger.D("Test log: Get the new handler with routerID = " + routerID);
                    // An ID that is not registered sets the active router to null, and most later
                    // calls then do nothing.
                    RouterBase obj = getRouterHandler(routerID);
                    SAFLogger.D("Test log: Set new RouterHandler to activeRouterHdl");
                    this.activeRouterHdl = obj;
                }
            }
            else
            {
                SAFLogger.Log("ActiveRouterHdl is null, set with routerID");
                activeRouterHdl = getRouterHandler(routerID);
            }
        }

        /// <summary>
        /// Get the ViewInfo List of one routeHdl
        /// </summary>
        /// <param name="routerHdl">the routerHdl to get its history list</param>
        /// <returns>history List of Input routerHdl or null</returns>
        RouteInfoStack getViewStack(RouterBase routerHdl)
        {
            RouteInfoStack stack = null;
            if (routerHdl == null)
            {
                SAFLogger.Log("routerHdl is null");
                return stack;
            }

            bool isValueOK = routerHisMap.TryGetValue(routerHdl, out stack);
            SAFLogger.Log(isValueOK ? "Get the ViewHistory List of routerHdl successfully" :
                "Get the ViewHistory List failed");
            if (stack == null)
            {
                SAFLogger.Log("Not find the view history List of routerHdl = " +
                    routerHdl.ID);
            }
            return stack;
        }

        /// <summary>
        /// Create view instance
        /// </summary>
        /// <param name="viewName">view name</param>
        /// <param name="viewInfo">View Info</param>
        /// <returns></returns>
        IBaseView createView(string viewName, ViewInfo viewInfo = null,
            Type[] typeArr = null, object[] objArr = null)
        {
            IBaseView viewInstance = null;
            if (viewInfo == null)
            {
                SAFLogger.Log("Error, viewInfo is null");
                return viewInstance;
            }

            // Views are built by the active router, so the active router must already be set for
            // the given routerID.
            viewInstance = activeRouterHdl?.createViewInstance(viewName, typeArr, objArr);
            SAFLogger.Log(viewInstance == null ? "createViewInstance return null" : "");
            return viewInstance;
        }

        /// <summary>
        /// Destroy view with routeInfo(hide, destory, remove from the cache)
        /// </summary>
        /// <param name="routeInfo">target routeInfo</param>
        /// <param name="viewInfo">viewinfo for destroy</param>
        bool destroyView(RouteInfo routeInfo, ViewInfo viewInfo = null)
        {
            SAFLogger.Log("destroyCurrentView");
            if (routeInfo == null)
            {
                return false;
            }

            IBaseView viewInstance = routeInfo.viewInstance;
            SAFLogger.Log("destroyCurrentView viewInstance");
            if (viewInstance != null)
            {
                SAFLogger.Log("destroyCurrentView viewInstance is not empty");
                // The view is hidden before it is destroyed, the same order Back uses.
                viewInstance.HideView(viewInfo);
                viewInstance.DestroyView(viewInfo);
                string cacheKey = "";
                cacheKey = makeMapKey(routeInfo.viewName, viewInfo);
                getRouterInsCache().Remove(cacheKey);
            }
            return true;
        }

        /// <summary>
        /// Get view's instance from the cache
        /// </summary>
        /// <param name="viewName">ViewName</param>
        /// <param name="viewInfo">ViewInfo</param>
        /// <returns>view instance or null</returns>
        IBaseView getCacheView(string viewName, ViewInfo viewInfo)
        {
            IBaseView viewObj = null;
            string strMapKey = makeMapKey(viewName, viewInfo);
            // The indexer throws if the key is missing; create checks ContainsKey first.
            viewObj = getRouterInsCache()[strMapKey];
            return viewObj;
        }

        /// <summary>
        /// Push #obj into stack
        /// </summary>
        /// <param name="obj">Target object</param>
        /// <param name="viewName">View Name</param>
        /// <param name="viewInfo">View Info</param>
        void pushView(IBaseView obj, string viewName, ViewInfo viewInfo = null)
        {
            RouteInfoStack viewStack = getViewStack(activeRouterHdl);
            if (viewStack == null)
            {
                SAFLogger.Log("getViewStack(this.activeRouterHdl) return null," +
                    " Error!!!! return  directly");
                return;
            }

            RouteInfo tgtRouteInfo = new RouteInfo();
            tgtRouteInfo.viewInfo = viewInfo;
            tgtRouteInfo.viewInstance = obj;
            tgtRouteInfo.viewName = viewName;
            SAFLogger.Log("push view into stack["+ activeRouterHdl.ID +"], view name = "
                + viewName);
            viewStack.Push(tgtRouteInfo);
        }

        /// <summary>
        /// make mapKey with #viewName and #viewInfo
        /// </summary>
        /// <param name="viewName">view name</param>
        /// <param name="viewInfo">view info</param>
        /// <returns>return Mapkey</returns>
        string makeMapKey(string viewName, ViewInfo viewInfo)
        {
            SAFLogger.Log("viewInfo.navigateViewInfo.ViewID = " + viewInfo?.navigateViewInfo?.ViewID);
            string cacheKey = "";
            if (viewInfo?.navigateViewInfo?.ViewID != null &&
                false == string.IsNullOrEmpty(viewInfo?.navigateViewInfo?.ViewID))
            {
                SAFLogger.Log("navigateview.ViewID = " + viewInfo?.navigateViewInfo?.ViewID);
                // Example: view name "Menu" with ViewID "2" gives "Menu_2"; with a null or empty
                // ViewID the key is just "Menu", so all such views share one cache slot.
                cacheKey = viewName + "_" + viewInfo?.navigateViewInfo?.ViewID;
            }
            else
            {
                SAFLogger.Log("");
                cacheKey = viewName;
            }
            SAFLogger.Log("makeMapKey key = " + cacheKey);
            return cacheKey;
        }

        /// <summary>
        /// Get router handler
        /// </summary>
        /// <param name="routerID">ID of router</param>
        /// <returns>Target router or null(if not find)</returns>
        RouterBase getRouterHandler(string routerID)
        {
            RouterBase targetRouterHdl = null;
            foreach (var item in routerHdlList)
            {
                // The first registered router with a matching ID wins, even when several share
                // that ID.
                if (item.ID.Equals(routerID))
                {
                    targetRouterHdl = item;
                    break;
                }
            }

            if (targetRouterHdl == null)
            {
                SAFLogger.Log("Do not find the routerHandler, Plz check!!");
            }

            return targetRouterHdl;
        }
    }
}
