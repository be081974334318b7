/*
 * Links an item's index in the CSF result to its position in the player list. A new instance
 * starts with no item data loaded and marked unplayed.
 */
using MyContents.Browser;
namespace MyContents.Musicplayer
{
    public class ContentBaseModel
    {
        public int IndexOfCsf;
        public int IndexInList;
        public bool DataFlag;
        public bool Played;
        public ContentModel ItemData;

        public ContentBaseModel(int indexOfCsf, int index)
        {
            IndexOfCsf = indexOfCsf;
            IndexInList = index;
            DataFlag = false;
            Played = false;
        }
    }
}
