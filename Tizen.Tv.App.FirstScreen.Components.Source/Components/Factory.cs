/*
 * Registers fifteen source-related component classes with the caller's ComponentVersionManager in
 * a single pass through GetComponents. Each class is keyed by its own CLASS_ID and paired with a
 * ComponentAgent built from that class's Alloc method and the value 1.
 */
using Tizen.Tv.App.FirstScreen.Components.Source;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class Factory : IComponentFactory
    {
        /// <summary>
        /// The manager is passed by ref, but this method only calls its Add method and never
        /// reassigns the reference. The method has no failure path, so it always returns true.
        /// </summary>
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompSource.CLASS_ID, new ComponentAgent(CompSource.Alloc, 1));
            cvm.Add(CompSourceLayer.CLASS_ID, new ComponentAgent(CompSourceLayer.Alloc, 1));
            cvm.Add(CompSourceTV.CLASS_ID, new ComponentAgent(CompSourceTV.Alloc, 1));
            cvm.Add(CompSourceHdmi.CLASS_ID, new ComponentAgent(CompSourceHdmi.Alloc, 1));
            cvm.Add(CompSourceAV.CLASS_ID, new ComponentAgent(CompSourceAV.Alloc, 1));
            cvm.Add(CompSourceComponent.CLASS_ID, new ComponentAgent(CompSourceComponent.Alloc, 1));
            cvm.Add(CompSourceUsb.CLASS_ID, new ComponentAgent(CompSourceUsb.Alloc, 1));
            cvm.Add(CompSourcePtp.CLASS_ID, new ComponentAgent(CompSourcePtp.Alloc, 1));
            cvm.Add(CompSourceDlna.CLASS_ID, new ComponentAgent(CompSourceDlna.Alloc, 1));
            cvm.Add(CompSourceRvu.CLASS_ID, new ComponentAgent(CompSourceRvu.Alloc, 1));
            cvm.Add(CompSourceWIDI.CLASS_ID, new ComponentAgent(CompSourceWIDI.Alloc, 1));
            cvm.Add(CompSourceConnectionGuide.CLASS_ID, new ComponentAgent(CompSourceConnectionGuide.Alloc, 1));
            cvm.Add(CompSourceUniversalRemote.CLASS_ID, new ComponentAgent(CompSourceUniversalRemote.Alloc, 1));
            cvm.Add(CompSourceBDFuncLayer.CLASS_ID, new ComponentAgent(CompSourceBDFuncLayer.Alloc, 1));
            cvm.Add(CompSourceBDFunction.CLASS_ID, new ComponentAgent(CompSourceBDFunction.Alloc, 1));

            return true;
        }
    }
}
