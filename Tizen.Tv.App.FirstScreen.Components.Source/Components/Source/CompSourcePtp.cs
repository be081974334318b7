/*
 * Represents one source from SourceManager as a focusable, selectable tile whose visibility
 * follows that source's connection state. Alloc looks up the source's SourceInfo by instance ID,
 * and the constructor builds a single CompSourcePtpElement and subscribes to the
 * source-list-changed and current-source events. Those events refresh the element and item until
 * OnExit unregisters them. Focus turns the parent layer's auto source change on and off, and
 * selection asks CompSourceCommon to switch to this source. Menu queries go through
 * CheckMenuEnabler, where most answers are fixed to false.
 */
using System;
using System.Collections.Generic;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;

using SourceManager =  Tizen.Tv.App.FirstScreen.Manager.Source.SourceManager;
using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using Util = Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Components;
using System.Linq;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
	public class CompSourcePtp : Components.Component, IMenuEnabler, IMenuDelegator
	{
		public static readonly string CLASS_ID = "s/source.layer.ptp";

		public SourceInfo SourceInfo { get; set; } = null;
		/// <summary>
		/// These delegates are kept so OnExit can pass the same objects to UnregisterEventHandler
		/// before clearing them.
		/// </summary>
		private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
		private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

		public CompSourcePtp(Components.Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId)
		{
			// Elements does not exist yet at this point, so updateElement stays false and only
			// SourceInfo and Visible are set. The sourceInfo argument must be non-null because its
			// ConnectionState is read.
			UpdateSourceInfo(sourceInfo);

			Elements = new Element[]
			{
				new CompSourcePtpElement(this)
			};

			// There is only one element, so CurrentElement is always Elements[0].
			CurrentElement = Elements[0];

			// If the parent is a CompSourceLayer, IsOriginalComponent is true, so the condition is
			// false. Otherwise IsDuplicated returns true, so this logs exactly when the parent is
			// not a CompSourceLayer.
			if (IsDuplicated() && !IsOriginalComponent())
			{
				Logger.Debug("Duplicated PTP component");
			}


			delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
			delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceEvent);

			SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
			SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
		}

		~CompSourcePtp()
		{
		}

		public override void OnExit()
		{
			base.OnExit();

			Logger.Info("");
			SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
			delegateSourceListChangedEvent = null;

			SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
			delegateCurrentSourceEvent = null;
		}

		/// <summary>
		/// Returns null when SourceManager has no SourceInfo for instanceId, so callers must handle
		/// a null component.
		/// </summary>
		public static Components.Component Alloc(Components.Component parent, string instanceId)
		{
			SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);

			if (sourceInfo == null)
			{
				Logger.Error($"Unavailable Instance ID : [{instanceId}]");
				return null;
			}

			return new CompSourcePtp(parent, instanceId, sourceInfo);
		}

		public override bool WantToFocus(ref int priority)
		{
			// The current source claims focus with priority 10; any other tile defers to the base
			// rule.
			if (SourceManager.GetInstance().IsCurrentSource(SourceInfo))
			{
				priority = 10;
				return true;
			}

			return base.WantToFocus(ref priority);
		}

		public override void OnSelected(Element element)
		{
			Logger.Debug("OnSelected!!!");

			base.OnSelected(element);

			// When ShowPopup returns true, selection stops after base.OnSelected, with no KPI
			// report and no source change.
			if (Common.Util.Valsalin.ShowPopup() == true)
			{
				return;
			}
			KPIManager.SendSelect(this);

			DoSourceChange();
		}

		public override void OnFocused(Element element)
		{
			Logger.Debug("OnFocused!!!");

			base.OnFocused(element);

			// Auto source change is set and reset only when the tile sits directly in a
			// CompSourceLayer; both calls use the same ID.
			if (Parent is CompSourceLayer layer)
			{
				layer.SetAutoSourceChange(ID);
			}

			if (CurrentElement is CompSourcePtpElement ptpElement)
			{
				ptpElement.UpdateMenu();
				UpdateItem();
			}

		}

		public override void OnUnfocused(Element element)
		{
			base.OnUnfocused(element);

			if (Parent is CompSourceLayer layer)
			{
				layer.ResetAutoSourceChange(ID);
			}

		}

		public override string ContentInfo()
		{
			// A tile under a CompSourceLayer reports "SOURCE". Otherwise it reports the element's
			// title, falling back to the source type name.
			return IsOriginalComponent() ? "SOURCE" : (CurrentElement is CompSourcePtpElement ptpElement) ? ptpElement.title : SourceInfo.SourceType.ToString();
		}

		public override string ContentType()
		{
			return "source";
		}

		public override string AcceleratorSectionInfo()
		{
			// Parent.Parent is the grandparent; if that is a CompSource, its Title is used, and
			// otherwise the fixed "Sources".
			return (Parent.Parent is CompSource source) ? source.Title() : "Sources";
		}

		public override string AcceleratorInfo()
		{
			return (CurrentElement is CompSourcePtpElement ptpElement) ? ptpElement.title : SourceInfo.SourceType.ToString();
		}

		public override string AcceleratorType()
		{
			return "source";
		}

		public override string VoiceName()
		{
			return (CurrentElement is CompSourcePtpElement ptpElement) ? ptpElement.rawTitle : SourceInfo.SourceType.ToString();
		}

		public void DoSourceChange()
		{
			if (SourceInfo == null)
			{
				throw new Exception($"Invalid Source Info : [{ID}]");
			}

			// The change is requested by InstanceID, the SourceManager key, not by the component
			// ID.
			CompSourceCommon.ChangeSource(InstanceID);
		}

		public bool CheckMenuEnabler(EMenuEnablerType type)
		{
			// Only NotDuplicated and OriginalComponent can yield true; every other known type maps
			// to a method that returns false, and unknown types also return false.
			switch (type)
			{
				case EMenuEnablerType.MbrAbility:
					return HasMbrAbility();
				case EMenuEnablerType.NotDuplicated:
					return IsDuplicated() == false;
				case EMenuEnablerType.Editable:
					return IsEditable();
				case EMenuEnablerType.OriginalComponent:
					return IsOriginalComponent();
				case EMenuEnablerType.Receiver:
					return IsReceiver();
				case EMenuEnablerType.Usb:
					return IsUsb();
				case EMenuEnablerType.SetUpTVAvailable:
					return IsSetUpTVAvailable();
				default:
					break;
			}

			return false;
		}

		public bool HasMbrAbility()
		{
			return false;
		}
	

		public bool IsDuplicated()
		{
			// A tile with no CompSourceLayer parent counts as duplicated.
			return (Parent is CompSourceLayer layer) ? layer.IsDuplicatedChild(ID) : true;
		}

		public bool IsEditable()
		{
			return false;
		}

		public bool IsOriginalComponent()
		{
			return Parent is CompSourceLayer;
		}

		public bool IsReceiver()
		{
			return false;
		}

		public bool IsUsb()
		{
			return false;
		}

		public bool IsSetUpTVAvailable()
		{
			return false;
		}

		public void DelegateAddToHome()
		{
			Logger.Debug("DelegateAddToHome() called!!!");
			if (Parent is CompSourceLayer layer)
			{
				layer.AddToHome(ID);
			}

			if (CurrentElement is CompSourcePtpElement ptpElement)
			{
				ptpElement.UpdateMenu();
				UpdateItem();
			}
		}
		
		public void DelegateGetDetailInformation(out UsbDetailInfo viewInfo)
		{
			viewInfo = null;
		}

		public void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
		{
			payload = null;
		}

		public void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
		{
			payload = null;
		}
		public void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
		{
			SourceInfo = sourceInfo;
			// A disconnected source is hidden because Visible mirrors ConnectionState on every
			// update.
			Visible = SourceInfo.ConnectionState;

			// The element is refreshed only on the event path, where updateElement is true.
			if (updateElement == false || !(CurrentElement is CompSourcePtpElement ptpElement))
			{
				return;
			}

			ptpElement.Update();
		}

		private void OnCurrentSourceEvent(object sender, CurrentSourceEventArgs e)
		{
			ECurrentSourceState state;

			// Every tile receives every current-source event. A non-matching ID marks this tile
			// Unselected, which clears the tile that was active before.
			if (InstanceID != e.sourceID)
			{
				Logger.Debug($"{e.sourceID} is not mine!!!");
				state = ECurrentSourceState.Unselected;
			}
			else
			{
				Logger.Debug($"OnCurrentSourceEvent : {e.sourceID}");
				state = ECurrentSourceState.Selected;
			}

			// UpdateItem runs only when the element reports that the state change altered it.
			if (CurrentElement is CompSourcePtpElement ptpElement && ptpElement.Update(state))
			{
				UpdateItem();
			}
		}

		private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
		{
			// Only lists whose modifiedList contains this InstanceID matter. The fresh SourceInfo
			// is read from sourceInfoList by that key, which must be present, then the element and
			// item are refreshed.
			if (e.modifiedList.Contains(InstanceID))
			{
				Logger.Debug("Modified Source : " + InstanceID);

				UpdateSourceInfo(e.sourceInfoList[InstanceID], true);
				UpdateItem();
			}
		}
	
	}
}
