/*
 * A settings accelerator component with a single element whose UI comes from ResourceMore.
 * Selecting it sends a KPI select event and launches the org.tizen.menu app, passing this
 * package's name under a relocate key. It asks to keep its last focus only when the recorded
 * caller app is that same menu app.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingMore : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.more";

        public CompSettingMore(Component parent, string instanceId) :
                                base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("CompSettingMore");
            // Exactly one element exists, and CurrentElement must point at it so that selection
            // and updates have a target from the start.
            Elements = new Element[] { new MoreElement(this) };
            CurrentElement = Elements[0];
        }

        ~CompSettingMore()
        {
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.Debug("CompSettingMore Alloc");
            return new CompSettingMore(parent, instanceId);
        }

        public override string VoiceSelectCommandSid() { return "COM_TV_SID_MORE_KR_VIEW"; }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("CompSettingMore OnSelected");
            base.OnSelected(element);

            KPIManager.SendSelect(this);

            Dictionary<string, string> param = new Dictionary<string, string>();
            // The relocate parameter carries DB.PACKAGE_NAME, so the menu app receives the name of
            // the package that launched it.
            param.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.menu", param, false);
        }

        public override string AcceleratorInfo() { return "MO"; }

        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);

            FSLogger.Debug("CallerAppId: " + callerAppId);

            // The caller id is compared with the same app id that OnSelected launches, so focus is
            // kept only when control comes back from the menu app.
            if (callerAppId == "org.tizen.menu")
            {
                return true;
            }

            return false;
        }
    }

    internal sealed class MoreElement : SettingAcceleratorElementBase
    {
        public MoreElement(Tizen.TV.Service.CoBA.BPI.Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // UIJson is rebuilt from ResourceMore on every Update instead of being cached.
            UIJson = ResourceMore.Data();
        }
    }
}
