/*
 * A single Router, created when the class is first used, registers itself with RouterController
 * and turns view names into view objects by reflection. Four music player view names are resolved
 * in the music player namespace, and every other name in this app's namespace.
 */
using System;

using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    public class Router : RouterBase
    {
        private string ContentNameSpace = "org.tizen.mycontents";
        private string MusicPlayerNameSpace = "org.tizen.musicplayer";
        /// <summary>
        /// Built by the static initializer. The private constructor calls init(), so registration
        /// with RouterController happens once.
        /// </summary>
        private static Router Instance = new Router();

        private Router() : base("")
        {
            init();
        }

        public static Router GetInstance()
        {
            return Instance;
        }
        public int GetViewStackDep()
        {
            return RouterController.GetInstance().GetListCount(null);
        }

        private void init()
        {
            RouterController.GetInstance().SetRouterInstance(this);
        }

        public override IBaseView createViewInstance(string viewName, Type[] typeArr = null, object[] objArr = null)
        {
            Logger.E("[Router] createView");
            string strClass;
            if (viewName == "MusicPlayerView" || viewName == "MusicPlayerPopupView" || viewName == "MusicPlayerInfoView" || viewName == "MusicPlayerDmrView")
            {
                strClass = MusicPlayerNameSpace + "." + viewName;
            }
            else
            {
                strClass = ContentNameSpace + "." + viewName;
            }
            Logger.E("[Router] createView, strClass = " + strClass);
            // Type.GetType with a namespace-qualified name and no assembly part searches only the
            // calling assembly and the core library, and returns null when nothing matches. For
            // example, "MusicPlayerView" becomes "org.tizen.musicplayer.MusicPlayerView".
            Type objType = Type.GetType(strClass);
            object obj = null;
            if (objType != null)
            {
                Logger.E("[Router] CreateInstance-new:" + strClass);
                // Activator.CreateInstance needs a public parameterless constructor. The cast
                // below throws if the type is not an IBaseView, while an unknown name yields null
                // instead.
                obj = Activator.CreateInstance(objType);
                Logger.E("[Router] CreateInstance2:" + strClass);

                return (IBaseView)obj;

            }
            else
            {
                Logger.E("[Router] Type is null");
            }

            return null;
        }
         
    }
}
