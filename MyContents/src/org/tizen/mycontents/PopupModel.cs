/*
 * Text a popup shows: title, body info and button labels.
 */
namespace org.tizen.mycontents
{
    class PopupModel
    {
        public string Title;
        public string Button1Text;
        public string Button2Text;
        public string Info;
    }
}
