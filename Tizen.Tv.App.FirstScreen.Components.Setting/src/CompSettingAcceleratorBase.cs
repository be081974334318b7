/*
 * Base component for quick-settings accelerators that reports fixed content and accelerator
 * strings and tracks one enabled flag per component. UpdateEnableStatus(id) reads the flag from
 * CompSettingEnableChecker and returns true only on a change. UpdateEnableItem then pushes the
 * flag to each SettingAcceleratorElementBase element under autoLock and refreshes the item. For
 * voice control, VoiceMenuCommandSid collects the current element's menu sids, and OnVoiceCommand
 * selects the item whose sid matches.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public class CompSettingAcceleratorBase : Component
    {
        /// <summary>
        /// Starts true, so the first UpdateEnableStatus(id) reports a change only if the checker
        /// says the menu is disabled.
        /// </summary>
        protected bool settingEnable = true;

        /// <summary>
        /// Held while elements receive the new enabled state and UpdateItem runs. It is protected,
        /// so derived classes can lock on the same object.
        /// </summary>
        protected readonly object autoLock = new object();

        private PowerManager powerManager = new PowerManager();

        public CompSettingAcceleratorBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
        }

        public override string ContentInfo()
        {
            return "org.tizen.menu";
        }

        public override string ContentType()
        {
            return "settings";
        }

        public override string AcceleratorSectionInfo()
        {
            return "Quick Settings";
        }

        public override string AcceleratorType()
        {
            return "function";
        }

        public virtual string VoiceSelectCommandSid()
        {
            return string.Empty;
        }

        /// <summary>
        /// The default implementation reports no change, and flagByOnShow is not used here.
        /// </summary>
        public virtual bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            return false;
        }

        public virtual void UpdateByOnShow()
        {
        }

        /// <summary>
        /// Returns true only when PowerState equals Standby. PowerState is queried once for the log
        /// and again for the check.
        /// </summary>
        protected bool IsStandByMode()
        {
            Logger.Debug(string.Format("Power State: {0}", powerManager?.PowerState()));
            if (powerManager?.PowerState() == PowerManager.State.Standby)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the checker answers and its value differs from settingEnable,
        /// which is then overwritten. For example, settingEnable true and the checker returning
        /// false sets the flag to false and returns true, and a repeat call then returns false. A
        /// checker failure leaves the flag unchanged.
        /// </summary>
        protected bool UpdateEnableStatus(string id)
        {
            Logger.Debug(string.Format("id: {0}", id));

            bool flagEnable;
            if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(id, out flagEnable) == false)
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable should not return false if FlagServiceReady is true");
                return false;
            }

            Logger.Debug(string.Format("flagEnable: {0}", flagEnable));
            if (this.settingEnable == flagEnable)
            {
                Logger.Debug("Do nothing same enable status");
                return false;
            }

            this.settingEnable = flagEnable;
            return true;
        }

        public virtual void UpdateEnableItem()
        {
            // A null or empty Elements returns before the lock is taken, so UpdateItem is not
            // called.
            if (Elements == null || Elements.Length == 0)
            {
                Logger.Debug("Elements is empty");
                return;
            }

            lock (this.autoLock)
            {
                foreach (var elem in Elements)
                {
                    // Elements that are not SettingAcceleratorElementBase are skipped.
                    var compSettingElem = elem as SettingAcceleratorElementBase;

                    if (compSettingElem != null)
                    {
                        compSettingElem.UpdateEnable(settingEnable);
                    }
                }

                // The item is refreshed once, inside the lock, after every matching element has
                // its new state.
                UpdateItem();
            }
        }

        /// <summary>
        /// Returns null when there is no current element or menu. Otherwise it returns a list,
        /// possibly empty, of the non-empty sids in menu order, and items that are not
        /// CompSettingMenuBase add nothing.
        /// </summary>
        public virtual List<string> VoiceMenuCommandSid(bool flagRegister)
        {
            if (CurrentElement == null || CurrentElement.Menu == null)
            {
                return null;
            }

            List<string> sid = new List<string>();
            foreach (MenuItem item in CurrentElement.Menu)
            {
                var menuItem = item as CompSettingMenuBase;
                string itemSid = menuItem?.VoiceMenuCommandSid();
                if (string.IsNullOrEmpty(itemSid))
                {
                    continue;
                }

                sid.Add(itemSid);
            }

            return sid;
        }

        /// <summary>
        /// The handle of voice command
        /// </summary>
        public override void OnVoiceCommand(string sid)
        {
            Logger.Debug("Handle command: " + sid);
            // Voice commands are ignored while a message box is visible or moving mode is active.
            if (BPI.GetInstance().IsMessageBoxVisible())
            {
                Logger.Debug("Message Box status do not handle voice command");
                return;
            }

            if (BPI.GetInstance().IsMovingMode())
            {
                Logger.Debug("Moving Mode status do not handle voice command");
                return;
            }

            // The first menu item whose sid equals the command exactly (case-sensitive) is
            // selected. If nothing matches, nothing happens.
            foreach (MenuItem item in CurrentElement.Menu)
            {
                var menuItem = item as CompSettingMenuBase;
                string itemSid = menuItem?.VoiceMenuCommandSid();
                if (string.IsNullOrEmpty(itemSid))
                {
                    continue;
                }

                if (sid == itemSid)
                {
                    item.OnSelected();
                    return;
                }
            }
        }
    }
}
