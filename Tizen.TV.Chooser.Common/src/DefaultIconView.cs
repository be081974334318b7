/*
 * Builds an 80x80 NUI view that stacks a circular shadow image, a default logo image and a
 * centered white channel-number label, all at the top-left. Render creates each child only when
 * its field is null, so calling it again adds no duplicates. UpdateText changes the label once
 * Render has made it. Remove detaches, hides and disposes each child, then disposes the view.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Chooser.Common
{
	public class DefaultIconView : View
	{
		ImageView shadowImg = null;
		ImageView logoImg = null;
		TextLabel channelNum = null;

		public DefaultIconView()
		{
		}

		public void Render(string strNum)
		{
			ChooserLogger.Log("strNum222 = " + strNum, ChooserLogger.LogLevel.LOG_ERROR);
			this.Size2D = new Size2D(80, 80);

			if (shadowImg == null)
			{
				shadowImg = new ImageView(CommonDefines.ResourcePath + "/1080/ch_icon_shadow_circle.png");
				shadowImg.Size2D = new Size2D(80, 80);
	            shadowImg.Position = new Position(0.0f, 0.0f, 0.0f);
				shadowImg.AnchorPoint = AnchorPoint.TopLeft;
				Add(shadowImg);
			}

			if (logoImg == null)
			{
				logoImg = new ImageView(CommonDefines.ResourcePath + "/1080/ch_icon_default_logo.png");
				logoImg.Size2D = new Size2D(80, 80);
	            logoImg.Position = new Position(0.0f, 0.0f, 0.0f);
				logoImg.AnchorPoint = AnchorPoint.TopLeft;
				Add(logoImg);
			}

			// The label is made only once, so a later Render with a different number keeps the old
			// text; UpdateText is the way to change it.
			if (channelNum == null)
			{
				channelNum = new TextLabel(strNum);
				channelNum.Size2D = new Size2D(80, 80);
				channelNum.Position = new Position(0.0f, 0.0f, 0.0f);
				channelNum.PointSize = 20;
				channelNum.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				channelNum.FontFamily = "QuavilorOneUI_600";
				channelNum.VerticalAlignment = VerticalAlignment.Center;
				channelNum.HorizontalAlignment = HorizontalAlignment.Center;
				Add(channelNum);
			}
		}

		public void UpdateText(string strNum)
		{
			ChooserLogger.Log("strNum = " + strNum, ChooserLogger.LogLevel.LOG_ERROR);
			// Before Render there is no label, so this call only logs.
			if (channelNum != null)
			{
				channelNum.Text = strNum;
			}
		}

	    public void Remove()
		{
			if (shadowImg != null)
			{
			    if (shadowImg.Parent != null)
			    {
			        shadowImg.Parent.Remove(shadowImg);
			    }
				shadowImg.Hide();
				shadowImg.Dispose();
				shadowImg = null;
			}

			if (logoImg != null)
			{
			    if (logoImg.Parent != null)
			    {
			        logoImg.Parent.Remove(logoImg);
			    }
				logoImg.Hide();
				logoImg.Dispose();
				logoImg = null;
			}

			if (channelNum != null)
			{
			    if (channelNum.Parent != null)
			    {
			        channelNum.Parent.Remove(channelNum);
			    }
				channelNum.Hide();
				channelNum.Dispose();
				channelNum = null;
			}

		    // Runs after the children are released.
		    this.Dispose();
		}
	}

}
