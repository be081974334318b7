/*
 * Represents one recommended internet entry as a component with a single element. Selecting it
 * opens the entry's URL in the web browser. The entry's data is looked up by instance id in a
 * low-priority event callback, and that callback also increments a download reference count on the
 * entry's icon. OnExit decrements the same count, so the two calls pair up over the component's
 * lifetime.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternetRecommend : Component
    {
        /// <summary>
        /// Starts as an empty object and is later replaced by the deferred lookup, which may set it
        /// to null; OnExit checks for null before reading it.
        /// </summary>
        private InternetRecommendData internetRecommendData = new InternetRecommendData();
        /// <summary>
        /// Class id passed to the base constructor to identify this component type.
        /// </summary>
        public static readonly string CLASS_ID = "org.tizen.browser.layer.recommend";

        public CompInternetRecommend(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompInternetRecommend", ".ctor", @"/home/abuild/rpmbuild/BUILD/com.quavilor.tv.coba.internet-0.0.1/CompInternet/CompInternet/Recommend/CompInternetRecommend.cs", 16))
            {
                FSLogger.Debug(instanceId, ".ctor", @"/home/abuild/rpmbuild/BUILD/com.quavilor.tv.coba.internet-0.0.1/CompInternet/CompInternet/Recommend/CompInternetRecommend.cs", 18);
                // There is only one element, so it also becomes the initial current element.
                Elements = new Element[] { new CompInternetRecommendElement(this) };
                CurrentElement = Elements[0];

                // Queued at low priority, so the looked-up data is not yet in place when the
                // constructor returns.
                FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>(o =>
                {
                    internetRecommendData = InternetRecommendManager.GetInstance().InternetDataById(instanceId);
                    // The icon is counted only when it is a non-empty string; OnExit applies the
                    // same test, so increments and decrements stay balanced.
                    if (internetRecommendData != null && internetRecommendData.icon != null && internetRecommendData.icon != "")
                    {
                        DownloadManager download = new DownloadManager();
                        download.IncReferenceCount(internetRecommendData.icon);
                    }
                }), null, FSEventManager.Priority.Low, ".ctor", @"/home/abuild/rpmbuild/BUILD/com.quavilor.tv.coba.internet-0.0.1/CompInternet/CompInternet/Recommend/CompInternetRecommend.cs", 22);
            }
        }

        /// <summary>
        /// Factory that returns a new instance for the given parent and instance id.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecommend(parent, instanceId);
        }

        ~CompInternetRecommend()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            if (internetRecommendData != null && internetRecommendData.icon != null && internetRecommendData.icon != "")
            {
                DownloadManager download = new DownloadManager();
                download.DecReferenceCount(internetRecommendData.icon, false);
            }
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // When ShowPopup returns true, the selection ends here and no browser is launched.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            try
            {
                AppLauncher.LaunchWebBrowser(internetRecommendData.url);
            }
            catch (Exception e)
            {
                // Any exception from the launch is logged, then the launch is retried with a fixed
                // browser id.
                FSLogger.Exception(e, "OnSelected", @"/home/abuild/rpmbuild/BUILD/com.quavilor.tv.coba.internet-0.0.1/CompInternet/CompInternet/Recommend/CompInternetRecommend.cs", 68, null);
                AppLauncher.LaunchWebBrowser("org.tizen.browser");
            }
        }
    }
}
