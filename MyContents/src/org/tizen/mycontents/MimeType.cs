/*
 * Supplies the file-extension lists used to recognize each kind of media, some of them chosen by
 * the TV's local set or board type. Both values are read once from Utility when the single
 * instance is created, so the choice stays fixed while the app runs. Getters return the stored
 * arrays themselves, so a caller that edits an element changes it for every later caller.
 */
namespace org.tizen.mycontents
{
    public class MimeType
    {
        string localSet;
        string boardType;
        string[] videoFilter = { "avi", "mpg", "mpeg", "mp4", "vob", "vro", "ts", "trp", "tp", "svi", "mkv", "wmv", "asf"
                                , "3gp", "flv", "m2ts", "mov", "mts", "webm", "s4ud" };
        /// <summary>
        /// Same as videoFilter plus rmvb and rm.
        /// </summary>
        string[] videoFilterCN = { "avi", "mpg", "mpeg", "mp4", "vob", "vro", "ts", "trp", "tp", "svi", "mkv", "wmv", "asf"
                                , "3gp", "flv", "m2ts", "mov", "mts", "webm", "s4ud", "rmvb", "rm" };
        string[] photoFilter = { "jpg", "jpeg", "mpo", "bmp", "png" };
        string[] musicFilterUsb = { "aac", "aif", "aiff", "midi", "ape", "flac", "m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma", "mp4", "3gp", "asf" };//support mp4/3gp/asf for USB
        string[] atscMusicFilterUsb = { "aac", "aif", "aiff", "midi", "ape", "flac", "m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma", "mp4", "3gp", "asf" };//support mp4/3gp/asf for USB in atsc model
        string[] musicFilter = { "aac", "aif", "aiff", "midi", "ape", "flac", "m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma" };
        string[] atscMusicFilter = { "aac", "aif", "aiff", "midi", "ape", "flac", "m4a", "mid", "mp3", "mpa", "ogg", "wav", "wma" };
        string[] pvrFilter = { "srf" };
        string[] uhdFilter = { "um4", "sum4" };
        /// <summary>
        /// Adds km4 to the standard UHD list.
        /// </summary>
        string[] korUhdFilter = { "um4", "km4", "sum4" };

        string[] scsaFilter = { "scsa", "uvu", "uva", "uvp", "smp", "svp", "dmp" };
        private static MimeType instance = new MimeType();

        private MimeType()
        {
            localSet = Utility.GetInstance().GetLocalSet();
            boardType = Utility.GetInstance().GetBoardType();
            
        }

        public static MimeType GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// isUSB chooses a USB list, which adds mp4, 3gp and asf. The three listed board types
        /// choose the ATSC variant of whichever list applies.
        /// </summary>
        public string[] GetMusicFilter(bool isUSB)
        {
            string[] temp;
            if (isUSB)
            {
                if (boardType == "HKPAKUC" || boardType == "HKMFAKUC" || boardType == "HKMAKUC")
                {
                    temp = atscMusicFilterUsb;
                }
                else
                {
                    temp = musicFilterUsb;
                }
            }
            else
            {
                if (boardType == "HKPAKUC" || boardType == "HKMFAKUC" || boardType == "HKMAKUC")
                {
                    temp = atscMusicFilter;
                }
                else
                {
                    temp = musicFilter;
                }
            }
            return temp;
        }

        public string[] GetVideoFilter()
        {
            string[] temp;

            if (localSet == "CHI_DTV" || localSet == "HKG_DTV")
            {
                temp = videoFilterCN;
            }
            else
            {
                temp = videoFilterCN;
            }
            return temp;
        }

        public string[] GetPhotoFilter()
        {
            return photoFilter;
        }

        public string[] GetPvrFilter()
        {
            return pvrFilter;
        }

        /// <summary>
        /// Only the exact local set "KOR" gets the list with km4. Any other value gets the standard
        /// UHD list.
        /// </summary>
        public string[] GetUhdFilter()
        {
            string[] temp;

            if (localSet == "KOR")
            {
                temp = korUhdFilter;
            }
            else
            {
                temp = uhdFilter;
            }
            return temp;
        }

        public string[] GetSCSAFilter()
        {
            return scsaFilter;
        }


    }
}
