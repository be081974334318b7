/*
 * Holds the fixed screen-layout numbers, in pixels, for the app's header, button bar, info area,
 * popups, delete, send and edit views, and common popups. Only fields computed from SCREEN_W or
 * SCREEN_H follow SCALE_RATIO; plain literals stay fixed whatever the ratio. Many fields are
 * derived from fields above them. Static readonly initializers run in textual order, so a derived
 * field must stay below every field it reads, or it will see zero.
 */
namespace MyContents.Common
{
    public static class OSDDefines
{
    /// <summary>
    /// With the ratio at 1, SCREEN_W is (int)(1920 / 1) = 1920 and SCREEN_H is 1080; a ratio of 2
    /// would give 960 and 540, truncated to int.
    /// </summary>
    public static readonly float SCALE_RATIO = 1f;
    public static readonly int SCREEN_W = (int)(1920f / SCALE_RATIO);
    public static readonly int SCREEN_H = (int)(1080f / SCALE_RATIO);
    
    public static readonly int MAIN_HEADER_H = 120;
    public static readonly int HEAD_VIEW_TITLE_X = 36;
    public static readonly int HEAD_VIEW_TITLE_Y = 5;
    public static readonly int HEAD_VIEW_TITLE_WIDTH = 700;
    public static readonly int HEAD_VIEW_TITLE_HEIGHT = 100;
    
    public static readonly float HeadViewPrgPosX = 1548f;
    public static readonly int HeadViewPrgSizeX = 700;
    public static readonly int HeadViewWidth = SCREEN_W;
    public static readonly float LabelFreeTextPosX = 1696f;
    public static readonly float LabelUsedTextPosX = 1546f;
    public static readonly float LabelFreeSizePosX = 1696f;
    public static readonly float LabelUsedSizePosX = 1546f;
    
    public static readonly int BtnViewWidth = 1200;
    public static readonly int BtnViewHeight = 170;
    public static readonly int BtnViewPosX = 750;
    public static readonly int BtnViewPosY = 940;
    
    public static readonly int InforAreaWidth = 650;
    public static readonly int InforAreaTitleWidth = 645;
    public static readonly int InforAreaTitleHeight = 44;
    public static readonly int InforTextWidgetWidth = 208;
    public static readonly int InforLineWidth = 12;
    public static readonly int InforLeftGap = 80;
    /// <summary>
    /// PopupWidth is 0.707292 * 1920 ≈ 1358 and PopupPosX is about 281, so 281 + 1358 = 1639 leaves
    /// 281 on the right. The height pair likewise gives ≈718 and ≈181, leaving ≈181 below, so the
    /// popup sits centered on the screen.
    /// </summary>
    public static readonly float PopupWidth = (float)(0.707292 * SCREEN_W);
    public static readonly float PopupHeight = (float)(0.664815 * SCREEN_H);
    public static readonly float PopupPosX = (float)(0.14635399999999998 * SCREEN_W);
    public static readonly float PopupPosY = (float)(0.16759249999999998 * SCREEN_H);
    public static readonly float TitleHeight = 96f;
    public static readonly float ColonWidth = 50f;
    /// <summary>
    /// ItemWidth is 0.2578125 * 1920 - 50 = 445. The colon column starts right after it at
    /// ColonPosX ≈ 106.7 + 445 = 551.7, and ItemInforPosX adds the 50-wide colon to reach ≈ 601.7.
    /// </summary>
    public static readonly float ItemWidth = (float)(0.2578125 * SCREEN_W - ColonWidth);
    public static readonly float ItemHeight = (float)(0.044445 * SCREEN_H);
    public static readonly float ItemPosX = (float)(0.055556 * SCREEN_W);
    public static readonly float ColonPosX = ItemPosX + ItemWidth;
    /// <summary>
    /// The info column gets the popup width minus both side margins (each ≈106.7), the label and
    /// the colon: ≈1358 - 213.3 - 445 - 50 ≈ 649.7.
    /// </summary>
    public static readonly float ItemInforWidth = (float)(0.707292 * SCREEN_W - 0.111112 * SCREEN_W - ItemWidth - ColonWidth);
    public static readonly float ItemInforPosX = ItemPosX + ItemWidth + ColonWidth;
    public static readonly float GapHeight = (float)(0.038889 * SCREEN_H);
    public static readonly float CommonPVRItemSizeX = (float)(SCREEN_W * 0.644792);
    public static readonly int HdIconWidth = 35;
    public static readonly int HdIconHeight = 26;
    public static readonly float HdIntervalWidth = 12f;
    /// <summary>
    /// This is half the spare row height: (≈48.0 - 26) / 2 ≈ 11.0, which puts the 26-high icon at
    /// equal distance from the top and bottom of an item row.
    /// </summary>
    public static readonly float HdIntervalHeight = (ItemHeight - HdIconHeight) / 2;
    public static readonly float PhotoTitleSizeX = (float)(0.2578125 * SCREEN_W);
    public static readonly float PhotoTitlePosX = (float)(0.055556 * SCREEN_W);
    public static readonly int TextHeight = 47;
    public static readonly float Gap = 12f;
    public static readonly int LineWidth = 8;

    public static readonly int SynopsisViewHeight = 287;
    /// <summary>
    /// (int)(1920 * 0.010417 + 40) = (int)60.0006 = 60. The width then removes that offset from
    /// both sides of the popup: (int)(≈1358 - 120) = 1238.
    /// </summary>
    public static readonly int SynopsisViewOffset = (int)((float)(SCREEN_W * 0.010417) + 40f);
    public static readonly int SynopsisViewWidth = (int)(PopupWidth - 2 * SynopsisViewOffset);
    
    public static readonly float ImageOffset = 23f;
    public static readonly int ImageWidth = 23;
    /// <summary>
    /// The guidance text starts after the image offset, the image and a gap of 10: 23 + 23 + 10 =
    /// 56.
    /// </summary>
    public static readonly float GuidanceContexPosX = ImageOffset + ImageWidth + 10f;
    public static readonly int BgViewSizeX = 1278;
    public static readonly float BgViewPosX = 321f;
    public static readonly int DelBgSizeX = 918;
    public static readonly int DelTitleHeight = 79;
    public static readonly int DelSubTitleWidth = 810;
    public static readonly int DelSubTitleHeight = 44;        
    /// <summary>
    /// This centers the 810-wide subtitle inside the 918-wide delete background: (918 - 810) / 2 =
    /// 54.
    /// </summary>
    public static readonly float DelSubTitleLeftGap = (DelBgSizeX - DelSubTitleWidth) / 2f;
    /// <summary>
    /// The fields below stack vertically: the subtitle starts at 79 + 5 = 84, the notice at 84 + 44
    /// + 8 = 136 and the file name at 136 + 25 = 161.
    /// </summary>
    public static readonly float DelSubTitlePosY = DelTitleHeight + 5;
    public static readonly int DelContentNoticeHeight = 44;
    public static readonly float DelContentNoticePosY = DelSubTitlePosY + DelSubTitleHeight + 8f;
    public static readonly int DelFileNameWidth = 556;
    public static readonly int DelFileNameHeight = 34;
    public static readonly float DeleteFileNamePosY = (DelContentNoticePosY + 25f);
    public static readonly int DelPercentWidth = 200;
    public static readonly int DelPercentHeight = 34;
    public static readonly int DelPrgbarWidth = 810;
    public static readonly int DelPrgbarHeight = 3;
    public static readonly int DelPrgbarUpGap = 17;
    public static readonly int DelPrgbarDownGap = 26;
    /// <summary>
    /// This right-aligns the percent label with the progress bar's right edge: 918 - 54 - 200 =
    /// 664, and 664 + 200 = 864 = 54 + 810. The division here and in DelPrgbarPosX is integer
    /// division, so an odd width difference would drop the half pixel.
    /// </summary>
    public static readonly float DelPercentPosX = DelBgSizeX- (DelBgSizeX -DelPrgbarWidth) / 2-DelPercentWidth;
    public static readonly float DelPrgbarPosX = (DelBgSizeX - DelPrgbarWidth) / 2;
    public static readonly int DelTotalTextWidth = 456;
    public static readonly int DelTotalTextHeight = 34;
    public static readonly int DelDoneOfTotalWidth = 300;
    public static readonly int DelDoneOfTotalHeight = 34;
    /// <summary>
    /// This gives the done-of-total text the same right alignment: 918 - 54 - 300 = 564, so it ends
    /// at 864 like the bar.
    /// </summary>
    public static readonly float DelDoneOfTotalPosX = DelBgSizeX - DelPrgbarPosX - DelDoneOfTotalWidth;
    public static readonly int DelBtnWidth = 300;
    public static readonly int DelBtnHeight = 80;

    public static readonly int SendBgSizeX = 918;
    public static readonly int SendFileNamePosX = 79;
    public static readonly int SendFileNamePosY = 257;
    public static readonly int SendFileNameSizeX = 556;
    public static readonly int SendFileNameSizeY = 60;
    public static readonly int SendFilePercentPosX = 739;
    public static readonly int SendFilePercentPosY = 257;
    public static readonly int SendFilePercentSizeX = 100;
    public static readonly int SendFilePercentSizeY = 60;
    public static readonly int SendTotalCountPosY = 317;
    public static readonly int SendTotalPercentPosX = 439;
    public static readonly int SendTotalPercentSizeX = 400;
    public static readonly int SendTotalPercentSizeY = 60;
    public static readonly float SendPrgbarPosX = 79.00032f;
    public static readonly float SendPrgbarPosY = 308.99994f;
    public static readonly int SendPrgbarSizeX = 760;
    public static readonly int SendPrgbarSizeY = 3;
    public static readonly float SendPrgbar2PosX = 14f;
    public static readonly float SendPrgbar2PosY = 346f;
    
    public static readonly int EditTypeSizeX = 900;
    public static readonly int EditTypeSizeY = 78;
    public static readonly float EditTypePosX = 36f;
    public static readonly float EditTypePosY = 0f;
    public static readonly float EditSelectCountPosX = 984f;
    public static readonly int EditInforSizeX = 800;
    public static readonly int EditInforSizeY = 170;
    public static readonly float EditInforPosX = 0f;
    public static readonly float EditInforPosY = 940f;
    public static readonly int EditInforContentSizeX = 720;
    public static readonly int EditInforContentSizeY = 40;
    public static readonly float EditInforContentPosX = 80f;
    public static readonly float EditInforContentPosY = 20f;
    public static readonly int EditBtnViewSizeX = 1050;
    public static readonly int EditBtnViewSizeY = 170;
    public static readonly float EditBtnViewPosX = 870f;
    public static readonly float EditBtnViewPosY = 940f;
    
    public static readonly float CommonPopupWidth = 966f;
    public static readonly float CommonPopupHeight = 510f;
    /// <summary>
    /// This centers the common popup: (1920 - 966) / 2 = 477 and (1080 - 510) / 2 = 285.
    /// </summary>
    public static readonly float CommonPopupPosX = (SCREEN_W - CommonPopupWidth) / 2;
    public static readonly float CommonPopupPosY = (SCREEN_H - CommonPopupHeight) / 2;
    public static readonly float ContentWidth = 838f;
    public static readonly float ContentHeight = 232f;

    public static readonly int BtnWidth = 80;
    public static readonly int BtnHeight = 80;
    public static readonly int BrowserThumbSize = 218;
    public static readonly int MusicThumbSize = 418; 
}
}
