namespace Tizen.TV.System.Config
{
    /// <summary>
    /// The DDR memory size system info reports under SystemInfoKeyDdrMemorySize. The callers here
    /// use the type alone: a value of zero or below (the default) means no usable size. Sizes are in megabytes.
    /// </summary>
    public enum SystemInfoDdrE
    {
        Size1Gb = 1024,
        Size2_5Gb = 2560,
    }
}
