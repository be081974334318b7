/*
 * Enumerates Bixby actions on components and the kinds of component a command targets.
 */
namespace Tizen.Tv.App.FirstScreen.Components
{
	public enum EBixbyAction
	{
		NoAction,
		HideCSFS,
		CompSetFocus,
		PreviewRemoveAll,
		CompAddToHome,
		CompRemove,
		CompMove
	}

	public enum EBixbyCompType
	{
		Unknown,
		This,
		App,
		Source,
		Device
	}
}
