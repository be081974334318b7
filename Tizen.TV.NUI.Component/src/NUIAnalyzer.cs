/*
 * Connects the running application to a native analyzer through Interop and answers its two
 * callbacks. A data request walks every window layer and its child views into an XML tree, which
 * is saved to a fixed file. A highlight request draws a red border box over a given screen
 * rectangle. Initialize must run before any callback can arrive. The highlight overlay view and
 * its border visual are static state: the first highlight creates them and later highlights only
 * move and resize them.
 */
using System;
using System.Xml;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.NUI
{
    internal static class NUIAnalyzer
    {
        /// <summary>
        /// Shared overlay state for NUIHighlightCallback; null until the first highlight, then
        /// reused for the life of the process.
        /// </summary>
        static VisualView visualView = null;
        static BorderVisual borderVisualMap = null;
        /// <summary>
        /// Each dump is saved here and overwrites the previous file, because XmlDocument.Save
        /// replaces an existing file.
        /// </summary>
        static readonly string ANALYZER_LOG_FILE_PATH = "/run/user/5001/dumpfile.log";

        /// <summary>
        /// Static fields keep the delegates handed to native code reachable, so the garbage
        /// collector cannot reclaim them while native code still holds them.
        /// </summary>
        private static Interop.NUIAnalyzer.NUIAnalyzerCallback RequestDataCallback;
        private static Interop.NUIAnalyzer.NUIAnalyzerHighlightCallback HighlightCallback;
        /// <summary>
        /// The order matters: initialize, connect with the application id, then register both
        /// callbacks. Any exception is logged and swallowed, and the steps after the failing one
        /// never run, so the analyzer stays unavailable without affecting the caller.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                RequestDataCallback = NUIAnalyzerCallback;
                HighlightCallback = NUIHighlightCallback;
                Interop.NUIAnalyzer.Initialize();
                Interop.NUIAnalyzer.Connect(Tizen.Applications.Application.Current.ApplicationInfo.ApplicationId);
                Interop.NUIAnalyzer.RegisterRequestCallback(RequestDataCallback);
                Interop.NUIAnalyzer.RegisterHighlighyCallback(HighlightCallback);
            }
            catch (Exception e)
            {
                TNLog.E("NUI Analyzer Initial Fail. Can not use Analyzer " + e.Message);
            }

        }
        /// <summary>
        /// On the first call, builds a transparent view at (x, y) with size w by h, raises it to
        /// the top and adds it to the default layer. Later calls only reposition and resize it. For
        /// example, (100, 50, 200, 80) puts the box at 100,50 with a 200x80 border.
        /// </summary>
        private static void NUIHighlightCallback(int x, int y,  int w, int h) {
            if(visualView == null)
			{
                visualView = new VisualView();
                visualView.BackgroundColor = Color.Transparent;
                visualView.Position2D = new Position2D(x, y);
                visualView.Size2D =new Size2D(w, h);
                visualView.RaiseToTop();
                Window.Instance.GetDefaultLayer().Add(visualView);
            }else{
                visualView.Position2D = new Position2D(x, y);
                visualView.Size2D =new Size2D(w, h);
            }
            // This check must follow the view setup, because the border is added to visualView.
            // Its size is kept equal to the view size, so the outline tracks the rectangle.
            if(borderVisualMap == null)
			{
                borderVisualMap = new BorderVisual();
                borderVisualMap.Color = Color.Red;
                borderVisualMap.BorderSize = 5.0f;
                borderVisualMap.Size = new Vector2(w,h);
                visualView.AddVisual("borderVisual1", borderVisualMap);
            }else{
                borderVisualMap.Size = new Vector2(w,h);
            }
        }
        private static void NUIAnalyzerCallback()
        {
            TNLog.E("ORIN NUIAnalyzerCallback");
            AnalyzerSearchDump();
        }
      
        /// <summary>
        /// Starts from a fresh document with a single NUI root and adds one subtree per layer, in
        /// layer index order. A null layer throws before Save, so no file is written for that
        /// request.
        /// </summary>
        private static void AnalyzerSearchDump(View parent = null)
        {
            XmlDocument doc = new XmlDocument(); 

			XmlNode nui = doc.CreateElement("NUI");
			doc.AppendChild(nui);
			 for (int i = 0; i < (int)Window.Instance.LayerCount; i++)
            {
                Layer layer = Window.Instance.GetLayer((uint)i);
                if (layer == null)
                {
                    throw new ArgumentNullException("Layer is null!!!");
                }
                TraverseObject(doc, nui, layer, 1, layer.Visibility);
            }
            doc.Save(ANALYZER_LOG_FILE_PATH);
		}

		/// <summary>
		/// Adds X, Y, Pivot, PivotX, PivotY, W, H, Visible, Focusable, Focus and BGcolor children
		/// to item. When PositionUsesPivotPoint is set, the pivot share of the current size is
		/// subtracted. For example, ScreenPosition.X 300, PivotPoint.X 0.5 and width 200 give 300 -
		/// 100 = 200.
		/// </summary>
		private static void GetBaseInfo(View obj, XmlDocument doc, XmlNode item){
			XmlNode X = doc.CreateElement("X");
			float PosX = 0.0f;
			if(obj.PositionUsesPivotPoint){
				PosX = obj.ScreenPosition.X - obj.PivotPoint.X * obj.CurrentSize.Width;
			}else{
				PosX = obj.ScreenPosition.X;
			}
			X.InnerText = PosX.ToString();
			item.AppendChild(X);

			XmlNode Y = doc.CreateElement("Y");
			float PosY = 0.0f;
			if(obj.PositionUsesPivotPoint){
				PosY = obj.ScreenPosition.Y - obj.PivotPoint.Y * obj.CurrentSize.Height;
			}else{
				PosY = obj.ScreenPosition.Y;
			}
			Y.InnerText = PosY.ToString();
			item.AppendChild(Y);

            XmlNode Pivot = doc.CreateElement("Pivot");
			Pivot.InnerText = obj.PositionUsesPivotPoint.ToString();
			item.AppendChild(Pivot);

			XmlNode PivotX = doc.CreateElement("PivotX");
			PivotX.InnerText = obj.PivotPoint.X.ToString();
			item.AppendChild(PivotX);

			XmlNode PivotY = doc.CreateElement("PivotY");
			PivotY.InnerText = obj.PivotPoint.Y.ToString();
			item.AppendChild(PivotY);

			XmlNode W = doc.CreateElement("W");
			W.InnerText = obj.CurrentSize.Width.ToString();
			item.AppendChild(W);

			XmlNode H = doc.CreateElement("H");
			H.InnerText = obj.CurrentSize.Height.ToString();
			item.AppendChild(H);

			XmlNode Visible = doc.CreateElement("Visible");
			Visible.InnerText = obj.Visibility.ToString();
			item.AppendChild(Visible);

			XmlNode Focusable = doc.CreateElement("Focusable");
			Focusable.InnerText = obj.Focusable.ToString();
			item.AppendChild(Focusable);

			XmlNode Focus = doc.CreateElement("Focus");
			Focus.InnerText =obj.HasFocus().ToString();
			item.AppendChild(Focus);

			XmlNode BGcolor = doc.CreateElement("BGcolor");
			BGcolor.InnerText = obj.BackgroundColor.ToString();
			item.AppendChild(BGcolor);
		}
		/// <summary>
		/// Only TextEditor, TextField and TextLabel produce a TEXT element, checked in that order.
		/// A null Text is written as " none ". Any other view adds nothing.
		/// </summary>
		private static void GetTextInfo(View obj, XmlDocument doc, XmlNode item){
 			string text = null;
			bool isText = false;
			XmlNode BGcolor = doc.CreateElement("TEXT");
 			if(obj is TextEditor){
                TextEditor teditor = obj as TextEditor;
                text = teditor.Text;
                isText = true;
            }else if(obj is TextField){
            	TextField tfield = obj as TextField;
            	text = tfield.Text;
            	isText = true;
            }else if(obj is TextLabel){
            	TextLabel tlable = obj as TextLabel;
            	text = tlable.Text;
            	isText = true;
            }
            if(isText){
	            if(text != null) {
					BGcolor.InnerText = text;
	            }else{
					BGcolor.InnerText = " none ";
	            }
				item.AppendChild(BGcolor);
            }
		}
		/// <summary>
		/// Adds an IMG element only for an ImageView. An empty ResourceUrl is written as " none ".
		/// </summary>
		private static void GetImageInfo(View obj, XmlDocument doc, XmlNode item){
	        if(obj is ImageView){
	        	ImageView iview = obj as ImageView;  	

				XmlNode BGcolor = doc.CreateElement("IMG");
				if(iview.ResourceUrl != ""){
					BGcolor.InnerText = iview.ResourceUrl;
				}else{
					BGcolor.InnerText = " none ";
				}
				item.AppendChild(BGcolor);
			}
	}
		/// <summary>
		/// Adds a Style element only for a Control. An empty ControlStyle is written as " none ".
		/// </summary>
		private static void GetStyleInfo(View obj, XmlDocument doc, XmlNode item){
	        if(obj is Control){
	        	Control control = obj as Control;  	

				XmlNode BGcolor = doc.CreateElement("Style");
				if(control.ControlStyle != ""){
					BGcolor.InnerText = control.ControlStyle;
				}else{
					BGcolor.InnerText = " none ";
				}
				item.AppendChild(BGcolor);
			}
	}

        /// <summary>
        /// Each node records its runtime type name and its hash code as an ID. Views get their
        /// base, text, image and style details and then recurse into their children; Layers only
        /// recurse. Any other Animatable returns before it is appended, so neither it nor its
        /// subtree appears. Children are attached to item before item is attached to parent.
        /// </summary>
        private static void TraverseObject(XmlDocument doc, XmlNode parent, Animatable obj, int depth, bool parentVisiblity)
            {
            if (obj == null)
                return;
			XmlNode item = doc.CreateElement("object");

			XmlNode type = doc.CreateElement("Type");
			type.InnerText = obj.GetType().Name;
			item.AppendChild(type);

			XmlNode ID = doc.CreateElement("ID");
			ID.InnerText = obj.GetHashCode().ToString();
			item.AppendChild(ID);

            if (obj is View)
            {
				View view = obj as View;  	
	        	GetBaseInfo(view, doc, item);
	        	GetTextInfo(view, doc, item);
	        	GetImageInfo(view, doc, item);
	        	GetStyleInfo(view, doc, item);
                for (int i = 0; i < (int)view.ChildCount; i++)
                {
                    // The visibility passed down is the AND of this view's Visibility and every
                    // ancestor's, so one hidden ancestor makes the whole subtree false.
                    TraverseObject(doc, item, view.GetChildAt((uint)i), depth + 1, view.Visibility & parentVisiblity);
                }
            }
            else if (obj is Layer)
            {
                Layer layer = obj as Layer;
                for (int i = 0; i < (int)layer.ChildCount; i++)
                {
                    TraverseObject(doc, item, layer.GetChildAt((uint)i), depth + 1, layer.Visibility & parentVisiblity);
                }
            }else{
				return;
			}
			parent.AppendChild(item);
        }
	}
}
