/*
 * Holds one banner's ad id, click id, image URL, width and height as strings, all null by default,
 * plus a rotation interval that defaults to the string "5000".
 */
using System.Runtime;

namespace Tizen.TV.Service.SAF
{
    public class BannerModel
    {
        public BannerModel()
        {
            this.adid             = null;
            this.cid              = null;
            this.imageurl         = null;
            this.width            = null;
            this.height           = null;
            this.rotationInterval = "5000";
        }

        public string adid             { get; set; }
        public string cid              { get; set; }
        public string imageurl         { get; set; }
        public string width            { get; set; }
        public string height           { get; set; }
        public string rotationInterval { get; set; }
    }
}
