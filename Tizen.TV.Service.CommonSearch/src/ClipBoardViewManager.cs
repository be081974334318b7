namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Handler for the validity result of a PIN input.
    /// </summary>
    public delegate void PinInuptEventHandler(bool isValid);
}
