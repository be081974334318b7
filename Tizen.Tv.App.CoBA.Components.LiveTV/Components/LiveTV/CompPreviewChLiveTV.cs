/*
 * Defines the live TV preview channel tile component and two elements that render channel tiles.
 * SetID runs from the constructor. It parses the instance ID into Param and loads the tile's JSON
 * from PreviewManager by tile ID. It maps action_type and the progress window into private fields,
 * then wraps the parsed data in a single PreviewChElement. On selection the component launches by
 * ActionType and reports a KPI select. PreviewChElement clamps the progress position before
 * rendering, and DefaultChElement renders a CompDefaultCh's channel numbers, name and logo.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization.Json;
using Tizen.Applications;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompPreviewChLiveTV : Component
    {
        /// <summary>
        /// Passed to the base constructor and to ExceptionCase.CheckSelectedAction, which uses it
        /// when deciding whether a selection may proceed.
        /// </summary>
        public const string CLASS_ID = "s/livetv.preview_ch.livetv";
        public LiveTVParameter Param = null;

        UIDataPreviewCh PreviewChData = null;
        /// <summary>
        /// ActionType and ActionData stay Unknown and null when the JSON fails to parse or
        /// action_type matches none of the four cases, so OnSelected then takes its default branch.
        /// </summary>
        private ActionType ActionType = ActionType.Unknown;
        private string ActionData = null;

        private ImageManager cim = null;

        private string Title = null;
        private string SubTitle = null;

        /// <summary>
        /// IsProgress and the display window are compared against
        /// LiveTVUtil.GetCurrentUTCTimeStamp, so they share its units; they stay false and 0 when
        /// the JSON has no extension.
        /// </summary>
        private bool IsProgress = false;
        private bool IsPlayable = false;

        private int DisplayFrom = 0;
        private int DisplayUntil = 0;

        public CompPreviewChLiveTV(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Runs inside the constructor, so Param, the action fields and Elements are filled
            // before the component is used.
            SetID(InstanceID);
        }

        ~CompPreviewChLiveTV()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            // Must run first, because Param.TileID is the key for both PreviewManager and the
            // ImageManager below.
            ParseInstanceID();

            PreviewManager pm = new PreviewManager();
            string json = pm.Data(Param.TileID);
            FSLogger.Info( Param.TileID + " - " + json);

            string strName;
            FSConfigAdapter.GetInstance().GetConfigStr(StrKey.ConfigImageFolderCh, out strName);
            cim = new ImageManager(strName, Param.TileID);
            cim.SetJson(json);
            // DeserializeJson can return null here; the block below is then skipped and only the
            // element list is built.
            PreviewChData = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(json);
            if(PreviewChData != null)
            {
                switch (PreviewChData.action_type)
                {
                    case "TUNER_REQUEST":
                        {
                            ActionType = ActionType.TunnerRequest;
                            // Tuner requests keep only the serviceId value taken from the play URL
                            // JSON, while the other three types keep the whole URL as ActionData.
                            ActionData = LiveTVUtil.GetJsonValue(PreviewChData.action_play_url, "serviceId"); 
                        }
                        break;
                    case "MBR_REQUEST":
                        {
                            ActionType = ActionType.MbrRequest;
                            ActionData = PreviewChData.action_play_url;
                        }
                        break;
                    case "HTTP_REQUEST":
                        {
                            ActionType = ActionType.HttpRequest;
                            ActionData = PreviewChData.action_play_url;
                        }
                        break;
                    case "RVU_REQUEST":
                        {
                            ActionType = ActionType.RvuRequest;
                            ActionData = PreviewChData.action_play_url;
                        }
                        break;
                }

                this.Title = PreviewChData.title;
                this.SubTitle = PreviewChData.subtitle;

                if(PreviewChData.extension != null)
                {
                    // Only the exact string "1" counts as true; null or any other text gives
                    // false.
                    IsProgress = PreviewChData.extension.is_progress == "1" ? true : false;
                    IsPlayable = PreviewChData.extension.is_playable == "1" ? true : false;
                    // A missing value becomes 0, but a non-numeric one makes int.Parse throw out
                    // of SetID.
                    DisplayFrom = int.Parse(PreviewChData.extension.display_from ?? "0");
                    DisplayUntil = int.Parse(PreviewChData.extension.display_until ?? "0");
                }

                FSLogger.Debug("[LiveTV] Preview Channel " + ID);
                FSLogger.Debug("    - title:        " + PreviewChData.title );
                FSLogger.Debug("    - subtitle:     " + PreviewChData.subtitle);
                FSLogger.Debug("    - focused_icon: " + PreviewChData.focused_icon );
                FSLogger.Debug(string.Format("    - ActionType:   {0}", ActionType));
                FSLogger.Debug("    - ActionData:   " + ActionData);
                FSLogger.Debug(string.Format("    - IsPlayable:   {0}", IsPlayable));
                FSLogger.Debug(string.Format("    - IsProgress:   {0}", IsProgress));
                FSLogger.Debug(string.Format("    - DisplayFrom:  {0}", DisplayFrom));
                FSLogger.Debug(string.Format("    - DisPlayUntil: {0}", DisplayUntil));

                // Adds a DownloadManager reference for the focused icon only when the tile names
                // one.
                if(PreviewChData.focused_icon !=null)
                {
                    DownloadManager dm = new DownloadManager();
                    dm.IncReferenceCount(PreviewChData.focused_icon);
                }
            }

            // Always exactly one element, even when PreviewChData is null; IsProgress is then
            // false, so PreviewChElement does not touch the extension.
            Elements = new Element[] {new PreviewChElement(this, PreviewChData) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            // For an ID "A.B", "A" is resolved as the source and "B" becomes TileID; an ID with no
            // dot or more than one dot leaves Param at its defaults.
            string[] tokens = InstanceID.Split('.');
            if (tokens != null && tokens.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(tokens[0], ref Param);
                Param.TileID = tokens[1];
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]" );
            FSLogger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            FSLogger.Debug("    - TileID (" + Param.TileID + ")");
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // A veto here stops both the launch and the KPI report, although base.OnSelected has
            // already run.
            if (false == ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
                return;

            if (ActionType == ActionType.TunnerRequest)
            {
                // For tuner requests the EPG launch is tried first; when it returns true, the
                // direct channel change and the KPI report are skipped.
                if (ExceptionCase.LaunchViaEPG(Param.Source, null, ActionData))
                    return;
            }

            switch (ActionType)
            {
                case ActionType.TunnerRequest:
                    LiveTVUtil.ChangeSourceAndServiceID(Param.Source, Param.HdmiPort, Param.MbrIndex, ActionData, false);
                    break;
                case ActionType.MbrRequest:
                    LiveTVUtil.LaunchMbrRequest(Param.Source, Param.HdmiPort, Param.MbrIndex, true, ActionData);
                    break;
                case ActionType.HttpRequest:
                    LiveTVUtil.LaunchHttpRequest(Param.HdmiPort, Param.MbrIndex, ActionData);
                    break;
                case ActionType.RvuRequest:
                    LiveTVUtil.LaunchRvu("tune", ActionData);
                    break;
                default:
                    FSLogger.Debug("FAILED to launch Preview Channel (Unknown Action Type).");
                    break;
            }

            // Sent after every branch of the switch, including the unknown-type branch that
            // launches nothing.
            KPIManager.SendSelect(this);
        }

        public bool HasProgressBar()
        {
            return IsProgress;
        }

        /// <summary>
        /// True only when progress is on and the current timestamp lies outside the inclusive
        /// window. With from 100 and until 200, a time of 200 gives false and 201 gives true. If
        /// both bounds default to 0, any positive time gives true.
        /// </summary>
        public bool IsProgressBarTimeOut()
        {
            if (IsProgress)
            {
                int currTimestamp = LiveTVUtil.GetCurrentUTCTimeStamp();
                if (currTimestamp < DisplayFrom || currTimestamp > DisplayUntil)
                {
                    return true;
                }
            }

            return false;
        }

        public void UpdateProgressBar()
        {
            // The element's JSON is regenerated first, so that UpdateItem works with the new
            // progress position.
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
            // The section name comes from the parent's current element only when that element is a
            // ChLayerElement; otherwise an empty string is returned.
            if (Parent != null && ((Entity)Parent).CurrentElement != null && ((Entity)Parent).CurrentElement is ChLayerElement)
            {
                ChLayerElement layer = ((Entity)Parent).CurrentElement as ChLayerElement;
                return layer.TitleText;
            }

            return "";
        }

        public override string AcceleratorType()
        {
            return "channel";
        }

        public override string AcceleratorInfo()
        {
            // Fields are comma-joined without escaping. For example, tile "T1", title "News" and
            // subtitle "Live" give "T1,News,Live", and a null title leaves an empty field.
            return Param.TileID + "," + Title + "," + SubTitle;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPreviewChLiveTV(parent, instanceId);
        }
    }


    /// <summary>
    /// Renders a default channel tile and works only under a CompDefaultCh; under any other parent,
    /// Update returns without setting UIJson.
    /// </summary>
    internal class DefaultChElement : Element
    {
        public DefaultChElement(CompDefaultCh parent) : base(parent, null) { }

        public override void Update()
        {
            CompDefaultCh comp = Parent as CompDefaultCh;
            if (comp == null)
                return;

            UIDataDefaultCh uiData = new UIDataDefaultCh();
            uiData.ChMajor = comp.ChMajor;
            uiData.ChMinor = comp.ChMinor;

            // The channel name comes from the TV service for RF and DTV sources and from SLive for
            // HDMI; any other source leaves ChName unset.
            switch (comp.Param.Source)
            {
                case ParamSource.RF:
                case ParamSource.DTV:
                case ParamSource.DTV_AIR:
                    {
                        uiData.ChName = LiveTVUtil.GetChannelNameByTVService(comp.Param.ServiceID);
                        uiData.ServiceMode = TVServiceManager.GetInstance().GetServiceMode();

                        Tizen.TV.Broadcast.TVService.Types.ServiceData data = TVServiceManager.GetInstance().GetServiceData(comp.Param.ServiceID);
                        // When the service data is missing, ChannelType stays unset but the JSON
                        // is still generated below.
                        if (data == null)
                        {
                            FSLogger.Error("GetServiceData result is null");
                            break;
                        }

                        uiData.ChannelType = data.GetChannelType();
                        break;
                    }
                case ParamSource.HDMI:
                    {
                        uiData.ChName = LiveTVUtil.GetChannelNameBySLive(comp.Param.SourceType, uiData.ChMajor, uiData.ChMinor);
                        break;
                    }
            }

            // When the channel is not a digital RF channel, or its minor number is 65535, the
            // minor is replaced with Property.ONE_PART_CHANNEL_MINOR.
            if (!comp.isDigitalRFChannel || uiData.ChMinor == 65535)
            {
                uiData.ChMinor = Property.ONE_PART_CHANNEL_MINOR;
            }

            uiData.ChLogoPath = comp.logoPath;
            UIJson = ResourceDefaultCh.GenerateDefaultCh(uiData);
        }
    }

    /// <summary>
    /// Renders the UIDataPreviewCh object that its component also holds, so the changes made here
    /// are visible through that object.
    /// </summary>
    internal class PreviewChElement : Element
    {
        UIDataPreviewCh PreviewChData = null;

        public PreviewChElement(Entity parent, UIDataPreviewCh data) : base(parent, null)
        {
            this.PreviewChData = data;
        }

        public override void Update()
        {
            if(Parent is CompPreviewChLiveTV)
            {
                CompPreviewChLiveTV previewLiveTV = Parent as CompPreviewChLiveTV;
                // HasProgressBar is true only when the parsed data had an extension, so the
                // extension is non-null below. For example, a current time of 150 with
                // display_until "120" stores "120".
                if(previewLiveTV.HasProgressBar())
                {
                    // Clamps the progress position so it never passes display_until. A missing
                    // display_until counts as 0, but a non-numeric one makes int.Parse throw.
                    PreviewChData.extension.display_current = Math.Min(LiveTVUtil.GetCurrentUTCTimeStamp(), int.Parse(PreviewChData.extension.display_until ?? "0")).ToString();
                }
            }
            // The output includes the display_current value just written, when a progress bar is
            // shown.
            UIJson = ResourcePreviewCh.GeneratePreviewCh(PreviewChData);
        }
    }
}
