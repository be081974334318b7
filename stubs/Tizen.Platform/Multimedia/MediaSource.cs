// Stands in for the TV platform: media sources handed to the player.
namespace Tizen.Multimedia
{
    public abstract class MediaSource
    {
    }

    public sealed class MediaUriSource : MediaSource
    {
        public MediaUriSource(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }
}
