/*
 * Quick-settings tile that cycles the TV colour tone through the modes the Avocd service accepts.
 * GenerateElements probes the five modes, gives the accepted ones consecutive indices in
 * colorToneData and builds one ColorToneElement per index. SetCurrentElement maps the service's
 * current mode back to an index. Selecting the tile moves to the next index, wrapping around, and
 * stores that mode. Picture-mode changes, source changes and showing the tile rebuild the list and
 * re-read the enable state; the handlers are registered in Run and removed in OnExit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed partial class CompSettingColorTone : CompSettingAcceleratorBase, IEnableListener
	{
		public static readonly string CLASS_ID = "s/setting.layer.colortone";
		private const int INVALID_INDEX = -1;

		// Field
		private int currentIndex = 0;
		/// <summary>
		/// Kept so the same delegate instance can be passed to UnregisterEventHandler.
		/// </summary>
		private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

		// Data
		private Dictionary<ColorToneMode, ResourceColorTone.UIType> colorToneUiTypeData = new Dictionary<ColorToneMode, ResourceColorTone.UIType>();
		/// <summary>
		/// Maps dense element indices to accepted modes and is rebuilt by GenerateElements, so
		/// indices shift when support changes; for example, if Cool is rejected, Standard becomes
		/// index 1.
		/// </summary>
		private Dictionary<int, ColorToneMode> colorToneData = new Dictionary<int, ColorToneMode>();

		public CompSettingColorTone(Component parent, string instanceId)
			: base(parent, CLASS_ID, instanceId)
		{
			// Order matters: GenerateElements reads the mode-to-UI table, and SetCurrentElement
			// indexes the elements it builds.
			InitializeColorToneUiData();
			GenerateElements();
			SetCurrentElement();
		}

		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);

			RegisterUpdateHandler();
		}

		private void InitializeColorToneUiData()
		{
			colorToneUiTypeData.Add(ColorToneMode.Off, ResourceColorTone.UIType.Off);
			colorToneUiTypeData.Add(ColorToneMode.Cool, ResourceColorTone.UIType.Cool);
			colorToneUiTypeData.Add(ColorToneMode.Standard, ResourceColorTone.UIType.Standard);
			colorToneUiTypeData.Add(ColorToneMode.Warm1, ResourceColorTone.UIType.Warm1);
			colorToneUiTypeData.Add(ColorToneMode.Warm2, ResourceColorTone.UIType.Warm2);
		}

		private void SetCurrentElement()
		{
			try
			{
				currentIndex = GetCurrentColorToneIndex();
				FSLogger.Debug($"currentIndex: {currentIndex}, Elements.Length: {Elements.Length}");

				if (currentIndex == INVALID_INDEX)
				{
					throw new Exception("currentIndex is invalid");
				}

				CurrentElement = Elements[currentIndex];
			}
			catch (Exception ex)
			{
				FSLogger.Exception(ex);
			}
		}

		private int GetCurrentColorToneIndex()
		{
			var currentColorToneMode = CurrentColorTone();

			var findData = colorToneData.Where(p => p.Value == currentColorToneMode).FirstOrDefault() as KeyValuePair<int, ColorToneMode>?;

			if (findData == null)
			{
				FSLogger.Debug($"findData == null");
				return INVALID_INDEX;
			}

			FSLogger.Debug($"index: {findData.Value.Key}");
			return findData.Value.Key;
		}

		public override void UpdateByOnShow()
		{
			FSLogger.Debug();
			base.UpdateByOnShow();

			int index = GetCurrentColorToneIndex();
			FSLogger.Debug($"index: {index}, currentIndex: {currentIndex}");

			var currentColorToneMode = CurrentColorTone();
			FSLogger.Debug($"currentColorToneMode: {currentColorToneMode}, currentIndexMode: {colorToneData[currentIndex]}");

			// Rebuilds the elements and the selection against the service's present support and
			// mode, then refreshes the enable state.
			GenerateElements();
			SetCurrentElement();
			UpdateEnable();
		}

		private void GenerateElements()
		{
			// The index is reset here, so SetCurrentElement has to follow to point it back at the
			// live mode.
			currentIndex = 0;
			colorToneData.Clear();

			int key = 0;
			// The probe calls run inside a CheckDeadlock scope that is disposed when probing ends.
			using (CheckDeadlock deadLock = new CheckDeadlock("AvocCheckColorTone"))
			{
				foreach (var colordata in colorToneUiTypeData)
				{
					// Only AVOC_ERROR_INVALID_PARAMETER drops a mode; any other result counts as
					// supported. The cast relies on ColorToneMode carrying the service's numeric
					// values.
					if (Avocd.AvocCheckColorToneMode((LibavocEnum.AvocColorToneModee)colordata.Key) != LibavocEnum.AvocErrore.AVOC_ERROR_INVALID_PARAMETER)
					{
						// key++ gives the accepted modes consecutive indices with no gaps.
						colorToneData.Add(key++, colordata.Key);
					}
					else
					{
						FSLogger.Debug($"colorToneMode disalbe: {colordata.Key}");
					}
				}
			}

			// If nothing is accepted, Off at index 0 keeps one element, so Elements is not empty
			// and the modulo in ToggleColorToneMode never divides by zero.
			if (colorToneData.Count < 1)
			{
				FSLogger.Debug($"Add default element");
				colorToneData.Add(0, ColorToneMode.Off);
			}

			Elements = new Element[colorToneData.Count];

			for (int index = 0; index < colorToneData.Count; index++)
			{
				FSLogger.Debug($"Index: {index}, Mode: {colorToneData[index]}, UIType: {colorToneUiTypeData[colorToneData[index]]}");
				// Each element starts dimmed when settingEnable is false.
				Elements[index] = new ColorToneElement(this, colorToneUiTypeData[colorToneData[index]], settingEnable);
			}
		}

		~CompSettingColorTone()
		{ }

		public override void OnExit()
		{
			base.OnExit();

			UnregisterUpdateHandler();
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompSettingColorTone(parent, instanceId);
		}

		public override string VoiceSelectCommandSid()
		{
			return "SID_COLOR_TONE_KR_KR";
		}

		public override void OnSelected(Element element)
		{
			base.OnSelected(element);

			// When ShowDisableInfomation returns true, the selection changes nothing and no KPI
			// select is sent.
			if (ColorToneCommon.ShowDisableInfomation())
			{
				// do nothing.
				return;
			}

			ToggleColorToneMode();

			// CurrentElement follows the mode the service reports after the set attempt, not the
			// index just computed.
			SetCurrentElement();

			UpdateItem();

			KPIManager.SendSelect(this);
		}

		public override string AcceleratorInfo()
		{
			// Reports the mode name; for example, Warm1 gives CT_Warm1.
			return "CT_" + CurrentColorTone().ToString();
		}


		private void RegisterUpdateHandler()
		{
			// Picture Mode Changed
			Avocd.PictureModeChanged += OnAvocPictureModeChanged;

            // Source Update
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
			SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

			// Enable
			Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.COLOR_TONE, this);

			// Reads the enable state once at registration so the tile is correct before the first
			// change callback.
			UpdateEnable();
		}

		private void UnregisterUpdateHandler()
		{
			// Picture Mode Changed
			Avocd.PictureModeChanged -= OnAvocPictureModeChanged;

			// Source Update
			SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
			// Cleared after unregistering; a later Run creates a fresh delegate.
			delegateCurrentSourceEvent = null;

			// Enable
			Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.COLOR_TONE, this);
		}

		private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
		{
			FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
			UpdateCurrentElement();
		}

		private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
		{
			FSLogger.Debug();
			UpdateCurrentElement();
		}

		private void UpdateCurrentElement()
		{
			GenerateElements();
			SetCurrentElement();
			UpdateEnable();
		}

		private void ToggleColorToneMode()
		{
			FSLogger.Debug($"Previous Index: {currentIndex}, colorToneData.Count(): {colorToneData.Count()}");
			// Advances with wraparound: with 4 entries, index 3 goes to 0; with a single entry it
			// stays at 0.
			currentIndex = (currentIndex + 1) % colorToneData.Count();
			FSLogger.Debug($"Set Index: {currentIndex}, Set Mode: {colorToneData[currentIndex]}");

			using (CheckDeadlock deadLock = new CheckDeadlock("ToggleColorToneMode AvocSetColorToneMode"))
			{
				try
				{
					// Writes with the STORE save type, while reads use CURRENT; a non-zero result
					// or an exception is only logged, and currentIndex has already moved.
					if (Avocd.AvocSetColorToneMode((LibavocEnum.AvocColorToneModee)colorToneData[currentIndex], LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE) !=
						0)
					{
						FSLogger.Error("AvocSetColorToneMode is failed");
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
			// Recomputes the cached flag first and then reads that cache, so these two calls must
			// stay in this order.
			Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.COLOR_TONE);

			bool enable;
			Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.COLOR_TONE, out enable);
			SetEnableStatus(enable);
		}

		public void OnChange(string key, bool changedValue)
		{
			FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
			// Change callbacks from the enable checker apply the pushed value directly, without
			// querying the checker again.
			SetEnableStatus(changedValue);
		}

		private enum ColorToneMode
		{
			Off,
			Cool,
			Standard,
			Warm1,
			Warm2
		}

		/// <summary>
		/// The colour tone the picture and sound service holds now; the tile's modes carry the service's values.
		/// </summary>
		private ColorToneMode CurrentColorTone()
		{
		    // The call's return value is ignored; the out value is cast straight to ColorToneMode.
		    Avocd.AvocGetColorToneMode(out LibavocEnum.AvocColorToneModee value, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT);
		    return (ColorToneMode)value;
		}
	}
}
