/*
 * Chooses the LayerListCreator that builds the setting layer list: IsTheWall picks between the
 * Wall and TV families, and an integer read from configuration picks the region within that
 * family. Each call reads configuration again and returns a new creator, so nothing is cached
 * between calls.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class LayerListFactory
    {
        /// <summary>
        /// Us through Cn take the implicit values 0 to 4, and TestAll is set explicitly to 100, so
        /// values 5 to 99 have no name.
        /// </summary>
        private enum LayerType : uint
        {
            Us = 0,
            Eu,
            Kr,
            Emerging,
            Cn,
            TestAll = 100
        }
        
        public LayerListCreator LayerListCreatorInstance()
        {
            // The display check runs before the region lookup, so the same region value gives a
            // different list on TheWall.
            if (FSSystemProperty.IsTheWall)
                return LayerListCreatorWallInstance();
            return LayerListCreatorTvInstance();
        }

        private LayerListCreator LayerListCreatorTvInstance()
        {
            FSLogger.Debug("TV Layout");
            LayerType layerType = GetLayerType();
            
            switch (layerType) {
                case LayerType.Us:
                    return new LayerListCreatorUs();
                case LayerType.Eu:
                    return new LayerListCreatorEu();
                case LayerType.Kr:
                    return new LayerListCreatorKr();
                case LayerType.Emerging:
                    return new LayerListCreatorEmerging();
                case LayerType.Cn:
                    return new LayerListCreatorCn();
                // Both TestAll and any unnamed value, for example 7, end in LayerListCreatorAll.
                case LayerType.TestAll:
                    return new LayerListCreatorAll();
                default:
                    return new LayerListCreatorAll();
            }
        }
        
        private LayerListCreator LayerListCreatorWallInstance()
        {
            FSLogger.Debug("Wall Layout");
            LayerType layerType = GetLayerType();

            switch (layerType) {
                case LayerType.Us:
                    return new LayerListCreatorWallUs();
                case LayerType.Eu:
                    return new LayerListCreatorWallEu();
                case LayerType.Kr:
                    return new LayerListCreatorWallKr();
                case LayerType.Emerging:
                    return new LayerListCreatorWallEmerging();
                case LayerType.Cn:
                    return new LayerListCreatorWallCn();
                // TheWall has no separate full list, so TestAll and unnamed values get the same
                // creator as on the TV branch.
                case LayerType.TestAll:
                    return new LayerListCreatorAll();
                default:
                    return new LayerListCreatorAll();
            }
        }

        private LayerType GetLayerType()
        {
            int regionType;
            // The integer is cast without a range check, so any value outside the named ones,
            // including a negative one, reaches the default branch of the caller's switch.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_java_folder_nav_region, out regionType);
            
            LayerType layerType = (LayerType)regionType;
            FSLogger.Debug("regionType: " + regionType + " /layerType: " + layerType);
            
            return layerType;
        }
    }
}
