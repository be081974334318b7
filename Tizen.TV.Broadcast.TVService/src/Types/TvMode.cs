namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The antenna mode and service mode a request is for. A new TvMode has neither set.
    /// </summary>
    public class TvMode
    {
        public enum Tag
        {
            AntennaMode = 0,
            ServiceMode = 1
        }

        [Tag(Tag.AntennaMode)]
        private AntennaMode _antennaMode = AntennaMode.Undefined;

        [Tag(Tag.ServiceMode)]
        private ServiceMode _serviceMode = ServiceMode.Unknown;

        public AntennaMode antennaMode
        {
            get { return _antennaMode; }
            set { _antennaMode = value; }
        }

        public ServiceMode serviceMode
        {
            get { return _serviceMode; }
            set { _serviceMode = value; }
        }
    }
}
