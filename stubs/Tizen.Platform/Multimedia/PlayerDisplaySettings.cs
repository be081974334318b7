// Stands in for the TV platform: the player's display settings, kept in memory.
namespace Tizen.Multimedia
{
    public enum PlayerDisplayMode
    {
        LetterBox,
        Roi,
    }

    public class PlayerDisplaySettings
    {
        protected PlayerDisplaySettings(Player player)
        {
            Player = player;
        }

        protected Player Player { get; }

        public PlayerDisplayMode Mode { get; set; }

        public Rectangle Roi { get; private set; }

        public void SetRoi(Rectangle roi)
        {
            Roi = roi;
        }
    }
}
