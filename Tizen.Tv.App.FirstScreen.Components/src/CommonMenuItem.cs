/*
 * After the base selection handling, tells the shared ComponentObserver that a menu item was
 * selected.
 */
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public abstract class CommonMenuItem : MenuItem {
		public override void OnSelected ()
		{
			base.OnSelected ();
			Singleton<ComponentObserver>.GetInstance ().SetMenuItemSelected ();
		}
	}
}
