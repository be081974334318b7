/*
 * Ways to launch content: normal, or paused at first render.
 */
namespace Tizen.TV.Service.Ambient
{
	public enum ELaunchStyle
	{
		E_LAUNCH_NORMAL = 0,
		E_LAUNCH_FIRST_RENDER_PAUSE = 1
	}
}
