/*
 * Draws a breadcrumb bar of folder names along a 1920-wide strip, with one text label per path
 * segment and an arrow image between segments, and keeps it on screen by hiding leading segments
 * behind a "..." label. Names arrive through the add and delete folder-path events subscribed in
 * RenderView and go to addPath and deletePath. Those two methods share the widget list, the
 * parallel width list, the next-position cursor and the hidden-widget count. RenderView must run
 * before any path is added, since it creates the strip that every label and arrow is added to. In
 * reversed layout each position is worked out left to right and then mirrored across the screen
 * width.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
 
namespace org.tizen.mycontents
{
    public class FolderPathView : View
    {
        private Tizen.NUI.BaseComponents.View titleView;             
        private Tizen.NUI.BaseComponents.View parentView;
        private Tizen.NUI.BaseComponents.View g_ellipsizeWidget=null;
        /// <summary>
        /// Folder names in order, with the device name at index 0; the count after adding decides
        /// whether addPath starts the trail or appends a segment.
        /// </summary>
        private List<string> g_folderPathArray=new List<string>();
        /// <summary>
        /// Widths parallel to g_allWidgetList: index 0 is the root label, then each segment adds an
        /// arrow at an odd index (IMAG_WIDTH) followed by its label at the next even index.
        /// </summary>
        private List<int> g_allWidgetWidthList = new List<int>();
        /// <summary>
        /// Labels and arrows of the trail in left-to-right order; the "..." label is held
        /// separately in g_ellipsizeWidget and is not shifted with these.
        /// </summary>
        private List<Tizen.NUI.BaseComponents.View> g_allWidgetList=new List<Tizen.NUI.BaseComponents.View>();
        /// <summary>
        /// Upper bound for any single label's width, so one long name cannot take the whole strip.
        /// </summary>
        private int MAX_WIDTH=800;
        /// <summary>
        /// Left-to-right x where the next arrow starts, i.e. the right end of the last label after
        /// shifting; reversed layout mirrors widgets, but this cursor stays in left-to-right terms.
        /// </summary>
        private int g_nextWidgetPos=0;
        private int LEFT_GAP=46;
        private  int IMAG_WIDTH=28;
        /// <summary>
        /// Distance by which addPath or deletePath shifts every widget in one call; reset to zero
        /// at the start of each adjustment.
        /// </summary>
        private int g_offset=0;
        /// <summary>
        /// Count of leading entries in g_allWidgetList that are hidden; addPath leaves it odd, so
        /// the first visible widget is an arrow that follows the "..." label.
        /// </summary>
        private int g_hideWidgetCount=0;
        /// <summary>
        /// True until the "..." label has been created once since the last clearAllPath.
        /// </summary>
        private bool firstCreateEllipsizeWidget = true;    
        /// <summary>
        /// Set when the "..." label is created again after an earlier one since the last clear;
        /// deletePath resets it when widgets are hidden.
        /// </summary>
        private bool g_ellipsizeWidgetNewCreate=false;

        /// <summary>
        /// Only stores the parent; CreateBGView later adds the strip to it, so a null parent would
        /// throw there.
        /// </summary>
        public FolderPathView(Tizen.NUI.BaseComponents.View parent=null)
        {
            parentView = parent; 
        }
        public void RenderView()
        {
            // Subscribes before building so later events reach this view; DestroyView removes the
            // same two handlers.
            EventMediator.On("EventTypeAddFolderPath",onAddFolderPath);
            EventMediator.On("EventTypeDelFolderPath",onDeleteFolderPath);
            // The strip has to exist before addPath, because every label and arrow is added to
            // titleView.
            CreateBGView();
            addPath(LaunchParamters.GetInstance().DeviceName);
        }

        public void ResetAllPath()
        {
            // Clearing empties g_folderPathArray, so the next addPath takes its first-entry branch
            // and rebuilds the root label.
            clearAllPath();
            addPath(LaunchParamters.GetInstance().DeviceName);
        }
        public    void onAddFolderPath(object o)
        {
            // The event payload is the folder name and is cast straight to string.
            string folderPath=(string)o;
            addPath(folderPath);
        }
        public    void onDeleteFolderPath(object o)
        {          
            // The payload is ignored; the last segment is always the one removed.
            deletePath();
        }

        public void ShowView()
        {
            titleView.Show();
            this.Show();
        }
        public void HideView()
        {
            Logger.E("[FolderPathView]HideView!");
            // Only the strip is hidden, whereas ShowView shows both the strip and this view.
            titleView.Hide();
        }
        public void DestroyView(ViewInfo viewInfo = null)
        {
            Logger.E("[FolderPathView]DestroyView!");          
            EventMediator.Remove("EventTypeAddFolderPath",onAddFolderPath);
            EventMediator.Remove("EventTypeDelFolderPath",onDeleteFolderPath);
            // Disposing the strip after unsubscribing keeps late events from adding widgets to a
            // disposed view.
            titleView.Dispose();
        }

        /// <summary>
        /// Measures text with a temporary label using the same font and point size as
        /// createTextWidget, so the measured width matches the drawn label; the width is the
        /// natural width plus one.
        /// </summary>
        private int getTextWidth(string text)
        {
            int textWidth = 0;
            Logger.E("getTextWidth >>>> text:"+text);          
            TextLabel calculateTxtLabel=new TextLabel();
            calculateTxtLabel.FontFamily="QuavilorOneUI_400 30px";
            calculateTxtLabel.PointSize = 30.0f;
            calculateTxtLabel.Text=text;
            textWidth = calculateTxtLabel.NaturalSize2D.Width+1;			
            Logger.E("getTextWidth >>>> textWidth:"+textWidth);          
            calculateTxtLabel.Dispose();
            return textWidth;
        }
        private View createImage(int imgXPos)
        {
             
            View imageArrow;
            // Reversed layout uses the left-pointing arrow so it still points toward the deeper
            // folder.
            if (Global.GetInstance().IsReversed)
                imageArrow=new ImageView(ResourceController.GetBrowserImagePath()+"/Arrow/mc_sub_arrow_l.png");
            else
                imageArrow=new ImageView(ResourceController.GetBrowserImagePath()+"/Arrow/mc_sub_arrow_r.png");
            // imgXPos is in left-to-right terms and callers mirror it afterwards; y 24 and size 28
            // put the arrow near the middle of the 78-high strip.
            imageArrow.Position = new Position((float)imgXPos,24,0);
            imageArrow.Size2D = new Size2D(IMAG_WIDTH,IMAG_WIDTH);
            imageArrow.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            imageArrow.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;

            titleView.Add(imageArrow);
            return imageArrow;    
    
        }
        /// <summary>
        /// Builds a single-line white label of the given width, 50 high at y 15, vertically
        /// centred, and attaches it to the strip.
        /// </summary>
        private View createTextWidget(int PostionX, int txtWidth, string txt, int opacity)
        {    
            // Add folder path Label 
            TextLabel  txtLabel=new TextLabel(); 
            txtLabel.ParentOrigin = ParentOrigin.TopLeft;
            txtLabel.PivotPoint = PivotPoint.TopLeft;
            txtLabel.Text=txt;
            txtLabel.Position = new Position(PostionX, 15,0);
            txtLabel.Size2D = new Size2D(txtWidth,50);
            txtLabel.PointSize = 30.0f;
            txtLabel.MultiLine = false;
            txtLabel.TextColor = Color.White;
            txtLabel.FontFamily="QuavilorOneUI_400 30px";
            txtLabel.VerticalAlignment =VerticalAlignment.Center;
            titleView.Add(txtLabel);
            return txtLabel; 
        }
        private void addPath(string text)
        {
            Logger.E("[FolderPathView]folder path list addPath >>>>> text:"+text);

            g_folderPathArray.Add(text);
            Logger.E("[FolderPathView]addPath >>>> g_folderPathArray.length:"+g_folderPathArray.Count); 
            // The first entry is the root: no arrow before it, and it starts LEFT_GAP from the
            // edge.
            if (g_folderPathArray.Count == 1) 
            {
                if(text!=null )
                {
                    int txtWidth = getTextWidth(text);
                    Logger.E("addPath, width:"+txtWidth);
                    if(txtWidth>MAX_WIDTH)
                    {
                        txtWidth=MAX_WIDTH;
                    }
                    g_nextWidgetPos = LEFT_GAP;
                    View txtLabel = createTextWidget(g_nextWidgetPos, txtWidth,text,255);
                    g_allWidgetWidthList.Add(txtWidth);
                    g_allWidgetList.Add(txtLabel); 
                    // Mirrors the x so the label's right edge sits LEFT_GAP from the right edge of
                    // the screen.
                    if(Global.GetInstance().IsReversed)
                        g_allWidgetList[g_allWidgetList.Count-1].PositionX=OSDDefines.SCREEN_W-g_allWidgetList[g_allWidgetList.Count-1].SizeWidth-g_allWidgetList[g_allWidgetList.Count-1].PositionX; 
                    // The cursor ends at the root label's right edge, e.g. 46 + 100 = 146 for a
                    // 100-wide name.
                    g_nextWidgetPos = g_nextWidgetPos + txtWidth;
                }
            }
            else if (g_folderPathArray.Count >= 2)
            {
                Logger.E("addPath >>>> length >=2 g_next Image WidgetPos:"+g_nextWidgetPos);
                int txtWidth = getTextWidth(text);
                Logger.E("addPath >>>> g_next  txtWidth:"+txtWidth);
                if(txtWidth>MAX_WIDTH)
                {
                    txtWidth=MAX_WIDTH;
                }
                // Created at the current cursor, but its x is set again once the arrow in front of
                // it has been placed.
                View g_nextTxtLabel = createTextWidget(g_nextWidgetPos, txtWidth,text,0);
                Logger.E("addPath g_nextWidgetPos + txtWidth + IMAG_WIDTH : "+(g_nextWidgetPos + txtWidth + IMAG_WIDTH));
                // The space check covers the new arrow plus the new label; from the 146 above, a
                // 200-wide name needs 146 + 200 + 28 = 374.
                if(g_nextWidgetPos + txtWidth + IMAG_WIDTH >= 1920)
                {
                    // Offset restarts at zero, and the ellipsis width (if created now) is
                    // subtracted so that the visible part leaves room after "...".
                    g_offset=0;
                    // The "..." label is created only once per overflow; while it exists, further
                    // overflows just hide more widgets.
                    if(g_ellipsizeWidget== null)
                    {
                        Logger.E("[FolderPathView]addPath careate g_ellipsizeWidget ");
                        int ellipsizeTxtW=getTextWidth("...");                    
                        Logger.E("[FolderPathView]ellipsizeTxtW :"+ellipsizeTxtW);                    
                        if(Global.GetInstance().IsReversed)
                            g_ellipsizeWidget = createTextWidget(OSDDefines.SCREEN_W-46-ellipsizeTxtW, ellipsizeTxtW,"...",255);
                        else
                            g_ellipsizeWidget = createTextWidget(LEFT_GAP, ellipsizeTxtW,"...",255); 
                        // The ellipsis takes the place where the root label began, so the shift
                        // left is reduced and the cursor pushed right by its width.
                        g_offset-=ellipsizeTxtW;
                        g_nextWidgetPos+=ellipsizeTxtW;
                        if(!firstCreateEllipsizeWidget)
                        {
                            g_ellipsizeWidgetNewCreate = true;
                        }
                        firstCreateEllipsizeWidget = false;
                    }

                    Logger.E("before find  g_hideWidgetCount:"+g_hideWidgetCount);
                    Logger.E("before find  g_allWidgetWidthList.length:"+g_allWidgetWidthList.Count);
                    // Hides widgets from the first visible one until the new arrow and label fit.
                    // E.g. widths [100,28,800,28,800], cursor 1802, new label 200 and "..." 40:
                    // cursor 1842, then i=0 gives 1742, i=1 gives 1714, i=2 gives 914 with offset
                    // 888, and 914+28+200 < 1920 stops at count 3.
                    for(int i=g_hideWidgetCount;i<g_allWidgetWidthList.Count;i++)
                    {
                        g_hideWidgetCount++;

                        Logger.E("g_hideWidgetCount : "+g_hideWidgetCount);

                        g_nextWidgetPos-=g_allWidgetWidthList[i];
                        g_offset+=g_allWidgetWidthList[i];       
                        if((g_nextWidgetPos + IMAG_WIDTH + txtWidth) < 1920)
                        {
                            break;
			}												     
                    }
                    // An even count would leave an arrow hidden and a label first visible; hiding
                    // one more keeps an arrow right after "...".
                    if(g_hideWidgetCount%2==0)
                    {
                        g_hideWidgetCount++;
                        g_offset+=g_allWidgetWidthList[g_hideWidgetCount-1];
                        g_nextWidgetPos -= g_allWidgetWidthList[g_hideWidgetCount-1];

                    }
                    Logger.E("addPath >>>> length >=2 g_offset : "+g_offset);
                    // Hidden widgets are still shifted so that deletePath can move them back by
                    // the same amounts; in the example the arrow at index 3 moves from 974 to 86,
                    // just after "..." (46 to 86).
                    for(int i=0;i<g_allWidgetList.Count;i++)
                    {
                        View tmp=g_allWidgetList[i];
                        if(i<g_hideWidgetCount)
                        {
                            tmp.Opacity=0.0f;
                        }
                        if(Global.GetInstance().IsReversed)
                            tmp.PositionX = tmp.PositionX+g_offset;
                        else
                            tmp.PositionX = tmp.PositionX-g_offset;                      
                    }                
                    Logger.E("[FolderPathView]after adjust g_nextWidgetPos : "+g_nextWidgetPos);
                }
                // Add image arrow
                Logger.E("createImage g_nextWidgetPos : "+g_nextWidgetPos);
                // The arrow starts at the cursor, which the hiding above may have moved back.
                g_allWidgetList.Add(createImage(g_nextWidgetPos));
                g_allWidgetWidthList.Add(IMAG_WIDTH);

                // Mirroring happens after the arrow is added, using its left-to-right x.
                if(Global.GetInstance().IsReversed)
                    g_allWidgetList[g_allWidgetList.Count-1].PositionX=OSDDefines.SCREEN_W-g_allWidgetList[g_allWidgetList.Count-1].SizeWidth-g_allWidgetList[g_allWidgetList.Count-1].PositionX; 

                g_nextWidgetPos+=IMAG_WIDTH;             
                // The label starts right after the arrow, e.g. 914 + 28 = 942, and the cursor then
                // ends at 1142.
                g_nextTxtLabel.PositionX=g_nextWidgetPos; 
                g_allWidgetList.Add(g_nextTxtLabel);
                g_allWidgetWidthList.Add(txtWidth);
                g_nextWidgetPos+=txtWidth;
                Logger.E("After add g_allWidgetList count "+g_allWidgetList.Count);

                if(Global.GetInstance().IsReversed)
                    g_allWidgetList[g_allWidgetList.Count-1].PositionX=OSDDefines.SCREEN_W-g_allWidgetList[g_allWidgetList.Count-1].SizeWidth-g_allWidgetList[g_allWidgetList.Count-1].PositionX; 


            }
        }
        /// <summary>
        /// Creates the full-width, 78-high strip at y 120 that holds every label and arrow.
        /// </summary>
        private void CreateBGView()
        {
            titleView = new Tizen.NUI.BaseComponents.View();
            titleView.Size2D = new Size2D(1920, 78);
            titleView.Position = new Position(0, 120, 0);
            titleView.ParentOrigin = ParentOrigin.TopLeft;
            titleView.PivotPoint = PivotPoint.TopLeft;
            parentView.Add(titleView);
        }

        /// <summary>
        /// Logs the changed property name; the ContentModel branch takes no action.
        /// </summary>
        private void Update(object sender, PropertyChangedEventArgs e)
        {			
            Logger.E("[FolderPathView.cs@PropertyChanged's callback, Update, e.PropertyName = "+e.PropertyName);        
            if (e.PropertyName.Equals("ContentModel"))
            {

            }
        }
        /// <summary>
        /// Disposes the "..." label and every trail widget and resets all counters and flags,
        /// leaving the view ready for a fresh root entry.
        /// </summary>
        public void clearAllPath()
        {
            Logger.E("[FolderPathView]Clear all path, path count: "+g_folderPathArray.Count);

            // Clear Ellipsize widget
            if (g_ellipsizeWidget!= null)
            {
                g_ellipsizeWidget.Hide();					
                g_ellipsizeWidget.Dispose();
                g_ellipsizeWidget = null;				
            }
            // Clear all width list
            g_allWidgetWidthList.Clear();           
            firstCreateEllipsizeWidget = true;
            g_ellipsizeWidgetNewCreate = false;
            g_nextWidgetPos = 0;
            g_offset = 0;
            // Clear folder path
            g_folderPathArray.Clear();
            g_hideWidgetCount=0;
            // Clear all child
            int allWidgetCount=g_allWidgetList.Count;
            // Removes from the end so RemoveAt never shifts the indices still to be visited.
            for(int i=allWidgetCount-1;i>=0;i--)
            {
                Tizen.NUI.BaseComponents.View item=g_allWidgetList[i];
                g_allWidgetList.RemoveAt(i);
                // Remove and delete folder path children
                titleView.Remove(item);
                item.Hide();
                item.Dispose();
                item=null;
            }
            g_allWidgetList.Clear();

        }
        /// <summary>
        /// Removes the last segment's label and arrow, then brings back hidden leading widgets, as
        /// far as space allows.
        /// </summary>
        private void deletePath()
        {
            //---remove the folder name and image widget--------
            Logger.E("[FolderPathView] deletePath");

            int folderCount=g_folderPathArray.Count;	
            Logger.E("[FolderPathView] deletePath >>>>> folderCount:"+folderCount);
            Logger.E("deletePath >>>>> g_nextWidgetPos:"+g_nextWidgetPos);
            // With a single entry nothing is removed, so the root label always stays.
            if(folderCount >= 2)
            {
                //Remove txt widget
                View txtWidget=g_allWidgetList[g_allWidgetList.Count-1];
                g_allWidgetList.RemoveAt(g_allWidgetList.Count-1);
                Logger.E("deletePath g_WidgetStack last widget >>> folder name:"+txtWidget.Name);
                // Remove and delete folder path children
                titleView.Remove(txtWidget);
                txtWidget.Hide();
                txtWidget.Dispose();
                txtWidget=null;
                // The cursor moves back by each removed width, first the label and then its arrow.
                g_nextWidgetPos-=g_allWidgetWidthList[g_allWidgetWidthList.Count-1];
                Logger.E("deletePath g_widgetWidth>>> folder name Width:"+g_allWidgetWidthList[g_allWidgetWidthList.Count-1]);
                g_allWidgetWidthList.RemoveAt(g_allWidgetWidthList.Count-1); 

                //Remove image widget
                txtWidget=g_allWidgetList[g_allWidgetList.Count-1];
                g_allWidgetList.RemoveAt(g_allWidgetList.Count-1);
                // Remove and delete folder path children
                titleView.Remove(txtWidget);
                txtWidget.Hide();
                txtWidget.Dispose();
                txtWidget=null;
                g_nextWidgetPos-=g_allWidgetWidthList[g_allWidgetWidthList.Count-1];
                Logger.E("deletePath g_widgetWidth>>> image Width:"+g_allWidgetWidthList[g_allWidgetWidthList.Count-1]);
                g_allWidgetWidthList.RemoveAt(g_allWidgetWidthList.Count-1);

                //Remove folder path
                Logger.E("deletePath last g_folderPathArray>>> folder name:"+g_folderPathArray[g_folderPathArray.Count-1]);
                g_folderPathArray.RemoveAt(g_folderPathArray.Count-1);

                // From here the offset builds up the distance by which restored widgets move
                // right.
                g_offset=0;
                bool outOfRange = false;  
                if(g_hideWidgetCount > 0 )
                {		                        
         
                    if(g_ellipsizeWidgetNewCreate)
                        g_ellipsizeWidgetNewCreate = false;     
                }

                // Restores hidden widgets until none remain hidden or the next one does not fit.
                // Continuing the addPath example: deleting the 200 label and arrow leaves cursor
                // 914; restoring label 2 and arrow 1 gives 1742, then the root gives 1842, minus
                // the 40 of "..." gives 1802 and offset 888.
                while((g_hideWidgetCount > 0) && (!outOfRange))
                {
                    Logger.E("deletePath >>>>>  g_hideWidgetCount: "+g_hideWidgetCount);
                    Logger.E("deletePath >>>>> enter adjust  g_nextWidgetPos: "+g_nextWidgetPos);
                    if (g_hideWidgetCount>1)
                    {                            
                        // With an odd count, i is the last hidden label and i-1 the arrow before
                        // it, so each step restores one label and its arrow.
                        for(int  i= g_hideWidgetCount-1;i>0;i-=2)
                        {
                            Logger.E("[FolderPathView] g_WidgetStack  i :"+ i);

                            int w=g_allWidgetWidthList[i];

                            Logger.E("[FolderPathView] deletePath >>>>>  g_nextWidgetPos + IMAG_WIDTH + g_widgetWidth[i]:"+(g_nextWidgetPos + IMAG_WIDTH + g_allWidgetWidthList[i]));                            

                            Logger.E("[FolderPathView]text width w:"+w);
                            Logger.E("g_nextWidgetPos:"+g_nextWidgetPos);
                            // The check uses the label's width plus IMAG_WIDTH, the same total as
                            // the arrow and label restored by this step.
                            if((g_nextWidgetPos+IMAG_WIDTH+w)>1920)
                            {
                                Logger.E("[FolderPathView] No enough space");
                                outOfRange = true;
                                break;
                            }
                            g_nextWidgetPos =(g_nextWidgetPos + g_allWidgetWidthList[i-1] + g_allWidgetWidthList[i]);		                       
                            g_offset = g_offset + g_allWidgetWidthList[i-1] + g_allWidgetWidthList[i];
                            g_hideWidgetCount -= 2;
                            // At one, only the root label remains hidden, and the else branch
                            // deals with it on the next pass.
                            if(g_hideWidgetCount <= 1)
                            {
                                //Restore all widget 
                                break;
                            }                   
                        }
			}
                    else // We just have Ellipsize widget, so that we need to remove image widget: "/"
                    {
                        // Restoring the root needs only its own width, because the "..." label it
                        // replaces is taken out in the same step.
                        int w=g_allWidgetWidthList[0];
                        Logger.E("text width w:"+w);
                        if((g_nextWidgetPos+w)>1920)
                        { 
                            outOfRange = true;
                            break;
                        }                              
                        g_nextWidgetPos = g_nextWidgetPos + g_allWidgetWidthList[0];		               
                        g_offset = g_offset + g_allWidgetWidthList[0];
                        g_hideWidgetCount--;
                        // The "..." width comes off the offset and the cursor because that label
                        // goes away once the root is shown.
                        int ellipsizeTxtW=getTextWidth("...");
                        g_offset -= ellipsizeTxtW;
                        g_nextWidgetPos -= ellipsizeTxtW;
                    }
                }
                // With nothing hidden, the "..." label is no longer needed and is disposed.
                if(g_hideWidgetCount == 0)
                {  
                    if(g_ellipsizeWidget!= null)
                    {
                        g_ellipsizeWidget.Opacity=0.0f;					

                        g_ellipsizeWidget.Dispose();	
                        g_ellipsizeWidget=null;
                    }
                }

                Logger.E("[FolderPathView]deletePath >>>>>  g_offset: "+g_offset); 
                // Shifts every widget right (left in reversed layout) by the total restored width.
                if(g_offset>0)
                {
                    for(int i=0;i<g_allWidgetList.Count;i++)
                    {
                        View item=g_allWidgetList[i];
                        if(Global.GetInstance().IsReversed)
                            item.PositionX = item.PositionX-g_offset;
                        else
                            item.PositionX = item.PositionX+g_offset;
					
                        // Only widgets at or beyond the remaining hidden count become visible
                        // again.
                        if(i>=g_hideWidgetCount)
                        {
                            item.Opacity=255.0f;
                        }
                    }
                }                           
            }
            Logger.E("[FolderPathView] deletePath >>>>> after delete folderCount:"+g_folderPathArray.Count);	
            Logger.E("[FolderPathView] deletePath >>>>> after delete g_nextWidgetPos:"+g_nextWidgetPos);	
        }
    } // End of class FolderPathView
} // End of namespace org.tizen.mycontents
