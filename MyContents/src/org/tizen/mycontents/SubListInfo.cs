/*
 * Carries focus and last filter and sort indexes plus message and three button texts; unset
 * strings are null.
 */
namespace org.tizen.mycontents
{
    public struct SubListInfo
    {
        public int focusIndex;
        public int filterByLastIndex;
        public int sortByLastIndex;
        public string msgStyle;
        public string msgTitle;
        public string msgContentText;
        public string msgDescription;
        public string btn1Text;
        public string btn2Text;
        public string btn3Text;
    }
}
