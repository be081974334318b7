/*
 * Shows the picture colour space as a tile that cycles through modes on selection. The constructor
 * fixes which modes are offered: Auto and Native always, and Custom when the ColorSpaceSupport
 * config is true. GenerateElements then numbers these modes into colorSpaceData and builds one
 * ColorSpaceElement per index, and SetCurrentElement picks the element whose mode the picture
 * service reports now. Selecting the tile advances to the next index, stores that mode in the
 * service and reads it back. Run registers for picture-mode, source and enable changes, each of
 * which rebuilds the elements, and OnExit removes those registrations.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
using Tizen.TV.Service.CoBA.Core.Manager;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Component's class
    /// </summary>
    public sealed partial class CompSettingColorSpace : CompSettingAcceleratorBase, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.colorspace";
        private enum ColorSpaceMode
        {
            Auto = 0,
            Native = 1,
            Custom = 4,
        }

        /// <summary>
        /// The colour space the picture and sound service holds now; the tile's modes carry the service's values.
        /// </summary>
        private ColorSpaceMode CurrentColorSpace()
        {
            Avocd.AvocGetColorSpace(out LibavocEnum.AvocColorSpaceTypee value, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
            return (ColorSpaceMode)value;
        }
        /// <summary>
        /// Maps each offered mode to its UI type. It is filled once in the constructor and
        /// enumerated to number the elements.
        /// </summary>
        private Dictionary<ColorSpaceMode, ResourceColorSpace.UIType> colorSpaceUiTypeData = new Dictionary<ColorSpaceMode, ResourceColorSpace.UIType>();
        /// <summary>
        /// Maps element index to mode and is rebuilt by GenerateElements; with Custom supported it
        /// holds 0 Auto, 1 Native and 2 Custom.
        /// </summary>
        private Dictionary<int, ColorSpaceMode> colorSpaceData = new Dictionary<int, ColorSpaceMode>();
        /// <summary>
        /// The index into Elements and colorSpaceData of the mode treated as current;
        /// ToggleColorSpaceMode advances it.
        /// </summary>
        private int currentIndex = 0;
        private const int INVALID_INDEX = -1;
        /// <summary>
        /// Kept so that the same delegate instance given to SourceManager can be passed back when
        /// unregistering.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent component</param>
        /// <param name="instanceId">Instance id</param>
        public CompSettingColorSpace(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The mode list must exist before elements are built, and elements must exist before
            // one can be chosen as current.
            InitializeColorSpaceUiData();
            GenerateElements();
            SetCurrentElement();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            RegisterUpdateHandler();
        }

        private void InitializeColorSpaceUiData()
        {
            colorSpaceUiTypeData.Add(ColorSpaceMode.Auto, ResourceColorSpace.UIType.Auto);
            colorSpaceUiTypeData.Add(ColorSpaceMode.Native, ResourceColorSpace.UIType.Native);

            bool colorSpaceSupport = false;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.ColorSpaceSupport, out colorSpaceSupport);
            FSLogger.Debug($"colorSpaceSupport: {colorSpaceSupport}");

            // Without platform support the tile cycles between Auto and Native only.
            if (colorSpaceSupport)
            {
                colorSpaceUiTypeData.Add(ColorSpaceMode.Custom, ResourceColorSpace.UIType.Custom);
            }
        }

        private void SetCurrentElement()
        {
            try
            {
                // The index is looked up from the mode the service reports now, not from the last
                // toggled index.
                currentIndex = GetCurrentColorSpaceIndex();
                FSLogger.Debug($"currentIndex: {currentIndex}, Elements.Length: {Elements.Length}");
                if (currentIndex == INVALID_INDEX)
                {
                    // The exception is thrown and caught locally, so an invalid index is logged
                    // and CurrentElement keeps its previous value.
                    throw new Exception("currentIndex is invalid");
                }
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private int GetCurrentColorSpaceIndex()
        {
            // Finds the index whose mode equals the service's current mode; with Auto, Native and
            // Custom numbered 0 to 2 and the service at Native, it returns 1.
            ColorSpaceMode currentColorSpaceMode = CurrentColorSpace();
            var findData = colorSpaceData.Where(p => p.Value == currentColorSpaceMode)?.FirstOrDefault();
            if (findData == null)
            {
                FSLogger.Debug("findData == null");
                return INVALID_INDEX;
            }
            FSLogger.Debug($"index: {findData.Value.Key}");

            return findData.Value.Key;
        }

        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();

            // This index and the mode read below are only logged, to compare the service state
            // with the index held before the rebuild.
            var index = GetCurrentColorSpaceIndex();
            FSLogger.Debug($"index: {index}, currentIndex: {currentIndex}");

            var currentColorSpaceMode = CurrentColorSpace();
            FSLogger.Debug($"currentColorSpaceMode: {currentColorSpaceMode}, currentIndexMode: {colorSpaceData[currentIndex]}");

            // The tile is rebuilt on every show so its elements pick up the current settingEnable
            // value and the current mode.
            GenerateElements();
            SetCurrentElement();

            UpdateEnable();
        }

        private void GenerateElements()
        {
            // Resetting to 0 means every caller must follow with SetCurrentElement, as the
            // constructor, UpdateByOnShow and UpdateCurrentElement do.
            currentIndex = 0;
            colorSpaceData.Clear();
            int i = 0;
            foreach (var item in colorSpaceUiTypeData)
            {
                colorSpaceData.Add(i++, item.Key);
            }

            Elements = new Tizen.TV.Service.CoBA.BPI.Element[colorSpaceData.Count];
            for (int index = 0; index < colorSpaceData.Count; index++)
            {
                FSLogger.Debug($"Index: {index}, Mode: {colorSpaceData[index]}, UIType: {colorSpaceUiTypeData[colorSpaceData[index]]}");
                // Each element takes the base settingEnable value at the time it is built.
                Elements[index] = new ColorSpaceElement(this, colorSpaceUiTypeData[colorSpaceData[index]], settingEnable);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            // Removes what Run registered, so the handlers do not outlive the tile's run.
            UnregisterUpdateHandler();
        }

        new public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return new CompSettingColorSpace(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_COLOR_SPACE";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When the disable check returns true, selection stops here with no mode change and no
            // select KPI sent.
            if (ColorSpaceCommon.ShowDisableInfomation())
            {
                return;
            }

            // The toggle writes the next mode to the service, and SetCurrentElement then reads the
            // service back, so the tile shows what was actually stored even if the write failed.
            ToggleColorSpaceMode();
            SetCurrentElement();
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // The tag is built from the enum name of the current mode, for example "CS_Native"
            // when the service reports 1.
            return "CS_" + CurrentColorSpace();
        }

        private void RegisterUpdateHandler()
        {
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
            // Registers this instance as an IEnableListener, so enable changes for COLOR_SPACE
            // arrive through OnChange.
            CompSettingEnableChecker.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.COLOR_SPACE, this);
            // Applies the enable state right away instead of waiting for the first change.
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
            CompSettingEnableChecker.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.COLOR_SPACE, this);
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            // Source changes and picture-mode changes take the same path: rebuild the elements,
            // reselect the current one and refresh the enable state.
            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocPictureModeChanged");
            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void ToggleColorSpaceMode()
        {
            FSLogger.Debug($"Previous Index: {currentIndex}, colorSpaceData.Count(): {colorSpaceData.Count()}");
            // The index wraps to the start, so with three modes index 2 becomes 0. The count is at
            // least two because Auto and Native are always offered.
            currentIndex = (++currentIndex) % (colorSpaceData.Count());
            FSLogger.Debug($"Set Index: {currentIndex}, Set Mode: {colorSpaceData[currentIndex]}");

            // The service call runs inside a CheckDeadlock scope that is disposed when the call
            // returns.
            using (new CheckDeadlock("ToggleColorSpaceMode AvocSetColorSpaceMode"))
            {
                try
                {
                    // The mode is written with the STORE save type, while CurrentColorSpace reads
                    // with the CURRENT save type. An error result or an exception is only logged,
                    // and currentIndex keeps the advanced value.
                    var result = Avocd.AvocSetColorSpace((LibavocEnum.AvocColorSpaceTypee)colorSpaceData[currentIndex], LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE);
                    if (result != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error("AvocSetColorSpace is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }
        public override void UpdateEnable()
        {
            // The checker is refreshed first so that the cached flag read next reflects the latest
            // state.
            CompSettingEnableChecker.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.COLOR_SPACE);
            bool enable = false;
            CompSettingEnableChecker.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.COLOR_SPACE, out enable);
            SetEnableStatus(enable);
        }

        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
            // The pushed value is applied directly, without asking the checker again.
            SetEnableStatus(changedValue);
        }
    }
}
