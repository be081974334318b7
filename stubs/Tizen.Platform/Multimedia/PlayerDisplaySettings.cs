// Stands in for the TV platform: the player's display settings, kept in memory.
namespace Tizen.Multimedia
{
    public enum PlayerDisplayMode
    {
        Roi = 1,
    }

    public class PlayerDisplaySettings
    {
        protected PlayerDisplaySettings(Player player)
        {
            Player = player;
        }

        protected Player Player { get; }

        public PlayerDisplayMode Mode { get; set; }

        public void SetRoi(Rectangle roi)
        {
        }
    }
}
