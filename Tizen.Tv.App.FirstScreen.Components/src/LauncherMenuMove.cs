/*
 * Menu entry titled with the localized move text; selecting it asks BPI to start moving the owning
 * component's GUI node before the base selection handling.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public class LauncherMenuMove : MenuItem
	{
		private Component component = null;

		public LauncherMenuMove(Component comp)
		{
			component = comp;
			VoiceType = VoiceMenuType.Move;
		}

		public override void Update()
		{
			Title = ResourceBaseComponent.Text(ResourceBaseComponent.ETextType.MenuMove);
		}

		public override void OnSelected()
		{
			BPI.GetInstance().RequestMove(component.Node, false);

			base.OnSelected();
		}
	}
}
