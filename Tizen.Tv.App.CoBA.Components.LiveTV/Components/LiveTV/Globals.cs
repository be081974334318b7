using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The live TV plug-in's package (the one ResourceLiveTV names) and the resource and text assemblies
    /// its factory loads from the package's shared/res/ before anything calls them.
    /// </summary>
    public static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.livetv";
        public static readonly string SHARED_LIB_PATH = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceLiveTV.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceLiveTV.dll";
    }
}
