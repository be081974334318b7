/*
 * Extends OptionList so that it handles its own Up, Down, Return and Back keys. Up and Down move
 * focus inside the list, and at either end they hand focus to whatever view SAFFocusMgr's rule
 * names for that direction. Return forwards the focused index to the command bound with
 * BindCommand, and Back is re-raised through KeyPressedEvent. The last focused index is remembered
 * and restored whenever the list regains focus.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.SAF
{
	/// <summary>
	///  option list.
	/// </summary>
	public class SAFOptionList : Tizen.TV.NUI.OptionList
	{
		private DelegateCommand itemClickCommand { get; set; }
		public int lastFocusIndex = 0;

		public SAFOptionList(OptionList.Attributes attrs = null) : base(attrs)
		{
			// Both constructors subscribe the same pair of handlers, and Dispose removes them.
			KeyEvent += new Tizen.NUI.EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(this.onKeyEvent);
			FocusGained += new EventHandler(this.onFocusGained);
		}
		public SAFOptionList(string style) : base(style)
		{
			KeyEvent += new Tizen.NUI.EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(this.onKeyEvent);
			FocusGained += new EventHandler(this.onFocusGained);
		}

		protected override void Dispose(DisposeTypes type)
		{
			SAFLogger.Log("SAFOptionList dispose function in");
			// Once disposed, it returns early so the handlers are not removed a second time.
			if (disposed)
			{
				return;
			}

			// Removal with a new delegate works because delegates compare equal by target and
			// method.
			KeyEvent -= new Tizen.NUI.EventHandlerWithReturnType<object, View.KeyEventArgs, bool>(this.onKeyEvent);
			FocusGained -= new EventHandler(this.onFocusGained);
			
			base.Dispose(type);
			SAFLogger.Log("SAFOptionList dispose function out");
		}

		void onItemClicked(object sender, CommandEventArgs e)
		{
			SAFLogger.Log("[SAFOptionList.cs]onItemClicked");
			if (itemClickCommand != null)
			{
				SAFLogger.Log("[SAFOptionList.cs]itemClickCommand is not null ");
				itemClickCommand.Execute(sender, e);
			}
			else
			{
				SAFLogger.Log("[SAFOptionList.cs]list item clicked is null, do nothinig");
			}
		}
		private void onFocusGained(object sender, EventArgs e)
		{
			SAFLogger.Log("[SAFOptionList.cs]OnFocusGained lastFocusIndex = " + lastFocusIndex);
			// Restores the item focused before focus left the list; it is 0 when the list has
			// never been navigated.
			this.FocusItemIndex = lastFocusIndex;
		}

		public void BindCommand(DelegateCommand cmd)
		{
			itemClickCommand = cmd;
		}
		private bool onKeyEvent(object source, View.KeyEventArgs e)
		{
			if (e.Key.State == Key.StateType.Down)
			{
				SAFLogger.Log("[SAFOptionList.cs]onOptionListEventHandler: e.Key.KeyPressedName = " + e.Key.KeyPressedName);
				// Null when the source is not an OptionList, and that null is passed to
				// GetNextItemRule.
				var view = source as OptionList;
				SAFLogger.Log("[SAFOptionList.cs]onOptionListEventHandler: view.FocusItemIndex = " + view?.FocusItemIndex);
				SAFFocusMgr focusManager = SAFFocusMgr.GetInstance();
				switch (e.Key.KeyPressedName)
				{
					case "Down":
						{
							SAFLogger.Log("[SAFOptionList.cs]onOptionListEventHandler: Down");
							// On the last item (for example index 4 of 5), focus leaves through
							// the focus manager. If no rule matches, focus stays where it is.
							if (this.FocusItemIndex == this.NumOfItem - 1)
							{
								View nextItem = focusManager.GetNextItemRule(view, View.FocusDirection.Down);
								if (nextItem != null)
								{
									SAFLogger.Log("[SAFOptionList.cs]onOptionListEventHandler: Down 111");
									focusManager.SetFocus(nextItem);
								}
							}
							else
							{
								this.FocusItemIndex += 1;
							}
							// Recorded in both branches, so leaving at the bottom edge remembers
							// the last index.
							lastFocusIndex = this.FocusItemIndex;
							break;
						}
					case "Up":
						{
							SAFLogger.Log("[SAFOptionList.cs]onOptionListEventHandler: Up");
							// On the first item, the focus manager's Up rule decides where focus
							// goes, mirroring the Down case.
							if (this.FocusItemIndex == 0)
							{
								View nextItem = focusManager.GetNextItemRule(view, View.FocusDirection.Up);
								if (nextItem != null)
								{
									SAFLogger.Log("[SAFOptionList.cs]onOptionListEventHandler: Up 111");
									focusManager.SetFocus(nextItem);
								}
							}
							else
							{
								this.FocusItemIndex -= 1;
							}
							lastFocusIndex = this.FocusItemIndex;
							break;
						}
					case "Return":
						{
							// Passes the key event together with the currently focused item index.
							CommandEventArgs ee = new CommandEventArgs(e, this.FocusItemIndex);
							this.onItemClicked(source, ee);
							break;
						}

					case "XF86Back":
						{
							// Back is not handled here; it is re-raised to KeyPressedEvent
							// subscribers.
							keyPressedEventHandler(source, e.Key);
							break;
						}
				}

			}
			// Returns true for every key and every key state, so the event is always consumed;
			// unlisted keys have no effect.
			return true;
		}

		/// <summary>
		/// Backing delegate for KeyPressedEvent, which uses explicit add and remove accessors.
		/// </summary>
		private EventHandler<Tizen.NUI.Key> keyPressedEvent;
		public event EventHandler<Tizen.NUI.Key> KeyPressedEvent
		{
			add
			{
				keyPressedEvent += value;
			}
			remove
			{
				keyPressedEvent -= value;
			}
		}
		private void keyPressedEventHandler(object source, Key key)
		{
			keyPressedEvent?.Invoke(source, key);
		}

	}
}
