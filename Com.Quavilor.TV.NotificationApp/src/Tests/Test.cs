/*
 * Test helpers that build notifications and post them through NotificationManager, so the app's
 * own listener receives and renders them like real ones. Each send method takes its parameters
 * from app-control extra data or fixed values and hands them to CreateNotification. That method
 * attaches an active style with the requested buttons and timeouts. Tags are set so a later post
 * can find or replace an earlier one. TestRotation forwards a numeric rotation to the app when at
 * least one view exists.
 */
using System;

using Tizen.Applications;
using Tizen.Applications.Notifications;
using Tizen.Applications.NotificationEventListener;

using Com.Quavilor.TV.NotificationApp.Renderer;

using Com.Quavilor.TV.NotificationApp.Models;
using System.Threading;
using Com.Quavilor.TV.NotificationApp.ViewController;

using NotificationApp = Com.Quavilor.TV.NotificationApp.NotificationApp;
using Tizen.TV.NUI;

namespace Com.Quavilor.TV.NotificationApp.Tests
{
    class Test
    {
        private static Test instance;
        private Test()
        {
        }
        /// <summary>
        /// Created lazily on first read, without locking.
        /// </summary>
        public static Test Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Test();
                }
                return instance;
            }
        }

        /// <summary>
        /// Every extra-data key falls back to a default when absent; the button count is parsed,
        /// with non-numeric text giving 1.
        /// </summary>
        internal void SendBannerViewTestNotification(ReceivedAppControl appControl)
        {
            var currentValue = -1;
            string appId;
            if (!appControl.ExtraData.TryGet("appID", out appId))
            {
                appId = "com.quavilor.tv.notification-app";
            }

            string btnNum;
            if (!appControl.ExtraData.TryGet("buttonNum", out btnNum))
            {
                btnNum = "1";
            }

            string iconPath;
            if (!appControl.ExtraData.TryGet("iconPath", out iconPath))
            {
                iconPath = "-";
            }

            string titleText;
            if (!appControl.ExtraData.TryGet("titleText", out titleText))
            {
                titleText = " ";
            }

            string msgText;
            if (!appControl.ExtraData.TryGet("msgText", out msgText))
            {
                msgText = " ";
            }

            string uid;
            if (!appControl.ExtraData.TryGet("uid", out uid))
            {
                uid = "9999";
            }

            int nBtnNum;
            if (!int.TryParse(btnNum, out nBtnNum))
            {
                nBtnNum = 1;
            }
            // Counts above 3 are clamped, so "5" becomes 3.
            if (nBtnNum > 3)
            {
                nBtnNum = 3;
            }

            int nUid;
            if (!int.TryParse(uid, out nUid))
            {
                nUid = 9999;
            }

            string thumbnail;
            // A thumbnail is checked only when the key is present; an invalid URI is replaced by
            // the banner background resource.
            if (appControl.ExtraData.TryGet("thumbnail", out thumbnail))
            {
                if (!thumbnail.IsValidUri())
                {
                    NotiLogger.Error("invalid uri");
                    thumbnail = Resource.Banner.BgBanner;
                }
            }

            string current;
            // Absent means it stays -1; unparsable text gives 10; parsed values are clamped to
            // 0..100, so "150" becomes 100 and "-5" becomes 0.
            if (appControl.ExtraData.TryGet("currentValue", out current))
            {
                if (!int.TryParse(current, out currentValue))
                {
                    currentValue = 10;
                }
                else
                {
                    if (currentValue > 100)
                    {
                        currentValue = 100;
                    }
                    else if (currentValue < 0)
                    {
                        currentValue = 0;
                    }
                }
            }

            try
            {
                // Removes an earlier notification with this tag before posting; the failure when
                // none exists is ignored.
                Notification delNoti = NotificationManager.Load(uid);
                NotificationManager.Delete(delNoti);
            }
            catch
            {
            }

            using (Notification notification = CreateNotification(titleText, msgText, iconPath, thumbnail, nBtnNum))
            {
                // The tag is the uid text, so the next run can load and delete this notification.
                notification.Tag = uid;
                // Only positive values attach progress; 0, or -1 when absent, posts a plain
                // notification.
                if (currentValue > 0)
                {
                    notification.Progress = new Notification.ProgressType(ProgressCategory.Percentage, currentValue, 100);
                }
                NotificationManager.Post(notification);
            }
        }

        internal void SendDummyNotification()
        {
            string[] url = {
                "https://lh3.googleusercontent.com/oKsgcsHtHu_nIkpNd-mNCAyzUD8xo68laRPOfvFuO0hqv6nDXVNNjEMmoiv9tIDgTj8=w170",
                "http://blog.example/wp-content/uploads/2013/10/skype.png",
                "https://s3-us-west-2.amazonaws.com/adsconfig/v1/staging/remind/200200_bigbang.jpg"
            };

            // Both Random instances are seeded with the current millisecond, because an int's hash
            // code is the value itself. One picks one of three icons, the other picks whether the
            // banner background is used as the thumbnail, and the result gets three buttons.
            using (Notification notification = CreateNotification("title", "Msg " + DateTime.Now.ToLongTimeString(),
                url[new System.Random(DateTime.Now.Millisecond.GetHashCode()).Next(3)],
                new System.Random(DateTime.Now.Millisecond.GetHashCode()).Next(9) % 2 == 0 ? Resource.Banner.BgBanner : "", 3))
                NotificationManager.Post(notification);
        }

        internal void TomatoTest()
        {
            NotiLogger.Info("[NotificationApp] test");
        }

        internal void TestProgressNotification()
        {
            // Runs on a thread-pool thread; the do-while posts 0 through 99 and stops once start
            // reaches 100.
            System.Threading.ThreadPool.QueueUserWorkItem((d) =>
            {
                int start = 0;
                int end = 100;
                do
                {
                    SendProgressNotification(start++);
                } while (start != end);
            });
        }

        private void SendProgressNotification(int current, int max = 100)
        {
            // Values above max are skipped.
            if (current > max) {
                /* Notification.ProgressType does not allow the current value larger than max */
                return;
            }


            // One button, hide time 10, remove time 3; the fixed tag lets successive posts refer
            // to the same notification.
            using (Notification notification = CreateNotification("ProgressTest", "Downloading...", null, null, 1, 10, 3))
            {
                notification.Tag = "progress_test";
                notification.Progress = new Notification.ProgressType(ProgressCategory.Percentage, current, max);
                NotificationManager.Post(notification);
            }
        }

        private Notification CreateNotification(string title, string content,
            string icon = null, string thumbnail = null, int buttonCount = 1, int hideTime = 100, int removeTime = 10)
        {
            var noti = new Notification();
            noti.Title = title;
            noti.Content = content;
            noti.Icon = icon;
            noti.SubIcon = thumbnail;
            noti.TimeStamp = DateTime.Now;

            Notification.ActiveStyle activeStyle = new Notification.ActiveStyle();
            // Each button index is cast from the loop counter, so buttonCount must stay within
            // ButtonIndex's range; the callers pass at most 3.
            for (int i = 0; i < buttonCount; i++)
            {
                activeStyle.AddButtonAction(new Notification.ButtonAction()
                {
                    Text = "Button" + i,
                    Action = new AppControl(),
                    Index = (ButtonIndex)i
                });
            }
            // Hide and remove times default to 100 and 10 unless the caller passes others.
            activeStyle.SetRemoveTime(hideTime, removeTime);
            activeStyle.IsAutoRemove = false;

            noti.AddStyle(activeStyle);
            noti.IsVisible = true;
            return noti;
        }

        internal void TestRotation(string value)
        {
            // Rotation is tested only when a view exists; values 0..3 are cast to RotationType,
            // the view is rotated, and the change is then reported, with any exception swallowed.
            if (ViewManager.Instance.ViewCount == 0)
            {
                return;
            }

            try
            {
                int num;
                if (int.TryParse(value, out num))
                {
                    if (num >= 0 && num < 4)
                    {
                        NotificationApp.Instance.RotateView((Tizen.TV.NUI.RotationType)num);
                        NotificationApp.Instance.OnRotationChanged(null, (Tizen.TV.NUI.RotationType)num);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
