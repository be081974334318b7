/*
 * Holds one item record as a flat set of string properties with public getters and setters and no
 * behaviour of its own. Values that look numeric, such as sizes, ratings and versions, are kept as
 * text, so any conversion to numbers happens outside this type.
 */
namespace Tizen.TV.Service.SAF
{
    // A TestObj instance could reprensent an element in item list
    public class TestObj
    {
        /// <summary>
        /// None of the properties is initialised, so each reads as null until it is set.
        /// </summary>
        public string accelerator { get; set; }

        public string category { get; set; }

        public string contact { get; set; }

        public string description { get; set; }

        public string fileDension { get; set; }

        public string fileDecompSize { get; set; }

        public string fileExtension { get; set; }

        public string fileSize { get; set; }

        public string gesture { get; set; }

        public string gradeAvg { get; set; }

        public string homepage { get; set; }

        public string icon_r { get; set; }

        public string id { get; set; }

        public string multiScreen { get; set; }

        public string pointer { get; set; }

        public string rated { get; set; }

        public string ratedIcon { get; set; }

        public string requiredVersion { get; set; }

        /// <summary>
        /// The four screenshots are separate properties rather than a collection, so code that
        /// needs all of them must read each one by name.
        /// </summary>
        public string screenshot1 { get; set; }

        public string screenshot2 { get; set; }

        public string screenshot3 { get; set; }

        public string screenshot4 { get; set; }

        public string title { get; set; }

        public string titleLang { get; set; }

        public string titleLangDesc { get; set; }

        public string updated { get; set; }

        public string usbInstall { get; set; }

        public string vendor { get; set; }

        public string version { get; set; }
    };
}
