using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.ContentSharing;
using Tizen.TV.Service.ContentSharing.Provider;
using Tizen.TV.Service.ContentSharing.Resolver;
using Tizen.TV.Service.ContentSharing.ServiceAPI;

namespace Tests.ContentSharingApp
{
    /// <summary>The sample provider's factory: the framework asks it for its provider "sample.photos".</summary>
    public class PhotosFactory : IContentProviderFactory
    {
        public bool GetContentProvider(ref IContentProviderVersionManager cpvm) =>
            cpvm.Add("sample.photos", new ContentProviderAgent(helper => new PhotosProvider(), 1,
                new ContentProviderInfo { ID = "sample.photos", Name = "Photos", Description = "sample photos" }));
    }

    /// <summary>A sample provider: two photos; a query is answered with their titles and dates.</summary>
    public class PhotosProvider : IContentProvider
    {
        public void SetListener(IContentProviderListener listener) { }

        public void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo) { }

        public void Query(SqlQuery sql, IRequestCallback cb, object userData) => cb.OnRequestDone(new RequestDoneEventArgs
        {
            Result = true,
            EventType = RequestType.Query,
            ContentInfoKeyList = new List<string> { "title", "date" },
            ContentInfoList = new Dictionary<string, List<string>>
            {
                ["title"] = new List<string> { "Harbour at dawn", "Lighthouse" },
                ["date"] = new List<string> { "2026-11-02", "2026-11-09" },
            },
        }, userData);

        public void Insert(SqlInsert sql, IRequestCallback cb, object userData) => Refuse(RequestType.Insert, cb, userData);

        public void Update(SqlUpdate sql, IRequestCallback cb, object userData) => Refuse(RequestType.Update, cb, userData);

        public void Delete(SqlDelete sql, IRequestCallback cb, object userData) => Refuse(RequestType.Delete, cb, userData);

        public void Refresh(SqlRefresh sql, IRequestCallback cb, object userData) => Refuse(RequestType.Refresh, cb, userData);

        public void NotifyEvent(string eventType, params object[] param) { }

        static void Refuse(RequestType type, IRequestCallback cb, object userData) => cb.OnRequestDone(new RequestDoneEventArgs
        {
            Result = false,
            EventType = type,
            ResponseInfo = new ResponseInfo { ErrorType = ErrorType.ContentProvider, ErrorMessage = "read-only" },
        }, userData);
    }

    /// <summary>
    /// A client: it connects to the framework for the provider its launch request names (provider=ID) and, once
    /// that provider is ready, sends the query=STATEMENT it was given; it prints the provider events and the answer.
    /// </summary>
    class App : ServiceApplication, IContentResolverListener
    {
        ContentResolver resolver;
        string statement;

        protected override void OnCreate()
        {
            base.OnCreate();
            // First, as CoBA's start does: the logger's watchdog posts to the event manager's main loop.
            Tizen.TV.Service.CoBA.Common.FSEventManager.Initialize();
            Tizen.TV.Service.CoBA.Common.FSLogger.Initialize("test.content.client", "ContentSharing");
            Tizen.TV.Service.CoBA.Common.FSParallelThread.Initialize(2);
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);
            var extra = e.ReceivedAppControl.ExtraData;
            extra.TryGet("query", out statement);
            extra.TryGet("provider", out string provider);
            resolver = new ContentResolver();
            resolver.SetListener(this);
            resolver.SetUserConfigurationInfo(new UserConfigurationInfo { PackageName = "test.content.client", ContentProviderID = provider });
        }

        public void OnContentProviderChanged(ContentProviderEventArgs e)
        {
            Console.WriteLine("provider " + e.ID + " " + e.EventType);
        }

        public void OnContentSharingFrameworkChanged()
        {
            var info = resolver.GetContentSharingFrameworkInfoAsync().Result;
            Console.WriteLine("providers " + string.Join(",", info.AllContentProviders.Select(p => p.ID + "=" + p.Name)));
            if (statement != null)
            {
                resolver.Query(new SqlQuery { Statement = statement });
                Console.WriteLine("query sent: " + statement);
            }
        }

        public void OnRequestDone(RequestDoneEventArgs e)
        {
            Console.WriteLine("done " + e.EventType + " " + e.Result + " " +
                string.Join(" ", (e.ContentInfoKeyList ?? new List<string>()).Select(k => k + "=" + string.Join("|", e.ContentInfoList[k]))));
        }

        static void Main(string[] args) => new App().Run(args);
    }
}
