using Tizen;

using System;
using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// The clients are keyed by Id, and at most one entry exists per id. myClient is a cached
    /// reference to an entry and is not removed along with it.
    /// </summary>
    public class Clients
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";

        private Dictionary<string, Client> clients = new Dictionary<string, Client>();
        private string myClientId;
        private Client host;
        private Client myClient;

        private Channel channel;

        /// <summary>
        /// 
        /// Client's lists constructor
        /// 
        /// Note: This is used internally.
        /// Clients object is created when you join to Channel
        ///         
        /// \param ch Which channel joined ?
        /// 
        /// </summary>
        public Clients(Channel ch)
        {
            try
            {
                privTest.PrivilegeChecker();
                channel = ch;
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }

        /// <summary>
        /// 
        /// Getting a specific client.
        /// 
        /// \param clientId This client you want to find out
        /// 
        /// \return If this client is found, return Client Object. Otherwise null
        /// 
        /// </summary>
        public Client Get(string clientId)
        {
            Client client;
            // A missing id returns null. A null clientId makes Dictionary throw
            // ArgumentNullException.
            this.clients.TryGetValue(clientId, out client);
            return client;
        }

        /// <summary>
        /// 
        /// Getting host client.
        /// 
        /// \return If host client is found, return Client Object. Otherwise null
        /// 
        /// </summary>
        public Client GetHost()
        {
            // The first client found with Host set is cached. The cache is dropped once that client
            // is no longer in the list, so a host that left is not returned afterwards.
            Client cached;
            if (this.host == null || !this.clients.TryGetValue(this.host.Id, out cached) || !ReferenceEquals(cached, this.host))
            {
                this.host = null;
                foreach (var client in this.clients.Values)
                {
                    if (client.Host)
                    {
                        this.host = client;
                        break;
                    }
                }
            }
            return this.host;
        }

        /// <summary>
        /// 
        /// Gget myself
        /// 
        /// \return If my client is found, return Client Object. Otherwise null
        /// 
        /// </summary>
        public Client Me()
        {
            if (this.myClientId != null)
            {
                var client = this.Get(this.myClientId);
                // The cache is refreshed only when a client with the current id exists. If that
                // entry has gone, the last known myClient is still returned.
                if (client != null && !client.Equals(this.myClient))
                {
                    this.myClient = client;
                }
            }
            return this.myClient;
        }

        /// <summary>
        /// 
        /// Check the client is me ?
        /// 
        /// \param client Client Object. You check this client is myself or not.
        /// 
        /// \return true myself false others
        /// </summary>
        public bool IsMe(Client client)
        {
            // Throws when client or its Id is null. When myClientId is null the result is false.
            return client.Id.Equals(this.myClientId);
        }

        /// <summary>
        /// 
        /// Getting a list size
        /// 
        /// \return Number of Clients
        /// 
        /// </summary>
        public int Size()
        {
            return this.clients.Count;
        }

        /// <summary>
        /// 
        /// Set myclientid.
        /// Note that this method is used internally.
        /// 
        /// \param clientId id of myself client
        /// 
        /// </summary>
        public void SetMyClientId(string clientId)
        {
            this.myClientId = clientId;
            var client = this.Get(this.myClientId);
            // If this client has not been added yet, myClient keeps its earlier value until Me()
            // finds the id later.
            if (client != null)
            {
                this.myClient = client;
            }
        }

        /// <summary>
        /// 
        /// Reset myclientid.
        /// Note that this method is used internally.
        /// </summary>
        /// 
        public void Reset()
        {
            // The cached myClient is kept here. Me() can still return the old myClient after a
            // reset.
            this.myClientId = null;
            this.clients.Clear();
        }

        /// <summary>
        /// 
        /// Add client list.
        /// Note that this method is used internally.
        /// 
        /// </summary>
        /// <param name="clientList">List of client</param>

        public void Add(List<Client> clientList)
        {
            foreach (Client client in clientList)
            {
                this.Add(client);
            }
        }

        /// <summary>
        /// 
        /// Add client.
        /// Note that this method is used internally.
        /// 
        /// </summary>
        /// <param name="client">Client Object</param>

        public void Add(Client client)
        {
            // Dictionary.Add throws ArgumentException when the id is already present, so adding
            // the same client twice fails.
            this.clients.Add(client.Id, client);
        }

        /// <summary>
        /// 
        /// Remove client.
        /// Note that this method is used internally.
        /// 
        /// </summary>
        /// <param name="client">Client Object</param>

        public void Remove(Client client)
        {
            // Removing an id that is not present is a no-op.
            this.clients.Remove(client.Id);
        }
    }
}
