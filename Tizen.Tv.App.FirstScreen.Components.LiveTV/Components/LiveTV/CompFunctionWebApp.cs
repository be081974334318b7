/*
 * Component for a function tile that launches a downloadable web app. Its instance ID has the form
 * "<source>.<function>". SetID parses it, maps the function to a store ID, checks whether that app
 * is installed, and builds a FunctionElement that shows the title, function name and enabled flag.
 * ConfigAdapter install and uninstall notices keep the enabled flag up to date until OnExit
 * unregisters them. On selection it checks the install again: if the app is missing it shows a
 * not-available toast, otherwise it launches the app and sends a KPI select event.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using System;

    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
    using Tizen.Tv.App.FirstScreen.Presentation;

    public class CompFunctionWebApp : Component, IConfigStrListener
    {
        public const string CLASS_ID = "s/livetv.func.web_app"; // not to be changed

        /// <summary>
        /// Store ID of the app this tile launches. SetID sets it, and OnChange compares it against
        /// install and uninstall notices.
        /// </summary>
        public string storeID = ""; // store ID
        /// <summary>
        /// Installed state that FunctionElement.Update shows. It is set in SetID and changed by
        /// OnChange.
        /// </summary>
        public bool enabled = false;

        /// <summary>
        /// Filled from the instance ID. Source and Function keep their defaults when the ID does
        /// not split into exactly two parts.
        /// </summary>
        public LiveTVParameter param = null;

        public CompFunctionWebApp(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // SetID runs before the listeners are registered, so an unsupported function throws
            // before any registration happens.
            SetID(this.InstanceID);

            // Register message -> receive install / uninstall message
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.AppInstall,   this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.AppUnInstall, this);
        }

        ~CompFunctionWebApp()
        {
            Logger.Debug($"CompLiveTV Destructor {this.ID}");
        }

        public override void OnExit()
        {
            base.OnExit();

            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.AppInstall, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.AppUnInstall, this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            this.ParseInstanceID();

            // EParamFunction
            switch (param.Function)
            {
                case EParamFunction.TVPlusStore:
                    this.storeID = "3201608010239"; // TVPlus Store !!
                    break;
                default:
                    throw new Exception("Not Supported Function.");
            }

            // Enabled is true exactly when the installed-app lookup for the store ID returns an
            // object.
            this.enabled = (FSWebAppCommon.GetInstance().GetInstalledApplicationByStoreId(this.storeID) != null) ? true : false;

            Logger.Info($"storeID {this.storeID}, enabled {this.enabled}, storeId:{this.storeID}");

            // The element is created after storeID and enabled are set, so its Update reads
            // current values.
            this.Elements = new Element[] { new FunctionElement(this, this.param) }; ;
            this.CurrentElement = this.Elements[0];

        }

        private void ParseInstanceID()
        {
            param = new LiveTVParameter();
            // An ID with exactly one dot, such as "<source>.TVPlusStore", splits into a source
            // part, resolved into param, and a function part.
            string[] split = this.InstanceID.Split('.');
            if (split != null && split.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(split[0], ref param);
                param.Function = LiveTVParameter.ResolveFunctionValue(split[1]);
            }
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug($"[LiveTV Parameter: {this.ID}]");
            Logger.Debug($"    - Source   ({param.Source}), HdmiPort ({param.HdmiPort}/{param.MbrIndex})");
            Logger.Debug($"    - Function [WebApp] => {param.Function}");
        }


        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // If ExceptionCase rejects the action, nothing follows: no toast, no launch and no KPI
            // event.
            if ( ! ExceptionCase.CheckSelectedAction(CLASS_ID, param))
            {
                return;
            }

            // not installed - BPI popup, installed - launch
            if (FSWebAppCommon.GetInstance().GetInstalledApplicationByStoreId(this.storeID) == null)
            {
                Logger.Info($"Webapp {this.storeID} is NOT Installed.");

                // BPI popup : This app is not installed.
                BPI.GetInstance().ShowToastPopup(new ToastPopup(ResourceLiveTV.Text(ResourceLiveTV.ETextType.COM_SID_NOT_AVAILABLE)));
                return;
            }

            Logger.Info($"Launching function >>>>> {param.Function}");
            AppLauncher.LaunchDownloadApps(this.storeID);

            // A KPI select is sent only after a launch, not after the not-installed toast.
            KPIManager.SendSelect(this);
        }

        // Receive config changed by app is installed or uninstalled.
        public void OnChange(ConfigAdapter.EStrKey key, String changedValue)
        {
            // Only notices whose value equals this tile's store ID change enabled; notices about
            // other apps are ignored. The element is not refreshed here.
            switch (key)
            {
                case ConfigAdapter.EStrKey.AppInstall:
                    if (this.storeID == changedValue)
                    {
                        Logger.Info($"{this.storeID} app is installed");
                        this.enabled = true;
                    }
                    break;
                case ConfigAdapter.EStrKey.AppUnInstall:
                    if (this.storeID == changedValue)
                    {
                        Logger.Info($"{this.storeID} app is uninstalled");
                        this.enabled = false;
                    }
                    break;
                default:
                    break;
            }
        }


        // Overrised - for KPI
        public override string ContentType()
        {
            return LiveTVKPI.ContentType(param.Source);
        }
        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(param.Source, param.HdmiPort, param.MbrIndex);
        }
        public override string AcceleratorSectionInfo()
        {
            // This tile has no accelerator section, so the value is empty.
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

        // Allocator
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompFunctionWebApp(parent, instanceId);
        }
    }


    /// <summary>
    /// Renders a function tile from the LiveTVParameter passed in. The title is looked up from the
    /// function's enum name, and the enabled state is taken from a CompFunctionWebApp parent.
    /// </summary>
    internal class FunctionElement : Element
    {
        private LiveTVParameter param;

        public FunctionElement(Entity parent, LiveTVParameter param)
            : base(parent)
        {
            this.param = param;
        }

        public override void Update()
        {
            UIDataFunction uiData = new UIDataFunction();
            uiData.title = ResourceFunction.GetFunctionText(this.param.Function.ToString());

            uiData.func_name = this.param.Function.ToString();

            // Enabled is copied only when the parent is a CompFunctionWebApp; otherwise
            // UIDataFunction keeps its default.
            if ( this.Parent is CompFunctionWebApp)
            {
                uiData.enabled = ((CompFunctionWebApp)Parent).enabled;
            }

            this.UIJson = ResourceFunction.GenerateFunction(uiData);
        }
    }
}
