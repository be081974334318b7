/*
 * Reports whether the configured first-screen type equals this package's name.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal static class Internal
    {
        static string fsPkgType = null;
        public static bool IsEdenProfile
        {
            get
            {
                // The config value is cached in fsPkgType. It is re-read only while the cache is
                // null or empty, so a missing setting is queried again on every access.
                if (String.IsNullOrEmpty(fsPkgType))
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.FirstScreenType, out fsPkgType);
                    FSLogger.Debug("db/first_screen/type - [" + fsPkgType + "]");
                }

                return (DB.PACKAGE_NAME == fsPkgType);
            }
        }
    }
}
