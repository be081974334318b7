/*
 * Decides whether this HDMI source is a game console by matching its detected name exactly against
 * the class's fixed console name list, and logs the answer.
 */
using System.Linq;
using Tizen.TV.Service.CoBA.Core;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public partial class CompSourceHdmi
    {
        private bool IsGameConsole()
        {
            bool retVal = GameConsoleSourceList.Any(item => this.SourceInfo.DetectedName == item);

            FSLogger.Debug($"Is [{this.SourceInfo.DetectedName}] GameConsole? => [{retVal}]");

            return retVal;
        }
    }
}
