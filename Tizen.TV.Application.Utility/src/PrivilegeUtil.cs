namespace Tizen.TV.Application.Utility
{
	using System;
	using System.IO;
	using Tizen.TV.Application.Utility;
	using Tizen.TV.Security.Privilege;

	/// <summary>
	/// This class provides a privilege Util
	/// </summary>
	public class PrivilegeUtil
	{
		private const string LogTag = "Tizen.TV.Application.Utility";
		/// <summary>
		/// Built once per process. If Cynara init fails, the type initializer throws and every
		/// static privilege check fails with it.
		/// </summary>
		static PrivilegeUtil privUtil = new PrivilegeUtil();
		string smackLabel;
		string uid;
		string clientSession;

		/// <summary>
		/// The constructor of PrivilegeUtil.
		/// </summary>
		public PrivilegeUtil()
		{
			if(Cynara.CynaraInitialize(false) != 0)
			{
				throw new Exception("Cynara Initialization Fail");
			}
			// The process's own SMACK label; it is read as is, with no trimming.
			smackLabel = File.ReadAllText("/proc/self/attr/current");
			uid = Cynara.GetUid();
			// An empty client session is passed to every check.
			clientSession = "";
		}

		/// <summary>
		/// The destructor of PrivilegeUtil.
		/// </summary>
		~PrivilegeUtil()
		{
			Cynara.CynaraFinish();
		}

		/// <summary>
		/// Check privilege
		/// </summary>
		/// <param name="privilegeName">input privilege name to Check</param>
		public bool IsAllowed(string privilegeName) {
			int checkResult = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
			// Any result other than allowed counts as denied and is logged with the label and the
			// privilege name.
			if (checkResult != (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
			{
				Log.Error(LogTag, "CynaraCheck denied (return value:" + checkResult + " /smakeLabel:" + smackLabel + " /privilege name:" + privilegeName + ")");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Check privilege (Static)
		/// </summary>
		/// <param name="privilegeName">input privilege name to Check</param>
		public static bool IsAllowedStatic(string privilegeName) {
			return privUtil.IsAllowed(privilegeName);
		}
	}
}
