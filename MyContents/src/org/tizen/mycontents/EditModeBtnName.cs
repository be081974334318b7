/*
 * Names edit-mode buttons; each value is ViewName.VIEW_EDIT followed by an underscore and a
 * suffix.
 */
namespace org.tizen.mycontents
{
    public static class EditModeBtnName
    {
        public const string cancelBtnName = "EditModeView_Cancel";
        public const string selectAllBtnName = "EditModeView_SelectAll";
        public const string operationBtnName = "EditModeView_Operation";
    }
}
