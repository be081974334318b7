/*
 * Numbers edit operations from 0 to 2, with EDIT_TYPE_NONE at -1.
 */
namespace org.tizen.mycontents
{
    public static class EditType
    {
        public const int EDIT_TYPE_NONE = -1;
        public const int EDIT_TYPE_PLAYSELECTED = 0;
        public const int EDIT_TYPE_COPY = 1;
        public const int EDIT_TYPE_DELETE = 2;
    }
}
