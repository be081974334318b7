// Stands in for the TV platform: the TV viewer (org.tizen.tv-viewer). Launched with change_source=N it switches the
// TV to source N as the device does: the TV service's current source (stubs/native/tvs_api.c) becomes N, and the TV
// tells it through vconf memory/eden/source/current_source, {"source_type":"tv-service","source":NAME}, whose
// listeners hear the change on the main loop.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.StandIn
{
    static class TvViewer
    {
        // The names of the sources the programs switch to through the viewer (the TV service's source numbers).
        static readonly Dictionary<int, string> Names = new Dictionary<int, string>
        {
            { 0, "TV" }, { 1, "AV1" }, { 2, "AV2" }, { 3, "AV3" }, { 7, "COMP1" }, { 8, "COMP2" }, { 9, "COMP3" },
            { 13, "HDMI1" }, { 14, "HDMI2" }, { 15, "HDMI3" }, { 16, "HDMI4" },
        };

        internal static void Launched(IDictionary<string, object> data)
        {
            if (!data.TryGetValue("change_source", out object value) || !int.TryParse(value as string, out int source))
                return;
            ChangeSource(source);
            string name = Names.TryGetValue(source, out string known) ? known : source.ToString();
            VconfSetStr("memory/eden/source/current_source", "{\"source_type\":\"tv-service\",\"source\":\"" + name + "\"}");
        }

        [DllImport("libtvs-api.so", EntryPoint = "standin_tvs_change_source")]
        static extern void ChangeSource(int source);

        [DllImport("libvconf.so.0", EntryPoint = "vconf_set_str")]
        static extern int VconfSetStr(string key, string value);
    }
}
