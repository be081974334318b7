/*
 * Delegate that creates a Component from its parent and an instance id.
 */
namespace Tizen.Tv.App.FirstScreen.Components
{
	public delegate Component DelegateFork(Component parent, string instanceId);
}
