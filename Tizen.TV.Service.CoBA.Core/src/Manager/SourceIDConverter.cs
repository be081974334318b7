/*
 * Maps a source type to a class ID string by appending a lowercase family name to the prefix
 * "s/source.layer."; numbered inputs of one family share a suffix, so HDMI1 and HDMI4 both give
 * "s/source.layer.hdmi". Types outside the listed families, Undefined included, throw.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// The SourceID converter
    /// </summary>
    public static class SourceIDConverter
    {
        /// <summary>
        /// convert sourceType to sourceID For *classid
        /// </summary>
        /// <param name="sourceType">The SourceType</param>
        /// <returns>The SourceID String</returns>
        public static string SourceClassID(SourceType sourceType)
        {
            string sourceID = "s/source.layer.";
            // The cases cover the same types that the source-change dispatch accepts, and each
            // case appends exactly one suffix.
            switch (sourceType)
            {
            case SourceType.TV:
                sourceID += "tv";
                break;
            case SourceType.AV1:
            case SourceType.AV2:
            case SourceType.AV3:
                sourceID += "av";
                break;
            case SourceType.COMP1:
            case SourceType.COMP2:
            case SourceType.COMP3:
                sourceID += "comp";
                break;
            case SourceType.HDMI1:
            case SourceType.HDMI2:
            case SourceType.HDMI3:
            case SourceType.HDMI4:
                sourceID += "hdmi";
                break;
            case SourceType.USB:
                sourceID += "usb";
                break;
            case SourceType.PTP:
                sourceID += "ptp";
                break;
            case SourceType.DLNA:
                sourceID += "dlna";
                break;
            case SourceType.RVU:
                sourceID += "rvu";
                break;
            case SourceType.WIDI:
                sourceID += "widi";
                break;
            default:
                throw new Exception("Invalid Source Type");
            }

            return sourceID;
        }
    }
}
