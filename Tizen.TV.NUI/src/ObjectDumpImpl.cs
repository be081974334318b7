using System;
using System.IO;
using System.Text;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Writes the object dump that ObjectDumper asks for: the window's layers and views, one a
    /// line, indented by depth. The dump goes to the log, or to a file in the application's data
    /// folder when the request asked for a file.
    /// </summary>
    internal static class ObjectDumpImpl
    {
        private const string DumpFileName = "nui_object_dump.txt";

        internal static void Instance_ObjectDumpTriggered(bool toFile)
        {
            string dump = Dump(Window.Instance);
            if (toFile)
            {
                string folder = Tizen.Applications.Application.Current?.DirectoryInfo.Data ?? Path.GetTempPath();
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, DumpFileName), dump);
            }
            else
            {
                foreach (string line in dump.Split('\n'))
                {
                    if (line.Length > 0)
                    {
                        Tizen.Log.Info("TV.NUI", line);
                    }
                }
            }
        }

        internal static string Dump(Window window)
        {
            StringBuilder sb = new StringBuilder();
            for (uint i = 0; i < window.LayerCount; i++)
            {
                Layer layer = window.GetLayer(i);
                sb.Append("Layer ").Append(i).Append(" children=").Append(layer.ChildCount).Append('\n');
                for (uint c = 0; c < layer.ChildCount; c++)
                {
                    DumpView(sb, layer.GetChildAt(c), 1);
                }
            }
            return sb.ToString();
        }

        private static void DumpView(StringBuilder sb, View view, int depth)
        {
            sb.Append(' ', depth * 2).Append(view.GetType().Name)
              .Append(" name=").Append(view.Name)
              .Append(" pos=").Append(view.PositionX).Append(',').Append(view.PositionY)
              .Append(" size=").Append(view.SizeWidth).Append('x').Append(view.SizeHeight)
              .Append(" visible=").Append(view.Visibility)
              .Append('\n');
            for (uint c = 0; c < view.ChildCount; c++)
            {
                DumpView(sb, view.GetChildAt(c), depth + 1);
            }
        }
    }
}
