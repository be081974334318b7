/*
 * Base for quick-settings accelerator tiles: it supplies fixed content and accelerator strings, a
 * standby check, enable-state handling and voice-menu matching. SetEnableStatus stores the flag,
 * then runs UpdateItemByEnable directly when called on the thread BPI reports as main, or hands it
 * to FSEventManager.Send from any other thread. Voice handling gathers sids from the current
 * element's menu items and selects the item whose sid matches. Commands are ignored while a
 * message box or moving mode is active.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public class CompSettingAcceleratorBase : Component
	{
		protected bool settingEnable = true;
		protected readonly object autoLock = new object();

		// Power State
		PowerManager powerManager = new PowerManager();

		public CompSettingAcceleratorBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
		{ }

		public override string ContentInfo()
		{
			return "org.tizen.menu";
		}

		public override string ContentType()
		{
			return "settings";
		}

		public override string AcceleratorSectionInfo()
		{
			return "Quick Settings";
		}

		public override string AcceleratorType()
		{
			return "function";
		}

		public virtual string VoiceSelectCommandSid()
		{
			return "";
		}

		public virtual void UpdateByOnShow()
		{ }

		public virtual void UpdateEnable()
		{ }

		protected bool IsStandByMode()
		{
			FSLogger.Debug($"Power State: {powerManager?.PowerState()}");
			// The power state is queried on every call; through the ?. access, a null manager
			// makes the comparison false.
			return powerManager?.PowerState() == PowerManager.State.Standby;
		}

		protected void SetEnableStatus(bool enable)
		{
			FSLogger.Debug($"ID: {ID} / enable: {enable}");
			settingEnable = enable;

			// Compares managed thread ids to decide between a direct call and posting the update
			// as an event.
			if (Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID())
			{
				FSLogger.Debug("Update by Main Thread");
				UpdateItemByEnable(null);
			}
			else
			{
				FSLogger.Debug("Update by Worker Thread");
				FSEventManager.Send<FSEventManager.Object>(UpdateItemByEnable, new FSEventManager.Object(this));
			}
		}

		protected virtual void UpdateItemByEnable(FSEventManager.Object obj)
		{
			try
			{
				// A missing or empty Elements array skips everything, including the UpdateItem
				// redraw.
				if (Elements == null || Elements.Length == 0)
				{
					FSLogger.Debug($"Elements is empty");
					return;
				}

				// The per-element flag pass and the redraw share autoLock with subclasses, so
				// concurrent enable updates cannot interleave these steps; elements that are not
				// SettingAcceleratorElementBase are skipped by the as cast.
				lock (autoLock)
				{
					foreach (Element element in Elements)
					{
						(element as SettingAcceleratorElementBase)?.UpdateEnable(settingEnable);
					}

					UpdateElements();
					UpdateItem();
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
		}

		public virtual List<string> VoiceMenuCommandSid(bool flagRegister)
		{
			// Returns null rather than an empty list when there is no current element or menu;
			// items that are not CompSettingMenuBase or give an empty sid are left out.
			if (CurrentElement == null || CurrentElement.Menu == null)
			{
				return null;
			}

			List<string> menuSidArray = new List<string>();

			foreach (MenuItem item in CurrentElement.Menu)
			{
				var menu = (item as CompSettingMenuBase)?.VoiceMenuCommandSid();
				if (string.IsNullOrEmpty(menu))
				{
					continue;
				}
				menuSidArray.Add(menu);
			}

			return menuSidArray;
		}

		public override void OnVoiceCommand(string sid)
		{
			FSLogger.Debug("Handle command: " + sid);

			// A visible message box, and then moving mode, each drops the command before any menu
			// lookup.
			if (BPIFactory.GetInstance().IsMessageBoxVisible())
			{
				FSLogger.Debug("Message Box status do not handle voice command");
				return;
			}

			if (BPIFactory.GetInstance().IsMovingMode())
			{
				FSLogger.Debug("Moving Mode status do not handle voice command");
				return;
			}

			if (CurrentElement == null || CurrentElement.Menu == null)
			{
				return;
			}

			foreach (MenuItem item in CurrentElement.Menu)
			{
				var menu = (item as CompSettingMenuBase)?.VoiceMenuCommandSid();
				if (string.IsNullOrEmpty(menu))
				{
					continue;
				}

				// Only the first menu item whose sid matches is selected.
				if (sid == menu)
				{
					item.OnSelected();
					break;
				}
			}
		}
	}
}
