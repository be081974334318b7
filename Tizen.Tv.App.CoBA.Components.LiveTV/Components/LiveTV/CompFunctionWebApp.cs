/*
 * Implements a function entry that launches a downloadable web app, found by its store ID, from
 * the live TV function layer. SetID parses "<source>.<function>" from the instance ID, maps the
 * function to a store ID, sets enabled from whether that app is installed, and creates one
 * FunctionElement. The constructor then subscribes to app install and uninstall notifications,
 * which keep enabled current until OnExit unsubscribes. Selecting the entry checks ExceptionCase,
 * confirms installation again, and then either launches the app or shows a not-available toast.
 * The element renders the title, the function name and the enabled flag, and the analytics
 * overrides report source and function details.
 */
using System;
namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Tizen.TV.Service.CoBA.Core.Util;

    public class CompFunctionWebApp : Component, IConfigStrListener
    {
        public const string CLASS_ID = "s/livetv.func.web_app";
        public string storeID = "";
        public bool enabled = false;

        public LiveTVParameter param = null;

        public CompFunctionWebApp(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // SetID runs before the config listeners are registered, so an unsupported function
            // throws from the constructor without ever subscribing.
            SetID(InstanceID);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
        }

        ~CompFunctionWebApp()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppInstall, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.AppUnInstall, this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            ParseInstanceID();

            // Only TVPlusStore is accepted; any other Function value throws, so the instance ID
            // must resolve to TVPlusStore.
            switch (param.Function)
            {
                case ParamFunction.TVPlusStore:
                    storeID = "3201608010239";
                    break;
                default:
                    throw new Exception("Not Supported Function.");
            }

            // enabled is set here from the current install state and afterwards updated by
            // OnChange.
            enabled = (Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeID) == null ? false : true);

            FSLogger.Error(string.Format("storeID {0}, enabled {1}, storeId:{2}", storeID, enabled, storeID));

            Elements = new Element[] { new FunctionElement(this, param) };
            CurrentElement = Elements[0];
        }

        //Access Point component Format: <Tab>.<Function> = <iHDMI-Port>/<MbrIndex>.<Function>
        //ex: HDMI1.Home = 6/12-12.Home
        void ParseInstanceID()
        {
            param = new LiveTVParameter();

            string[] instanceArray = InstanceID.Split('.');
            // Exactly two dot-separated parts are required. For "A.B.C" or an ID without a dot,
            // nothing is resolved, and param keeps the values that new LiveTVParameter() gave it.
            if (instanceArray != null && instanceArray.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(instanceArray[0], ref param);
                param.Function = LiveTVParameter.ResolveFunctionValue(instanceArray[1]);
            }

            DumpLiveTVParameter();
        }

        void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(string.Format("    - Source   ({0}), HdmiPort ({1}/{2})", param.Source, param.HdmiPort, param.MbrIndex));
            FSLogger.Debug(string.Format("    - Function [FSWebApp] => {0}", param.Function));
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // denied case
            if (ExceptionCase.CheckSelectedAction(CLASS_ID, param) == false)
                return;

            // Installation is checked again rather than relying on enabled, so a stale flag cannot
            // launch an app that is missing.
            if (Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeID) == null)
            {
                FSLogger.Error("Webapp " + storeID + " is NOT Installed.");
                BPIFactory.GetInstance().ShowToastPopup(new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.TextType.COM_SID_NOT_AVAILABLE)));
                return;
            }

            FSLogger.Info(string.Format("Launching function >>>>> {0}", param.Function));

            // The KPI select event is sent only after a launch attempt; the denied and
            // not-installed paths return before it.
            AppLauncher.LaunchDownloadApps(storeID);

            KPIManager.SendSelect(this);
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.AppInstall:
                    // Notifications for other store IDs are ignored, and the new enabled value
                    // reaches the UI only when FunctionElement.Update runs again.
                    if (storeID == changedValue)
                    {
                        FSLogger.Error(storeID + " app is installed");
                        enabled = true;
                    }
                    break;

                case FSConfigAdapter.StrKey.AppUnInstall:
                    if (storeID == changedValue)
                    {
                        FSLogger.Error(storeID + " app is uninstalled");
                        enabled = false;
                    }
                    break;
                default:
                    break;
            }
        }

        //---------------------------------------------------------
        // Analytics
        //---------------------------------------------------------

        public override string ContentType()
        {
            // The analytics values all derive from param, so they reflect the source and function
            // resolved in ParseInstanceID.
            return LiveTVKPI.ContentType(param.Source);
        }

        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(param.Source, param.HdmiPort, param.MbrIndex);
        }

        public override string AcceleratorSectionInfo()
        {
            return "";
        }

        public override string AcceleratorType()
        {
            return "function";
        }

        public override string AcceleratorInfo()
        {
            return LiveTVKPI.FunctionName(param.Function);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFunctionWebApp(parent, instanceId);
        }
    }
    //---------------------------------------------------------------
    // Element for Function Layer
    //---------------------------------------------------------------
    class FunctionElement : Element
    {
        LiveTVParameter param;

        public FunctionElement(Entity parent, LiveTVParameter param) : base(parent, null)
        {
            this.param = param;
        }

        public override void Update()
        {
            UIDataFunction uiData = new UIDataFunction();

            // Both sides are compared as enum names. When the function is Option and the digital
            // country code is 2, the "RelatedMenu" text key replaces the function's own name for
            // both title and func_name.
            if ((param.Function.ToString() == ParamFunction.Option.ToString()) && (LiveTVUtil.GetDigitalCountryCode() == 2/*KOR*/))
            {
                string text = "RelatedMenu";
                uiData.title = ResourceFunction.GetFunctionText(text);
                uiData.func_name = text;
            }
            else
            {
                uiData.title = ResourceFunction.GetFunctionText(param.Function.ToString());
                uiData.func_name = param.Function.ToString();
            }

            // enabled is copied only from a CompFunctionWebApp parent; for any other parent,
            // uiData keeps its own default.
            if (Parent is CompFunctionWebApp)
                uiData.enabled = ((CompFunctionWebApp)Parent).enabled;

            UIJson = ResourceFunction.GenerateFunction(uiData);
        }
    }
}
