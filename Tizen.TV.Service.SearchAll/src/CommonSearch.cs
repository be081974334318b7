/*
 * Loads a search extension assembly at runtime from another application's install directory and
 * forwards the search lifecycle calls to it through ISearchExtension. The constructor resolves the
 * directory with GetCommonSearchPath, loads the assembly and creates one extension instance. Each
 * later method is a guarded pass-through to that instance. Program calls CreateSearch first, then
 * CookData, ShowSearch, PauseView, ResumeView and DestorySearch from its lifecycle callbacks.
 */
using Tizen.TV.Service.CommonSearch;

namespace Tizen.TV.Service.SearchAll
{
    /// <summary>
    /// Wrapper around the common search extension loaded at runtime.
    /// </summary>
    internal class CommonSearch
    {
        /// <summary>
        /// The type and the instance stay null when the assembly load fails, because the
        /// constructor returns before resolving them.
        /// </summary>
        private global::System.Type commonSearchType;
        private ISearchExtension commonSearchInstance;
        private global::System.Reflection.Assembly searchAss;

        public CommonSearch()
        {
            SearchLogger.Log("start load common search dll");
            try
            {
                // The base directory ends with a slash, so the relative dll path is appended
                // directly. The assembly goes into the default load context.
                searchAss = global::System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(CommonSearch.GetCommonSearchPath()+ "shared/lib/netcoreapp2.0/CommonSearch.dll");
                SearchLogger.Log("searchAss FullName: " + searchAss.FullName);
                SearchLogger.Log("searchAss Location: " + searchAss.Location);
            }
            catch (global::System.Exception e)
            {
                SearchLogger.Log("LoadFromAssemblyPath error: " + e);
                // Returning here leaves commonSearchInstance null, so each forwarding method
                // throws inside its own try block and only logs the error.
                return;
            }


            // These two steps are outside the try block. A type name that is not found, or a type
            // that does not implement ISearchExtension, throws out of the constructor to its
            // caller.
            commonSearchType = searchAss.GetType("Tizen.TV.Service.CommonSearch.CommonSearch");
            commonSearchInstance = (ISearchExtension)global::System.Activator.CreateInstance(commonSearchType);
            SearchLogger.Log("end load common search dll");
        }
        /// <summary>
        /// Cuts the extension's executable path at the first occurrence of "bin". For example,
        /// "/apps/pkg/bin/pkg.dll" has "bin" at index 10, which gives "/apps/pkg/". A path without
        /// "bin" falls back to a fixed install directory. This is a plain substring search, so a
        /// "bin" earlier in the path would cut there.
        /// </summary>
        public static string GetCommonSearchPath()
        {
            Tizen.Applications.ApplicationInfo appInfo = new Tizen.Applications.ApplicationInfo("com.quavilor.tv.commonsearch");
            string path = appInfo.ExecutablePath;


            SearchLogger.Log("org.tizen.commonsearch ExecutablePath = " + appInfo.ExecutablePath);

            int idx = path.IndexOf("bin");

            if (idx != -1)
            {
                path = path.Substring(0, idx);
            }
            else
            {
                path = "/usr/apps/com.quavilor.tv.commonsearch/";
            }

            SearchLogger.Log("Load dll path: " + path);
            return path;
        }

        /// <summary>
        /// Creates the UI for search extension service.
        /// </summary>
        public void CreateSearch(Tizen.NUI.BaseComponents.View parent, string callerID, bool isSealInited, CommonSearchEventHandler hideHl)
        {
            // Each forwarding method logs, calls the extension and catches any exception, logging
            // it without rethrowing, so extension failures do not reach the lifecycle callbacks.
            SearchLogger.Log("Init method called");
            try {
                commonSearchInstance.CreateSearch(parent, callerID, isSealInited, hideHl);
            } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }
        /// <summary>
        /// Shows the UI for search extension service. 
        /// </summary>
        public void ShowSearch()
        {
            SearchLogger.Log("ShowSearch method called");
            try {
                commonSearchInstance.ShowSearch();
            } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }
        /// <summary>
        /// Hides the UI for search extension service. 
        /// </summary>
        public void HideSearch()
        {
            SearchLogger.Log("HideSearch method called");
            try {
                commonSearchInstance.HideSearch();
            } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }
        /// <summary>
        /// destory search UI
        /// </summary>
        public void DestorySearch()
        {
            SearchLogger.Log("DestorySearch method called");
            try {
                commonSearchInstance.DestorySearch();
            } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }
        /// <summary>
        /// Passes the received launch data to the search extension.
        /// </summary>
        public void CookData(object o)
        {
            SearchLogger.Log("CookData method called");
             try {
                // The object is passed untyped; Program hands over the whole
                // AppControlReceivedEventArgs.
                commonSearchInstance.CookData(o);
             } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }
        public void ResumeView()
        {
            SearchLogger.Log("ResumeView method called");
            try {
                commonSearchInstance.ResumeView();
            } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }

        public void PauseView()
        {
            SearchLogger.Log("PauseView method called");
            try {
                commonSearchInstance.PauseView();
            } catch (global::System.Exception e) {
                SearchLogger.Log("error : " + e);
            }
        }
    }
}
