/*
 * Voice-command actions on components, menus and layers, plus None and ToastException.
 */
namespace Tizen.Tv.App.FirstScreen.Components
{
	public enum VCAction
	{
		None, CompSelect, CompSetFocus, CompCustom, FocusedCompShowMenu, FocusedCompSelectMenu, LayerSetFocus, LayerSelect, ToastException
	}

}
