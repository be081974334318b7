using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class RouteInfo
    {
        public ViewInfo viewInfo;
        public IBaseView viewInstance;
        public string   viewName;
    }
    /// <summary>
    /// use to store the history
    /// </summary>
    public class RouteInfoStack
    {
        private List<RouteInfo> infoStack = new List<RouteInfo>();
        public int Count
        {
            get { return infoStack.Count; }
        }
        /// <summary>
        /// get prev index information
        /// default is 1,
        /// </summary>
        /// <param name="depth">default is 1, get the last record 
        ///                     input 2 will return 2rd record , if there is no 2rd record will return null
        /// </param>
        /// <returns></returns>
        public RouteInfo Peek(int depth = 1) {
            RouteInfo tmp = null;
            if ((Count - depth) >= 0)
            {
                tmp = infoStack[Count - depth];
            }
            return tmp;
        }
        /// <summary>
        /// Remove the specified item number from the list.
        /// and return it
        /// </summary>
        /// <returns></returns>
        public RouteInfo Pop() {
            RouteInfo tmp = null;
            if (Count > 0)
            {
                tmp = Peek(depth: 1);
                infoStack.RemoveAt(infoStack.Count - 1);
            }
            return tmp;
        }
    
        public void Push(RouteInfo obj) {
            infoStack.Add(obj);
        }
        public void Clear() {
            infoStack.Clear();
        }

        /// <summary>
        /// check if the stack contains the specific object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Contains(object obj) {
            bool bContains = false;
            //this is really hard to implement to compare two string, exit too many diff between ios and net core. let's do nothing
            return bContains;
        }

    }
    /// <summary>
    /// Sends navigation calls to RouterController under this router's ID, which selects the history
    /// list to use.
    /// </summary>
    public class RouterBase
    {
        private string UId = "";
        public RouterBase(string id = "") 
        {
            // An empty id, the default, maps to "default", so routers made without an id share one
            // history.
            if (id == "")
            {
                UId = "default";
            }
            else 
            {
                UId = id;
            }
        }
        public string ID {
            get { return UId;}        
        }
        /// <summary>
        /// The base returns null; subclasses supply the view.
        /// </summary>
        public virtual IBaseView createViewInstance(string viewName ,Type[] typeArr = null, object[] objArr = null)
        {
            //implemented in subclass
            return null;
        }

        /// <summary>
        /// Covert of navigation controller push method.
        /// </summary>
        /// <param name="routerClassName">
        ///    the name of view that you want to navigate
        /// </param>
        /// <param name="viewInfo">Present who they are.including their data.</param>
        //  <param name="typeArr">the arg type array used for constructor</param>
        //  <param name="objArr">the arg array used for constructor</param>
        public virtual IBaseView Navigate(string routerClassName, ViewInfo viewInfo = null,Type[] typeArr = null, object[] objArr = null) {
            // Uses ?. only on viewInfo, so a viewInfo whose currentViewInfo is null throws here.
            SAFLogger.Log((viewInfo?.currentViewInfo.FocusWidget != null) ? "focus = " + viewInfo.currentViewInfo.FocusWidget : "");
            SAFLogger.Log("Navigate this.ID= "+ID);
            IBaseView view        = RouterController.GetInstance().Navigate(ID, routerClassName, viewInfo,typeArr,objArr);
            return view;
        }
        /// <summary>
        /// back to prev view
        /// </summary>
        public virtual void Back()
        {
            SAFLogger.Log("Navigate Back, this.ID= "+ID);
            RouterController.GetInstance().Back(ID);
        }
        /// <summary>
        /// back to specific index
        /// </summary>
        /// <param name="depth">ex: 0 will be back to current, 
        ///                      1 will be back to prev, 
        ///                      2 will back to prev prev
        ///                      ps: start count from 1
        /// </param>
        public virtual void Back(int depth) {
            SAFLogger.Log("depth = " + depth);
            // Zero or a negative depth leaves the history as it is.
            if (depth <= 0)
            {
                return; 
            }
            int historyPageCount = RouterController.GetInstance().GetListCount(ID);
            SAFLogger.Log(ID+" history page count = "+ historyPageCount);

            // With one page there is nothing behind it; a count of 0 falls through to the clamp
            // below with depth -1.
            if (historyPageCount == 1)
            {
                SAFLogger.Log("only one history view, can't back. return");
                return;
            }
            else if (depth >= historyPageCount)
            {
                SAFLogger.Log(depth+" is greater than history page count, back to the 1rt page ");
                RouterController.GetInstance().Back(ID, historyPageCount-1);
            }
            else
            {
                RouterController.GetInstance().Back(ID, depth);
            }
        }
    }
}
