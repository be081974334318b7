/*
 * Wraps a single agent number that is passed as a CSF parameter.
 */
namespace MyContents.Musicplayer
{
	public struct CSFAgentParam
	{
        public int param_agent;
    }
}
