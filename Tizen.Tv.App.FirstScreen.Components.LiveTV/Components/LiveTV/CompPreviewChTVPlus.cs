/*
 * Provides the TV Plus preview-channel tile, plus element and menu classes used by Live TV tiles.
 * CompPreviewChTVPlus splits its instance ID into a source and a tile ID, loads the tile's JSON
 * from PreviewManager, turns it into a UIDataPreviewCh and wraps it in one PreviewChElement. On
 * selection it either hands a deeplink to SLiveManager or tunes to the service ID taken from the
 * JSON. DefaultChElement and ChLayerElement build UI JSON from their parent components.
 * MenuItemRemoveChannelTileMenu confirms, then requests removal of a context-aware channel tile.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Presentation;

using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using TVService = Tizen.Tv.App.FirstScreen.Manager.Source.TVServiceManager;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Component for one TV Plus preview tile. Its state is built in SetID, which the constructor
    /// calls.
    /// </summary>
    public class CompPreviewChTVPlus : Component
    {
        public const string CLASS_ID = "s/livetv.preview_ch.tvplus";
        /// <summary>
        /// Filled by ParseInstanceID; it keeps LiveTVParameter defaults when the instance ID is not
        /// exactly two dot-separated parts.
        /// </summary>
        public LiveTVParameter Param = null;

        private string Title = null;

        private CompImageManager cim = null;
        private UIDataPreviewCh PreviewChData = null;

        /// <summary>
        /// These three come from the tile JSON and stay Unknown or null when it cannot be parsed.
        /// In that case OnSelected skips the EPG and tune paths and reaches the unknown-action
        /// branch.
        /// </summary>
        private EActionType ActionType = EActionType.Unknown;
        private string ActionData = null;
        private string TvPlusDeeplink = null;

        public CompPreviewChTVPlus(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        ~CompPreviewChTVPlus()
        {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID));
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        /// <summary>
        /// Rebuilds all tile state from the instance ID. Param must be parsed before its TileID can
        /// be used to fetch the JSON.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            ParseInstanceID();

            var previewManager = new PreviewManager();
            var jsonMessege = previewManager.Data(Param.TileID);

            Logger.Info(string.Format("{0} - {1}" ,Param.TileID, jsonMessege));
            cim = new CompImageManager("tvplus" ,Param.TileID);
            cim.SetJson(jsonMessege);

            // Title is copied before the trims below, so Title, which AcceleratorInfo uses, keeps
            // surrounding whitespace while the displayed title is trimmed.
            PreviewChData = LiveTVUtil.DeserializeJson<UIDataPreviewCh>(jsonMessege);
            if (null != PreviewChData)
            {
                Title = PreviewChData.title;

                ActionType = EActionType.TunnerRequest;
                ActionData = PreviewChData.action_play_url;
                TvPlusDeeplink = PreviewChData.extra_data;

                // The extension is replaced, not merged, and both flags are set to "0" for TV Plus
                // tiles.
                PreviewChData.extension = new UIDataPreviewCh.Extension();
                PreviewChData.extension.is_playable = "0";
                PreviewChData.extension.is_progress = "0";

                if (null != PreviewChData.title)
                {
                    PreviewChData.title = PreviewChData.title.Trim();
                }

                if (null != PreviewChData.subtitle)
                {
                    PreviewChData.subtitle = PreviewChData.subtitle.Trim();
                }

                PreviewChData.is_tvplus = true;

                // ActionData is the JSON's play URL, used here as a TVService service ID.
                // channel_number is set only when that service exists, and then holds just the
                // major number.
                if (null != ActionData)
                {
                    ServiceData sd = Singleton<TVService>.GetInstance().GetServiceData(ActionData);
                    if (null != sd)
                    {
                        PreviewChData.channel_number = sd.GetMajor().ToString();
                    }
                }

                Logger.Info(string.Format("[LiveTV] Preview Channel {0}", ID));
                Logger.Info(string.Format("    - title:        {0}", PreviewChData.title));
                Logger.Info(string.Format("    - focused_icon: {0}", PreviewChData.focused_icon));
                Logger.Info(string.Format("    - is_playable:  {0}", PreviewChData.extension.is_playable));
                Logger.Info(string.Format("    - is_progress:  {0}", PreviewChData.extension.is_progress));
                Logger.Info(string.Format("    - ActionType:   {0}", ActionType));
                Logger.Info(string.Format("    - ActionData:   {0}", ActionData));
                Logger.Info(string.Format("    - is_tvplus:        {0}", PreviewChData.is_tvplus));
                Logger.Info(string.Format("    - channel_number:   {0}", PreviewChData.channel_number));
                Logger.Info(string.Format("    - TvPlusDeeplink:   {0}", TvPlusDeeplink));
            }
            else
            {
                // The empty object still lets the element render, and ActionType stays Unknown.
                Logger.Error("Can't parse preview db tile data. set to empty object.");
                PreviewChData = new UIDataPreviewCh();
            }

            // The component has exactly one element, and it shares this PreviewChData instance.
            Elements = new Element[1] { new PreviewChElement(this, PreviewChData) };
            CurrentElement = Elements[0];
        }

        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();

            // Example: "a.b" passes "a" to ResolveSourceValue and sets TileID to "b". A tile ID
            // that contains a dot yields more than two parts, and then TileID stays unset.
            string[] param = InstanceID.Split(new char[] {'.'});
            if (null != param && 2 == param.Length)
            {
                LiveTVParameter.ResolveSourceValue(param[0], ref Param);
                Param.TileID = param[1];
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
        /// Selection is dropped when CheckSelectedAction returns false. A non-empty deeplink takes
        /// priority over tuning: it goes to SLiveManager and BPI is paused, and no select KPI is
        /// sent on that path.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            if (false == ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
                return;
            }

            Logger.Error(string.Format("TvPlusDeeplink '{0}'", TvPlusDeeplink));
            if (!string.IsNullOrEmpty(TvPlusDeeplink))
            {
                Singleton<SLiveManager>.GetInstance().InvokeSetDeeplink(TvPlusDeeplink);
                BPI.GetInstance().Pause();
            }
            else
            {
                // If the EPG path launches the channel, the method returns before the source
                // change and before the KPI is sent.
                if (EActionType.TunnerRequest == ActionType &&
                    true == ExceptionCase.LaunchViaEPG(Param.Source, null, ActionData))
                {
                    return;
                }

                switch (ActionType)
                {
                    case EActionType.TunnerRequest:
                    {
                        LiveTVUtil.ChangeSourceAndServiceID(Param.Source, Param.HdmiPort, Param.MbrIndex, ActionData);
                    }
                    break;

                    default:
                    {
                        Logger.Error("FAILED to launch Preview Channel (Unknown Action Type).");
                    }
                    break;
                }

                // Sent both after a tune request and after the unknown-action error.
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
            // The section name comes from the parent's current element only when that element is a
            // ChLayerElement; otherwise it is empty.
            if (null != Parent && null != Parent.CurrentElement && Parent.CurrentElement is ChLayerElement)
            {
                ChLayerElement chLayerElement = Parent.CurrentElement as ChLayerElement;
                return chLayerElement.TitleText;
            }

            return "";
        }

        public override string AcceleratorType()
        {
            return "channel";
        }

        public override string AcceleratorInfo()
        {
            // Example: ActionData "1234" and Title "News" give "TVPLUS-1234,News,". Null values
            // format as empty text.
            return string.Format("TVPLUS-{0},{1},", ActionData, Title);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPreviewChTVPlus(parent, instanceId);
        }
    }

    /// <summary>
    /// Element that turns a CompDefaultCh's channel numbers, name and logo into UI JSON.
    /// </summary>
    class DefaultChElement : Element
    {
        public DefaultChElement(CompDefaultCh parent) : base(parent)
        { }

        public override void Update()
        {
            var parent = Parent as CompDefaultCh;
            if (null == parent)
            {
                return;
            }

            var data = new UIDataDefaultCh();
            data.ChMajor = parent.ChMajor;
            data.ChMinor = parent.ChMinor;
            // The name lookup depends on the source: by service ID for DTV and RF, and via SLive
            // by source type and channel numbers for HDMI. Other sources leave ChName unset.
            switch (parent.Param.Source)
            {
                case EParamSource.DTV:
                case EParamSource.RF:
                {
                    data.ChName = LiveTVUtil.GetChannelNameByTVService(parent.Param.ServiceID);
                }
                break;

                case EParamSource.HDMI:
                {
                    data.ChName = LiveTVUtil.GetChannelNameBySLive(parent.Param.SourceType, data.ChMajor, data.ChMinor);
                }
                break;
            }

            // The minor number sent to the UI is adjusted. For digital RF channels 65535 becomes
            // 65534 and other values pass through unchanged; for any other channel it is always
            // 65534.
            if (parent.isDigitalRFChannel)
            {
                if (65535 == data.ChMinor)
                {
                   data.ChMinor = 65534;
                }
            }
            else
            {
                data.ChMinor = 65534;
            }

            data.ChLogoPath = parent.logoPath;

            UIJson = ResourceDefaultCh.GenerateDefaultCh(data);
        }
    }

    class PreviewChElement : Element
    {
        private UIDataPreviewCh PreviewChData = null;
        public PreviewChElement(Entity parent, UIDataPreviewCh data) : base(parent)
        {
            PreviewChData = data;
        }

        /// <summary>
        /// Progress is recomputed only for CompPreviewChLiveTV parents; other parents, such as the
        /// TV Plus tile, render the data as stored.
        /// </summary>
        public override void Update()
        {
            if (Parent is CompPreviewChLiveTV)
            {
                var parent = Parent as CompPreviewChLiveTV;
                if (parent.HasProgressBar())
                {
                    // The progress position is capped at display_until. A missing display_until
                    // counts as 0, but int.Parse throws if it is not numeric.
                    PreviewChData.extension.display_current = Math.Min(LiveTVUtil.GetCurrentUTCTimeStamp(), int.Parse(PreviewChData.extension.display_until ?? "0")).ToString();
                }
            }

            UIJson = ResourcePreviewCh.GeneratePreviewCh(PreviewChData);
        }
    }

    /// <summary>
    /// Context-menu entry that asks for confirmation before removing a context-aware channel tile.
    /// </summary>
    public class MenuItemRemoveChannelTileMenu : CommonMenuItem
    {
        private CompDefaultCh Parent = null;
        public MenuItemRemoveChannelTileMenu(CompDefaultCh comp)
        {
            VoiceType = MenuItem.VoiceMenuType.Remove;
            Parent = comp;
        }

        /// <summary>
        /// Removal targets the source type derived from the tile's antenna mode and the tile's
        /// major and minor numbers; a delete KPI is sent afterwards.
        /// </summary>
        public void OnBtnOk()
        {
            Logger.Debug(string.Format("Remove ContextAware Tile {0}.{1}.{2}", Parent.AntennaMode, Parent.ChMajor, Parent.ChMinor));
            var contextAwareManager = Singleton<ContextAwareChManager>.GetInstance();
            contextAwareManager.RequestToRemoveChannel(contextAwareManager.GetSourceExtType(Parent.AntennaMode), Parent.ChMajor, Parent.ChMinor);

            KPIManager.SendDeleteAccelerator(Parent);
        }

        public void OnBtnCancel()
        {
            Logger.Debug("Remove ContextAware Tile -> Canceled.");
        }

        public override void OnSelected()
        {
            base.OnSelected();

            var buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(ResourceDefaultCh.Text(ResourceDefaultCh.ETextType.Remove),
                    new MessageBox.Button.ButtonSelectHandler(OnBtnOk)),
                new MessageBox.Button(ResourceDefaultCh.Text(ResourceDefaultCh.ETextType.Cancel),
                    new MessageBox.Button.ButtonSelectHandler(OnBtnCancel))
            };

            // Default index 1 selects Cancel, the second button. The channel text adds "-minor"
            // unless minor is 0 or 65534: 7 and 2 give "7-2", while 7 and 65534 give "7".
            new MessageBox(ResourceDefaultCh.Text(ResourceDefaultCh.ETextType.Remove),
                           string.Format(ResourceDefaultCh.Text(ResourceDefaultCh.ETextType.WantToRemoveChannel),
                           Parent.ChMajor.ToString() +
                           (!(0 == Parent.ChMinor || 65534 == Parent.ChMinor) ? string.Format("-{0}", Parent.ChMinor) : "")),
                           buttons,
                           1, // default index
                           MessageBox.DimType.Dim /* Dim - MAIN */).Show();
        }

        public override void Update()
        {
            Title = ResourceDefaultCh.Text(ResourceDefaultCh.ETextType.Remove);
        }
    }

    /// <summary>
    /// Header element for a channel layer; CompPreviewChTVPlus.AcceleratorSectionInfo also reads
    /// its TitleText.
    /// </summary>
    class ChLayerElement : Element
    {
        public LiveTVParameter Param = null;
        public string TitleText = null;
        public bool UseSeperator = true;

        public ChLayerElement(Entity parent, LiveTVParameter param) : base(parent)
        {
            Param = param;
        }

        public override void Update()
        {
            var data = new UIDataPreviewLayer();

            // The parent is asked to update titles before TitleText is read, so any change it
            // makes to this element shows in the generated JSON.
            ITitleUpdate element = Parent as ITitleUpdate;
            if (null != element)
            {
                element.UpdateTitleText();
            }
            data.titleText = TitleText;
            data.useSeperator = UseSeperator;
            UIJson = ResourcePreviewLayer.GeneratePreviewLayer(data);
        }
    }
}
