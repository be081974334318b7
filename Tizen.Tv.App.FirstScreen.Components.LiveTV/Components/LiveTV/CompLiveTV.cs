/*
 * A live TV tile component tied to one input source, which it reads from its instance ID, works
 * out which function service and channel service back it and which preview database key it listens
 * on. SetID parses the instance ID into Param and calls DetectBindService, which recomputes the
 * binding from the source kind, provider config, TV key operator and disclaimer state, and moves
 * the preview listener when the key changes. Most external events are queued through EventManager
 * into OnReloadLayers, which restarts a timer; OnTimer then redetects the binding and reloads
 * children, elements and item. The timer exists only after Run succeeds, so reload requests before
 * that do nothing.
 */
using System;
using System.Linq;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.TV.Broadcast.TVService;
using ConfigKey = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Acts as its own listener for preview updates, timer ticks, config strings, TV key status,
    /// service lists, signals, MBR state and disclaimer changes; it is registered for these in
    /// SetEventHandlers and SetID and unregistered in OnExit.
    /// </summary>
    public class CompLiveTV : Component, IContentStatusListener, ITimer, IConfigStrListener, ITVKeyStatusListener, IServiceListChangedListener, ITvsSignalListener, IMbrStateChangedListener, IDisclaimerChangedListener
	{
		/// <summary>
		/// Also used as the class prefix when building a renamed component ID, and passed to
		/// ExceptionCase when a selection is checked.
		/// </summary>
		public const string CLASS_ID = "s/livetv";
		/// <summary>
		/// Passed to the library timer; each reload request stops and restarts it, so a burst of
		/// events leads to one OnTimer run after the last of them.
		/// </summary>
		private static readonly uint TIMER_DELAY = 500;

		/// <summary>
		/// Stays null until Run creates it, and is set back to null in OnExit, which makes later
		/// queued reloads a no-op.
		/// </summary>
		private Presentation.Library.CSTimer timer = null;
		/// <summary>
		/// Rebuilt from the instance ID on every SetID, so other code should not hold on to an
		/// older instance.
		/// </summary>
		public LiveTVParameter Param = null;
		private PreviewManager PreviewManagerInstance = null;
		public EFuncService FuncService = EFuncService.Unknown;
		public EChannelService ChannelService = EChannelService.Unknown;
		public string TVKeyOperatorName = null;
		public string TVKeyOperatorLogo = null;
		public string TVKeyOperatorSourceLogo = null;
		/// <summary>
		/// Null means no preview key. The UK TV Plus case can set it to an empty string, which the
		/// IsNullOrEmpty checks treat the same as null when registering.
		/// </summary>
		public string PreviewDBAppID = null;
		/// <summary>
		/// Kept so the same delegate instance can be passed to UnregisterEventHandler.
		/// </summary>
		private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

		public CompLiveTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			Logger.Debug(string.Format("CompLiveTV Constructor {0}/{1}", CLASS_ID, instanceId));
			// Must exist before SetID, because SetID registers preview listeners through it.
			this.PreviewManagerInstance = new PreviewManager();
			// Runs before the element is built and before SetEventHandlers, both of which read
			// Param, which SetID fills in.
			this.SetID(this.InstanceID);

			this.Elements = new Presentation.Element[] {
				new CompLiveTVElement(this, Param)
			};


			this.CurrentElement = this.Elements[0];
			m_control = new ComponentControl(this, new CompCacheLiveTV(this));

			// Which handlers are registered depends on Param.Source, so this has to follow SetID.
			SetEventHandlers();
		}

		~CompLiveTV()
        {
			Logger.Debug(string.Format("CompLiveTV Destructor {0}", this.ID));
        }

		public override void OnExit()
		{
			base.OnExit();

			// Uses the current Param.Source to decide which listeners to remove, matching the
			// conditions used in SetEventHandlers.
			UnsetEventHandlers();

			if (this.PreviewDBAppID != null)
			{
				this.PreviewManagerInstance?.UnregisterContentStatusListener(this, this.PreviewDBAppID);
			}


			// A TV Plus tile is also registered under the fixed "tvplus" key by SetID, in addition
			// to any PreviewDBAppID key.
			if(Param.Source == EParamSource.TVPlus)
			{
				this.PreviewManagerInstance?.UnregisterContentStatusListener(this, "tvplus");
			}

			this.timer = null;
			// Later calls that use ?. on the manager skip it once this is null.
			this.PreviewManagerInstance = null;
		}

		public override void SetID(string instanceID)
		{
			base.SetID(instanceID);
			
			// Removes the "tvplus" listener under the old Param before reparsing, because the new
			// instance ID may name a different source.
			if (this.Param != null && Param.Source == EParamSource.TVPlus)
			{
				PreviewManagerInstance?.UnregisterContentStatusListener(this, "tvplus");
			}

			ParseInstanceID();

			if (this.Param.Source == EParamSource.TVPlus)
			{
				PreviewManagerInstance?.RegisterContentStatusListener(this, "tvplus");
				// The preview update is queued at high priority instead of being run inline.
				// RequestPreviewDBUpdate receives "tvplus" as userdata.
				EventManager.Send((o) => RequestPreviewDBUpdate(o), new EventManager.Object("tvplus"), EventManager.Priority.High);
			}

			// Sets the preview listener for the provider-specific key, which is separate from the
			// "tvplus" registration above.
			DetectBindService();
		}

		private void SetEventHandlers()
		{
			delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
			SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
			

			Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
			Singleton<TVServiceManager>.GetInstance().RegisterTvsSignalHandler(this);
			Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);
			ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigKey.IpControl, this);
			Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);

			// The TV key status listener is only needed for RF tiles, because only the RF branch
			// of DetectBindService reads TV key operator info.
			if (Param.Source == EParamSource.RF)
            {
				Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
			}

			// TV Plus tiles also watch the two UI plus config keys; OnChange reloads when either
			// one changes to the store ID checked there.
			if (Param.Source == EParamSource.TVPlus)
			{
				ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigKey.UIPlusAppId, this);
				ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigKey.UIPlusAppEntryPoint, this);
			}
		}

		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);

			Logger.Debug("CompLiveTV Run Start");
			try
			{
				// If this throws, the error is logged and timer stays null, so OnReloadLayers
				// skips every later reload.
				this.timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
				this.timer.SetHandler(this);
			}
			catch (Exception e)
			{
				Logger.Error(String.Format("Can't create timer {0}", e.Message));
			}
		}

		private void UnsetEventHandlers()
		{
			SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
			delegateSourceListChangedEvent = null;

			Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
			Singleton<TVServiceManager>.GetInstance().UnregisterTvsSignalHandler(this);
			Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);
			ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigKey.IpControl, this);		
			Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);

			
			if (Param.Source == EParamSource.RF)
			{
				Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
			}

			if (Param.Source == EParamSource.TVPlus)
			{
				ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigKey.UIPlusAppId, this);
				ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigKey.UIPlusAppEntryPoint, this);
			}
		}

		private void ParseInstanceID()
        {
			this.Param = new LiveTVParameter();
			// ResolveSourceValue fills Source, HdmiPort, MbrIndex and SourceType from the instance
			// ID.
			LiveTVParameter.ResolveSourceValue(this.InstanceID, ref this.Param);
			DumpLiveTVParameter();
		}

		private void DumpLiveTVParameter()
		{
			Logger.Debug(string.Format("[LiveTV Parameter: {0}]", this.ID));
			Logger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", this.Param.Source, this.Param.HdmiPort, this.Param.MbrIndex));
		}

		private void DetectBindService()
		{
			// Saved so the listener registration is only moved when the recomputed key differs
			// from this one.
			string prevPreviewDBAppID = PreviewDBAppID;

			SourceManager.GetInstance().GetProviderSourceType(out ESourceType systemSourceType);
			ConfigAdapter.GetInstance().GetConfigStr(ConfigKey.SelectedMvpd, out string selected_MVPD);
			ConfigAdapter.GetInstance().GetConfigStr(ConfigKey.IpControl, out string providerIpControl);
			bool defaultDisclaimer = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();

			Logger.Info(String.Format(
				"<<<< Detecting Binded Service to {0}.{1} >>>> " +
				"[MSO Source] {2}, [selected_mvpd] {3} [ipControl] {4} [defaultDisclaimer] {5}", 
				Param.Source, Param.HdmiPort, systemSourceType, providerIpControl, selected_MVPD, defaultDisclaimer));

			// Reset first, so a source that matches no case below ends with Unknown services and a
			// null key.
			FuncService = EFuncService.Unknown;
			ChannelService = EChannelService.Unknown;
			PreviewDBAppID = null;

			switch (Param.Source)
			{
				case EParamSource.RF:
					{
						// The out arguments write the operator name and logo fields directly; the
						// source logo is read into a local and then dropped.
						if (Singleton<TVKeyManager>.GetInstance().GetTVKeyOperatorInfo(out TVKeyOperatorName, out TVKeyOperatorLogo, out string operatorSourceLogo))
						{
							Logger.Info("TVKey operator is enabled.");
							FuncService = EFuncService.TvKey;
							ChannelService = EChannelService.ContextAware;

							// For example, with an operator present and ipControl "livetv_tvkey",
							// the result is TvKey, PdbLiveTV and key "livetv_tvkey"; any other
							// ipControl leaves ContextAware and a null key.
							if (providerIpControl == "livetv_tvkey")
							{
								PreviewDBAppID = "livetv_tvkey";
								ChannelService = EChannelService.PdbLiveTV;
							}
						}
						else
						{
							TVKeyOperatorName = null;
							FuncService = EFuncService.TvApp;
							// All four must hold for the antenna preview. If the provider source
							// is TV, the disclaimer is at its default, the MVPD is "RF" and
							// ipControl is "livetv_antenna", the key becomes "livetv_antenna"; if
							// any one fails, ContextAware is used.
							if (systemSourceType == ESourceType.TV && defaultDisclaimer && selected_MVPD == "RF" && providerIpControl == "livetv_antenna")
							{
								ChannelService = EChannelService.PdbLiveTV;
								PreviewDBAppID = providerIpControl;
							}
							else
							{
								ChannelService = EChannelService.ContextAware;
							}
						}
						break;
					}
				case EParamSource.TVPlus:
					{
						FuncService = EFuncService.TvApp;

						ChannelService = EChannelService.PdbTVPlus;

						// Only the UK gets a special case. With the web app installed the result
						// is WebAppAndPdbTVPlus with key "", and without it PdbTVPlus with key
						// null; other countries keep PdbTVPlus and a null key.
						if (LiveTVUtil.GetDigitalCountryCode() == (int)Tizen.TV.System.Config.SystemInfoCountryE.Uk)
						{
							PreviewDBAppID = "";

							var webApp = Singleton<FSWebAppCommon>.GetInstance().GetInstalledApplicationByStoreId("3201608010239");
							if (webApp != null)
							{
								ChannelService = EChannelService.WebAppAndPdbTVPlus;
							}
							else
							{
								ChannelService = EChannelService.PdbTVPlus;
								PreviewDBAppID = null;
							}
						}
						Logger.Info(string.Format("TVPlus Channel Layer {0} / {1}", ChannelService, PreviewDBAppID));
					}
					break;

				case EParamSource.HDMI:
				case EParamSource.AV:
				case EParamSource.COMP:
					{
						// The provider exceptions below apply only when the provider's source type
						// equals this tile's own source type.
						if (systemSourceType == Param.SourceType)
						{
							switch (providerIpControl)
							{
								//'TWC Exception' 
								case "livetv_twc":
									{
										Logger.Info("Exceptional Case [TWC] force to set function & channel service");
										FuncService = EFuncService.Mbr;
										ChannelService = EChannelService.PdbLiveTV;
										PreviewDBAppID = providerIpControl;
										break;
									}
								//'DirecTV and Dish exception.
								case "livetv_dish":
								case "livetv_directv":
									{
										Logger.Info("Exceptional Case [Dish or DirecTV] force to set function & channel service");
										FuncService = EFuncService.Http;
										ChannelService = EChannelService.PdbLiveTV;
										PreviewDBAppID = providerIpControl;
										break;
									}
							}

						}

						// Reached when no exception matched above or the source types differ.
						if (FuncService == EFuncService.Unknown)
						{
							FuncService = EFuncService.Mbr;
							// The key must name this tile's port. For example, HdmiPort 2 matches
							// only "livetv_mbr_2", and only when the disclaimer is at its default.
							if (defaultDisclaimer && providerIpControl == "livetv_mbr_" + Param.HdmiPort)
							{
								ChannelService = EChannelService.PdbLiveTV;
								PreviewDBAppID = providerIpControl;
							}
							else
							{
								ChannelService = EChannelService.ContextAware;
							}
						}
						break;
					}

				case EParamSource.RVU:
                    {
						FuncService = EFuncService.Rvu;
						// Any other ipControl leaves ChannelService as Unknown and the key null.
						if (providerIpControl == "livetv_rvu")
                        {
							ChannelService = EChannelService.PdbLiveTV;
							PreviewDBAppID = providerIpControl;
						}
						break;
					}
			}

			Logger.Info(String.Format("<<<< '{0}': [Function] {1}, [Channel] {2}, [PDBKey] '{3}' >>>>", ID, FuncService, ChannelService, PreviewDBAppID));

			// For example, going from "livetv_antenna" to null unregisters the old key, registers
			// nothing, and queues an update that RequestPreviewDBUpdate ignores. A change between
			// null and "" also counts here, but neither value gets registered.
			if(prevPreviewDBAppID != PreviewDBAppID)
            {
				if(!String.IsNullOrEmpty(prevPreviewDBAppID))
                {
					this.PreviewManagerInstance?.UnregisterContentStatusListener(this, prevPreviewDBAppID);
				}
				if (!String.IsNullOrEmpty(PreviewDBAppID))
				{
					this.PreviewManagerInstance?.RegisterContentStatusListener(this, PreviewDBAppID);
					
				}
				EventManager.Send((o) => RequestPreviewDBUpdate(o), new EventManager.Object(PreviewDBAppID), EventManager.Priority.High);
			}
		}

		private void RequestPreviewDBUpdate(EventManager.Object obj)
        {
			string id = (string)obj.userdata;
			// Null or empty keys, as queued when a binding is cleared, are ignored.
			if (!String.IsNullOrEmpty(id))
			{
				this.PreviewManagerInstance?.Update(id);
			}
        }

		public override void OnSelected(Presentation.Element element)
		{
			base.OnSelected(element);

			// If the exception check rejects the selection, no source change, EPG launch or KPI
			// report happens.
			if (!ExceptionCase.CheckSelectedAction(CLASS_ID, this.Param))
			{
				return;
			}

			SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out string current, out string systemSourceType);

			string target = LiveTVUtil.GetSourceIDForSourceManager(Param.Source, this.Param.HdmiPort, this.Param.MbrIndex);

			string serviceID = null;
			// A service ID is looked up only when switching to a different source; RF tiles pass
			// true to GetLatestServiceID.
			if (current != target)
			{
				//switch to source
				//add serviceID, if exist. this value used in EPG
				serviceID = Singleton<TVServiceManager>.GetInstance().GetLatestServiceID(Param.Source == EParamSource.RF);
				Logger.Info(String.Format("current and target source is different. Add svcid {0}", serviceID));
			}

			Logger.Error(String.Format("CurrentSourceID:{0}, targetSourceID:{1}, latest ServiceID for EPG: {2}", current, target, serviceID));
			// When the launch is handled through the EPG, the direct source change and the KPI
			// report are skipped.
			if (ExceptionCase.LaunchViaEPG(Param.Source, "launch_livetv", serviceID))
			{
				return;
			}

			LiveTVUtil.ChangeSource(Param.Source, this.Param.HdmiPort, this.Param.MbrIndex);

			// KPI
			KPIManager.SendSelect(this);
		}

		public override bool WantToFocus(ref int priority)
		{
			SourceManager.GetInstance().GetCurrentSourceIDForLauncher(out string current, out string systemSourceType);

			Logger.Debug(String.Format("GetCurrentSourceID:{0}, SystemSourceType:{1}", current, systemSourceType));

			// This is a substring match, so the tile asks for focus at priority 2 whenever the
			// current source ID contains its instance ID.
			if (current != null && current.Contains(this.InstanceID))
			{
				priority = 2;
				return true;
			}

			return base.WantToFocus(ref priority);
		}

		//////////////////// implementation of  IContentStatusListener //////////////
		public void OnUpdate(string id)
		{
			Logger.Debug(string.Format("PreviewDB has been updated : PdbID {0}, InstanceID: {1}", id, this.InstanceID));
			// Preview updates for this tile's key, or for "tvplus" on a TV Plus tile, are queued
			// as a reload; updates for other keys are only logged.
			if (id == PreviewDBAppID)
            {
				EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
			}
			else if (Param.Source == EParamSource.TVPlus && id == "tvplus")
			{
				EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
			}
		}

		//////////////////// implementation of  IServiceListChangedListener //////////////
		public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
		{
			Logger.Debug(string.Format("[{0}] ServiceCount: {1}", this.InstanceID, eventArgs.TotalServiceData));
			// A list change reporting zero services does not cause a reload.
			if (eventArgs.TotalServiceData != 0)
			{
				EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
			}
		}

		//////////////////// implementation of  ITvsSignalListener //////////////
		public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType type)
		{
			Logger.Info(string.Format("[TVS Signal Received] {0}", type));
			switch (type)
			{
				// Only the service-list-complete signal reloads; every other signal type is
				// ignored.
				case Tizen.TV.Broadcast.TVService.Types.SignalType.COMPLETE_UPDATE_SERVICELIST:
					// update LiveTV layer. if user is selected mbr or rfinput.
					EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
					break;

				default:
					break;
			}
		}
		//////////////////// implementation of  IMbrStateChangedListener //////////////
		public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
		{
			Logger.Debug(string.Format("[{0}] {1} {2} {3}", this.InstanceID, eventArgs.EventType, eventArgs.Source, eventArgs.OldSource));
			// Only MBR add and delete events cause a reload; other event types are only logged.
			if (eventArgs.EventType == EMbrStateEvent.ADD || eventArgs.EventType == EMbrStateEvent.DELETE)
			{
				EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
			}
		}
		private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
			Logger.Debug(string.Format("[{0}][Event Received] {1}", this.InstanceID, sender));

			// When this tile's instance ID was remapped, the component is renamed to the new
			// source ID under the same class prefix and a reload is queued.
			if (e.mbrChangedList.Keys.Contains(InstanceID))
			{
				string newSource = e.mbrChangedList[InstanceID];
				Logger.Debug(string.Format("Mbr Changed Source - Old:[{0}] -> New:[{1}]", InstanceID, newSource));

				AppListManager appListManager = new AppListManager(null);
				appListManager.RenameComponent(base.ID, Component.ComponentID(CLASS_ID, newSource));
                
				EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
			}
			else if (Param.Source == EParamSource.AV || Param.Source == EParamSource.COMP || Param.Source == EParamSource.HDMI)
			{
				UpdateElements();
				UpdateItem();
			}
		}
		public void OnChange(ConfigKey key, string changedValue)
		{
			Logger.Debug(String.Format("OnChange : {0}", changedValue));

			switch (key)
			{
				case ConfigKey.IpControl:
					EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
					break;
				case ConfigKey.UIPlusAppId:
				case ConfigKey.UIPlusAppEntryPoint:
					// For the UI plus keys, only a change to this store ID causes a reload;
					// IpControl changes always do.
					if (changedValue == "3201608010239")
					{
						Logger.Info(String.Format("Reload layers by {0} / {1}", key, changedValue));
						EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
					}
					break;

				default:
					break;
			}
		}

		public void OnDisclaimerChanged(object arg)
		{
			Logger.Debug("Disclaimer Changed. register to reload children.");
			//just only run onChild.
			EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
		}

		public void OnTVKeyStatusChanged(bool isEnabled)
		{
			Logger.Debug(String.Format("OnTVKeyStatusChanged {0}", isEnabled));
			EventManager.Send((o) => OnReloadLayers(o), new EventManager.Object(null), EventManager.Priority.High);
		}

		private void OnReloadLayers(EventManager.Object obj)
		{
			// timer can be re-wound.
			if (this.timer != null)
			{
				// Stopping synchronously before Start restarts the countdown, so repeated requests
				// push OnTimer later instead of stacking runs.
				this.timer.Stop(sync: true);
				this.timer.Start();
			}
		}

		public override string ContentType()
		{
			return LiveTVKPI.ContentType(this.Param.Source);
		}

		public override string ContentInfo()
		{
			return LiveTVKPI.ContentInfo(this.Param.Source, this.Param.HdmiPort, this.Param.MbrIndex);
		}

		public override string VoiceName()
		{
			return LiveTVUtil.GetVoiceName(this.Param.Source, this.Param.HdmiPort, this.Param.MbrIndex);
		}


		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompLiveTV(parent, instanceId);
		}

		public bool OnTimer()
		{
			// CheckTime records the time taken by each step below under a label that includes this
			// component's ID.
			using (var checkTime = new CheckTime($"Reload child layers:{this.ID}"))
			{
				// The binding is recomputed first, so the children, elements and item reloaded
				// below use the new services and key.
				DetectBindService();
				checkTime.Check();

				ReloadChild();
				checkTime.Check();

				UpdateElements();
				checkTime.Check();

				UpdateItem();
				checkTime.Check();

			}

			return false;
		}

	}
}
