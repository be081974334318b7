using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using Tizen;
using Tizen.TV.Security.Privilege;
using static Interop;

namespace Tizen.TV.Service.Settings
{
	/// <summary>
	/// Represents the method that will handle the asynchronous Settings GetItemVisibleAsync
	/// </summary>
	/// <param name="result">true if the MenuIDs are is visible on setting
	/// or false, if MenuID has broken String format, unregistered.</param>
    /// <param name="menuID">Passing the ID of Item</param>	
	public delegate void OnCompleteGetItemVisibleAsync(bool result,string menuID);
	/// <summary>
	/// Represents the method that will handle the asynchronous Settings GetItemPathEnableAsync
	/// </summary>
	/// <param name="result">true if the MenuID have enabled state
	/// or false, if MenuID has broken String format, unregistered.</param>
    /// <param name="menuID">Passing the ID of Item</param>	
	public delegate void OnCompleteGetItemPathEnableAsync(bool result,string menuID);
	
	/// <summary>
	/// Built once per process by the static field below; every public call goes through this one
	/// instance.
	/// </summary>
	class SettingsPrivilegeCheckUtil
	{
		/// <summary>
		/// A failed Cynara initialization throws from the constructor, which makes the type
		/// initializer fail, so every later privilege check in the process also throws instead of
		/// returning false.
		/// </summary>
		private static readonly SettingsPrivilegeCheckUtil privUtil = new SettingsPrivilegeCheckUtil ();
		private const string logTag = "dotnet-settings-api";

		/// <summary>
		/// These four values are fixed at construction and passed unchanged to every Cynara check.
		/// </summary>
		string smackLabel = null;
		string uid = null;
		string clientSession = null;
		string privilege = null;
		internal SettingsPrivilegeCheckUtil()
		{
			// Zero means success; any other result stops construction before any check can run.
			if (Cynara.CynaraInitialize (false) != 0) {
				Log.Info(logTag, "Cynara Initialiaze Fail");
				throw new System.Exception ("Cynara Initialization Fail");
			}
			Log.Info(logTag, "Initialiaze Success");
			//Get client session and SMACK Label and UID
			smackLabel = File.ReadAllText("/proc/self/attr/current");
			// Read after the Cynara setup succeeds; the label comes from the process's own
			// security attribute file.
			uid = Cynara.GetUid();
			// An empty client session is passed for every check.
			clientSession = "";
			privilege = "http://tizen.org/privilege/internal/default/platform";
		}

        /// <summary>
        /// Runs only when the instance is collected, which for the static instance means at process
        /// end.
        /// </summary>
        ~SettingsPrivilegeCheckUtil()
        {
			Cynara.CynaraFinish ();
        }
	
        /// <summary>
        /// Check the privilege for API Application is allowed.
        /// </summary>
		public bool IsAllowed()
		{
	        //call API cynara_check()
	    	if(Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == 2){
				// Only a Cynara result of 2 counts as allowed; every other value, including
				// errors, is treated as denied.
				Log.Info(logTag, "Cynara Check Success");
				return true;
			}
			Log.Info(logTag, "Cynara Check Fail");

			return false;
		}

        /// <summary>
        /// Check the privilege for API Application is allowed.
        /// </summary>
		public static bool IsAllowedStatic()
		{
			// Every public entry point calls this first and throws UnauthorizedAccessException
			// when it returns false, before any native call is made.
			return privUtil.IsAllowed ();
		}
	}

	/// <summary>
	/// Settings is a static class which provides settings management.
	/// </summary>
	public class Settings
	{
		/// <summary>
		/// Uses the same tag as the other classes so all log lines from this library can be
		/// filtered together.
		/// </summary>
		private const string logTag = "dotnet-settings-api";

		// Holds marshaled callbacks until the native side has invoked them.
		private static readonly List<System.Delegate> pendingCallbacks = new List<System.Delegate>();

		/// <summary>    
        /// Disables the item by identify.
        /// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>
		/// <param name="appName" >Package name of the caller application</param>
		/// <feature>http://tizen.org/feature/tv.model</feature>
		public static void DisableItem(string menuID,string appName)
		{
			// The privilege is checked on every call rather than cached, so each check reaches
			// Cynara.
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			SettingsAPI.CSharpDisableItem (menuID,appName);
		}
        /// <summary>
        /// Enables the item by specifying a menuID.
        /// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>
		/// <param name="appName" >Package name of the caller application</param>
		/// <feature>http://tizen.org/feature/tv.model</feature>
		public static void EnableItem(string menuID,string appName)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			SettingsAPI.CSharpEnableItem (menuID , appName);
		}

        /// <summary>
        /// Disables one or more than one MenuIDs and saves a InstanceId as a key value and MenuIDs as a value.
        /// </summary>
		/// <param name="menuIDs" >Passing the MenuIDs for more than one item</param>
		/// <param name="nItemNum" >Passing the Specific number of item</param>
		/// <param name="appName" >Package name of the caller application</param>
		/// <feature>http://tizen.org/feature/tv.model</feature>
		public static void DisableItemsByList(string[] menuIDs,int nItemNum,string appName)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			SettingsAPI.CSharpDisableItemsByList(menuIDs , nItemNum ,appName);
		}
		/// <summary>
		/// Re-enables previously disabled items by package name.
		/// </summary>
		/// <param name="appName" >The package name of the caller application</param>	
		/// <feature>http://tizen.org/feature/tv.model</feature>
		public static void RemoveDisabledItemsByAppname(string appName)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			SettingsAPI.CSharpRemoveDisabledItemsByAppname(appName);
		}
		/// <summary>
		/// Gets the list of disabled menu items.
		/// </summary>
		/// <param name="itemsList">A string list(out parameter) passing MenuIDs of the disabled item as an output </param>
		/// <feature>http://tizen.org/feature/tv.model</feature>
		public static void GetDisabledItemsList(out List<string> itemsList)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			// The native call writes into a buffer sized at 512 characters.
			StringBuilder outputValue = new StringBuilder(512);
			SettingsAPI.CSharpGetDisabledItemsList(outputValue);
			string value = outputValue.ToString();
			// The native result is read as IDs each ending in ';'. For example "a;b;" splits into
			// "a", "b" and "", giving a count of 3.
			string[] items = value.Split(';');
            int count = items.Length;
			System.Console.WriteLine(count);
            List<string> tempList = new List<string>();
            // Stops at count-1 to drop the empty piece after the final ';'. In the "a;b;" example
            // only "a" and "b" are kept, and an empty result gives an empty list.
            for (int i = 0; i < count-1; i++)
            {
                tempList.Add(items[i]);
            }
            itemsList = tempList;
		}
		/// <summary>
		/// Check function for item enabled.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>
		/// <returns>false, if the enable state of the corresponding menu is false or 
		/// MenuID has broken String format, unregistered </returns>
		/// <returns>true, MenuID have enabled state</returns>	
		/// <feature>http://tizen.org/feature/tv.model</feature>
		public static bool IsItemEnabled(string menuID)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			return SettingsAPI.CSharpIsItemEnabled (menuID);
		}

		/// <summary>
		/// Gets the enable state of the corresponding menu ID. The enable state is whether the item is able to be entered.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>		
		/// <param name="bItemEnable">false, if the enable state of the corresponding menu is false or 
		/// MenuID has broken String format, unregistered </param>
		/// <param name="bItemEnable">true, MenuID have enabled state</param>
		/// <returns>true, if the settings state is true</returns>
		/// <returns>false, if the settings state is false</returns>
		public static bool GetItemEnable( string menuID,out bool bItemEnable)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			// The out value starts as false so the caller still gets a defined value if the native
			// side does not set it.
			bool bEnable = false;
			bool ret = SettingsAPI.CSharpGetItemEnable(menuID,out bEnable );

			bItemEnable = bEnable;
			return ret;
		}
		/// <summary>
		/// Gets the enable state of the corresponding menu ID. The enable state is whether the item is able to be entered.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>		
		/// <param name="bItemEnable" >output parameter false, if the enable state of the corresponding menu is false or 
		/// MenuID has broken String format, unregistered </param>
        /// <returns>true, if the settings state is true</returns>
		/// <returns>false, if the settings state is false</returns>
		public static bool GetItemPathEnable(string menuID, out bool bItemEnable)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");

			bool bEnable = false;

			// The thread ID goes into both log lines so concurrent calls can be matched to each
			// other.
			int threadID = System.Threading.Thread.CurrentThread.ManagedThreadId;
			Log.Info(logTag, "T:" + threadID + ",menuId : " + menuID);

			//use the stopwatch
			System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
			// The timer covers only the native lookup and the copy of its result; the privilege
			// check and the first log line are not counted.
			sw.Start();
			// Call the native function
			bool ret = SettingsAPI.CSharpGetItemPathEnable(menuID, out bEnable);
			bItemEnable = bEnable;
			sw.Stop();
			// The line logs the menu ID, the enabled state and the elapsed milliseconds together
			// for each call.
			Log.Info(logTag, "T:" + threadID + ","+ menuID+":" +bItemEnable+ ",ExecutionTime:" + sw.ElapsedMilliseconds);
			return ret;
		}

		/// <summary>
		/// Gets the visible state of the corresponding menu ID.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>		
		/// <param name="bItemVisible" >out paramater contain menu visible status containing info
		/// false, if menuID is invalid or menuID contains invalid characters
		/// or menuID is not existed or registered SO file issue</param>
		/// <returns>true, if  visible state of the menuID is true</returns>
		/// <returns>false, if visible state of the menuID is false</returns>
		public static bool GetItemVisible(string menuID, out bool bItemVisible)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			bool bVisible = false;
			bool ret = SettingsAPI.CSharpGetItemVisible(menuID,out bVisible );
			bItemVisible = bVisible;
			return ret;
		}
		/// <summary>
		/// Gets the visible state of the corresponding menu ID.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>		
		/// <param name="bItemVisible" >out paramater contain menu visible status containing info
		/// false, if menuID is invalid or menuID contains invalid characters
		/// or menuID is not existed or registered SO file issue</param>
		/// <returns>true, if  visible state of the menuID is true</returns>
		/// <returns>false, if visible state of the menuID is false</returns>
		public static bool GetItemPathVisible(string menuID, out bool bItemVisible)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			bool bVisible = false;
			bool ret = SettingsAPI.CSharpGetItemPathVisible(menuID,out bVisible );
			bItemVisible = bVisible;
			return ret;
		}

		/// <summary>
		/// Flag the Settings Serivce Ready when all essential components of TV Settings functionality are loaded and ready to serve. 
		/// </summary>		
		/// <returns>true, if FlagServiceReady Success</returns>
		/// <returns>false, if FlagServiceReady Fail</returns>
		public static bool FlagServiceReady()
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			bool ret = SettingsAPI.CSharpFlagServiceReady();
			return ret;
		}
		/// <summary>
		/// Gets the visible state of the corresponding menu ID asynchronously.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>
		/// <param name="onCompleteGetItemVisibleAsync">facilitates asynchronous invocation</param>
		public static void GetItemVisibleAsync(string menuID, OnCompleteGetItemVisibleAsync onCompleteGetItemVisibleAsync)
		{
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			// The marshaled delegate wraps the caller's callback and returns 0 to the native side
			// after invoking it.
			SettingsAPI.settings_async_bool_cb visiblecallback = null;

			visiblecallback = delegate(bool result, string menuId, System.IntPtr menuData)
							{
								// This runs on whatever thread the native library uses for the
								// callback. If the caller passed null, this line throws at that
								// point rather than when the request was made.
								lock (pendingCallbacks) { pendingCallbacks.Remove(visiblecallback); }
								onCompleteGetItemVisibleAsync.Invoke(result, menuId);
								return 0;
							};

			// The native call's bool result is ignored, and the comment on the delegate type says
			// the callback is never invoked on failure, so a failed request gives the caller no
			// signal. The delegate is kept referenced until the native side invokes it.
			lock (pendingCallbacks) { pendingCallbacks.Add(visiblecallback); }
			SettingsAPI.CSharpGetItemVisibleAsync(menuID, visiblecallback, System.IntPtr.Zero);
		}

		/// <summary>
		/// Gets the enable state of the corresponding menu ID. The enable state is whether the item is able to be entered.
		/// </summary>
		/// <param name="menuID" >Passing the MenuID for particular Item</param>
		/// <param name="onCompleteGetItemPathEnableAsync">Facilitates asynchronous invocation</param>
		public static void  GetItemPathEnableAsync(string menuID,OnCompleteGetItemPathEnableAsync onCompleteGetItemPathEnableAsync)
		{
			// Works the same way as GetItemVisibleAsync, including how a failure is reported and
			// how the delegate's lifetime is handled.
			if(!SettingsPrivilegeCheckUtil.IsAllowedStatic())
				throw new System.UnauthorizedAccessException("Required permission was not declared");
			SettingsAPI.settings_async_bool_cb pathenablecallback = null;

			pathenablecallback = delegate(bool result, string menuId, System.IntPtr menuData)
							{
								lock (pendingCallbacks) { pendingCallbacks.Remove(pathenablecallback); }
								onCompleteGetItemPathEnableAsync.Invoke(result, menuId);
								return 0;
							};

			lock (pendingCallbacks) { pendingCallbacks.Add(pathenablecallback); }
			SettingsAPI.CSharpGetItemPathEnableAsync(menuID, pathenablecallback, System.IntPtr.Zero);
		}
	}
}
