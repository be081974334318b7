/*
 * Builds a demo tile and the factory that turns JSON into such tiles. DemoView stacks a full-size
 * image under a centred text label, and dims both to half opacity when unfocused. DemoViewFactory
 * parses each JSON string on every call, then uses the entity's class_id (and for one class also
 * its id) to decide whether it handles the item and what size it reports. It then creates or
 * reuses a DemoView and fills it from the JSON. Malformed JSON makes every factory method fall
 * back to null or false.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Demo;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using static Tizen.NUI.HorizontalAlignment;

namespace Tizen.Tv.App.FirstScreen.Components.CompDemo.UI
{
    public class DemoView : View
    {
        private readonly ImageView imageView;
        private readonly TextLabel textView;

        public DemoView()
        {
            imageView = new ImageView()
            {
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
            };
            // The image is added first so it sits beneath the label in the child order.
            Add(imageView);

            textView = new TextLabel()
            {
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.UseNaturalSize,
                PivotPoint = Tizen.NUI.Position.PivotPointCenter,
                ParentOrigin = Tizen.NUI.Position.ParentOriginCenter,
                PositionUsesPivotPoint = true,
                PointSize = 24.0f,
                HorizontalAlignment = Center
            };
            Add(textView);

            // Keeps the label drawn above the image, so the title stays visible over the icon.
            textView.RaiseToTop();

            // Every new view starts in the dimmed 0.5 opacity state until the factory forwards a
            // focus event.
            OnUnfocused();
        }

        public void OnFocused()
        {
            imageView.Opacity = 1.0f;
            textView.Opacity = 1.0f;
        }

        public void OnUnfocused()
        {
            imageView.Opacity = 0.5f;
            textView.Opacity = 0.5f;
        }

        /// <summary>
        /// Reads the "focused_icon" and "title" strings from the JSON and returns the same view.
        /// This lets CreateOrUpdateView return a new or reused view in one expression.
        /// </summary>
        public DemoView Update(JObject uidata)
        {
            imageView.SetImage(uidata.Value<string>("focused_icon"));
            textView.Text = uidata.Value<string>("title");

            return this;
        }
    }

    public class DemoViewFactory : IViewFactory<DemoView>
    {
        public DemoViewFactory()
        {
            Logger.Debug("Creating DemoViewFactory");
        }

        /// <summary>
        /// Catches only Json.NET parse errors: it logs the raw text and returns null, and each
        /// caller turns that null into its own "cannot handle" result.
        /// </summary>
        private static JObject ParseJson(string json)
        {
            try
            {
                return JObject.Parse(json);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                Logger.Error($"Invalid json: {json}");
                return null;
            }
        }

        /// <summary>
        /// Both paths end in Update, so a reused view is refilled in place rather than replaced.
        /// Invalid JSON returns null without touching oldView.
        /// </summary>
        public DemoView CreateOrUpdateView(string json, DemoView oldView)
        {
            Logger.Debug($"DemoViewFactory.CreateOrUpdateView json = {json}");

            var jobj = ParseJson(json);
            if (jobj == null)
                return null;

            if (oldView != null)
                return oldView.Update(jobj);
            else
                return new DemoView().Update(jobj);
        }

        public string[] GetSupportedUiTypes()
        {
            return new string[] { "DemoLauncher", "DemoPreview" };
        }

        /// <summary>
        /// Ids of the GUI-select items this factory accepts; other GUI-select ids are rejected in
        /// CanCreateView.
        /// </summary>
        private static readonly HashSet<string> allowedNames = new HashSet<string> { "d/demo.layer.guiselect@ratio", "d/demo.layer.guiselect@exception" };

        /// <summary>
        /// Example: class_id equal to CompDemoGUISelect.CLASS_ID with id
        /// "d/demo.layer.guiselect@exception" gives true, while another id of that class gives
        /// false. A missing "entity" leaves classId null, which matches neither branch, so the
        /// result is false.
        /// </summary>
        public bool CanCreateView(string json)
        {
            var jobj = ParseJson(json);
            if (jobj == null)
                return false;

            var id = jobj["entity"]?.Value<string>("id");
            var classId = jobj["entity"]?.Value<string>("class_id");

            return classId == Demo.CompDemo.CLASS_ID ||
                (classId == CompDemoGUISelect.CLASS_ID && allowedNames.Contains(id));
        }

        public System.Drawing.Size? GetUnfocusedSize(string json)
        {
            var jobj = ParseJson(json);
            if (jobj == null)
                return null;

            var classId = jobj["entity"]?.Value<string>("class_id");

            // Demo items get 167x94 and GUI-select items 250x250; any other class gets null.
            return classId == Demo.CompDemo.CLASS_ID ? new System.Drawing.Size(167, 94) :
                classId == CompDemoGUISelect.CLASS_ID ? new System.Drawing.Size(250, 250) : (System.Drawing.Size?)null;
        }

        public System.Drawing.Size? GetFocusedSize(string json)
        {
            var jobj = ParseJson(json);
            if (jobj == null)
                return null;

            var classId = jobj["entity"]?.Value<string>("class_id");

            // The focused sizes grow from the unfocused ones: 167x94 becomes 245x138, and 250x250
            // becomes 320x320.
            return classId == Demo.CompDemo.CLASS_ID ? new System.Drawing.Size(245, 138) :
                classId == CompDemoGUISelect.CLASS_ID ? new System.Drawing.Size(320, 320) : (System.Drawing.Size?)null;
        }

        public void OnFocused(DemoView view)
        {
            // A null view is ignored by the null-conditional call.
            view?.OnFocused();
        }

        public void OnUnfocused(DemoView view)
        {
            view?.OnUnfocused();
        }

        /// <summary>
        /// Clicks produce no action for these tiles.
        /// </summary>
        public void OnClicked(DemoView view)
        {
        }
    }
}
