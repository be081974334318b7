namespace MyContents.Common
{
	/// <summary>
	/// The content service's answers to a list request, as the music list reads them (the list events of CSFEventType).
	/// </summary>
	public enum CsfEventT
	{
		CSF_EVENT_REQUEST_FINISHED = CSFEventType.CSF_EVENT_REQUEST_LIST_SUCCESS,
		CSF_EVENT_REQUEST_FAIL = CSFEventType.CSF_EVENT_REQUEST_LIST_FAIL,
	}

	/// <summary>
	/// A list page's style, order and padding as the music list asks for them.
	/// </summary>
	public enum CsfPageStyleT
	{
		CSF_PAGE_INFO_TOTAL_COUNT = 0,
	}

	public enum CsfPageOrderT
	{
		CSF_PAGE_ORDER_SEQUENCE = 0,
	}

	public enum NeedPaddingT
	{
		CSF_PAGE_STYLE_1X1_SETTING = 0,
	}

	/// <summary>
	/// A thumbnail request: what names the content (its path or its id in the content service), how
	/// the picture is turned, whether a cache is used, and whose thumbnailer makes it.
	/// </summary>
	public enum ThumbnailTypeEnum
	{
		ePATH = 0,
		eID_CSF = 1,
	}

	public enum ThumbOrientation
	{
		THUMB_ORIENTATION_0 = 0,
	}

	public enum ThumbCache
	{
		NO_USE_ANY_CACHE = 0,
	}

	public enum MediaThumbType
	{
		MEDIA_THUMB_STANDARD_SMART = 0,
		MEDIA_THUMB_REMOTE = 1,
	}

	/// <summary>
	/// A thumbnail's result, in the content service's thumbnail events.
	/// </summary>
	public enum MediaThumbConstants
	{
		MEDIA_THUMB_FINISHED = CSFEventType.CSF_EVENT_THUMBNAIL_FINISHED,
		MEDIA_THUMB_ERROR_THUMBNAIL_FAIL = CSFEventType.CSF_EVENT_THUMBNAIL_FAIL,
	}
}
