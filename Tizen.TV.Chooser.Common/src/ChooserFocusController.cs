/*
 * Sends focus changes to the SAFFocusMgr singleton and holds them back while the chooser is
 * inactive. All state is static: bIsActive controls SetFocus, and backupFocusWgt keeps the view to
 * focus later. OnDeactive saves the current focus, clears it and marks the controller inactive.
 * From then on SetFocus only stores its target, until OnActive marks the controller active again
 * and applies the stored view. The rule methods pass straight through to the manager.
 */
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;

using Tizen.TV.NUI.MVP;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    public class ChooserFocusController
    {
        public static bool bIsActive = true;
        public static View backupFocusWgt = null;


        public static void Init()
        {
            ChooserLogger.Log("");
            // Init marks the controller active but does not apply a view stored while it was
            // inactive.
            bIsActive = true;
            AddListener();
        }

        private static void AddListener()
        {
            ChooserLogger.Log("");
            RemoveListener();
        }

        private static void RemoveListener()
        {
            ChooserLogger.Log("");
        }

        public static void SetFocus(View view)
        {
            // view.Name is read first, so a null view throws NullReferenceException here.
            ChooserLogger.Log("View.Name " + view.Name);
            ChooserLogger.Log("bIsActive " + bIsActive.ToString());

            if (true == bIsActive)
            {
                SAFFocusMgr.GetInstance().SetFocus(view);
            }
            else
            {
                backupFocusWgt = view;
            }
        }

        public static View GetFocus()
        {
            ChooserLogger.Log("");

            return SAFFocusMgr.GetInstance().GetFocus();
        }

        public static void ClearFocus()
        {
            ChooserLogger.Log("");
            SAFFocusMgr.GetInstance().ClearFocus();
            
        }

        public static void SetNextItemRule(View source, View.FocusDirection direction, View target, bool bSetReverseRule = false)
        {
            ChooserLogger.Log("");

            View.FocusDirection viewDirection = direction;
            SAFFocusMgr.GetInstance().SetNextItemRule(source, viewDirection, target, bSetReverseRule);
        }

        public static View GetNextItemRule(View source, View.FocusDirection direction)
        {
            ChooserLogger.Log("");

            return SAFFocusMgr.GetInstance().GetNextItemRule(source, direction);
        }

        public static void ClearNextItemRule(View source, View.FocusDirection direction)
        {
            ChooserLogger.Log("");

            SAFFocusMgr.GetInstance().ClearNextItemRule(source, direction);
        }

        public static void ClearNextItemRule(View source)
        {
            ChooserLogger.Log("");

            SAFFocusMgr.GetInstance().ClearNextItemRule(source);
        }

        static void OnActive(object obj)
        {
            ChooserLogger.Log("");
            // The flag is set before SetFocus is called, so the stored view is applied instead of
            // stored again. backupFocusWgt is not reset afterwards, so a later activation focuses
            // it again.
            bIsActive = true;

            if (null != backupFocusWgt)
            {
                ChooserLogger.Log("Active, Set focus to " + backupFocusWgt);
                SetFocus(backupFocusWgt);
            }
        }

        static void OnDeactive(object obj)
        {
            ChooserLogger.Log("");

            // GetFocus must run before ClearFocus; otherwise the saved view would be whatever is
            // left after clearing.
            backupFocusWgt = GetFocus();
            ClearFocus();
            bIsActive = false;
        }
    }


}
