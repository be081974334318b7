/*
 * Holds one tile's launch parameters, which WebAppTileLauncher reads to choose and run a launch
 * path.
 */
namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppTileLaunchData
    {
        public string stored_id { get; set; }
        public string action_play_url { get; set; }
        public string action_type { get; set; }
        public string extra_app_id { get; set; }
        public long tile_id { get; set; }
        public string section_title { get; set; }
    }
}
