/*
 * Shows a picture-size setting that reads the current size and the sizes allowed for it, and
 * cycles to the next allowed size each time it is selected. When a listed video player app is in
 * the foreground, both the allowed sizes and the current size come from config keys, and a new
 * size is written back as a string payload; otherwise they go through the TV service video
 * control. GenerateElements rebuilds the element list on construction and on each config or
 * TV-service change. The TV-service signal subscription is dropped while the component has focus
 * and restored when focus leaves. Enable and dim state come from the shared enable checker under
 * the picture-size menu id.
 */
using System;
using System.Collections.Generic;
using Config = Tizen.TV.Service.CoBA.Common.FSConfigAdapter;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Newtonsoft.Json.Linq;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingPictureSize : CompSettingAcceleratorBase, IConfigIntListener, IConfigStrListener, ITvsSignalListener, IEnableListener
    {
        /// <summary>
        /// Class id passed to the base constructor.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.picturesize";

        /// <summary>
        /// Numeric values are cast directly to and from PictureSizeType and the config integer, so
        /// they must keep the same numbers as those sources. Enum.GetValues yields them in value
        /// order: Ratio16x9, Custom, Ratio4x3.
        /// </summary>
        private enum PictureSize
        {
            Ratio16x9 = 0,
            Custom = 2,
            Ratio4x3 = 3
        }

        private struct PictureSizeData
        {
            public PictureSize pictureSize;
            public Element element;
        }

        /// <summary>
        /// Keyed by position 0..n-1 among the enabled sizes, so keys stay contiguous and index
        /// Elements directly.
        /// </summary>
        private Dictionary<int, PictureSizeData> pictureSizeData = new Dictionary<int, PictureSizeData>();
        private Dictionary<PictureSize, ResourcePictureSize.UIType> pictureSizeUiData = new Dictionary<PictureSize, ResourcePictureSize.UIType>();
        private Dictionary<PictureSize, bool> pictureSizeEnableData = new Dictionary<PictureSize, bool>();
        private Dictionary<PictureSize, string> pictureSizePayloadData = new Dictionary<PictureSize, string>();
        /// <summary>
        /// Position in pictureSizeData and Elements of the size now in effect; the toggle advances
        /// it.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Tracks whether this component is registered for TV-service signals, so register and
        /// unregister each take effect only once.
        /// </summary>
        private bool flagRegisterPictureSizeChanged = false;

        /// <summary>
        /// The UI-type table must be filled before GenerateElements, because ElementByPictureSize
        /// reads it to build each element.
        /// </summary>
        public CompSettingPictureSize(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            InitializePictureSizeUiData();
            InitializePictureSizePayloadData();
            InitializePictureSizeEnableData();
            GenerateElements();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Subscriptions start only after the base has run, and RegisterUpdateHandler ends with
            // an enable refresh so the dim state is correct from the start.
            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        private void RegisterUpdateHandler()
        {
            FSLogger.Debug("RegisterUpdateHandler");
            Config.GetInstance().RegisterConfigIntChanged(Config.IntKey.MM_PLAYER_VIDEO_ID, this);
            Config.GetInstance().RegisterConfigIntChanged(Config.IntKey.PICTURE_SIZE, this);
            Config.GetInstance().RegisterConfigStrChanged(Config.StrKey.PICTURE_SIZE_VIDEO_INFO, this);
            Config.GetInstance().RegisterConfigStrChanged(Config.StrKey.PICTURE_SIZE_VIDEO_STATUS, this);
            // Enable changes for the picture-size menu arrive through OnChange(string, bool).
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID, this);
            RegisterPicutreSizeChanged();
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            FSLogger.Debug("UnregisterUpdateHandler");
            Config.GetInstance().UnregisterConfigIntChanged(Config.IntKey.MM_PLAYER_VIDEO_ID, this);
            Config.GetInstance().UnregisterConfigIntChanged(Config.IntKey.PICTURE_SIZE, this);
            Config.GetInstance().UnregisterConfigStrChanged(Config.StrKey.PICTURE_SIZE_VIDEO_INFO, this);
            Config.GetInstance().UnregisterConfigStrChanged(Config.StrKey.PICTURE_SIZE_VIDEO_STATUS, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID, this);
            UnRegisterPictureSizeChanged();
        }

        /// <summary>
        /// Idempotent: a second call while the flag is set does nothing, which stops the handler
        /// being registered twice.
        /// </summary>
        private void RegisterPicutreSizeChanged()
        {
            if (!flagRegisterPictureSizeChanged)
            {
                Singleton<TVServiceManager>.GetInstance().RegisterTvsSignalHandler(this);
                flagRegisterPictureSizeChanged = true;
            }
        }

        private void UnRegisterPictureSizeChanged()
        {
            if (flagRegisterPictureSizeChanged)
            {
                Singleton<TVServiceManager>.GetInstance().UnregisterTvsSignalHandler(this);
                flagRegisterPictureSizeChanged = false;
            }
        }

        /// <summary>
        /// While focused, picture-size signals from the TV service are ignored, so they do not
        /// rebuild the list under the user; config changes still trigger a rebuild.
        /// </summary>
        public override void OnFocused(Element element)
        {
            FSLogger.Debug(string.Format("OnFocused flagRegisterPictureSizeChanged: {0}", flagRegisterPictureSizeChanged));
            base.OnFocused(element);
            UnRegisterPictureSizeChanged();
        }

        public override void OnUnfocused(Element element)
        {
            FSLogger.Debug(string.Format("OnUnfocused flagRegisterPictureSizeChanged: {0}", flagRegisterPictureSizeChanged));
            base.OnUnfocused(element);
            RegisterPicutreSizeChanged();
        }

        /// <summary>
        /// Rebuilds the elements on each show, so the list reflects the allowed and current sizes
        /// at that moment.
        /// </summary>
        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();
            UpdateCurrentElement();
        }

        /// <summary>
        /// Signals other than PICTURE_SIZE_CHANGED are ignored.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {
            if (signal != SignalType.PICTURE_SIZE_CHANGED)
            {
                return;
            }
            UpdateCurrentElement();
        }

        /// <summary>
        /// Any watched integer key, such as a change of video id or picture size, leads to a full
        /// rebuild; the key and value are only logged.
        /// </summary>
        public void OnChange(Config.IntKey key, int changedValue)
        {
            FSLogger.Debug(string.Format("key: {0} /changedValue: {1}", key, changedValue));
            UpdateCurrentElement();
        }

        public void OnChange(Config.StrKey key, string changedValue)
        {
            FSLogger.Debug(string.Format("key: {0} /changedValue: {1}", key, changedValue));
            UpdateCurrentElement();
        }

        /// <summary>
        /// TogglePictureSize has already moved currentIndex, so CurrentElement points at the newly
        /// chosen size before the item is refreshed.
        /// </summary>
        private void ToggleCurrentElement()
        {
            TogglePictureSize();
            CurrentElement = Elements[currentIndex];
            UpdateItem();
        }

        /// <summary>
        /// Rebuilding replaces every element with a new instance, then re-applies the enable state
        /// to the new elements.
        /// </summary>
        private void UpdateCurrentElement()
        {
            GenerateElements();
            UpdateEnable();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingPictureSize(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_PICTURE_SIZE";
        }

        /// <summary>
        /// When ShowDisableInfomation reports that the menu is disabled and has shown the message,
        /// the size is not changed and no KPI select is sent.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            if (PictureSizeCommon.ShowDisableInfomation())
            {
                return;
            }
            ToggleCurrentElement();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Returns a tag for the current size; a value outside the three enum members, for example
        /// an unexpected config integer, is logged and gives "n".
        /// </summary>
        public override string AcceleratorInfo()
        {
            PictureSize pictureSize = CurrentPictureSize();
            switch (pictureSize)
            {
                case PictureSize.Ratio16x9: return "PS_16:9";
                case PictureSize.Ratio4x3: return "PS_4:3";
                case PictureSize.Custom: return "PS_Custom";
            }
            FSLogger.Error(string.Format("Wrong Type: {0}", pictureSize));
            return "n";
        }

        private void InitializePictureSizeUiData()
        {
            pictureSizeUiData.Add(PictureSize.Ratio16x9, ResourcePictureSize.UIType.Ratio16to9);
            pictureSizeUiData.Add(PictureSize.Custom, ResourcePictureSize.UIType.Custom);
            pictureSizeUiData.Add(PictureSize.Ratio4x3, ResourcePictureSize.UIType.Ratio4to3);
        }

        private void InitializePictureSizePayloadData()
        {
            pictureSizePayloadData.Add(PictureSize.Ratio16x9, "set_16_9");
            pictureSizePayloadData.Add(PictureSize.Custom, "set_custom");
            pictureSizePayloadData.Add(PictureSize.Ratio4x3, "set_4_3");
        }

        /// <summary>
        /// Indexer assignment, not Add, so this can run again at the start of every
        /// GenerateElements and reset all three sizes to enabled.
        /// </summary>
        private void InitializePictureSizeEnableData()
        {
            pictureSizeEnableData[PictureSize.Ratio16x9] = true;
            pictureSizeEnableData[PictureSize.Custom] = true;
            pictureSizeEnableData[PictureSize.Ratio4x3] = true;
        }

        /// <summary>
        /// Rebuilds the allowed-size list from scratch: it resets the index and the enable flags,
        /// narrows the flags from the active source, then builds one element per enabled size.
        /// </summary>
        private void GenerateElements()
        {
            currentIndex = 0;
            pictureSizeData.Clear();
            int i = 0;

            InitializePictureSizeEnableData();
            try
            {
                // In the player branch a size is disabled only when its key holds the exact string
                // "disable". A missing or empty info string leaves all three enabled.
                bool isVideoForeground = IsVideoPlayerForeground();
                string videoPictureSizeList = null;
                if (isVideoForeground)
                {
                    Config.GetInstance().GetConfigStr(Config.StrKey.PICTURE_SIZE_VIDEO_INFO, out videoPictureSizeList);
                    FSLogger.Debug("videoPictureSizeList: " + videoPictureSizeList);
                    if (!string.IsNullOrEmpty(videoPictureSizeList))
                    {
                        JObject videoPictureSizeListJObj = JObject.Parse(videoPictureSizeList);
                        if (videoPictureSizeListJObj["16:9"]?.ToString() == "disable")
                        {
                            pictureSizeEnableData[PictureSize.Ratio16x9] = false;
                        }
                        if (videoPictureSizeListJObj["4:3"]?.ToString() == "disable")
                        {
                            pictureSizeEnableData[PictureSize.Ratio4x3] = false;
                        }
                        if (videoPictureSizeListJObj["custom"]?.ToString() == "disable")
                        {
                            pictureSizeEnableData[PictureSize.Custom] = false;
                        }
                    }
                }
                else
                {
                    // The TV service is asked about each size in turn; the flag starts true and
                    // CheckPictureSize may clear it through the ref argument.
                    IVideoControl videoControl = TVServiceAPI.Instance().CreateVideoControl(Profile.TV, 0);
                    foreach (PictureSize pictureSize in Enum.GetValues(typeof(PictureSize)))
                    {
                        bool enable = true;
                        videoControl.CheckPictureSize((PictureSizeType)pictureSize, ref enable);
                        FSLogger.Debug(string.Format("TVS picturesize: {0}, enable: {1} ", pictureSize, enable));
                        pictureSizeEnableData[pictureSize] = enable;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // Enabled sizes get consecutive keys in enum order. Example: with Custom disabled the
            // map becomes {0: Ratio16x9, 1: Ratio4x3}.
            foreach (PictureSize pictureSize in Enum.GetValues(typeof(PictureSize)))
            {
                if (!pictureSizeEnableData[pictureSize])
                {
                    FSLogger.Debug(string.Format("{0} is disabled", pictureSize));
                    continue;
                }
                PictureSizeData pictureSizeData = new PictureSizeData
                {
                    pictureSize = pictureSize,
                    element = ElementByPictureSize(pictureSize)
                };
                this.pictureSizeData.Add(i++, pictureSizeData);
            }
            // The list is never left empty: if every size is disabled, a single Ratio16x9 entry is
            // added, which also keeps the modulo in TogglePictureSize from dividing by zero.
            if (pictureSizeData.Count == 0)
            {
                FSLogger.Error("pictureSizeData can not be empty! check TVS or MMPlayer");
                PictureSizeData pictureSizeData = new PictureSizeData
                {
                    pictureSize = PictureSize.Ratio16x9,
                    element = ElementByPictureSize(PictureSize.Ratio16x9)
                };
                this.pictureSizeData.Add(i++, pictureSizeData);
            }

            // If the current size is not in the list, for example disabled or out of range,
            // currentIndex stays 0 and the first entry is shown as current. Example: with {0:16x9,
            // 1:4x3} and current 4:3, currentIndex becomes 1.
            PictureSize curPictureSize = CurrentPictureSize();
            Elements = new Element[pictureSizeData.Count];
            for (int index = 0; index < pictureSizeData.Count; ++index)
            {
                Elements[index] = pictureSizeData[index].element;
                if (curPictureSize == pictureSizeData[index].pictureSize)
                {
                    currentIndex = index;
                }
            }
            CurrentElement = Elements[currentIndex];
        }

        /// <summary>
        /// Each element gets the base's settingEnable value; a size without a UI mapping is logged
        /// and drawn as 16:9.
        /// </summary>
        private Element ElementByPictureSize(PictureSize pictureSize)
        {
            if (pictureSizeUiData.ContainsKey(pictureSize))
            {
                return new PictureSizeElement(this, pictureSizeUiData[pictureSize], settingEnable);
            }
            FSLogger.Debug(string.Format("Wrong Picture Size: {0}", pictureSize));
            return new PictureSizeElement(this, ResourcePictureSize.UIType.Ratio16to9, settingEnable);
        }

        /// <summary>
        /// Falls back to Ratio16x9 when a call throws. The call is wrapped in a CheckDeadlock scope
        /// named for the TV-service query.
        /// </summary>
        private PictureSize CurrentPictureSize()
        {
            PictureSize curPictureSize = PictureSize.Ratio16x9;
            using (var dt = new CheckDeadlock("TVServiceAPI: GetPictureSize"))
            {
                try
                {
                    if (IsVideoPlayerForeground())
                    {
                        // The config integer is cast with no range check, so a value other than 0,
                        // 2 or 3 yields a PictureSize outside the named members.
                        Config.GetInstance().GetConfigInt(Config.IntKey.PICTURE_SIZE_VIDEO, out int pictureSize);
                        curPictureSize = (PictureSize)pictureSize;
                        FSLogger.Debug(string.Format("MM pictureSizeType: {0} /pictureSize: {1}", pictureSize, curPictureSize));
                    }
                    else
                    {
                        IVideoControl videoControl = TVServiceAPI.Instance().CreateVideoControl(Profile.TV, 0);
                        // Auto is only the starting value; GetPictureSize overwrites it through
                        // the ref argument.
                        PictureSizeType pictureSizeType = PictureSizeType.Auto;
                        videoControl.GetPictureSize(ref pictureSizeType);
                        curPictureSize = (PictureSize)pictureSizeType;
                        FSLogger.Debug(string.Format("TVS pictureSizeType: {0} /pictureSize: {1}", pictureSizeType, curPictureSize));
                    }
                }
                catch (Exception e) { FSLogger.Exception(e); }
            }
            return curPictureSize;
        }

        /// <summary>
        /// Advances cyclically through the enabled sizes. Example: with three entries, index 2
        /// wraps to (2+1) % 3 = 0, and then that size is applied.
        /// </summary>
        private void TogglePictureSize()
        {
            currentIndex = (currentIndex + 1) % pictureSizeData.Count;
            SetPictureSize(pictureSizeData[currentIndex].pictureSize);
        }

        private bool IsVideoPlayerForeground()
        {
            // Either of the two player app ids counts as the video player, and it is re-checked on
            // every call, so the data source can change between calls.
            bool isVideoPlayerForeground = CommonApp.IsForeground("org.tizen.video-player-tv");
            bool isMyContentVideoPlayerForeground = CommonApp.IsForeground("org.tizen.mycontent-video-player-tv");
            FSLogger.Debug(string.Format("isVideoPlayerForeground: {0} /isMyContentVideoPlayerForeground: {1}",
                isVideoPlayerForeground, isMyContentVideoPlayerForeground));
            if (isVideoPlayerForeground || isMyContentVideoPlayerForeground)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// In the player branch the size is written as a payload string to a config key, and the
        /// player is left to apply it. The payload table has an entry for each enum member, so the
        /// lookup does not throw for those values.
        /// </summary>
        private void SetPictureSize(PictureSize pictureSize)
        {
            FSLogger.Debug(string.Format("Set pictureSize: {0}", pictureSize));
            if (IsVideoPlayerForeground())
            {
                string sizeControlValue = pictureSizePayloadData[pictureSize];
                FSLogger.Debug("Set sizeControlValue: " + sizeControlValue);
                Config.GetInstance().SetConfigStr(Config.StrKey.PICTURE_SIZE_VIDEO_PICTURESIZE, sizeControlValue);
            }
            else
            {
                try
                {
                    // The cast keeps the numeric value, so the TV service receives the
                    // PictureSizeType with the same number as the PictureSize.
                    PictureSizeType pictureSizeType = (PictureSizeType)pictureSize;
                    FSLogger.Debug(string.Format("TVS pictureSizeType: {0}", pictureSizeType));
                    IVideoControl videoControl = TVServiceAPI.Instance().CreateVideoControl(Profile.TV, 0);
                    videoControl.SetPictureSize(pictureSizeType, true);
                }
                catch (Exception e) { FSLogger.Exception(e); }
            }
        }

        public override void UpdateEnable()
        {
            // Refreshes the checker's cached state for this menu first, then reads that cached
            // flag, so the value applied is the freshly computed one.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID, out bool flag);
            SetEnableStatus(flag);
            return;
        }

        /// <summary>
        /// Callback from the enable checker; applies the new state directly, without rebuilding the
        /// elements.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug(string.Format("key: {0}, changedValue: {1}", key, changedValue));
            SetEnableStatus(changedValue);
        }

    }

    /// <summary>
    /// One selectable picture-size entry. It holds the UI type to draw and a dim flag that is the
    /// inverse of its enable state, and owns one menu item for opening picture settings.
    /// </summary>
    sealed class PictureSizeElement : SettingAcceleratorElementBase
    {
        private ResourcePictureSize.UIType uiType;
        private bool flagDim = false;
        public PictureSizeElement(Component parent, ResourcePictureSize.UIType type, bool enable) : base(parent)
        {
            FSLogger.Debug(string.Format("UIType: {0}, enable: {1}", type, enable));
            Menu = new List<MenuItem>()
            {
                new PictureSizeMenuItem(this, enable),
            };
            uiType = type;
            flagDim = !enable;
        }

        /// <summary>
        /// UIJson is rebuilt only here, so a dim change from UpdateEnable shows up only after the
        /// next Update.
        /// </summary>
        public override void Update()
        {
            UIJson = ResourcePictureSize.Data(uiType, flagDim);
            FSLogger.Debug("UIJson: " + UIJson);
        }

        /// <summary>
        /// Pushes the enable state into each menu item and refreshes its title before recording the
        /// dim flag for the element itself.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                foreach (MenuItem item in Menu)
                {
                    item.Enable = enable;
                    item.Update();
                }
            }
            flagDim = !enable;
        }
    }

    /// <summary>
    /// Menu entry that opens the picture-size page of the settings app, or shows the disabled
    /// message when the entry is disabled.
    /// </summary>
    public sealed class PictureSizeMenuItem : CompSettingMenuBase
    {
        private Element parent;

        public PictureSizeMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "PictureSizeSetting";
            Enable = enable;
        }

        public override void Update()
        {
            Title = ResourcePictureSize.Text(ResourcePictureSize.TextType.GotoPictureSetup);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_GO_TO_PICTURE_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // The KPI menu-select event is sent before the branch, so it is recorded even when the
            // entry is disabled.
            KPIManager.SendMenuSelect(this, parent);
            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("picturesize-mode", CompSettingCommon.RelocateType.None);
            }
            else
            {
                PictureSizeCommon.ShowDisableInfomation();
            }
        }
    }

    public sealed class PictureSizeCommon
    {
        /// <summary>
        /// Returns true only when the checker answers and reports the menu disabled, after showing
        /// the disable message. It returns false when the menu is enabled or when the checker query
        /// itself fails, so callers then go ahead as if enabled.
        /// </summary>
        public static bool ShowDisableInfomation()
        {
            if (!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID, out bool flag))
            {
                FSLogger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }
            if (flag)
            {
                return false;
            }
            CompSettingCommon.ShowDisableMessage();
            return true;
        }
    }
}
