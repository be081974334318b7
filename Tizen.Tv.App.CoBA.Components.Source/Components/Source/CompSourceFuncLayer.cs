/*
 * Defines a function-layer component whose instance ID names the layer type, such as UHDBD or STB.
 * The constructor gives it one CompSourceFuncLayerElement and a control backed by
 * CompSourceFuncLayerList, which turns the layer type into child function components. Static
 * helpers map instance IDs and source locations onto the Type enum.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public class CompSourceFuncLayer: Component
    {
        public static readonly string CLASS_ID = "s/source.func_layer";

        public enum Type
        {
            Unknown = -1,
            UHDBD = 0,
            BD = 1,
            HTS = 2,
            STB = 3,
        };

        public CompSourceFuncLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID , instanceId)
        {
            Elements = new Element[]
            {
                new CompSourceFuncLayerElement(this),
            };

            // Title reads through this single element, so it returns null until the element's
            // Update has set its title.
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompSourceFuncLayerList(this));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceFuncLayer(parent, instanceId);
        }

        public string Title()
        {
            CompSourceFuncLayerElement element = CurrentElement as CompSourceFuncLayerElement;
            return element != null ? element.title : null;
        }

        public string DefaultTitle()
        {
            Type type = FunctionLayerType(InstanceID);
            // Only UHDBD has a fixed default; BD, HTS, STB and Unknown all fall through to the
            // empty string.
            switch(type)
            {
                case Type.UHDBD:
                    return "Ultra HD Blu-ray Menu";
                case Type.BD:
                    break;
                case Type.HTS:
                    break;
                case Type.STB:
                    break;
            }
            return "";
        }

        public static Type FunctionLayerType(string instanceID)
        {
            try
            {
                // Parsing ignores case, so "stb" yields STB. A null or unmatched ID throws inside
                // Enum.Parse, and the catch returns Unknown.
                return (Type)Enum.Parse(typeof(Type), instanceID, true);
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception: {0}", e));
                return Type.Unknown;
            }
        }

        public static Type ConvertSourceLocationToFunctionLayerType(Globals.SourceLocation location)
        {
            // Any location other than the four AppLayerFor values maps to Unknown.
            switch (location)
            {
                case Globals.SourceLocation.AppLayerForUHDBD:
                    return Type.UHDBD;
                case Globals.SourceLocation.AppLayerForBD:
                    return Type.BD;
                case Globals.SourceLocation.AppLayerForHTS:
                    return Type.HTS;
                case Globals.SourceLocation.AppLayerForSTB:
                    return Type.STB;
                default:
                    return Type.Unknown;
            }
        }
    }
}
