namespace Tizen.TV.System.Hdmicec
{
    /// <summary>The two values HdmiCec.CecSetEnable accepts.</summary>
    public enum HdmicecEnable
    {
        Disable = 0,
        Enable = 1,
    }
}
