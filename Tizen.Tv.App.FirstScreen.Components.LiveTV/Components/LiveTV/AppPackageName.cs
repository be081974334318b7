/*
 * Maps each function a layer can open to the package name of the app that handles it; Recording
 * and SchedManager share the same schedule manager package.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV {
    public static class AppPackageName {
        public static Dictionary<EParamFunction, string> FunctionList = new Dictionary<EParamFunction, string>(){
            {EParamFunction.EPG, "org.tizen.epg"},
            {EParamFunction.ChannelList, "org.tizen.channel-list" },
            {EParamFunction.SchedManager, "org.tizen.schedule-manager" },
            {EParamFunction.Recording, "org.tizen.schedule-manager" }
        };
    }
}
