/*
 * A single router turns a view name into a view object by reflection and registers itself with
 * RouterController. The instance is built during type initialization, and the constructor's init
 * call hands it to RouterController. So any first touch of Router, such as GetInstance, registers
 * it.
 */
using System;
using Tizen.TV.Service.SAF;

namespace MyContents.Common
{
    public class Router : RouterBase
    {
        private static Router Instance = new Router();
        private string ContentNameSpace = "MyContents.Browser";
        private string ContentMainviewNameSpace = "MyContents.Mainview";
        private string MusicPlayerNameSpace = "MyContents.Musicplayer";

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

        public override IBaseView createViewInstance(string viewName, System.Type[] typeArr = null, object[] objArr = null)
        {
               Logger.E("[Router] createView");
               string strClass;

               // Four music player names map to the Musicplayer namespace, "MainView" maps to
               // Mainview, and any other name maps to Browser. For example, "MusicPlayerView"
               // becomes "MyContents.Musicplayer.MusicPlayerView".
               if(    viewName == "MusicPlayerView" ||
                      viewName == "MusicPlayerPopupView" ||
                      viewName == "MusicPlayerInfoView" ||
                      viewName == "MusicPlayerDmrView")
               {
                       strClass = this.MusicPlayerNameSpace + "." + viewName;
               }
               else
               {
                       if(viewName == "MainView")
                        strClass = this.ContentMainviewNameSpace + "." + viewName;
                       else
                        strClass = this.ContentNameSpace + "." + viewName;
               }

               Logger.E("[Router] createView, strClass = " + strClass);

               // The name has no assembly part, so Type.GetType searches only the calling assembly
               // and the core library. An unknown name gives null, and the method returns null.
               // Activator needs a public parameterless constructor, and the cast throws if the
               // type is not an IBaseView.
               Type t = Type.GetType(strClass);
               if (t != null)
               {
                       Logger.E("[Router] CreateInstance-new:" + strClass);
                       object Obj = Activator.CreateInstance(t);
                       Logger.E("[Router] CreateInstance2:" + strClass);
                       return (IBaseView)Obj;
               }
               else
               {
                       Logger.E("[Router] Type is null");
                       return null;
               }
       }
    }
}
