namespace SmartView
{
    public class Search
    {
        /// <summary>
        /// Told of every service a search provider finds or loses.
        /// </summary>
        public interface ISearchListener
        {
            void OnFound(Service service);

            void OnLost(Service service);
        }
    }
}
