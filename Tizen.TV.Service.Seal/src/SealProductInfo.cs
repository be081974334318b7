namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's product information (module "ProductInfo").
    /// </summary>
    public class SealProductInfo
    {
        public static string GetFirmware()
        {
            return SealCall.Sync("ProductInfo", "getFirmware");
        }
    }
}
