/*
 * Delegate type that yields an AppListManagerST instance and takes no arguments.
 */
namespace Tizen.Tv.App.FirstScreen.Components
{
	public delegate AppListManagerST ForkAppListManagerInstance();
}
