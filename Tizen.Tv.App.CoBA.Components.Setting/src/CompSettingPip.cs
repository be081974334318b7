/*
 * Backs the PIP on/off setting accelerator: it shows one of two elements, Off or On, picked from
 * the PipOnOff config value, and flips that value when selected. Constructor subscriptions to
 * picture mode, PIPSTATUS config, source changes and enable-checker notices each lead to
 * UpdateCurrentElement and stay until OnExit. The PipOnOff config listener is added only when
 * focus leaves and is removed on focus and on exit. Enabled state comes either from a
 * recomputation in UpdateEnable or straight from the checker's callback.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;
using Tizen.TV.System.Avoc;
using Tizen.TV.Service.CoBA.Core.Manager;
using Core = Tizen.TV.Service.CoBA.Core;
using Common = Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class CompSettingPip : CompSettingAcceleratorBase, Common.IConfigIntListener, IEnableListener
	{
		public static readonly string CLASS_ID = "s/setting.layer.pip";
		private Core.Manager.SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

		/// <summary>
		/// Values double as indexes into Elements: Off is 0 and On is 1, so the element order built
		/// in the constructor must match this order.
		/// </summary>
		private enum PipOnOff:int
		{
			Off,
			On
		}

		public CompSettingPip(Core.Component parent, string instanceId)
			: base(parent, CLASS_ID, instanceId)
		{
			Elements = new Element[]
			{
				new PipElement(this, ResourcePip.UIType.Off, settingEnable),
				new PipElement(this, ResourcePip.UIType.On, settingEnable)
			};
			// Any stored nonzero PipOnOff maps to On, so a stored 3 selects Elements[1].
			CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
			RegisterUpdateHandler();
		}

		public override void UpdateByOnShow()
		{
			FSLogger.Debug("UpdateByOnShow");

			base.UpdateByOnShow();
			UpdateCurrentElement();
		}

		~CompSettingPip()
		{
		}

		public override void OnExit()
		{
			base.OnExit();
			UnregisterUpdateHandler();
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PipOnOff, this);
		}

		public override void OnFocused(Element element)
		{
			base.OnFocused(element);
			// While focused, outside PipOnOff changes are not listened to; OnSelected sets
			// CurrentElement itself after toggling.
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PipOnOff, this);
		}

		public override void OnUnfocused(Element element)
		{
			base.OnUnfocused(element);
			// Once focus leaves, a PipOnOff change arrives through OnChange(IntKey, int) and
			// refreshes the element.
			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PipOnOff, this);
		}

		public static Core.Component Alloc(Core.Component parent, String instanceId)
		{
			return new CompSettingPip(parent, instanceId);
		}

		public override bool WantToMaintainLastFocus()
		{
			// Returns true only for the org.tizen.menu caller with app-control data whose "type"
			// is "pip-shortcuts"; any other caller, or null or empty data, gives false.
			string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
			FSLogger.Debug("CallerAppId: " + callerAppId);
			if (callerAppId != "org.tizen.menu") 
			{
				return false;
			}

			string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
			FSLogger.Debug("AppControlData: " + appControlData);
			if (appControlData == null || appControlData == "")
			{
				return false;
			}

			// Expects a flat JSON object of strings, for example {"type":"pip-shortcuts"} returns
			// true; text that is not such an object makes JsonConvert throw, and nothing here
			// catches it.
			var Items = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
			if (Items.ContainsKey("type") && Items["type"] == "pip-shortcuts")
			{
				return true;
			}

			return false;
		}

		public override string VoiceSelectCommandSid()
		{
			return "COM_SID_PIP";
		}

		public override void OnSelected(Element element)
		{
			base.OnSelected(element);

			// When PIP is unavailable the notice is shown and the stored value stays unchanged.
			if (PipCommon.ShowDisableInfomation())
			{
				return;
			}

			TogglePipOnOff();
			// Re-reads the config after writing it, so the element shows the value actually
			// stored.
			CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
			UpdateItem();
			KPIManager.SendSelect(this);
		}

		public override string AcceleratorInfo()
		{
			// Uses the enum name, giving "PP_On" or "PP_Off".
			return "PP_" + CurrentPipStatus().ToString();
		}

		private void RegisterUpdateHandler()
		{
			Avocd.PictureModeChanged += OnAvocPictureModeChanged;
			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PIPSTATUS, this);

			// The delegate is held in a field so the same instance can be handed to
			// UnregisterEventHandler.
			delegateCurrentSourceEvent = OnCurrentSourceChanged;
			SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
			Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PIP_MENU_ID, this);
		}

		private void UnregisterUpdateHandler()
		{
			Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PIPSTATUS, this);

			SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
			delegateCurrentSourceEvent = null;
			Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PIP_MENU_ID, this);
		}

		/// <summary>
		/// Reached for PIPSTATUS and, while unfocused, for PipOnOff; the key is only logged and
		/// either one refreshes.
		/// </summary>
		public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
		{
			FSLogger.Debug("OnCommonConfigChanged key : " + key + " /changedValue: " + changedValue);
			UpdateCurrentElement();
		}

		private void OnCurrentSourceChanged(object sender, Core.Manager.CurrentSourceEventArgs e)
		{
			FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
			UpdateCurrentElement();
		}

		private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
		{
			FSLogger.Debug("OnAvocPictureModeChanged");
			UpdateCurrentElement();
		}

		private void UpdateCurrentElement()
		{
			// In standby neither the element nor the enabled state is refreshed.
			if (IsStandByMode())
			{
				FSLogger.Debug("Skip update stand by powerstate");
				return;
			}
			CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
			UpdateEnable();
		}

		private PipOnOff CurrentPipStatus()
		{
			int pipOnOff;
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PipOnOff, out pipOnOff);
			FSLogger.Debug("pipOnOff: " + pipOnOff);

			// Only 0 counts as Off; every other value is On.
			if (pipOnOff == 0)
			{
				return PipOnOff.Off;
			}
			else
			{
				return PipOnOff.On;
			}
		}

		private void TogglePipOnOff()
		{
			PipOnOff pipOnOff = CurrentPipStatus();

			if (pipOnOff == PipOnOff.Off)
			{
				pipOnOff = PipOnOff.On;
			}
			else
			{
				pipOnOff = PipOnOff.Off;
			}

			FSLogger.Debug("Set pipOnOff: " + pipOnOff);
			// Stores the enum as 0 or 1.
			FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.PipOnOff, Convert.ToInt32(pipOnOff));
		}

		/// <summary>
		/// Asks the checker to recompute the PIP menu flag, then applies its cached result.
		/// </summary>
		public override void UpdateEnable()
		{
			Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.PIP_MENU_ID);

			bool enable = false;
			Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.PIP_MENU_ID, out enable);
			SetEnableStatus(enable);
		}

		/// <summary>
		/// Enable-checker callback: applies the pushed value as is, without recomputing.
		/// </summary>
		public void OnChange(String key, Boolean changedValue)
		{
			FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
			SetEnableStatus(changedValue);
		}
	}
}
