/*
 * Edit actions numbered 0 to 2, with -1 meaning no edit.
 */
namespace MyContents.Common
{
	public static class EditType
	{
		public const int EDIT_TYPE_NONE = -1;
		public const int EDIT_TYPE_PLAYSELECTED = 0;
		public const int EDIT_TYPE_COPY = 1;
		public const int EDIT_TYPE_DELETE = 2;
	}
}
