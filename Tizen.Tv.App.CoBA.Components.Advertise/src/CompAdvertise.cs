/*
 * An advertisement tile that stays hidden until the ad manager delivers launcher data, then
 * rebuilds its single launcher element and shows it. It listens for BPI events: when the ad agent
 * is ready it registers three ad-manager handlers once and requests ads, and on Hide it closes and
 * re-requests ads on a parallel task. Selecting the tile launches the current ad unless
 * Util.Valsalin.ShowPopup() returns true. Showing it while visible reports an impression. OnExit
 * unregisters the handlers and drops the ad data.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Util = Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompAdvertise : Component, OnBPIListener
    {
        public static readonly string CLASS_ID = "s/ads";

        private AdvertiseData adsData = new AdvertiseData();

        public CompAdvertise(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Starts hidden; only OnAdsLauncherDataChanged sets Visible to true, and OnAdsHide
            // sets it back to false.
            Visible = false;
            // Built from the default AdvertiseData so that Elements and CurrentElement exist
            // before any ad arrives.
            GenerateElements();
            m_control = new ComponentControl(this, new CompAdvertiseList(this, instanceId));
        }

        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.Error(string.Format("OnBPIEvent: {0}", e));
            switch (e)
            {
                case BPIEvent.Hide:
                {
                    OnBPIEventHide();
                    break;
                }
                case BPIEvent.AdAgentReady:
                {
                    AdvertiseManager.GetInstance().IsAdsAvailable();
                    // Handlers are registered when the agent is ready rather than in Run. The
                    // requestAds flag keeps a repeated AdAgentReady from registering them twice.
                    RegisterEventHandler();
                    break;
                }
            }
        }

        private void OnBPIEventHide()
        {
            // Ads are closed before being requested again, inside a deadlock check, off the
            // calling thread.
            FSParallelThread.Task((object o) =>
            {
                using (new CheckDeadlock("OnBPIEventHide"))
                {
                    CloseAdsData();
                    ReqeustAdsData();
                }
                return null;
            });
        }

        /// <summary>
        /// Set once the handlers are registered and the first request has been sent. Until then, a
        /// Hide event only closes ads and requests nothing.
        /// </summary>
        private bool requestAds = false;
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Subscribing here is what later routes AdAgentReady and Hide into OnBPIEvent.
            BPIFactory.GetInstance().RegisterEvent(this);
        }

        ~CompAdvertise()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            AdvertiseManager.GetInstance().UnregisterEventHandler(AdvertiseType.AdsPreview, OnAdsPreviewDataChanged);
            AdvertiseManager.GetInstance().UnregisterEventHandler(AdvertiseType.AdsLauncher, OnAdsLauncherDataChanged);
            AdvertiseManager.GetInstance().UnregisterEventHandler(AdvertiseType.AdsHide, OnAdsHide);

            // Cleared after removing the three handlers that RegisterEventHandler added.
            adsData = null;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAdvertise(parent, instanceId);
        }

        private void RegisterEventHandler()
        {
            FSLogger.Debug("RegisterEventHandler");
            AdvertiseManager.GetInstance().UpdateAdsAvailable();

            if (!requestAds)
            {
                AdvertiseManager.GetInstance().RegisterEventHandler(AdvertiseType.AdsLauncher, OnAdsLauncherDataChanged);
                AdvertiseManager.GetInstance().RegisterEventHandler(AdvertiseType.AdsPreview, OnAdsPreviewDataChanged);
                AdvertiseManager.GetInstance().RegisterEventHandler(AdvertiseType.AdsHide, OnAdsHide);

                requestAds = true;
                AdvertiseManager.GetInstance().RequestAdsData();
            }
        }

        private void CloseAdsData()
        {
            AdvertiseManager.GetInstance().CloseAds();
        }

        private void ReqeustAdsData()
        {
            if (requestAds)
            {
                AdvertiseManager.GetInstance().RequestAdsData();
            }
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("adsData.instanceId: " + adsData.instanceId);
            base.OnSelected(element);

            // When this returns true, neither the KPI select nor the ad launch happens.
            if(Util.Valsalin.ShowPopup())
            {
                return;
            }
            KPIManager.SendSelect(this);
            AdvertiseManager.GetInstance().LaunchAds(adsData);
        }

        public override string ContentInfo()
        {
            return "ad";
        }

        public override string ContentType()
        {
            return "ad";
        }

        private void OnAdsHide()
        {
            FSLogger.Error("OnAdsHide");
            Visible = false;

            UpdateElements();
            UpdateItem();
        }

        private void OnAdsLauncherDataChanged()
        {
            FSLogger.Error("OnAdsLauncherDataChanged");
            Visible = true;
            List<AdvertiseData> adsDataList = AdvertiseManager.GetInstance().AdsDataListByType(AdvertiseType.AdsLauncher);
            // Takes the first launcher entry. A null list leaves adsData null.
            adsData = adsDataList?[0];

            // The element is given adsData when it is constructed, so a new ad needs a freshly
            // built element before the refresh.
            GenerateElements();
            UpdateElements();
            UpdateItem();
        }

        public override void OnShow()
        {
            base.OnShow();
            FSLogger.Error(string.Format("OnShow Visible: {0}", Visible));
            if (Visible == true)
            {
                // An impression is reported only while visible, that is, after launcher data
                // arrived and before any later hide.
                AdvertiseManager.GetInstance().ImpressionAds(adsData);
            }
        }

        private void OnAdsPreviewDataChanged()
        {
            FSLogger.Error("OnAdsPreviewDataChanged");
            // Preview changes reload the list control from index 0 and leave adsData untouched.
            m_control.Load(0);
        }

        private void GenerateElements()
        {
            Elements = new Element[]
            {
                new AdvertiseLauncherElement(this, adsData)
            };
            // There is only one element, so it is always the current one.
            CurrentElement = Elements[0];
        }

        public override string VoiceName()
        {
            // Returns whatever the config lookup writes into adName.
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.RESOURCE_START_POPUP_ADS_BUTTON_NAME, out string adName);
            return adName;
        }
    }
}
