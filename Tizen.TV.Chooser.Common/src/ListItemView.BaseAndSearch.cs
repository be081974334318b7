/*
 * Builds the NUI tiles and headers for a chooser list: a decision tile, two search tiles, a group
 * title, and a shared base class for tile items. Item data arrives as an object that is cast to
 * BaseModel. The decision tile reads it at construction or through UpdateItem, which pulls it from
 * a LinearBridge by group and item index. DecisionItemView works on fields that BaseItemView
 * declares (textItem, imageBg, defaultIcon, durationText) and rebuilds its text item on each
 * content update. Teardown removes each child from its parent before disposing it, and then
 * disposes the view itself.
 */
#define DEBUG

using System;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    /// <summary>
    /// A 394x132 tile with a background image and a TextItem that shows an icon and the main text.
    /// It passes eLinearDecision to the base class.
    /// </summary>
    public class DecisionItemView : BaseItemView
    {
        public DecisionItemView(Object data)
            : base(CommonDefines.LinearType.eLinearDecision)
        {
            ChooserLogger.Log("DecisionItemView constructor");
            // The base constructor has already run at this point, so viewModel exists and
            // DestroyView still works on a view that got no data.
            if ( data == null ) {
                ChooserLogger.Log("DecisionItemView data is null!");
                return;
            }
            LoadItem(data);
        }


        /// <summary>
        /// Adds the background before the content. If data is not a BaseModel, the cast yields null
        /// and UpdateItemContent logs and returns, which leaves only the background.
        /// </summary>
        private void LoadItem(Object data)
        {
                imageBg = new Tizen.NUI.BaseComponents.ImageView(CommonDefines.ResourcePath+"/1080/vi_candidate_tile_n.png");
                imageBg.Size = new Tizen.NUI.Size(394, 132, 0);
                imageBg.Position = new Tizen.NUI.Position(0, 0, 0);
                imageBg.AnchorPoint = Tizen.NUI.AnchorPoint.TopLeft;
                Add(imageBg);	

            BaseModel itemData = data as BaseModel;

            UpdateItemContent(itemData);
        }

        /// <summary>
        /// Delegates teardown to DestroyView, which also disposes this view, so the instance must
        /// not be used afterwards.
        /// </summary>
        public void UnloadItem()
        {
            ChooserLogger.Log("");
            DestroyView();
        }

        /// <summary>
        /// The bridge is queried as GetData(itemIndex, groupIndex), which is the reverse of this
        /// method's parameter order. A null bridge leaves the tile unchanged. Only the content is
        /// refreshed here; the background is not recreated.
        /// </summary>
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("itemIndex = " + itemIndex);

            if ( bridge == null )
            {
                return;
            }

            BaseModel itemData = bridge.GetData(itemIndex, groupIndex) as BaseModel;

            UpdateItemContent(itemData);
        }

        /// <summary>
        /// Replaces all content on each call by disposing the old default icon, text item and
        /// duration label, then building a fresh TextItem. A null itemData returns before any
        /// teardown, so the previous content stays visible.
        /// </summary>
        private void UpdateItemContent(BaseModel itemData)
        {
            if ( itemData == null )
            {
                ChooserLogger.Log("itemData is null.");
                return;
            }

            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.icon = " + itemData.icon);

            // Each child is detached from its parent before it is disposed. The field is then
            // nulled so that the check below creates a new icon.
            if ( defaultIcon != null )
            {
                if ( defaultIcon.Parent != null )
                {
                    defaultIcon.Parent.Remove(defaultIcon);
                }
                defaultIcon.Hide();
                defaultIcon.Dispose();
                defaultIcon = null;
            }

            if ( textItem != null)
            {
                if ( textItem.Parent != null )
                {
                    textItem.Parent.Remove(textItem);
                }
                textItem.Dispose();
                textItem = null;
            }

            if ( durationText != null )
            {
                if ( durationText.Parent != null ) 
                {
                    durationText.Parent.Remove(durationText);
                }
                durationText.Hide();
                durationText.Dispose();
                durationText = null;
            }

            // The style name passed to TextItem selects its look.
            textItem = new Tizen.TV.NUI.TextItem("C_TextItem_WhiteSingleline01");
            textItem.Size = new Tizen.NUI.Size(394, 132, 0);
            textItem.Position = new Tizen.NUI.Position(0, 0, 0);
            textItem.AnchorPoint = Tizen.NUI.AnchorPoint.TopLeft;
            Add(textItem);
            // Raising the text item keeps it above imageBg, which was added to the tile earlier.
            textItem.RaiseToTop();

            textItem.MainIconSize = new Size(80, 80, 0);
            // The URL is assigned even when the check below rejects it as invalid.
            textItem.MainIconURL = itemData.icon;

            // True when the icon is null, empty or shorter than 5 characters. For null, the left
            // operand is true, so Length is never read. Example: "a.png" (5 characters) counts as
            // valid, while "x.jp" (4 characters) shows the default icon.
            if ( !(itemData.icon != null && !itemData.icon.Equals("")) || (itemData.icon.Length < 5) )
            {
                ChooserLogger.Log("Invalid icon url.");
                // defaultIcon is always null here because of the teardown above, so a new one is
                // created on each call. The y value 26 equals (132 - 80) / 2, the offset that
                // centres an 80-pixel-high element in the 132-pixel tile.
                if ( defaultIcon == null )
                {
                    defaultIcon = new DefaultIconView();
                    defaultIcon.Position = new Position(20, 26, 0);
                    defaultIcon.AnchorPoint = Tizen.NUI.AnchorPoint.TopLeft;
                    textItem.Add(defaultIcon);
                }
                defaultIcon.Show();
            }
            textItem.MainText = itemData.text1;
            // Each rebuilt item starts unfocused.
            textItem.StateFocused = false;

            ChooserLogger.Log("Draw content end.");
        }
    }


    /// <summary>
    /// A 260x208 search tile with a 112-pixel icon and a centred label below it. The icon's x of 74
    /// is (260 - 112) / 2, which centres it horizontally.
    /// </summary>
    public class SearchItemView : View
    {
        private ImageView searchIcon;
        private SAFTextLabel searchText;

        public SearchItemView(Object data)
        {
            ChooserLogger.Log("SearchItemView constructor");
            if ( data == null ) {
                ChooserLogger.Log("SearchItemView data is null!");
                return;
            }
            LoadItem(data);
        }

        private void LoadItem(Object data)
        {
            // Precondition: data must be a BaseModel, because the cast result is used directly.
            BaseModel itemData = data as BaseModel;
            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.icon  = " + itemData.icon);

            this.Size = new Tizen.NUI.Size(260, 208, 0);
            this.Position = new Tizen.NUI.Position(0, 0, 0);

            searchIcon = new ImageView(itemData.icon);
            searchIcon.Size = new Tizen.NUI.Size(112, 112, 0);
            // A y of -18 places the icon partly above the tile's top edge. The icon ends at 94, so
            // the label at 112 sits 18 pixels below it.
            searchIcon.Position = new Tizen.NUI.Position(74, -18, 0);
            searchIcon.AnchorPoint = Tizen.NUI.AnchorPoint.TopLeft;
            this.Add(searchIcon);

            searchText = new SAFTextLabel(itemData.text1);
            searchText.Size = new Tizen.NUI.Size(260, 38, 0);
            searchText.Position = new Tizen.NUI.Position(0, 112, 0);
            searchText.PointSize = (float)26;
            searchText.TextColor = Color.White;
            searchText.FontFamily = "One600 30px #262626 100%";
            searchText.VerticalAlignment = VerticalAlignment.Top;
            searchText.HorizontalAlignment = HorizontalAlignment.Center;
            this.Add(searchText);
        }

        /// <summary>
        /// Detaches and disposes both children, then disposes this view. The null checks skip
        /// children that were never created when the constructor got null data.
        /// </summary>
        public void UnloadItem()
        {
            ChooserLogger.Log("");

            if ( searchIcon != null )
            {
                if ( searchIcon.Parent != null ) 
                {
                    searchIcon.Parent.Remove(searchIcon);
                }
                searchIcon.Dispose();
                searchIcon = null;
            }

            if ( searchText != null )
            {
                if ( searchText.Parent != null ) 
                {
                    searchText.Parent.Remove(searchText);
                }
                searchText.Dispose();
                searchText = null;
            }

            this.Dispose();
        }

        /// <summary>
        /// Only logs the index and checks the bridge. Content is not reloaded, so the tile keeps
        /// the data it was given at construction.
        /// </summary>
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("itemIndex = " + itemIndex);

            if ( bridge == null )
            {
                return;
            }
        }
    }

    /// <summary>
    /// The same layout as SearchItemView, but in a taller 286-pixel tile. The icon spans y 62 to
    /// 174 and the label starts at 192, which keeps the same 18-pixel gap between them.
    /// </summary>
    public class VodSearchItemView : View
    {
        private ImageView searchIcon;
        private SAFTextLabel searchText;

        public VodSearchItemView(Object data)
        {
            ChooserLogger.Log("VodSearchItemView constructor");
            if ( data == null ) {
                ChooserLogger.Log("VodSearchItemView data is null!");
                return;
            }
                LoadItem(data);
        }


        private void LoadItem(Object data)
        {
            BaseModel itemData = data as BaseModel;
            ChooserLogger.Log("itemData.text1 = " + itemData.text1);
            ChooserLogger.Log("itemData.icon  = " + itemData.icon);

            // The extra 78 pixels of height over SearchItemView go above the icon: 62 here against
            // -18 there.
            this.Size = new Tizen.NUI.Size(260, 286, 0);
            this.Position = new Tizen.NUI.Position(0, 0, 0);

            searchIcon = new ImageView(itemData.icon);
            searchIcon.Size = new Tizen.NUI.Size(112, 112, 0);
            searchIcon.Position = new Tizen.NUI.Position(74, 62, 0);
            searchIcon.AnchorPoint = Tizen.NUI.AnchorPoint.TopLeft;
            this.Add(searchIcon);

            searchText = new SAFTextLabel(itemData.text1);
            searchText.Size = new Tizen.NUI.Size(260, 38, 0);
            searchText.Position = new Tizen.NUI.Position(0, 192, 0);
            searchText.PointSize = (float)26;
            searchText.TextColor = Color.White;
            searchText.FontFamily = "One600 30px #262626 100%";
            searchText.VerticalAlignment = VerticalAlignment.Top;
            searchText.HorizontalAlignment = HorizontalAlignment.Center;
            this.Add(searchText);
        }

        public void UnloadItem()
        {
            ChooserLogger.Log("");

            if ( searchIcon != null )
            {
                if ( searchIcon.Parent != null ) 
                {
                    searchIcon.Parent.Remove(searchIcon);
                }
                searchIcon.Dispose();
                searchIcon = null;
            }

            if ( searchText != null )
            {
                if ( searchText.Parent != null ) 
                {
                    searchText.Parent.Remove(searchText);
                }
                searchText.Dispose();
                searchText = null;
            }

            this.Dispose();
        }

        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            ChooserLogger.Log("itemIndex = " + itemIndex);

            if ( bridge == null )
            {
                return;
            }
        }
    }


    /// <summary>
    /// A header label for one group of the list, faded in and out through its opacity.
    /// </summary>
    public class ListGroupTitleView : View 
    {
        private int groupIndex;
        private SAFTextLabel titleView = null;
        /// <summary>
        /// Created once and reused, so each call to PlayTitleAnimation replaces the previous
        /// animation.
        /// </summary>
        private Animation titleAnimation = new Animation();

        public ListGroupTitleView(int groupIndex)
        {
            this.groupIndex = groupIndex;
            RenderTitle();
        }

        private void RenderTitle()
        {
            ChooserLogger.Log("");

            string title = "";

            // Group 0 and group 1 get fixed titles. Any other index gets an empty label.
            if( this.groupIndex == 0 )
            {
                title = "On Now";
            }else if( this.groupIndex == 1 )
            {
                title = "Upcomming";
            }

            titleView = new SAFTextLabel(title);
            titleView.Size = new Size(300, 44, 0);
            titleView.Position = new Position(20, 0, 0);
            titleView.TextColor = Color.White;
            titleView.PointSize = (float)30;
            titleView.HorizontalAlignment = HorizontalAlignment.Begin;
            titleView.VerticalAlignment = VerticalAlignment.Center;
            Add(titleView);
        }

        public void PlayTitleAnimation(bool bShow)
        {
            ChooserLogger.Log("bShow = " + bShow.ToString());

            // Stopping and clearing first keeps repeated calls from stacking two opacity
            // animations on the label. AnimateTo fades opacity to 1 or 0 between 0 and 334
            // milliseconds.
            titleAnimation.Stop();
            titleAnimation.Clear();
            if( bShow )
            {
                titleAnimation.AnimateTo(titleView, "Opacity", 1, 0, 334);
            }else
            {
                titleAnimation.AnimateTo(titleView, "Opacity", 0, 0, 334);
            }
            titleAnimation.Play();
        }
    }


    //Base Item View
    public class BaseItemView : Tizen.TV.NUI.ImageItem, IBaseView
    {
        /// <summary>
        /// Set by the constructor and by the write-only Model property. The class itself does not
        /// read it.
        /// </summary>
        protected BaseModel itemModel;

        //textItem
        protected TextItem textItem;

        //imageBg
        protected Tizen.NUI.BaseComponents.ImageView imageBg;

        protected BaseModel Model
        {
            set {
                itemModel = value;
            }
        }

        /// <summary>
        /// Returns the current text item, which may be null before content is loaded or after
        /// teardown. DecisionItemView replaces it on each update, so a caller must not keep an old
        /// reference.
        /// </summary>
        public Tizen.TV.NUI.TextItem TextItemObj
        {
            get {
                return textItem;
            }
        }

        /// <summary>
        /// Set once by the constructor and passed in by each subclass.
        /// </summary>
        protected CommonDefines.LinearType linearType = CommonDefines.LinearType.eLinearNone;
        /// <summary>
        /// Built with this view as its argument. DestroyView calls ClearAll on it but does not null
        /// the field.
        /// </summary>
        public BaseItemViewModel viewModel = null;

        protected TextLabel durationText = null;
        protected DefaultIconView defaultIcon = null;

        /// <summary>
        /// The style string and model are optional and default to an empty style and no model.
        /// </summary>
        public BaseItemView(CommonDefines.LinearType linearType, string imageItemStyle ="", BaseModel model = null) : base(imageItemStyle)
        {
            ChooserLogger.Log("BaseItemView");
            this.linearType = linearType;
            viewModel = new BaseItemViewModel(this);
            itemModel = model;
        }

        /// <summary>
        /// RenderView, ShowView, HideView, ResumeView and PauseView have empty bodies.
        /// </summary>
        public void RenderView(ViewInfo viewInfo = null)
        {

        }

        public void ShowView(ViewInfo viewInfo = null)
        {

        }

        public void HideView(ViewInfo viewInfo = null)
        {

        }

        /// <summary>
        /// Clears the view model, then detaches and disposes the duration label, text item,
        /// background and default icon, each only if present. The null checks let it run when
        /// content was never loaded. It ends by disposing this view, so the children are released
        /// before their parent.
        /// </summary>
        public void DestroyView(ViewInfo viewInfo = null)
        {
            ChooserLogger.Log("DestroyView");

            if ( viewModel != null )
            {
                viewModel.ClearAll();
            }

            if ( durationText != null )
            {
                if ( durationText.Parent != null ) 
                {
                    durationText.Parent.Remove(durationText);
                }
                durationText.Hide();
                durationText.Dispose();
                durationText = null;
            }

            if ( textItem != null)
            {
                if ( textItem.Parent != null ) 
                {
                    textItem.Parent.Remove(textItem);
                }
                textItem.Dispose();
                textItem = null;
            }

            //imageBg
            if ( imageBg != null ) 
            {
                if ( imageBg.Parent != null ) 
                {
                    imageBg.Parent.Remove(imageBg);
                }
                imageBg.Dispose();
                imageBg = null;
            }

            if ( defaultIcon != null )
            {
                if ( defaultIcon.Parent != null )
                {
                    defaultIcon.Parent.Remove(defaultIcon);
                }
                defaultIcon.Dispose();
                defaultIcon = null;
            }

            base.Dispose();
        }

        public void ResumeView(ViewInfo viewInfo = null)
        {

        }

        public void PauseView(ViewInfo viewInfo = null)
        {

        }

        /// <summary>
        /// Has no effect when no duration label exists. A focused tile gets opaque black text; an
        /// unfocused one gets grey 38/255 on each channel at 0.9 alpha.
        /// </summary>
        public void UpdateDurationText(bool bFocus)
        {
            ChooserLogger.Log("DestroyView, bFocus = " + bFocus.ToString());

            if ( durationText != null ) 
            {
                if( bFocus )
                {
                    durationText.TextColor = new Color(0/255.0f, 0/255.0f, 0/255.0f, 1.0f);
                }else
                {
                    durationText.TextColor = new Color(38/255.0f, 38/255.0f, 38/255.0f, 0.9f);
                }
            }
        }
    }
}
