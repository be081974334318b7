/*
 * Builds an 820 by 1080 playlist panel inside a parent view: a background image, a ListView filled
 * by a MusicListBridge over the given items, and a vertical scroll bar. It keeps track of which
 * row is playing and reacts to remote keys, list events and EventMediator messages. The
 * constructor subscribes seven handlers and DestroyView removes them. createList must run before
 * any handler that reaches listView, bgImage or adapter. The playing row, the item list and the
 * first-focus flag are shared by the key handler, the event handlers and the public index
 * accessors.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.System;
using TextResources;
using Tizen.TV.NUI.Loading;
using LitJson;
using org.tizen.mycontents;

namespace org.tizen.musicplayer
{
	public class MusicListView : View
		{
		    /// <summary>
		    /// Container that createList adds musiclistView to and that DestroyView removes it
		    /// from.
		    /// </summary>
		    private View parent;
		    private View musiclistView;

		    public ListView listView;
		    private ScrollBar scrollVS;
		    /// <summary>
		    /// The same list object handed to the bridge, so list positions index it directly, and
		    /// every entry is cast to ContentBaseModel.
		    /// </summary>
		    private List<object> Collection;
		    private ListBridge adapter;
		    private ImageView bgImage;
		    /// <summary>
		    /// Row treated as playing. createList, the Return key, UpdatePlayingItem and
		    /// SetPlayingIndex all write it.
		    /// </summary>
		    private int playingIndex = 0;
		    /// <summary>
		    /// True until the first focus change has read out the playlist header. The Left key
		    /// sets it again, so the next entry into the list announces the header once more.
		    /// </summary>
		    private bool firstEnter = true;

		    /// <summary>
		    /// Handlers are subscribed before any view exists. UpdatePlayingItem, UpdateListIcon
		    /// and HighContrast expect createList to have run already.
		    /// </summary>
		    public MusicListView(View parent) {
		        this.parent = parent;
		        EventMediator.On("UpdatePlayingItem",UpdatePlayingItem);
		        EventMediator.On("SetGridListViewIndex",SetFocus);
				EventMediator.On("EventTypeHighcontrastChange", onHighContrast);
				EventMediator.On("UpdateListIcon", UpdateListIcon);
				EventMediator.On("MusicListVoiceNaviCmd", onProcessVoiceNavCmd);
				EventMediator.On("BixbyMusicNextPage", bixbyNextPage);
                EventMediator.On("BixbyMusicPreviousPage", bixbyPreviousPage);
		    }

		  
		     public void onHighContrast(object o)
         	{
				HighContrast();
			}
        
         	/// <summary>
         	/// Reads the accessibility high-contrast setting from vconf. A nonzero value hides the
         	/// background image and paints the list an opaque #161616. Zero shows the image and
         	/// gives the list a fully transparent background (alpha 0).
         	/// </summary>
         	public void HighContrast(){
	  			float[] rgba = new float[4] ;
	  			Int32 highContrast;
	  			Vconf.GetInt("db/menu/system/accessibility/highcontrast", out highContrast);
	  			Logger.E("MusicList View AppFrameWork highContrast = " + highContrast);
	  			if(highContrast != 0){
					bgImage.Opacity = 0.0f;
		 			rgba = FunctionUtil.Instance.GetHighContrast("#161616", 255);
		 			listView.BackgroundColor = new Color((float)rgba[0], (float)rgba[1], (float)rgba[2], (float)rgba[3]);

	  			}else{
		 			rgba = FunctionUtil.Instance.GetHighContrast("#000000", 0);
					bgImage.Opacity = 1.0f;
		 			listView.BackgroundColor = new Color((float)rgba[0], (float)rgba[1], (float)rgba[2], (float)rgba[3]);
	  			}		
	  		}

		    /// <summary>
		    /// Builds the view tree: musiclistView holds bgImage and then listView, and
		    /// musiclistView is added to parent. dataList feeds both Collection and the bridge, and
		    /// index becomes both the playing row and the initially focused row.
		    /// </summary>
		    public void createList(List<object> dataList, int index) {
		        Logger.E("[MusicListView]RenderView!");
		        Collection = dataList;
		        playingIndex = index;
		        musiclistView = new View();
		        musiclistView.Name = "MusicGridList";
		        musiclistView.Size2D = new Size2D(820, 1080);
		        musiclistView.Position = new Position(0, 0, 0);
		        musiclistView.PivotPoint = PivotPoint.TopLeft;
		       
				if(Global.GetInstance().IsReversed){
		 			bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "player_music_list_bg_Reversed.png");
				}else{
		 			bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "player_music_list_bg.png");
				}
				// Checked after the mirrored or normal choice above, so the lite image replaces
				// either one whatever IsReversed is.
				if(Utility.GetInstance().GetTizenLiteFlag()){
					bgImage = new ImageView(ResourceController.GetMusicPlayerImagePath() + "lite/player_music_list_bg.png");
		
				}
		        // The image is 20 pixels taller than the 1080-pixel panel it sits in.
		        bgImage.Size2D = new Size2D(820, 1100);
		        bgImage.Position = new Position(0, 0, 0);
		        bgImage.PivotPoint = PivotPoint.TopLeft;
		        musiclistView.Add(bgImage);

		        parent.Add(musiclistView);

		        Logger.E("[MusicListView]ListView start!!!!!!!!!!!!!");
		        listView = new ListView("C_ListBasic_White");
		        listView.Name = "ListView";
		        listView.ClippingMode = ClippingModeType.Disabled;
		        listView.Size2D = new Size2D(820, 1080);
		        listView.Margin = new Vector4(40, 48, 40, 16);
		        listView.PivotPoint = PivotPoint.TopLeft;
		        listView.ParentOrigin = ParentOrigin.TopLeft;
		        listView.Position = new Position(0, 0, 0);
		        musiclistView.Add(listView);
		      
		       
		        Logger.E("[MusicListView]ListView end!!!!!!!!!!!!!");
		        listView.ListEvent += OnListEvent;
		        // The bridge gets the same list and starting index as this view, so row positions
		        // match Collection.
		        adapter = new MusicListBridge(dataList, index);
		        listView.SetBridge(adapter);
		        listView.KeyEvent += OnKeyPressed;
		        listView.Focusable = true;

		         listView.FakeFocusEnable = false;

		        scrollVS = new ScrollBar("C_ScrollBar_BlackV");
		        scrollVS.Size2D = new Size2D(4, 1080);
				// In mirrored layout the 4-pixel bar sits at the left edge. Otherwise it sits at x
				// 815, ending at 819 inside the 820-wide panel.
				if(Global.GetInstance().IsReversed){
		 			scrollVS.Position = new Position(1 , 0, 0);
				}else{
		 			scrollVS.Position = new Position(815, 0, 0);
				}
		        scrollVS.ThumbSize = new Size(4, 100, 0);
		        scrollVS.PivotPoint = PivotPoint.TopLeft;
		        scrollVS.PositionUsesPivotPoint = true;
		        
		        listView.AttachScrollBar(scrollVS);
		        Logger.E("[MusicListView]test FocusItemIndex!");
		        listView.FocusItemIndex = playingIndex;
		        Loading.Attributes attr = new Loading.Attributes();
            	attr.FPS = 60;
            	string[] imgs = new string[15];
            	for(int i = 0; i < 15; ++i)
            	{
                	imgs[i] = ResourceController.GetMusicPlayerImagePath() + "equalizer/" + "p_music_playnow_" + string.Format("{0:00}",i + 1) + ".png";
            	}
				// Must come last, because it writes to bgImage and listView, which exist only from
				// this point.
				HighContrast();
		    }

		     /// <summary>
		     /// Handles list notifications. Only a focus change and a page move out do more than
		     /// log.
		     /// </summary>
		     void OnListEvent(object o, ListView.ListEventArgs e)
		    {
		        switch(e.EventType)
		        {
		        case ListView.ListEventType.FOCUS_CHANGED:
		            Logger.E("[MusicListView]focus changed from item " + e.param[0] + " to item " + e.param[1]);
		            // param[1] holds the newly focused row, which is used directly as the index
		            // into Collection.
		            ContentBaseModel itemBase = (ContentBaseModel)(Collection[e.param[1]]);
		            ContentModel item = itemBase.ItemData;
		            string readStr = item.ContentTitle;
		            string listCountStr = "";
		            // On the first focus the header is prepended. For a 12-item list TTS reads
		            // playlist, "12", the plural items text, then the title. A single item uses
		            // the singular text.
		            if(firstEnter){
		                if(Collection.Count > 1){
		                    listCountStr = Collection.Count.ToString() + "," + TextResources.TextResources.Resources.COM_TV_SID_ITEMS;
		                }else{
		                    listCountStr = Collection.Count.ToString() + "," +  TextResources.TextResources.Resources.COM_ITEM;
		                }
		                readStr = TextResources.TextResources.Resources.SID_PLAYLIST + "," + listCountStr + "," + readStr;
		                firstEnter = false;
		            }
		            Tts.Play(readStr);
		            break;
		        case ListView.ListEventType.ITEM_LOADED:
		            Logger.E("[MusicListView]+++++++++item " + e.param[0] + " is loaded+++++++++");
		            break;
		        case ListView.ListEventType.ITEM_UNLOADED:
		            Logger.E("[MusicListView]---------item " + e.param[0] + " is unloaded----------");
		            break;
		        // param[0] carries the direction. Trying to move past the top or the bottom
		        // reports Is_Top or Is_Bottom to the Bixby NLG handler. Any other direction does
		        // nothing.
		        case ListView.ListEventType.PAGE_MOVE_OUT:
		            Direction direction = (Direction)e.param[0];
		            Logger.E("[MusicListView]Page move out, direction: " + direction);
		            if(direction == Direction.VERTICAL_UP)
		            {
		                JsonData data = new JsonData();
		                data["paramName"] = "Current_Scroll";
		                data["paramAttr"] = "Is_Top";
		                data["paramAttrValue"] = "Yes";
		                EventMediator.Trigger("BixbyProcessNLG", data);
		            }
		            else if (direction == Direction.VERTICAL_DOWN)
		            {
		                JsonData data = new JsonData();
		                data["paramName"] = "Current_Scroll";
		                data["paramAttr"] = "Is_Bottom";
		                data["paramAttrValue"] = "Yes";
		                EventMediator.Trigger("BixbyProcessNLG", data);
		            }
		            break;
		        }
		    }

		    /// <summary>
		    /// Acts only on key-down. Returning true consumes the key and false lets it travel on.
		    /// Key-up events and the Info branch fall through to the final return true.
		    /// </summary>
		    private bool OnKeyPressed(object source, View.KeyEventArgs e)
		    {
		        if (e.Key.State == Key.StateType.Down)
		        {
		            Logger.E("[MusicListView]@@@@@@@@@@@@!!!!!!!!!!!!!");
		            Logger.E("[MusicListView] OnKeyPressed keyEventHandler:" + e.Key.KeyPressedName + "OnKeyPressed KeyCode:" + e.Key.KeyCode);
		            if (e.Key.KeyPressedName == "Return")
		            {
						string v_resName = "MP_SELECT_MUSIC";
						string v_RID = "EV307";
						string v_param = "";
						KpiLogger.Instance.Send(v_resName, v_RID, v_param);
		                // The old playing row is redrawn as available and not playing before
		                // playingIndex moves to the focused row. The new row's playing flag is not
		                // set here.
		                if (playingIndex != listView.FocusItemIndex)
		                {   
		                    ItemUpdate(playingIndex,true,false);
		                    playingIndex = listView.FocusItemIndex;
		                }
		                Logger.E("[MusicListView] OnKeyPressed focused item index:" + playingIndex);
		                EventMediator.Trigger("UpdateThumbnail", playingIndex);
		                // Bounds check on the list. When DataFlag is false the item's data is
		                // requested with IndexInList, and the model is marked played either way.
		                if(Collection.Count > playingIndex){
		                    ContentBaseModel item = (ContentBaseModel)(Collection[playingIndex]);
		                    if(!item.DataFlag){
		                        Logger.E("[MusicListView] OnKeyPressed item.DataFlag == false");
		                        EventMediator.Trigger("MusicPlayerGetItem", item.IndexInList);
		                    }
		                    ContentModel itemData = item.ItemData;
		                    itemData.Played = true;
		                }    
		                return true;
		            }
		            else if (e.Key.KeyPressedName == "Up")
		            {
		                // Up and Down are moved explicitly and consumed, so focus stays inside the
		                // list.
		                listView.Move("Up");
		                return true;
		            }
		            else if (e.Key.KeyPressedName == "Down")
		            {
		                listView.Move("Down");
		                return true;
		            }
		            else if (e.Key.KeyPressedName == "Left")
		            {
		            	// Returns false so Left can take focus out of the list, and the header
		            	// will be read again on return.
		            	Logger.E("[MusicListView]left key pressed");
		             	firstEnter = true;
		                return false;
		            }
		            else if (e.Key.KeyPressedName == "XF86Info")
		            {
		                // Collects the focused item's metadata into JSON, with duration, date and
		                // size formatted by FunctionUtil, and shows it in the info popup anchored
		                // to MusicGridList.
		                int index = listView.FocusItemIndex;
		                ContentBaseModel itemBase = (ContentBaseModel)(Collection[index]);
		                ContentModel itemData = itemBase.ItemData;
		                if(itemData != null){
		                    JsonData jdata = new JsonData();
		                    jdata["Title"] = itemData.ContentTitle; 
		                    jdata["Artist"] = itemData.Artist; 
		                    jdata["Album"] = itemData.Album; 
		                    jdata["Genre"] = itemData.Genre; 
		                    jdata["Duration"] = FunctionUtil.Instance.GetTimeString(itemData.Duration);
		                    jdata["LastSaved"] = FunctionUtil.Instance.GetDateString(itemData.Lastsaved);
		                    jdata["Format"] = itemData.Format;
		                    jdata["Size"] = FunctionUtil.Instance.convertSizeToText(itemData.Size);
		                    FunctionUtil.Instance.ShowInfoPopup(FunctionUtil.Instance.BgViewInstance,"MusicGridList",jdata);
		                }else{
		                    Logger.E("[MusicListView]OnKeyPressed itemView is null!");
		                }  
		            }
		            else
		            {
		                Logger.E("[MusicListView]OnKeyPressed not handle key!");
		                return false;
		            }
		        }
		        // Reached by key-up events and by the Info key, which are both consumed.
		        return true;
		    }
		    /// <summary>
		    /// o carries the new playing row as a boxed int. The old row's Isplaying flag is
		    /// cleared and redrawn through the adapter. Then playingIndex moves and focus follows
		    /// it.
		    /// </summary>
		    private void UpdatePlayingItem(object o){
		        int massageIndex = (int)o;
		        // Returns null when the old row is not currently loaded, and that value is passed
		        // to UpdateItem as it is.
		        TextItem itemView = listView.GetLoadedItemView(playingIndex) as TextItem;
		        Logger.E("[MusicListView] UpdatePlayingItem playingIndex: " + playingIndex);
		        object data = adapter.GetData(playingIndex);

		        ContentBaseModel itemBase = data as ContentBaseModel;
		        if(itemBase == null)
		        {
		            Logger.E("[MusicListView]UpdatePlayingItem itemBase is null, return");
		            return;
		        }
		        ContentModel item = itemBase.ItemData;

		        item.Isplaying = false;
		        adapter.UpdateItem(playingIndex, itemView);
		        Logger.E("[MusicListView] UpdatePlayingItem index:" + massageIndex);
		        playingIndex = massageIndex;    
		        listView.FocusItemIndex = playingIndex;
		        
		    }
		    private void SetFocus(object o){
		        Logger.E("[MusicListView] SetFocus");
		        if(listView == null){
		            Logger.E("[MusicListView] listView == null");
		            return;
		        }
		        // Focuses the row ten below the top visible row, clamped to the last row. With top
		        // 5 and 30 rows, focus goes to 15. With top 25 and 30 rows, it goes to 29.
		        int topIndex = listView.TopItemIndex;
		        int setFocusIndex;
		        if(topIndex + 10 < listView.NumOfItem){
		            setFocusIndex = topIndex + 10;
		        }else{
		            setFocusIndex = listView.NumOfItem - 1;
		        }
		        listView.FocusItemIndex = setFocusIndex;
		        Logger.E("[MusicListView] SetFocusIndex " + setFocusIndex);
		    }

		    public int GetPlayingIndex()
		    {
		        return playingIndex;
		    }

		    /// <summary>
		    /// Only stores the index. No row is redrawn and focus does not move.
		    /// </summary>
		    public void SetPlayingIndex(int index)
		    {
		        playingIndex = index;
		    }

		    /// <summary>
		    /// Writes the availability and playing flags into the item's model first. When the row
		    /// is not loaded, only the redraw through the adapter is skipped.
		    /// </summary>
		    public void ItemUpdate(int index, bool available, bool isplaying){
		        Logger.E("[MusicListView]ItemUpdate index " + index + " available " + available + " isplaying " + isplaying);
		        object data = adapter.GetData(index);

		        ContentBaseModel itemBase = data as ContentBaseModel;
		        if(itemBase == null)
		        {
		            Logger.E("[MusicListView]ItemUpdate itemBase is null, return");
		            return;
		        }
		        ContentModel item = itemBase.ItemData;

		        if (available)
		        {
		            item.Available = true;
		        }
		        else
		        {
					item.Available = false;
		        }

		        if (isplaying)
		        {
		            item.Isplaying = true;
		        }
		        else
		        {
					item.Isplaying = false;
		        }

		        TextItem itemView = listView.GetLoadedItemView(index) as TextItem;
	
		        if (itemView != null)
		        {
		            adapter.UpdateItem(index, itemView);
		        }
		        else
		        {
		            Logger.E("[MusicListView] itemview is null!!!!!");
		        }
		    }

		    private void UpdateListIcon(object o){
		        int index = (int)o;
		        // This local hides the playingIndex field and holds the focused row instead. The
		        // icon is redrawn only when the given index is the focused one.
		        int playingIndex = listView.FocusItemIndex;
		        Logger.E("[MusicListView] UpdateListIcon index: " + index + " focusIndex: " + playingIndex);
		        if(playingIndex.Equals(index))
		        {
		            TextItem itemView = listView.GetLoadedItemView(index) as TextItem;
		            if (itemView != null)
		            {
		                adapter.UpdateItem(index, itemView);
		            }else{
		                Logger.E("[MusicListView] UpdateListIcon itemview is null!!!!!");
		            }
		        }else{
		             Logger.E("[MusicListView] UpdateListIcon index is not same!!!!!");
		        }
		    }

		    /// <summary>
		    /// Bixby paging. Its null check covers calls made before createList or after
		    /// DestroyView.
		    /// </summary>
		    public  void bixbyNextPage(object o)
		    {
		        Logger.E("[MusicListView]bixbyNextPage ");
		        if(listView != null)
		        {
		            listView.PageDown();
		        }else{
		            Logger.E("[MusicListView]listview is null");
		        }
		    }

		    public  void bixbyPreviousPage(object o)
		    {
		        Logger.E("[MusicListView]bixbyPreviousPage ");
		        if(listView != null)
		        {
		            listView.PageUp();
		        }else{
		            Logger.E("[MusicListView]listview is null");
		        }
		    }

		    /// <summary>
		    /// Unsubscribes every mediator handler before any view is disposed, so no message
		    /// reaches a disposed list. The scroll bar is detached from the list before it is
		    /// disposed.
		    /// </summary>
		    public void DestroyView()
		    {
		        Logger.E("[MusicListView] DestroyView");
		        EventMediator.Remove("UpdatePlayingItem",UpdatePlayingItem);
		        EventMediator.Remove("SetGridListViewIndex",SetFocus);
				EventMediator.Remove("EventTypeHighcontrastChange", onHighContrast);
				EventMediator.Remove("UpdateListIcon", UpdateListIcon);
				EventMediator.Remove("MusicListVoiceNaviCmd", onProcessVoiceNavCmd);
				EventMediator.Remove("BixbyMusicNextPage", bixbyNextPage);
				EventMediator.Remove("BixbyMusicPreviousPage", bixbyPreviousPage);
		        listView.RemoveScrollBar(scrollVS);
		        scrollVS.Dispose();
		        scrollVS = null;
		       
		        // listView was added to musiclistView, not to parent, so it is taken from
		        // musiclistView, and musiclistView is then taken from parent.
		        musiclistView.Remove(listView);
		        (adapter as MusicListBridge)?.Destroy();
		        // List and key handlers are unhooked before the list is disposed and the field
		        // cleared.
		        listView.ListEvent -= OnListEvent;
		        listView.KeyEvent -= OnKeyPressed;
		        listView.Dispose();
		        listView = null;
		        parent.Remove(musiclistView);
		        musiclistView.Dispose();
		        musiclistView = null;
		    }
			
			/// <summary>
			/// o is the spoken text. The number taken from it counts visible rows starting at 1
			/// from the top row. With top row 20 and "3", focus goes to 22.
			/// </summary>
			private void onProcessVoiceNavCmd(object o)
			{   
				string processVoiceStr = (string)o;
				int voiceIndex = 0;
				Logger.E("MusicListView processVoiceCmd : " + processVoiceStr);
				if(listView == null){
					Logger.E(" MusicListView processVoiceCmd listView is null");
					return;
				}
               
				 voiceIndex = Utility.GetInstance().GetNumberFromText(processVoiceStr);

				int listTopIndex = listView.TopItemIndex;
				int itemIndex = listTopIndex + voiceIndex - 1;
				Logger.E("MusicListView processVoiceCmd itemIndex: " + itemIndex);
				// Positions past the end clamp to the last row.
				if(itemIndex > listView.NumOfItem - 1){
					itemIndex = listView.NumOfItem - 1;
				}

				listView.FocusItemIndex = itemIndex;
			}
		}
}
