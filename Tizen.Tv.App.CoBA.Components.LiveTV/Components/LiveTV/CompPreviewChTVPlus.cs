/*
 * Defines the TV Plus preview channel tile component. SetID runs from the constructor. It parses
 * the instance ID, loads the tile JSON by tile ID, and forces a tuner action that uses the play
 * URL as the service ID. It also turns progress and playback off, trims the title and subtitle,
 * and fills the channel number from the TV service. When the JSON does not parse, an empty data
 * object is used instead. On selection, a non-empty deeplink from extra_data is handed to
 * SLiveManager and BPI is paused; otherwise the channel is tuned through the EPG or a source
 * change.
 */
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
    public class CompPreviewChTVPlus : Component
    {
        public const string CLASS_ID = "s/livetv.preview_ch.tvplus";
        public LiveTVParameter Param = null;
        private string Title = null;

        private ImageManager cim = null;

        UIDataPreviewCh PreviewChData = null;
        private ActionType ActionType = ActionType.Unknown;
        private string ActionData = null;
        /// <summary>
        /// Filled from extra_data; when non-empty it takes precedence over ActionData in
        /// OnSelected.
        /// </summary>
        private string TvPlusDeeplink = null;

        public CompPreviewChTVPlus(Component parent, string instanceId) 
            : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompPreviewChTVPlus()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID );
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            ParseInstanceID();

            PreviewManager pm = new PreviewManager();
            string json = pm.Data(Param.TileID);
            FSLogger.Info(Param.TileID + " - " + json);

            // Uses the fixed folder name "tvplus" instead of the configured channel image folder.
            cim = new ImageManager("tvplus", Param.TileID);
            cim.SetJson(json);
            PreviewChData = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(json);
            if(PreviewChData != null)
            {
                this.Title = PreviewChData.title;

                // The tuner action is set whatever action_type says, and the play URL itself is
                // used as the service ID.
                ActionType = ActionType.TunnerRequest;
                ActionData = PreviewChData.action_play_url;
                TvPlusDeeplink = PreviewChData.extra_data;

                // A new extension replaces the parsed one, so HasProgressBar-style clamping never
                // applies and display_from, display_until and display_current start empty.
                PreviewChData.extension = new UIDataPreviewCh.Extension();
                PreviewChData.extension.is_playable = "0";
                PreviewChData.extension.is_progress = "0";

                if(PreviewChData.title != null)
                {
                    // Title was captured before trimming, so AcceleratorInfo still uses the
                    // untrimmed text.
                    PreviewChData.title = PreviewChData.title.Trim();
                }

                if(PreviewChData.subtitle != null)
                {
                    PreviewChData.subtitle = PreviewChData.subtitle.Trim();
                }
                
                // tvplus title, subtitle should be trim
                PreviewChData.is_tvplus = true;
                if(ActionData != null)
                {
                    // channel_number is overwritten only when the service lookup succeeds;
                    // otherwise the parsed value stays.
                    Tizen.TV.Broadcast.TVService.Types.ServiceData svc = TVServiceManager.GetInstance().GetServiceData(ActionData);
                    if(svc != null)
                    {
                        PreviewChData.channel_number = svc.GetMajor().ToString();
                    }
                }

                FSLogger.Info("[LiveTV] Preview Channel " + ID);
                FSLogger.Info("    - title:        " + PreviewChData.title );
                FSLogger.Info("    - focused_icon: " + PreviewChData.focused_icon );
                FSLogger.Info("    - is_playable:  " + PreviewChData.extension.is_playable);
                FSLogger.Info("    - is_progress:  " + PreviewChData.extension.is_progress);
                FSLogger.Info(string.Format("    - ActionType:   {0}", ActionType));
                FSLogger.Info("    - ActionData:   " + ActionData);

                FSLogger.Info(string.Format("    - is_tvplus:        {0}", PreviewChData.is_tvplus));
                FSLogger.Info("    - channel_number:   " + PreviewChData.channel_number);
                FSLogger.Info("    - TvPlusDeeplink:   " + TvPlusDeeplink);
            } 
            else
            {
                FSLogger.Error("Can't parse preview db tile data. set to empty object.");
                // The empty object keeps PreviewChElement from receiving null, while ActionType
                // stays Unknown and ActionData null.
                PreviewChData = new UIDataPreviewCh();
            }

            Elements = new Element[] {new PreviewChElement(this, PreviewChData)};
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            string[] tokens = InstanceID.Split('.');
            // For "A.B", "A" is resolved as the source and "B" becomes TileID; any other number of
            // dots leaves the defaults.
            if (tokens != null && tokens.Length == 2)
            {
                LiveTVParameter.ResolveSourceValue(tokens[0], ref Param);
                Param.TileID = tokens[1];
            }

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            FSLogger.Debug("    - TileID (" + Param.TileID + ")");
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            if (false == ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
                return;

            // The launch tag is written before either launch path runs, but only after the
            // selection check passes.
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AppLaunchTagKey, "eden-preview");

            FSLogger.Error("TvPlusDeeplink '" + TvPlusDeeplink + "'");
            // The deeplink path sends no KPI select; only the tuner path below reports one.
            if (!string.IsNullOrEmpty(TvPlusDeeplink))
            {
                SLiveManager.GetInstance().InvokeSetDeeplink(TvPlusDeeplink);
                BPIFactory.GetInstance().Pause();
            }
            else
            {
                if(ActionType == ActionType.TunnerRequest)
                {
                    // When the EPG launch succeeds, the method returns before the source change
                    // and the KPI report.
                    if (ExceptionCase.LaunchViaEPG(Param.Source, null, ActionData))
                        return;
                }

                switch (ActionType)
                {
                    case ActionType.TunnerRequest:
                        LiveTVUtil.ChangeSourceAndServiceID(Param.Source, Param.HdmiPort, Param.MbrIndex, ActionData, false);
                        break;
                    default:
                        FSLogger.Error("FAILED to launch Preview Channel (Unknown Action Type).");
                        break;
                }
                KPIManager.SendSelect(this);
            }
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
            // For example, ActionData "S1" and Title "News" give "TVPLUS-S1,News,", with the
            // subtitle field always empty.
            return "TVPLUS-" + ActionData + "," + Title + ",";
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPreviewChTVPlus(parent, instanceId);
        }
    }

}
