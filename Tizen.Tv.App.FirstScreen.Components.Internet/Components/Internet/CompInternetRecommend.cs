/*
 * Shows one recommended internet entry as a component. The constructor looks up the entry's data
 * by instance id, wraps it in a single element that becomes current, and raises the download
 * reference count for the entry's icon. OnExit lowers that count again, so each constructed
 * instance should reach OnExit once. Selecting the element opens the entry's URL in the web
 * browser.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;


namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class CompInternetRecommend : Component
    {
        public static readonly string CLASS_ID = "org.tizen.browser.layer.recommend";
        /// <summary>
        /// The constructor replaces this value with the lookup result, which may be null.
        /// </summary>
        InternetRecommendData internetRecommendData = new InternetRecommendData();

        public CompInternetRecommend(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug(instanceId);
            internetRecommendData = InternetRecommendManager.GetInstance().InternetDataById(instanceId);
            Elements = new Element[]
            {
                new CompInternetRecommendElement(this, internetRecommendData)
            };
            CurrentElement = Elements[0];
            // The same check guards the decrement in OnExit, so increments and decrements stay
            // paired.
            if (internetRecommendData != null && internetRecommendData.icon != null && internetRecommendData.icon != "")
            {
                DownloadManager downloadManager = new DownloadManager();
                downloadManager.IncReferenceCount(internetRecommendData.icon);
            }
        }

        ~CompInternetRecommend()
        {

        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompInternetRecommend(parent, instanceId);
        }

        public override void OnExit()
        {
            base.OnExit();

            if (internetRecommendData != null && internetRecommendData.icon != null && internetRecommendData.icon != "")
            {
                DownloadManager downloadManager = new DownloadManager();
                downloadManager.DecReferenceCount(internetRecommendData.icon, false);
            }
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When this returns true, selection ends without launching anything.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            try
            {
                // If the data is null, reading url throws and the catch below handles it.
                AppLauncher.LaunchWebBrowser(internetRecommendData.url);
            }
            catch (Exception e)
            {
                // A failed launch is logged, then retried with a fixed string.
                Logger.Exception(e);
                AppLauncher.LaunchWebBrowser("org.tizen.browser");
            }
        }
    }
}
