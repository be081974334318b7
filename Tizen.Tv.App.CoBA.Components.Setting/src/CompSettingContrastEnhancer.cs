/*
 * Shows the contrast enhancer setting as a tile that cycles through Off, Low and High.
 * GenerateElements numbers the modes 0, 1, 2 in the order contrastEnhancerUiTypeData enumerates
 * them and builds one element per mode. SetCurrentElement then selects the element whose mode
 * matches the value the Avoc service reports. Selecting the tile writes the next mode to the
 * service and re-reads it. Run registers picture mode, source and enable-change listeners that
 * rebuild the elements, and OnExit removes them.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
using System.Linq;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed partial class CompSettingContrastEnhancer : CompSettingAcceleratorBase, IEnableListener
	{
		/// <summary>
		/// Values are cast straight to and from the service's dynamic contrast type, so each number
		/// must equal the service's value for that mode; High is 3, not 2.
		/// </summary>
		private enum ContrastEnhancerMode
		{
			Off = 0,
			Low = 1,
			High = 3,
		}

		/// <summary>
		/// The contrast enhancer the picture and sound service holds now; the tile's modes carry the service's values.
		/// </summary>
		private ContrastEnhancerMode CurrentContrastEnhancer()
		{
		    Avocd.AvocGetDynamicContrast(out LibavocEnum.AvocDynamicContrastTypee value, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
		    return (ContrastEnhancerMode)value;
		}

		public static readonly string CLASS_ID = "s/setting.layer.contrastenhancer";

		private const int INVALID_INDEX = -1;

		/// <summary>
		/// Position of the shown mode in contrastEnhancerData and Elements. GenerateElements resets
		/// it to 0, and SetCurrentElement sets it again from the service.
		/// </summary>
		private int currentIndex = 0;

		private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

		/// <summary>
		/// Fixed mode-to-UI-type table, filled once in the constructor; its entries decide which
		/// modes the tile offers.
		/// </summary>
		private Dictionary<ContrastEnhancerMode, ResourceContrastEnhancer.UIType> contrastEnhancerUiTypeData = new Dictionary<ContrastEnhancerMode, ResourceContrastEnhancer.UIType>();
		/// <summary>
		/// Position-to-mode map, rebuilt from contrastEnhancerUiTypeData on every GenerateElements;
		/// ToggleContrastEnhancer steps through its keys.
		/// </summary>
		private Dictionary<int, ContrastEnhancerMode> contrastEnhancerData = new Dictionary<int, ContrastEnhancerMode>();

		public CompSettingContrastEnhancer(Component parent, string instanceId)
			: base(parent, CLASS_ID, instanceId)
		{
			// Must run before GenerateElements, which builds the elements from this table.
			InitializeContrastEnhancerUiData();

			GenerateElements();
			SetCurrentElement();
		}

		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);

			RegisterUpdateHandler();
		}

		private void InitializeContrastEnhancerUiData()
		{
			contrastEnhancerUiTypeData.Add(ContrastEnhancerMode.Off, ResourceContrastEnhancer.UIType.Off);
			contrastEnhancerUiTypeData.Add(ContrastEnhancerMode.Low, ResourceContrastEnhancer.UIType.Low);
			contrastEnhancerUiTypeData.Add(ContrastEnhancerMode.High, ResourceContrastEnhancer.UIType.High);
		}

		private void SetCurrentElement()
		{
			try
			{
				currentIndex = GetCurrentContrastEnhancerIndex();
				FSLogger.Debug($"currentIndex: {currentIndex}, Elements.Length: {Elements.Length}");

				// Throwing sends control to the catch below, which logs and leaves CurrentElement
				// as it was.
				if (currentIndex == INVALID_INDEX)
					throw new Exception("currentIndex is invalid");

				CurrentElement = Elements[currentIndex];
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
		}

		private int GetCurrentContrastEnhancerIndex()
		{
			var currentDynamicContrast = CurrentContrastEnhancer();

			// Searches the map by value, because the service reports a mode and the tile needs
			// that mode's position.
			var findData = contrastEnhancerData.Where(p => p.Value == currentDynamicContrast)?.FirstOrDefault();

			if (findData == null)
			{
				FSLogger.Debug("findData == null");
				return INVALID_INDEX;
			}

			FSLogger.Debug($"index: {findData.Value.Key}");

			return findData.Value.Key;
		}

		/// <summary>
		/// Re-reads the service each time the tile is shown, so a mode changed elsewhere while it
		/// was hidden is reflected.
		/// </summary>
		public override void UpdateByOnShow()
		{
			FSLogger.Debug("UpdateByOnShow");

			base.UpdateByOnShow();

			var index = GetCurrentContrastEnhancerIndex();
			FSLogger.Debug($"index: {index}, currentIndex: {currentIndex}");

			var currentContrastEnhancerMode = CurrentContrastEnhancer();
			FSLogger.Debug($"currentContrastEnhancerMode: {currentContrastEnhancerMode}, currentIndexMode: {contrastEnhancerData[currentIndex]}");

			// The rebuild resets currentIndex to 0, so SetCurrentElement must follow it to restore
			// the real position.
			GenerateElements();
			SetCurrentElement();
			UpdateEnable();
		}

		/// <summary>
		/// Every element is created with the base class's current settingEnable state, so a rebuild
		/// also refreshes each element's dim state.
		/// </summary>
		private void GenerateElements()
		{
			currentIndex = 0;
			contrastEnhancerData.Clear();

			int i = 0;
			foreach (var entry in contrastEnhancerUiTypeData)
			{
				contrastEnhancerData.Add(i++, entry.Key);
			}

			Elements = new Element[contrastEnhancerData.Count];

			for (int j = 0; j < contrastEnhancerData.Count; j++)
			{
				FSLogger.Debug($"Index: {j}, Mode: {contrastEnhancerData[j]}, UIType: {contrastEnhancerUiTypeData[contrastEnhancerData[j]]}");
				Elements[j] = new ContrastEnhancerElement(this, contrastEnhancerUiTypeData[contrastEnhancerData[j]], settingEnable);
			}
		}

		public override void OnExit()
		{
			base.OnExit();

			UnregisterUpdateHandler();
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompSettingContrastEnhancer(parent, instanceId);
		}

		public override string VoiceSelectCommandSid()
		{
			return "TV_SID_CONTRAST_ENHANCER";
		}

		public override void OnSelected(Element element)
		{
			base.OnSelected(element);

			// When the menu is disabled, the disabled message has already been shown and the mode
			// is left unchanged.
			if (ContrastEnhancerCommon.ShowDisableInfomation())
				return;

			ToggleContrastEnhancer();

			// Re-reads the mode from the service instead of trusting currentIndex, so the focus
			// follows what the service actually stored.
			SetCurrentElement();

			UpdateItem();

			KPIManager.SendSelect(this);
		}

		public override string AcceleratorInfo()
		{
			// For example, "CE_High" when the service reports High.
			return "CE_" + CurrentContrastEnhancer().ToString();
		}

		private void RegisterUpdateHandler()
		{
			Avocd.PictureModeChanged += OnAvocPictureModeChanged;

			// The delegate is kept in a field so that UnregisterUpdateHandler can remove the same
			// instance.
			delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
			SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

			Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.CONTRAST_ENHANCER, this);

			// Syncs the enable state once at registration, because the listener only reports later
			// changes.
			UpdateEnable();
		}

		private void UnregisterUpdateHandler()
		{
			Avocd.PictureModeChanged -= OnAvocPictureModeChanged;

			SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
			delegateCurrentSourceEvent = null;

			Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.CONTRAST_ENHANCER, this);
		}

		private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
		{
			FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);

			UpdateCurrentElement();
		}

		private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
		{
			FSLogger.Debug("OnAvocPictureModeChanged");

			UpdateCurrentElement();
		}

		/// <summary>
		/// Both event handlers use this full rebuild, so elements, focus and enable state stay
		/// consistent after a picture mode or source change.
		/// </summary>
		private void UpdateCurrentElement()
		{
			GenerateElements();
			SetCurrentElement();
			UpdateEnable();
		}

		private void ToggleContrastEnhancer()
		{
			FSLogger.Debug($"Previous Index: {currentIndex}, contrastEnhancerData.Count(): {contrastEnhancerData.Count()}");
			// Wraps around: from High at index 2, (2 + 1) % 3 gives 0, which is Off.
			currentIndex = (currentIndex + 1) % contrastEnhancerData.Count();
			FSLogger.Debug($"Set Index: {currentIndex}, Set Mode: { contrastEnhancerData[currentIndex]}");

			using (new CheckDeadlock("ToggleContrastEnhancer AvocSetColorSpaceMode"))
			{
				try
				{
					// AVOC_SAVE_TYPE_STORE persists the mode. A failure is only logged, and
					// currentIndex has already advanced, so the next SetCurrentElement realigns it
					// with the service.
					if (Avocd.AvocSetDynamicContrast((LibavocEnum.AvocDynamicContrastTypee)contrastEnhancerData[currentIndex], LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE) != 0)
					{
						FSLogger.Error("AvocSetDynamicContrast is failed");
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
			// Asks the checker to recompute the flag first, so the cached read below is current.
			Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.CONTRAST_ENHANCER);

			bool enable;
			Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.CONTRAST_ENHANCER, out enable);

			SetEnableStatus(enable);
		}

		/// <summary>
		/// Called by CompSettingEnableChecker after RegisterEnableChanged; the new value is applied
		/// without another lookup.
		/// </summary>
		public void OnChange(string key, bool changedValue)
		{
			FSLogger.Debug($"key: {key}, changedValue: {changedValue}");

			SetEnableStatus(changedValue);
		}
	}
}
