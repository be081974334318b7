/*
 * Holds fixed layout sizes and positions in pixels for the header, the button bars, the info and
 * edit panels, and the delete, send and common popups. Fields built from SCREEN_W or SCREEN_H
 * follow SCALE_RATIO, while fields given as plain literals stay the same at any ratio. All values
 * are static readonly and are set once, in the order written, when the class is first used. A
 * field built from one declared below it would therefore read 0.
 */
using System;

namespace org.tizen.mycontents
{
    public static class OSDDefines
    {
        /// <summary>
        /// With 1.0 the screen is 1920 by 1080. A ratio of 1.5 would give (int)(1920 / 1.5) = 1280
        /// by 720, with any fraction cut off by the int cast.
        /// </summary>
        public static readonly float SCALE_RATIO = 1.0f;
        public static readonly int SCREEN_W = (int)(1920f / SCALE_RATIO);
        public static readonly int SCREEN_H = (int)(1080f / SCALE_RATIO);

        public static readonly int HeadViewWidth = (int)SCREEN_W;
        public static readonly int MAIN_HEADER_H = 120;

        public static readonly int HEAD_VIEW_TITLE_X = 36;
        public static readonly int HEAD_VIEW_TITLE_Y = 5;
        public static readonly int HEAD_VIEW_TITLE_WIDTH = 700;
        public static readonly int HEAD_VIEW_TITLE_HEIGHT = 100;

        public static readonly float HeadViewPrgPosX = 1548;
        public static readonly int HeadViewPrgSizeX = 700;

        public static readonly float LabelFreeTextPosX = 1696;
        public static readonly float LabelUsedTextPosX = 1546;
        public static readonly float LabelFreeSizePosX = 1696;
        public static readonly float LabelUsedSizePosX = 1546;

        public static readonly int BtnViewWidth = 1200;
        public static readonly int BtnViewHeight = 170;
        public static readonly int BtnViewPosX = 750;
        public static readonly int BtnViewPosY = 940;

        public static readonly int INFO_AREA_SIZEX = 650;	/**< width */
        public static readonly int INFO_AREA_TITLE_SIZEX = 650;		/**< width */
        public static readonly int INFO_TEXT_WDG_SIZEX = 200;		/**< width */

        /// <summary>
        /// Each popup value is a fraction of the screen: width 0.707292 × 1920 ≈ 1358, height
        /// 0.664815 × 1080 ≈ 718, left 0.146354 × 1920 ≈ 281 and top 0.1675925 × 1080 ≈ 181. Since
        /// 281 + 1358 + 281 = 1920 and 181 + 718 + 181 = 1080, the popup sits centred on the
        /// screen.
        /// </summary>
        public static readonly float PopupWidth = (float)(0.707292 * SCREEN_W);
        public static readonly float PopupHeight = (float)(0.664815 * SCREEN_H);
        public static readonly float PopupPosX = (float)(0.146354 * SCREEN_W);
        public static readonly float PopupPosY = (float)(0.1675925 * SCREEN_H);

        public static readonly float TitleHeight = 96;
        public static readonly float ColonWidth = 50;
        /// <summary>
        /// Label column: 0.2578125 × 1920 = 495, less the 50-pixel colon column, gives 445.
        /// ItemHeight comes to about 48 and ItemPosX to about 106.67.
        /// </summary>
        public static readonly float ItemWidth = (float)(0.2578125 * SCREEN_W - ColonWidth);
        public static readonly float ItemHeight = (float)(0.044445 * SCREEN_H);
        public static readonly float ItemPosX = (float)(0.055556 * SCREEN_W);
        /// <summary>
        /// The colon starts where the label ends, at about 106.67 + 445 = 551.67, and the value
        /// column starts 50 further on, at about 601.67.
        /// </summary>
        public static readonly float ColonPosX = ItemPosX + ItemWidth;
        /// <summary>
        /// Value width is the popup width minus both side margins (0.111112 × 1920 ≈ 213.34, twice
        /// ItemPosX), the label and the colon: about 1358 − 213.34 − 445 − 50 ≈ 649.67. The value
        /// column thus ends one ItemPosX short of the popup's right edge.
        /// </summary>
        public static readonly float ItemInforWidth = (float)(0.707292 * SCREEN_W - 0.111112 * SCREEN_W - ItemWidth - ColonWidth);
        public static readonly float ItemInforPosX = (float)(ItemPosX + ItemWidth + ColonWidth);
        public static readonly float GapHeight = (float)(0.038889 * SCREEN_H);

        /// <summary>
        /// Comes to about 0.644792 × 1920 ≈ 1238, the same width SynopsisViewWidth works out to
        /// below.
        /// </summary>
        public static readonly float CommonPVRItemSizeX = (float)(SCREEN_W * 0.644792);
        public static readonly float PhotoTitleSizeX = (float)(0.2578125 * SCREEN_W);
        public static readonly float PhotoTitlePosX = (float)(0.055556 * SCREEN_W);

        public static readonly int TextHeight = 47;
        public static readonly float Gap = 12;
        public static readonly int LineWidth = 20;

        public static readonly int SynopsisViewHeight = 287;
        /// <summary>
        /// (int)(0.010417 × 1920 + 40) = (int)(60.0006) = 60. SynopsisViewWidth is then (int)(1358
        /// − 120) = 1238, the popup width with this offset removed on each side.
        /// </summary>
        public static readonly int SynopsisViewOffset = (int)((float)(0.010417 * SCREEN_W) + 40);
        public static readonly int SynopsisViewWidth = (int)(PopupWidth - 2 * SynopsisViewOffset);
        public static readonly float ImageOffset = 23;
        public static readonly int ImageWidth = 23;
        /// <summary>
        /// Text starts after the image offset, the image and a 10-pixel gap: 23 + 23 + 10 = 56.
        /// </summary>
        public static readonly float GuidanceContexPosX = (ImageOffset + ImageWidth + 10);


        public static readonly int BgViewSizeX = 1278;
        public static readonly float BgViewPosX = 321;

        public static readonly int DelBgSizeX = 918;
        public static readonly int DelFileNameSizeX = 556;
        public static readonly int DelPercentSizeX = 200;
        /// <summary>
        /// 839 equals DelPrgbarPosX + DelPrgbarSizeX (79 + 760). Each field placed at 839 minus its
        /// width therefore ends where the bar ends: the percent spans 639 to 839, and the
        /// done-of-total text spans 539 to 839.
        /// </summary>
        public static readonly float DelPercentPosX = (839 - DelPercentSizeX);
        public static readonly int DelPrgbarSizeX = 760;
        public static readonly int DelPrgbarSizeY = 3;
        public static readonly float DelPrgbarPosX = 79;
        public static readonly float DelPrgbarPosY = 266;
        public static readonly int DelTotalTextSizeX = 456;
        public static readonly int DelTotalTextSizeY = 34;
        public static readonly float DelTotalTextPosX = 79;
        public static readonly float DelTotalTextPosY = 295;
        public static readonly int DelDoneOfTotalSizeX = 300;
        public static readonly int DelDoneOfTotalSizeY = 34;
        public static readonly float DelDoneOfTotalPosX = (839 - DelDoneOfTotalSizeX);
        public static readonly float DelDoneOfTotalPosY = 295;
        public static readonly float DelPrgbar2PosX = 79;
        public static readonly float DelPrgbar2PosY = 346;

        public static readonly int SendBgSizeX = 918;
        public static readonly int SendFileNamePosX = 79;
        public static readonly int SendFileNamePosY = 257;
        public static readonly int SendFileNameSizeX = 556;
        public static readonly int SendFileNameSizeY = 60;
        /// <summary>
        /// The send fields also end at x = 839: 739 + 100 for the file percent and 439 + 400 for
        /// the total percent. This matches the send bar's end, about 79 + 760.
        /// </summary>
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
        public static readonly float SendPrgbar2PosX = 14;
        public static readonly float SendPrgbar2PosY = 346;

        /* Edit content View USR_UX */
        public static readonly int EditTypeSizeX = 400;	/**< width */
        public static readonly int EditTypeSizeY = 78;		/**< height */
        public static readonly float EditTypePosX = 36;
        public static readonly float EditTypePosY = 0;
        public static readonly float EditSelectCountPosX = 1484;  /* 1628-144=1484(x + w - padding) */

        public static readonly int EditInforSizeX = 600;	/**< width */

        public static readonly int EditInforSizeY = 170;  /**< height */
        public static readonly float EditInforPosX = 0;             /**< positionX */
        public static readonly float EditInforPosY = 940;            /**< positionY */
        public static readonly int EditInforContentSizeX = 600;	/**< width */
        public static readonly int EditInforContentSizeY = 40;  /**< height */
        public static readonly float EditInforContentPosX = 80;        /**< positionX */
        public static readonly float EditInforContentPosY = 20;        /**< positionY */

        public static readonly int EditBtnViewSizeX = 1050;	/**< width */
        public static readonly int EditBtnViewSizeY = 170;
        public static readonly float EditBtnViewPosX = 870;
        public static readonly float EditBtnViewPosY = 940;
        /* Progress popup USR_UX */
        public static readonly float CommonPopupWidth = 966;
        public static readonly float CommonPopupHeight = 510;
        /// <summary>
        /// Centred on the screen at (1920 − 966) / 2 = 477 and (1080 − 510) / 2 = 285. The popup
        /// size itself is fixed, so only these positions follow SCALE_RATIO, through SCREEN_W and
        /// SCREEN_H.
        /// </summary>
        public static readonly float CommonPopupPosX = (float)((SCREEN_W - CommonPopupWidth) / 2);
        public static readonly float CommonPopupPosY = (float)((SCREEN_H - CommonPopupHeight) / 2);
        public static readonly float ContentWidth = 838;
        public static readonly float ContentHeight = 232;
    }
}
