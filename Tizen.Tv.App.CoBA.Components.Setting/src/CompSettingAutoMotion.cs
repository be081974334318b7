/*
 * Drives a settings tile that cycles the device's motion smoothing mode through Off, Auto and
 * Custom on each selection. The constructor builds one element per mode and selects the one that
 * matches the mode read from the picture and sound service. Run subscribes to source changes,
 * picture mode changes, the MOTION_PLUS_RATE_MIN config key and the enable checker, and OnExit
 * removes the same subscriptions. Each of these events, and each time the tile is shown, rebuilds
 * the elements, reselects the current one and recomputes the enabled state. A selection writes the
 * next mode to the service and then reads the mode back to pick the element.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
using System;
using System.Collections.Generic;
using System.Linq;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed partial class CompSettingAutoMotion : CompSettingAcceleratorBase, IConfigIntListener, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.automotion";

        private const int INVALID_INDEX = -1;

        /// <summary>
        /// The numbers are the service's own motion mode values, and casts in both directions
        /// depend on them; a service value other than 0, 2 or 4 finds no entry in autoMotionData.
        /// </summary>
        private enum AutoMotionMode
        {
            Off = 0,
            Auto = 2,
            Custom = 4,
        }

        /// <summary>
        /// The motion smoothing mode the picture and sound service holds now; the tile's modes carry the service's values.
        /// </summary>
        private AutoMotionMode CurrentAutoMotion()
        {
            // Reads the current value, while ToggleAutoMotionMode writes with the store save type.
            Avocd.AvocGetAutoMotionPlus(out LibavocEnum.AvocAutoMotionPluse value, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
            return (AutoMotionMode)value;
        }

        /// <summary>
        /// Position in Elements and key in autoMotionData, in the range 0 to Count - 1, or
        /// INVALID_INDEX when the device's mode has no entry.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// The delegate instance is kept so UnregisterUpdateHandler can remove the same object that
        /// was registered.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Filled once in the constructor; its enumeration order sets the order of Elements and so
        /// the toggle order.
        /// </summary>
        private Dictionary<AutoMotionMode, ResourceAutoMotion.UIType> autoMotionUiTypeData = new Dictionary<AutoMotionMode, ResourceAutoMotion.UIType>();
        private Dictionary<int, AutoMotionMode> autoMotionData = new Dictionary<int, AutoMotionMode>();

        public CompSettingAutoMotion(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The maps must be filled before elements are built, and Elements must exist before
            // SetCurrentElement indexes it.
            InitializeAutoMotionUiData();
            GenerateElements();
            SetCurrentElement();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // Event handlers are attached on Run rather than in the constructor, and
            // RegisterUpdateHandler ends with UpdateEnable.
            RegisterUpdateHandler();
        }

        private void InitializeAutoMotionUiData()
        {
            // Dictionary.Add throws on a duplicate key, so this may run only once per instance.
            autoMotionUiTypeData.Add(AutoMotionMode.Off, ResourceAutoMotion.UIType.Off);
            autoMotionUiTypeData.Add(AutoMotionMode.Auto, ResourceAutoMotion.UIType.Auto);
            autoMotionUiTypeData.Add(AutoMotionMode.Custom, ResourceAutoMotion.UIType.Custom);
        }

        private void SetCurrentElement()
        {
            try
            {
                currentIndex = GetCurrentAutoMotionIndex();

                FSLogger.Debug($"currentIndex: {currentIndex}, Elements.Length: {Elements.Length}");

                // When the device's mode has no entry, the thrown exception is logged,
                // CurrentElement keeps its previous element and currentIndex stays INVALID_INDEX.
                if (currentIndex == INVALID_INDEX)
                {
                    // Temporary code to resolve the exception at AutoMotionPlusMode
                    throw new Exception("currentIndex is invalid");
                }

                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        // Search the preset value of the current autoMotionMode
        private int GetCurrentAutoMotionIndex()
        {
            AutoMotionMode currentAutoMotionMode = CurrentAutoMotion();
            // Each matching pair is cast to a nullable pair before FirstOrDefault, so HasValue is
            // false when no entry has the current mode.
            var findData = autoMotionData.Where(p => p.Value == currentAutoMotionMode).Select(p => (KeyValuePair<int, AutoMotionMode>?)p).FirstOrDefault();

            // For example, if the service reports Auto and autoMotionData maps 1 to Auto, this
            // returns 1.
            if (!findData.HasValue)
            {
                FSLogger.Debug("findData == null");
                return INVALID_INDEX;
            }
            else
            {
                FSLogger.Debug($"index: {findData.Value.Key}");
                return findData.Value.Key;
            }
        }

        // called by upper component this component is shown on the screen.
        // update the application itself with the current state and data values
        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");

            base.UpdateByOnShow();

            // This lookup only feeds the log line; the rebuild below does its own lookup.
            int index = GetCurrentAutoMotionIndex();
            FSLogger.Debug($"index: {index}, currentIndex: {currentIndex}");

            AutoMotionMode currentAutoMotionMode = CurrentAutoMotion();
            // The log reads autoMotionData[currentIndex] before the elements are rebuilt, unless
            // the last lookup found no entry and left INVALID_INDEX.
            FSLogger.Debug($"currentAutoMotionMode: {currentAutoMotionMode}, currentIndexMode: {(currentIndex == INVALID_INDEX ? "none" : autoMotionData[currentIndex].ToString())}");

            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void GenerateElements()
        {
            // Reset before rebuilding; SetCurrentElement then replaces it with the device's index.
            currentIndex = 0;

            autoMotionData.Clear();
            int addCount = 0;
            // Keys count up from 0 in enumeration order, so Off, Auto and Custom become keys 0, 1
            // and 2 when enumerated in that order.
            foreach (KeyValuePair<AutoMotionMode, ResourceAutoMotion.UIType> pair in autoMotionUiTypeData)
            {
                autoMotionData.Add(addCount++, pair.Key);
            }

            Elements = new Element[autoMotionData.Count];
            for (int index = 0; index < autoMotionData.Count; index++)
            {
                FSLogger.Debug($"Index: {index}, Mode: {autoMotionData[index]}, UIType: {autoMotionUiTypeData[autoMotionData[index]]}");

                // Each element takes the base class's settingEnable value at build time;
                // UpdateEnable may change it afterwards.
                Elements[index] = new AutoMotionElement(this, autoMotionUiTypeData[autoMotionData[index]], settingEnable);
            }
        }

        ~CompSettingAutoMotion()
        {
        }

        /// <summary>
        /// call by system, notify to component exit
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            UnregisterUpdateHandler();
        }

        // create instance for component
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAutoMotion(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_AUTO_MOTION_PLUS_KR_17";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // A failed checker lookup makes ShowDisableInfomation return false, so toggling still
            // goes ahead.
            if (AutoMotionCommon.ShowDisableInfomation())
                return;

            // Advances currentIndex and writes the new mode to the service.
            ToggleAutoMotionMode();

            // update UIjson
            SetCurrentElement();
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // For example, Auto gives "AM_Auto"; a service value with no enum name prints as its
            // number.
            return "AM_" + CurrentAutoMotion().ToString();
        }

        private void RegisterUpdateHandler()
        {
            // AutoMotion register update hanlder
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            // Event subscriptions add up, so each Run needs a matching OnExit or the handler runs
            // more than once per event.
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;

            // Any change to this key reaches OnChange(IntKey, int).
            GetInstance().RegisterConfigIntChanged(IntKey.MOTION_PLUS_RATE_MIN, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(
                CompSettingEnableChecker.AUTO_MOTION,
                this);

            UpdateEnable();

        }

        private void UnregisterUpdateHandler()
        {
            // Unregister update hanlder
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;

            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;

            GetInstance().UnregisterConfigIntChanged(IntKey.MOTION_PLUS_RATE_MIN, this);

            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(
                CompSettingEnableChecker.AUTO_MOTION,
                this);
        }

        // callback function - Settings config change
        public void OnChange(IntKey key, int changedValue)
        {
            FSLogger.Debug($"OnCommonConfigChanged key : {key} /changedValue: {changedValue}");

            // on/off
            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.Debug($"OnAvocPictureModeChanged changedValue: {e?.Option}");

            UpdateCurrentElement();
        }

        // callback function - SourceManager.EnableCurrentSourceEvent
        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            FSLogger.Debug($"OnCurrentSourceChanged sourceID: {e?.sourceID}");

            UpdateCurrentElement();
        }

        /// <summary>
        /// Shared by the config, picture mode and source callbacks; the order matters because
        /// SetCurrentElement reads the new Elements.
        /// </summary>
        private void UpdateCurrentElement()
        {
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void ToggleAutoMotionMode()
        {
            FSLogger.Debug($"Previous Index: {currentIndex}, autoMotionData.Count(): {autoMotionData.Count()}");

            // The modulo wraps the index, so with three modes 2 becomes 0; from INVALID_INDEX, -1
            // becomes 0, which selects the first mode.
            currentIndex = (currentIndex + 1) % autoMotionData.Count();
            FSLogger.Debug($"Set Index: {currentIndex}, Set Mode: {autoMotionData[currentIndex]}");

            using (new CheckDeadlock("ToggleAutoMotionMode AvocSetAutoMotionPlus", "ToggleAutoMotionMode"))
                try
                {
                    // The mode's numeric value is cast to the service enum and saved with the
                    // store save type.
                    if (Avocd.AvocSetAutoMotionPlus((LibavocEnum.AvocAutoMotionPluse)autoMotionData[currentIndex], LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE) != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error($"AvocSetAutoMotionPlus is failed");
                        // currentIndex keeps the advanced value until the next SetCurrentElement
                        // reads the device's mode back.
                        return;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
        }

        public override void UpdateEnable()
        {
            // The checker state is refreshed first so that the cached flag read next is up to
            // date.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUTO_MOTION);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUTO_MOTION, out bool isAutoMotionUiEnable);

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MOTION_PLUS_RATE_MIN, out int motionValue);
            // For example, motionValue 0 with the flag on enables the tile; a value of 1 disables
            // it whatever the flag says.
            if (motionValue == 1 || !isAutoMotionUiEnable)
                SetEnableStatus(false);
            else
                SetEnableStatus(true);
        }

        /// <summary>
        /// The enable checker callback applies the same rule as UpdateEnable, but it uses the
        /// delivered value in place of the cached flag.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {changedValue}");

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MOTION_PLUS_RATE_MIN, out int motionValue);
            if (motionValue == 1 || !changedValue)
                SetEnableStatus(false);
            else
                SetEnableStatus(true);
        }

    }
}
