using System;
using Tizen.TV.Security.Privilege;
using static Interop;

namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Japanese data migration type
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum SystemInfoJpMigrationSupport : uint
    {
        /// <summary>
        /// Japan model no support external HDD data migration
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoJpMigrtaionNone = 0,
        /// <summary>
        /// Product support data migration between flash storages.(eMMC, UFS ...)
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoJpMigrtaionFlash = 1,
        /// <summary>
        /// Product support data migration between NOR flash and NAND flash.
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoJpMigrtaionSpiFlash = 2
    }
    /// <summary>
    /// Soccer Mode Type
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum SystemInfoSoccerMode : uint
    {
        /// <summary>
        /// Not Support (Not 0x1 / 2018 Model has 0x1)
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoSoccerModeNotSupport = 0,
        /// <summary>
        /// Advanced Mode
        /// </summary>
        SystemInfoSoccerModeAdvanced = 1,
        /// <summary>
        /// Basic Mode
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoSoccerModeBasic = 2
    }

    /// <summary>
    /// VPS TTxE
    /// </summary>
    /// <since_tizen> 4</since_tizen>
    public enum SystemInfoSupportVpsTtxE : uint
    {
        /// <summary>
        /// Vps Only
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoSupportVpsOnly,
        /// <summary>
        /// Support
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoSupportVpsTtx,
        /// <summary>
        /// Not Support
        /// </summary>
        /// <since_tizen> 4</since_tizen>
        SystemInfoSupportNone
    }
}
