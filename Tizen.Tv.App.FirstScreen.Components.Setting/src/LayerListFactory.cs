/*
 * Picks which LayerListCreator subclass supplies the setting component list, based on the
 * UnitSelection integer read from the config adapter. LayerType casts that integer straight to
 * ELayerType, and LayerListCreatorInstance maps the result to a new creator on every call.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class LayerListFactory
    {
        private enum ELayerType : uint
        {
            Us = 0,
            Eu = 1,
            Kr = 2,
            Emerging = 3,
            Cn = 4,
            TestAll = 100,
        }

        private ELayerType LayerType()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.UnitSelection, out int regionCode);
            // The cast does no range check: a code such as 7 gives an unnamed ELayerType value,
            // which the switch then sends to the default branch.
            ELayerType type = (ELayerType)regionCode;
            Logger.Debug("regionType: " + regionCode + " /layerType: " + type);
            return type;
        }

        public LayerListCreator LayerListCreatorInstance()
        {
            switch (LayerType())
            {
                case ELayerType.Us:
                    return new LayerListCreatorUs();
                case ELayerType.Eu:
                    return new LayerListCreatorEu();
                case ELayerType.Kr:
                    return new LayerListCreatorKr();
                case ELayerType.Emerging:
                    return new LayerListCreatorEmerging();
                case ELayerType.Cn:
                    return new LayerListCreatorCn();
                // TestAll (100) and every code with no case of its own get a LayerListCreatorAll.
                case ELayerType.TestAll:
                default:
                    return new LayerListCreatorAll();
            }
        }
    }
}
