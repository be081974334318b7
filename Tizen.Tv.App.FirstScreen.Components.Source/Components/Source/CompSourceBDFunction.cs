/*
 * Models one selectable Blu-ray function such as play or eject. The constructor resolves keyIndex
 * from the parent layer. OnSelected stops if a popup is shown; otherwise it sends a select KPI,
 * asks a grandparent CompSourceHdmi to change source, and then sends the mapped MBR key to the BD
 * device. The info overrides return titles from the grandparent, the parent or the element, with
 * fixed fallbacks.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Common.Util.Valsalin;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceBDFunction : Component
    {
        public static readonly string CLASS_ID = @"s/bd.func_layer.function";
        private int keyIndex;

        public CompSourceBDFunction(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {

            CompSourceBDFuncLayer compMyAppList = parent as CompSourceBDFuncLayer;
            // keyIndex is -1 when the parent is not a CompSourceBDFuncLayer.
            keyIndex = (compMyAppList != null) ? compMyAppList.GetFuncKeyIndex(instanceId) : -1;

            Elements = new Element[] { new CompSourceBDFunctionElement(this, instanceId) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceBDFunction(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // A shown popup ends handling before the KPI, the source change and the key send.
            if (ShowPopup()) return;

            KPIManager.SendSelect(this);

            // The source change is requested before the key is sent.
            if (Parent.Parent is CompSourceHdmi compHdmi)
            {
                compHdmi.DoSourceChange();
            }

            try
            {
                // Any lookup failure also lands in the catches; for example keyIndex -1 is not a
                // key, so the indexer throws. Both catches log and return, which skips the debug
                // line.
                Mbr.SendKeyIndex(CompSourceBDFuncLayer.mbrKeyMapper[keyIndex], MbrDeviceType.DeviceBD, false);
            }
            catch(System.InvalidOperationException e)
            {
                Logger.Error($@"Invalid Operation Exception: {e}");
                return;
            }
            catch(Exception e)
            {
                Logger.Error($@"Exception: {e}");
                return;
            }

            Logger.Debug("OnSelected() called!!! KEY:" + keyIndex);
        }

        public override string ContentInfo()
        {
            return (Parent.Parent is CompSourceHdmi) ? ((CompSourceHdmi)Parent.Parent).Title() : CompSourceBDFuncLayerElement.TITLE;
        }

        public override string ContentType()
        {
            return @"source";
        }

        public override string AcceleratorSectionInfo()
        {
            return (Parent is CompSourceBDFuncLayer) ? ((CompSourceBDFuncLayer)Parent).Title() : CompSourceBDFuncLayerElement.TITLE;
        }

        public override string AcceleratorInfo()
        {
            // Returns null, not InstanceID, when the element exists but its Update has not yet set
            // title.
            return (CurrentElement is CompSourceBDFunctionElement) ? ((CompSourceBDFunctionElement)CurrentElement).title : InstanceID;
        }

        public override string AcceleratorType()
        {
            return @"function";
        }
    }
}
