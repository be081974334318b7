// Stands in for the TV platform: the UI commands of the stand-in host, registered by the UI toolkit's application:
//   key NAME  - a key press and release, delivered by the window (focused view and parents, window, focus manager);
//   keydown NAME, keyup NAME - the press and the release apart (a key held between them, e.g. with a wait);
//   dump      - the window's view tree on standard output, one view a line, indented by depth;
//   type TEXT - the platform's on-screen keyboard committing TEXT into the focused text field or editor.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Tizen.NUI.BaseComponents;
using Tizen.StandIn;

namespace Tizen.NUI
{
    public static class UIHost
    {
        static bool registered;

        internal static void Register()
        {
            if (registered)
                return;
            registered = true;
            Host.UICommands["key"] = words =>
            {
                for (int i = 1; i < words.Length; i++)
                    PressKey(words[i]);
            };
            Host.UICommands["keydown"] = words => FeedKey(words[1], Key.StateType.Down);
            Host.UICommands["keyup"] = words => FeedKey(words[1], Key.StateType.Up);
            Host.UICommands["type"] = words =>
            {
                string text = string.Join(" ", words, 1, words.Length - 1);
                View focused = FocusManager.Instance.GetCurrentFocusView();
                if (focused is TextField field)
                    field.Text += text;
                else if (focused is TextEditor editor)
                    editor.Text += text;
            };
            Host.UICommands["dump"] = words =>
            {
                Console.Out.Write(Dump(Window.Instance));
                Console.Out.Flush();
            };
        }

        /// <summary>Feeds a press and a release of the named key to the window.</summary>
        public static void PressKey(string name)
        {
            FeedKey(name, Key.StateType.Down);
            FeedKey(name, Key.StateType.Up);
        }

        static void FeedKey(string name, Key.StateType state)
        {
            string text = name.Length == 1 ? name : name == "space" ? " " : "";
            Window.Instance.FeedKey(new Key(name, state, 0, text) { Time = (uint)MainLoop.Now });
        }

        /// <summary>The window's layers and views, one a line, indented two spaces a level.</summary>
        public static string Dump(Window window)
        {
            var sb = new StringBuilder();
            View focused = FocusManager.Instance.GetCurrentFocusView();
            foreach (var layer in window.layers)
            {
                sb.Append("Layer");
                if (!string.IsNullOrEmpty(layer.Name))
                    sb.Append(" name=").Append(Quote(layer.Name));
                sb.Append(" visible=").Append(layer.Visibility ? "true" : "false").Append('\n');
                foreach (var child in layer.Children)
                    DumpView(sb, child, 1, focused);
            }
            return sb.ToString();
        }

        static void DumpView(StringBuilder sb, View view, int depth, View focused)
        {
            sb.Append(' ', depth * 2).Append(view.GetType().Name);
            if (!string.IsNullOrEmpty(view.Name))
                sb.Append(" name=").Append(Quote(view.Name));
            string text = view switch
            {
                TextLabel label => label.Text,
                TextField field => field.Text,
                TextEditor editor => editor.Text,
                _ => null,
            };
            if (!string.IsNullOrEmpty(text))
                sb.Append(" text=").Append(Quote(text));
            if (view is ImageView image && !string.IsNullOrEmpty(image.ResourceUrl))
                sb.Append(" url=").Append(Quote(image.ResourceUrl));
            sb.Append(" pos=").Append(F(view.PositionX)).Append(',').Append(F(view.PositionY));
            sb.Append(" size=").Append(F(view.SizeWidth)).Append('x').Append(F(view.SizeHeight));
            sb.Append(" visible=").Append(view.Visibility ? "true" : "false");
            if (view == focused)
                sb.Append(" *");
            sb.Append('\n');
            foreach (var child in view.Children)
                DumpView(sb, child, depth + 1, focused);
        }

        static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
    }
}
