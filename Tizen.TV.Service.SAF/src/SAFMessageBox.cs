/*
 * Shows a centred, focusable message box: a popup with a title, up to three buttons and an
 * optional multi-line text label, built entirely inside the constructor from a MessageBoxParam.
 * The label is created and measured first, because its final height sets the size of both this
 * view and the popup (966 wide, 270 plus the label height). Button clicks on the popup reach the
 * command bound through BindCommand along with the clicked button index. Focus moves between
 * buttons reach the command bound through BindFocusChangeCommand as a FocusChangeIndexArgs.
 * HideView tears everything down and disposes the view, so an instance is not shown again after
 * that.
 */
using System;
using System.Collections.Generic;


using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.Seal;

namespace Tizen.TV.Service.SAF
{
	/// <summary>
	///  msg box
	/// </summary>
	public class SAFMessageBox : View
	{
		/// <summary>
		/// Receives button clicks; while it is null, clicks are only logged.
		/// </summary>
		private DelegateCommand itemClickCommand{get; set;}
		/// <summary>
		/// Invoked through a null-conditional call, so focus changes are silently dropped until a
		/// command is bound.
		/// </summary>
		private DelegateCommand focusChangeCommand{get; set;}

		/// <summary>
		/// Null before rendering and again after dispose has run.
		/// </summary>
		public Popup msgBoxPopup = null;
		private TextLabel textContent = null;
		private MessageBoxParam para = null;

		/// <summary>
		/// The constructor sets only the title and first button text. contentText stays null, which
		/// leaves the label unattached, and msgStyle stays 0, which is not a named member, so
		/// ButtonCount becomes 0 unless the caller sets it.
		/// </summary>
		public class MessageBoxParam
		{
			public MessageBoxStyle msgStyle;
			public string title;
			public string contentText;
			public string button1Text;
			public string button2Text;
			public string button3Text;
			/// <summary>
			/// Copied as-is into the popup's FocusedButtonIndex; the default 0 focuses the first
			/// button.
			/// </summary>
			public int defaultfocus;

			public MessageBoxParam()
			{
				this.title = "Information";
				this.button1Text = "test";
				this.button2Text = null;
				this.button3Text = null;
			}
		}
		/// <summary>
		/// The numeric value is cast straight into the popup's button count.
		/// </summary>
		public enum MessageBoxStyle
		{
			OneButton = 1,
			TwoButton = 2,
			ThreeButton = 3,
		};
		/// <summary>
		/// The values are the button indices passed to SetButtonText.
		/// </summary>
		public enum FocusedButton
		{
			FirstButton = 0,
			SecondButton = 1,
			ThirdButton = 2,
		}
		public SAFMessageBox(MessageBoxParam msgParam)
		{
			SAFLogger.Log("[SAFMessageBox] SAFMessageBox IN");
			para = msgParam;
			// Rendering happens here, so para must already be filled in; changing its fields
			// afterwards does not re-render.
			this.renderMessageBox();
		}

		public void BindCommand(DelegateCommand cmd)
		{
			itemClickCommand = cmd;
		}
		public void BindFocusChangeCommand(DelegateCommand cmd)
		{
			focusChangeCommand = cmd;
		}

		void onItemClicked(object sender, CommandEventArgs e)
		{
			SAFLogger.Log("[SAFMessageBox.cs]onItemClicked");
			if (itemClickCommand != null)
			{
				SAFLogger.Log("[SAFMessageBox.cs]itemClickCommand is not null ");
				itemClickCommand.Execute(sender, e);
			}
			else
			{
				SAFLogger.Log("[SAFMessageBox.cs]list item clicked is null, do nothinig");
			}
		}

		private void renderMessageBox()
		{
			SAFLogger.Log("[SAFMessageBox] RenderMessageBox");
			// Built before the popup so that its measured height can drive every size set later.
			textContent = new TextLabel()
			{
				PositionUsesPivotPoint = false,
				ParentOrigin = Position.ParentOriginTopLeft,
				PivotPoint = Position.PivotPointTopLeft,
				Position = new Position(64, 120, 0),
				Size2D = new Size2D(838, 180),
				MultiLine = true,
				Text = para.contentText,
				PointSize = 30,
				BackgroundColor = Color.Transparent,
			};
			SAFLogger.Log("[SAFMessageBox]  textContent.LineCount = " + textContent.LineCount);
			// A single line is centred both ways; longer text starts at the left edge.
			if (textContent.LineCount == 1)
			{
				textContent.VerticalAlignment = VerticalAlignment.Center;
				textContent.HorizontalAlignment = HorizontalAlignment.Center;
			}
			else
			{
				textContent.VerticalAlignment = VerticalAlignment.Center;
				textContent.HorizontalAlignment = HorizontalAlignment.Begin;
			}
			SAFLogger.Log("[SAFMessageBox]  textContent.GetHeightForWidth(838) = " + textContent.GetHeightForWidth(838));
			// Only grows the label, never shrinks it below 180. For example, text needing 250 at
			// width 838 gives height 250 and a 966x520 box.
			if (textContent.GetHeightForWidth(838) > textContent.SizeHeight)
			{
				textContent.SizeHeight = textContent.GetHeightForWidth(838);
			}


			// A high-contrast setting of 1 selects white text; any other value selects black.
			int vconfValue = SealVconf.GetVconfInt("db/menu/system/accessibility/highcontrast");
			if (vconfValue == 1)
			{
				textContent.TextColor = Color.White;
			}
			else
			{
				textContent.TextColor = Color.Black;
			}

			// Both calls read textContent.SizeHeight, so they must come after the measurement
			// above.
			this.renderBgView();
			this.renderMsgBoxView();
		}

		/// <summary>
		/// The label and popup are torn down only when the popup exists. Each is detached from its
		/// parent, hidden and then disposed, and the popup's handlers are removed before removal.
		/// Any exception is logged and swallowed, so a caller never sees a failure.
		/// </summary>
		private void dispose()
		{
			try
			{
				SAFLogger.Log("[SAFMessageBox] dispose IN");
				if (msgBoxPopup != null)
				{
					if (textContent != null)
					{
						if (textContent.GetParent() != null)
						{
							textContent.GetParent().Remove(textContent);
						}
						textContent.Hide();
						SAFLogger.Log("[SAFMessageBox] dispose textContent");
						textContent.Dispose();
						textContent = null;
					}

					msgBoxPopup.PopupEvent -= new EventHandler<Popup.PopupEventArgs>(this.keyEventHandler);
					msgBoxPopup.FocusChangedEvent -= new EventHandler<Popup.FocusChangedEventArgs>(this.focusChangeEventHandler);
					if (msgBoxPopup.GetParent() != null)
					{
						msgBoxPopup.GetParent().Remove(msgBoxPopup);
					}
					msgBoxPopup.Hide();
					SAFLogger.Log("[SAFMessageBox] dispose msgBoxPopup");
					msgBoxPopup.Dispose();
					msgBoxPopup = null;
				}
				base.Dispose();
				SAFLogger.Log("[SAFMessageBox] dispose END");
			}
			catch (Exception e)
			{
				SAFLogger.Log("[SAFMessageBox] dispose exception e = " + e.Message);
			}

			
		}

		/// <summary>
		/// Disposes rather than hides, so the instance cannot be shown again.
		/// </summary>
		public void HideView()
		{
			SAFLogger.Log("[SAFMessageBox] HideView");

			this.dispose();
			SAFLogger.Log("[SAFMessageBox] HideView end!");
		}

		private void renderBgView()
		{
			SAFLogger.Log("[SAFMessageBox] RenderBgView");
			this.Focusable = true;
			// Height is 270 plus the label height; with the default 180 this gives 966x450.
			this.Size2D = new Size2D(966, 270 + Convert.ToInt32(textContent.SizeHeight));
			this.PositionUsesPivotPoint = true;
			this.ParentOrigin = Position.ParentOriginCenter;
			this.PivotPoint = Position.PivotPointCenter;
		}

		private void renderMsgBoxView()
		{
			SAFLogger.Log("[SAFMessageBox] RenderMsgBoxView");

			msgBoxPopup = new Popup("C_PopupBasic_WhiteBottom");

			this.Add(msgBoxPopup);

			SAFLogger.Log("[SAFMessageBox] RenderMsgBoxView this.para : " + para.ToString());
			SAFLogger.Log("[SAFMessageBox] RenderMsgBoxView this.para.title : " + para.title);
			msgBoxPopup.Focusable = true;
			msgBoxPopup.PositionUsesPivotPoint = false;
			msgBoxPopup.ParentOrigin = Position.ParentOriginTopLeft;
			msgBoxPopup.PivotPoint = Position.PivotPointTopLeft;
			// Matches this view's size and sits at its top-left corner, so the popup fills it
			// exactly.
			msgBoxPopup.Size2D = new Size2D(966, 270 + Convert.ToInt32(textContent.SizeHeight));
			msgBoxPopup.Position = new Position(0, 0, 0);

			msgBoxPopup.TitleText = para.title;
			msgBoxPopup.ButtonCount = (int)para.msgStyle;
			msgBoxPopup.EnlargeType = EnlargeType.Vertically;

			// Null or empty texts are skipped, and that button keeps whatever text the popup
			// already had.
			if (para.button1Text != null && para.button1Text.Length > 0)
			{
				SAFLogger.Log("[SAFMessageBox] RenderMsgBoxView button1Text:" + para.button1Text);
				msgBoxPopup.SetButtonText((int)FocusedButton.FirstButton, para.button1Text);
			}
			if (para.button2Text != null && para.button2Text.Length > 0)
			{
				SAFLogger.Log("[SAFMessageBox] RenderMsgBoxView button2Text:" + para.button2Text);
				msgBoxPopup.SetButtonText((int)FocusedButton.SecondButton, para.button2Text);
			}
			if (para.button3Text != null && para.button3Text.Length > 0)
			{
				SAFLogger.Log("[SAFMessageBox] RenderMsgBoxView button3Text:" + para.button3Text);
				msgBoxPopup.SetButtonText((int)FocusedButton.ThirdButton, para.button3Text);
			}

			msgBoxPopup.FocusedButtonIndex = para.defaultfocus;

			msgBoxPopup.PopupEvent += new EventHandler<Popup.PopupEventArgs>(this.keyEventHandler);
			msgBoxPopup.FocusChangedEvent += new EventHandler<Popup.FocusChangedEventArgs>(this.focusChangeEventHandler);
			this.renderContentText();
		}
		private void renderContentText()
		{
			SAFLogger.Log("[SAFMessageBox] RenderContentText");
			// An empty label is still measured and sized, but it is not added to the popup.
			if (para.contentText != null && para.contentText.Length > 0)
			{
				msgBoxPopup.Add(textContent);
			}
		}

		/// <summary>
		/// Payload carried inside CommandEventArgs to the focus-change command.
		/// </summary>
		public class FocusChangeIndexArgs
		{
			public int FromIndex;
			public int ToIndex;
			public FocusChangeIndexArgs()
			{
			}
		}

		private void focusChangeEventHandler(object sender, Popup.FocusChangedEventArgs e)
		{
			SAFLogger.Log("[SAFMessageBox] focusChangeEventHandler " + e.ToString());
			FocusChangeIndexArgs focusChangeIndex = new FocusChangeIndexArgs();
			focusChangeIndex.FromIndex = e.FromIndex;
			focusChangeIndex.ToIndex = e.ToIndex;
			CommandEventArgs ee = new CommandEventArgs(focusChangeIndex);
			focusChangeCommand?.Execute(sender, ee);
		}
		private void keyEventHandler(object sender, Popup.PopupEventArgs e)
		{
			SAFLogger.Log("[SAFMessageBox] KeyEventHandler " + e.ToString());
			// Only ButtonClicked triggers an action; key up, key down and other events are
			// ignored.
			switch (e.PopupEventType)
			{
				case Popup.EventType.ButtonKeyUp:
					{
						break;
					}
				case Popup.EventType.ButtonKeyDown:
					{
						break;
					}
				case Popup.EventType.ButtonClicked:
					{
						SAFLogger.Log("[SAFMessageBox] focus index : " + msgBoxPopup.FocusedButtonIndex);
						SAFLogger.Log("[SAFMessageBox] ButtonClicked index : " + e.ButtonIndex);
						// Forwards the index reported by the click event; FocusedButtonIndex is
						// only logged.
						CommandEventArgs Ee = new CommandEventArgs(e, e.ButtonIndex);
						this.onItemClicked(sender, Ee);
						break;
					}
				default:
					{
						break;
					}
			}

		}

	}
}
