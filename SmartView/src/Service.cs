using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SmartView
{
    /// <summary>
    /// A TV found on the network, described by the service info its uri answers with.
    /// </summary>
    public class Service
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";
        private const string ID_KEY = "id";
        private const string NAME_KEY = "name";
        private const string URI_KEY = "uri";

        public string Id
        {
            get;
        }

        public string Name
        {
            get;
        }

        /// <summary>
        /// The service's base uri; channel and application routes are made below it.
        /// </summary>
        public Uri Uri
        {
            get;
        }

        private Service(string id, string name, Uri uri)
        {
            try
            {
                privTest.PrivilegeChecker();
                Id = id;
                Name = name;
                Uri = uri;
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }

        /// <summary>
        /// "id" and "uri" are required: a missing key throws KeyNotFoundException. "name" may be
        /// absent.
        /// </summary>
        public static Service Create(Dictionary<string, object> data)
        {
            string id = (string)data[ID_KEY];
            Uri uri = new Uri((string)data[URI_KEY]);
            object name = null;
            data.TryGetValue(NAME_KEY, out name);
            return new Service(id, (string)name, uri);
        }

        /// <summary>
        /// Asks uri for its service info on a worker thread; result gets the service or the error,
        /// once.
        /// </summary>
        public static void GetByURI(Uri uri, int timeout, OnResultHandler<Service> result)
        {
            HttpCallbackEventHandler httpCallback = ((Dictionary<string, object> data, Exception ex) =>
            {
                if (ex != null)
                {
                    result(null, Error.Create(ex));
                    return;
                }
                if (data == null)
                {
                    result(null, Error.Create("Empty service info"));
                    return;
                }
                Service service;
                try
                {
                    service = Create(data);
                }
                catch (Exception e)
                {
                    result(null, Error.Create(e));
                    return;
                }
                result(service, null);
            });
            Task.Run(() => HttpUtil.ExecuteJSONRequest(uri, HttpUtil.METHOD_GET, timeout, httpCallback));
        }

        public override string ToString()
        {
            return "id: " + Id + "\nname: " + Name + "\nuri: " + Uri;
        }
    }
}
