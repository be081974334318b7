/*
 * Turns a source type into a class ID string made of a fixed prefix plus a lowercase family name.
 * Numbered inputs of one kind share a single ID, so HDMI1 and HDMI4 both give
 * "s/source.layer.hdmi".
 */
using System;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
    public static class SourceIDConverter
    {
        public static readonly string SOURCE_CLASSID_PREFIX = "s/source.layer.";

        public static string SourceClassID(ESourceType sourceType)
        {
            string classID = SOURCE_CLASSID_PREFIX;

            switch (sourceType)
            {
                case ESourceType.TV:
                    classID += "tv";
                    break;
                case ESourceType.AV1:
                case ESourceType.AV2:
                case ESourceType.AV3:
                    classID += "av";
                    break;
                case ESourceType.COMP1:
                case ESourceType.COMP2:
                case ESourceType.COMP3:
                    classID += "comp";
                    break;
                case ESourceType.HDMI1:
                case ESourceType.HDMI2:
                case ESourceType.HDMI3:
                case ESourceType.HDMI4:
                    classID += "hdmi";
                    break;
                case ESourceType.USB:
                    classID += "usb";
                    break;
                case ESourceType.PTP:
                    classID += "ptp";
                    break;
                case ESourceType.DLNA:
                    classID += "dlna";
                    break;
                case ESourceType.RVU:
                    classID += "rvu";
                    break;
                case ESourceType.WIDI:
                    classID += "widi";
                    break;
                default:
                    // Undefined and any other unlisted type throw here instead of returning the
                    // bare prefix.
                    throw new Exception("Invalid Source Type");                    
            }
            return classID;
        }
    }
}
