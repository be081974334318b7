/*
 * A preview-channel tile whose content comes from JSON preview data looked up by tile ID. SetID
 * reads the source and tile ID from a two-part instance ID, fetches the JSON through
 * PreviewManager, and gives the same text to a CompImageManager and to the deserializer. The
 * action_type string selects how the tile launches and what data it passes. Optional extension
 * fields set the progress-bar flags and the UTC display window. The caller can use HasProgressBar,
 * IsProgressBarTimeOut and UpdateProgressBar to decide when to redraw.
 */
using System;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompPreviewChLiveTV : Component
    {
        public const string CLASS_ID = "s/livetv.preview_ch.livetv";

        public LiveTVParameter Param = null;

        /// <summary>
        /// PreviewChData stays null when DeserializeJson returns null. In that case ActionType
        /// stays Unknown and selecting the tile only logs a failure.
        /// </summary>
        UIDataPreviewCh PreviewChData = null;
        EActionType ActionType = EActionType.Unknown;
        string ActionData = null;

        Web.CompImageManager cim = null;
        string Title = null;
        string SubTitle = null;
        bool IsProgress = false;
        bool IsPlayable = false;
        /// <summary>
        /// DisplayFrom and DisplayUntil are UTC timestamps compared with GetCurrentUTCTimeStamp.
        /// Each is 0 when the JSON has no extension or leaves the field out.
        /// </summary>
        int DisplayFrom = 0;
        int DisplayUntil = 0;

        public CompPreviewChLiveTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompPreviewChLiveTV()
        {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID), "Finalize");
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            // ParseInstanceID must run first, because Param.TileID keys both the data lookup and
            // the image manager.
            ParseInstanceID();
            PreviewManager pvm = new PreviewManager();
            string jsonStr = pvm.Data(Param.TileID);

            Logger.Info(string.Format("{0} - {1}", Param.TileID, jsonStr));

            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.TUNER_IMAGE_PATH, out string path);
            cim = new CompImageManager(path, Param.TileID);
            cim.SetJson(jsonStr);

            PreviewChData = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(jsonStr);

            if (PreviewChData != null)
            {
                // The match is exact and case-sensitive. Any other value leaves ActionType Unknown
                // and ActionData null.
                switch (PreviewChData.action_type)
                {
                    case "TUNER_REQUEST":
                    {
                        ActionType = EActionType.TunnerRequest;
                        // A tuner request keeps only the "serviceId" value taken from
                        // action_play_url. The other three action types pass the whole URL on.
                        ActionData = LiveTVUtil.GetJsonValue(PreviewChData.action_play_url, "serviceId");
                        break;
                    }
                    case "MBR_REQUEST":
                    {
                        ActionType = EActionType.MbrRequest;
                        ActionData = PreviewChData.action_play_url;
                        break;
                    }
                    case "HTTP_REQUEST":
                    {
                        ActionType = EActionType.HttpRequest;
                        ActionData = PreviewChData.action_play_url;
                        break;
                    }
                    case "RVU_REQUEST":
                    {
                        ActionType = EActionType.RvuRequest;
                        ActionData = PreviewChData.action_play_url;
                        break;
                    }
                }
                this.Title = PreviewChData.title;
                this.SubTitle = PreviewChData.subtitle;

                if (PreviewChData.extension != null)
                {
                    // Only the exact text "1" counts as true, so "true" or "yes" gives false.
                    IsProgress = PreviewChData.extension.is_progress == "1";
                    IsPlayable = PreviewChData.extension.is_playable == "1";
                    // The ?? covers a missing field, but int.Parse still throws FormatException on
                    // text such as "" or "12a".
                    DisplayFrom = int.Parse(PreviewChData.extension.display_from ?? "0");
                    DisplayUntil = int.Parse(PreviewChData.extension.display_until ?? "0");
                }

                Logger.Debug(string.Format("[LiveTV] Preview Channel {0}", ID));
                Logger.Debug(string.Format("    - title:        {0}", PreviewChData.title));
                Logger.Debug(string.Format("    - subtitle:     {0}", PreviewChData.subtitle));
                Logger.Debug(string.Format("    - focused_icon: {0}", PreviewChData.focused_icon));
                Logger.Debug(string.Format("    - ActionType:   {0}", ActionType));
                Logger.Debug(string.Format("    - ActionData:   {0}", ActionData));
                Logger.Debug(string.Format("    - IsPlayable:   {0}", IsPlayable));
                Logger.Debug(string.Format("    - IsProgress:   {0}", IsProgress));
                Logger.Debug(string.Format("    - DisplayFrom:  {0}", DisplayFrom));
                Logger.Debug(string.Format("    - DisPlayUntil: {0}", DisplayUntil));

                if (PreviewChData.focused_icon != null)
                {
                    Common.Manager.DownloadManager dlm = new Common.Manager.DownloadManager();
                    dlm.IncReferenceCount(PreviewChData.focused_icon);
                }
            }

            // The element is built even when PreviewChData is null, and then it receives null.
            Elements = new Element[]{ new PreviewChElement(this, PreviewChData) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            string[] arrInstanceID = InstanceID.Split('.');
            // Exactly two parts are required, so "0.abc" gives source "0" and tile "abc". A tile
            // ID that contains a dot splits into three parts and leaves Param at its defaults.
            if (arrInstanceID != null && arrInstanceID.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(arrInstanceID[0], ref Param);
                Param.TileID = arrInstanceID[1];
            }
            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug(string.Format("[LiveTV Parameter: {0}]", ID));
            Logger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            Logger.Debug(string.Format("    - TileID ({0})", Param.TileID));
        }
        
        /// <summary>
        /// The EPG check runs only for tuner requests, with the service ID taken from the JSON. The
        /// KPI select is sent even for an Unknown action, but not after either early return.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            
            if (ExceptionCase.CheckSelectedAction(CLASS_ID, Param) == false)
            {
                return;
            }

            // EPF Server Error: EPF will sends the wrong response after changing region or reseting channels.
            //  - EPF will sends 'hdmi' tile with 'tvplus' parameter.
            //  - A refresh is needed.
            if (ActionType == EActionType.TunnerRequest && ExceptionCase.LaunchViaEPG(Param.Source, null, ActionData) == true)
            {
                return;
            }

            switch (ActionType)
            {
                case EActionType.TunnerRequest:
                {
                    LiveTVUtil.ChangeSourceAndServiceID(Param.Source, Param.HdmiPort, Param.MbrIndex, ActionData);
                    break;
                }
                case EActionType.MbrRequest:
                {
                    LiveTVUtil.LaunchMbrRequest(Param.Source, Param.HdmiPort, Param.MbrIndex, true, ActionData);
                    break;
                }
                case EActionType.HttpRequest:
                {
                    LiveTVUtil.LaunchHttpRequest(Param.HdmiPort, Param.MbrIndex, ActionData);
                    break;
                }
                case EActionType.RvuRequest:
                {
                    // The RVU launch always uses the command "tune" with the URL from the JSON.
                    LiveTVUtil.LaunchRvu("tune", ActionData);
                    break;
                }
                default:
                {
                    Logger.Debug(string.Format("FAILED to launch Preview Channel (Unknown Action Type)."));
                    break;
                }
            };

            KPIManager.SendSelect(this);
        }
        
        public bool HasProgressBar()
        {
            return IsProgress;
        }

        /// <summary>
        /// The window is inclusive. With DisplayFrom 1000 and DisplayUntil 2000, a time of 2001 or
        /// 999 times out and 1500 does not. Without an extension IsProgress is false, so the result
        /// is false.
        /// </summary>
        public bool IsProgressBarTimeOut()
        {
            if (IsProgress == true)
            {
                int timeNow = LiveTVUtil.GetCurrentUTCTimeStamp();
                if (timeNow < DisplayFrom || DisplayUntil < timeNow)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The element is updated before UpdateItem, in the same order the other redraws use.
        /// </summary>
        public void UpdateProgressBar()
        {
            CurrentElement.Update();
            UpdateItem();
        }

        public override string ContentType()
        {
            return LiveTVKPI.ContentType(Param.Source);
        }

        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }
        public override string AcceleratorSectionInfo()
        {
            if (Parent != null && Parent.CurrentElement != null && Parent.CurrentElement is ChLayerElement)
            {
                ChLayerElement parentElement = Parent.CurrentElement as ChLayerElement;
                return parentElement.TitleText;
            }
            return "";
        }
        public override string AcceleratorType()
        {
            return "channel";
        }
        /// <summary>
        /// For example, tile "abc", title "News" and subtitle "Live" give "abc,News,Live". A null
        /// title or subtitle is written as empty text.
        /// </summary>
        public override string AcceleratorInfo()
        {
            return string.Format("{0},{1},{2}", Param.TileID, Title, SubTitle);
        }
        
        /// <summary>
        /// This is the factory method that the component registration wraps in a ComponentAgent.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPreviewChLiveTV(parent, instanceId);
        }
    }
}
