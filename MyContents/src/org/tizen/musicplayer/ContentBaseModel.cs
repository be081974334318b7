/*
 * Links an item's CSF index to its position in a list; DataFlag starts false and ItemData stays
 * unset until a caller fills them.
 */
namespace org.tizen.musicplayer
{
    public class ContentBaseModel
    {
        public int IndexOfCsf;
        public int IndexInList;
        public bool DataFlag;
        public ContentModel ItemData;
        public ContentBaseModel(int indexOfCsf, int index)
        {
            this.IndexOfCsf = indexOfCsf;
            this.IndexInList = index;
            this.DataFlag = false;
        }
    }
}
