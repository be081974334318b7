/*
 * A chooser entry that carries one component action and runs it when selected. Add-to-home checks
 * the app list and either reports that the component already exists or adds it. Move and remove
 * first focus the component on the launcher, then select the matching menu, and send a not-found
 * NLG when focusing fails.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Uix.Bixby;
using VoiceMenuType = Tizen.Tv.App.FirstScreen.Presentation.MenuItem.VoiceMenuType;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class ContentChooserEntity : BixbyChooserEntity
    {
        /// <summary>
        /// Public fields set once by the constructor and read by OnSelected.
        /// </summary>
        public EBixbyAction bixbyAction = EBixbyAction.NoAction;
        public EBixbyCompType compType = EBixbyCompType.Unknown;
        public string compName = "";
        public string compID = "";

        public ContentChooserEntity(EBixbyAction action, EBixbyCompType type, string name, string id)
        {
            bixbyAction = action;
            compType = type;
            compName = name;
            compID = id;

            // A virtual call from the constructor: a subclass override runs before the subclass
            // constructor body, so it sees these base fields but not values assigned in that body.
            GenerateUIJson();
        }

        public virtual void GenerateUIJson()
        {
            // The base entry supplies no UI JSON.
            UIJson = null;
        }

        /// <summary>
        /// Action for selected BCI entity.
        /// </summary>
        public override void OnSelected()
        {
            // NoAction and any other action do nothing.
            switch(bixbyAction)
            {
                case EBixbyAction.CompAddToHome:
                {
                    // A new list manager is created for each selection, with a null argument.
                    var am = new AppListManager(null);
                    if (am.CheckComponent(compID) == true)
                    {
                        BixbyResponse.NLGCompAlreadyExist(compName);
                    }
                    else
                    {
                        am.AddComponent(compID, true, null);
                    }
                    break;
                }

                case EBixbyAction.CompMove:
                {
                    // Select the Move menu only after focus succeeds on this component ID.
                    if (Singleton<BixbyHandlerDefault>.GetInstance().SetFocusOnLauncher(compID) == false)
                    {
                        BixbyResponse.NLGCompNotFound(bixbyAction, compName);
                    }
                    else
                    {
                        Singleton<BixbyHandlerDefault>.GetInstance().SelectMenuOnFocused(VoiceMenuType.Move, compName);
                    }
                    break;
                }

                case EBixbyAction.CompRemove:
                {
                    // Same order as Move: focus must succeed before the Remove menu is selected.
                    if (Singleton<BixbyHandlerDefault>.GetInstance().SetFocusOnLauncher(compID) == false)
                    {
                        BixbyResponse.NLGCompNotFound(bixbyAction, compName);
                    }
                    else
                    {
                        Singleton<BixbyHandlerDefault>.GetInstance().SelectMenuOnFocused(VoiceMenuType.Remove, compName);
                    }
                    break;
                }
            }
        }
    }
}
