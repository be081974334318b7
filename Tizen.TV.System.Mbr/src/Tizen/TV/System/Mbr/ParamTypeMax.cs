/*
 * Names three fixed limits: 10 for long, 100 for string and 4 for pointer parameters.
 */
namespace Tizen.TV.System.Mbr
{
    public enum ParamTypeMax
    {
        MaxParamTypeLongMax = 10,
        MaxParamTypeStringMax = 100,
        MaxParamTypePointerMax = 4
    }
}
