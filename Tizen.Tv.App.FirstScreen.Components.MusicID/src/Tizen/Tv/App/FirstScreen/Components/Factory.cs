/*
 * Registers the three MusicID components with the ComponentVersionManager. Each is keyed by its
 * CLASS_ID and built through its Alloc method wrapped in a DelegateFork, with 1 passed to each
 * agent. GetComponents always returns true.
 */
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Components.MusicID;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompMusicIDIcon.CLASS_ID, new ComponentAgent(new DelegateFork(CompMusicIDIcon.Alloc), 1));
            cvm.Add(CompMusicIDItem.CLASS_ID, new ComponentAgent(new DelegateFork(CompMusicIDItem.Alloc), 1));
            cvm.Add(CompMusicIDLayer.CLASS_ID, new ComponentAgent(new DelegateFork(CompMusicIDLayer.Alloc), 1));
            return true;
        }
    }
}
