using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// Keeps the services one way of discovery has found, at most one per Id, and tells the
    /// listener of each one added or removed.
    /// </summary>
    public abstract class SearchProvider
    {
        private readonly object sync = new object();
        private readonly List<Service> services = new List<Service>();
        private readonly Search.ISearchListener searchListener;

        public bool Searching { get; protected set; } = false;

        protected SearchProvider()
        {
        }

        protected SearchProvider(Search.ISearchListener searchListener)
        {
            this.searchListener = searchListener;
        }

        public abstract void Start();

        public abstract bool Stop();

        public List<Service> GetServices()
        {
            lock (sync)
            {
                return new List<Service>(services);
            }
        }

        public Service GetServiceById(string id)
        {
            lock (sync)
            {
                return services.Find(x => x.Id == id);
            }
        }

        protected void ClearServices()
        {
            lock (sync)
            {
                services.Clear();
            }
        }

        /// <summary>
        /// A service whose Id is already known is not added again and not told.
        /// </summary>
        protected void AddService(Service service)
        {
            lock (sync)
            {
                if (services.Exists(x => x.Id == service.Id))
                {
                    return;
                }
                services.Add(service);
            }
            searchListener?.OnFound(service);
        }

        protected void RemoveServiceAndNotify(Service service)
        {
            bool removed;
            lock (sync)
            {
                removed = services.Remove(service);
            }
            if (removed)
            {
                searchListener?.OnLost(service);
            }
        }
    }
}
