/*
 * Manages the hotel app's lifecycle for the presentation host: setup in OnCreate, teardown in
 * OnTerminate, and log-only handlers for the other events. OnCreate registers hotel messages,
 * starts the clone message port and loads a view factory from another package's assembly. If a
 * cloning flag file and the preview data file both exist, it starts a timer. The timer waits for a
 * content-service ready marker, updates the preview data, and then deletes the flag so the update
 * is not repeated at the next launch. OnTerminate stops the port and unregisters messages.
 */
using System;
using System.IO;
using System.Globalization;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Hotel.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel
{
    /// <summary>
	/// 	Class for Hotel BPI Life Cycle Management
	/// </summary>
	public class HotelBPIMain : BPIMain
    {
        /// <summary>
        /// This file name is appended to a fixed runtime directory to form the ready-marker path
        /// that the timer polls.
        /// </summary>
        private static readonly string WM_CONTENTSERVICE_READY = ".contentservice_ready";
        private BPIBase bpi;
        /// <summary>
        /// Polls on each tick until the preview update succeeds or the attempt limit passes. In
        /// both cases it stops and deletes its own timer.
        /// </summary>
        private class UpdateHotelHomePreviewDBTimer : ITimer
        {
            public CSTimer timer = null;
            /// <summary>
            /// Counts the ticks on which the update has not yet succeeded.
            /// </summary>
            private int count = 0;

            public UpdateHotelHomePreviewDBTimer(uint time)
            {
                // The timer is created with the interval from OnCreate (1000), bound to this
                // handler and started at once.
                timer = BPI.GetInstance().GetLibrary().GetTimer(time);
                timer.SetHandler(this);
                timer.Start();
                Logger.Debug("UpdateHotelHomePreviewDBTimer - start");
            }

            ~UpdateHotelHomePreviewDBTimer()
            {
                Logger.Debug("UpdateHotelHomePreviewDBTimer - destructed");
            }

            public bool OnTimer()
            {
                Logger.Info("UpdateHotelHomePreviewDBTimer - OnTimer");

                // count is checked before it is incremented. Calls 1 to 61 see 0 to 60 and keep
                // polling. Call 62 sees 61 and gives up.
                if (count > 60)
                {
                    Logger.Error("UpdateHotelHomePreviewDBTimer - OnTimer, TimeOut!! Update PreviewDB Fail.");
                    timer.Stop(true);
                    timer.Delete();
                    timer = null;
                    return false;
                }

                FileInfo fileInfo = new FileInfo("/run/user/5001/" + WM_CONTENTSERVICE_READY);

                if (fileInfo.Exists == true)
                {
                    // This runs only once the ready marker exists; a failed update falls through
                    // and is retried on a later tick.
                    bool result = HotelCloneManager.UpdatePreviewData(DEF.HOME_APP_DATA_DIRECTORY);
                    Logger.Info($"UpdateHotelHomePreviewDBTimer - OnTimer, result : {result}");

                    if (result == true)
                    {
                        try
                        {
                            // Deleting the flag stops OnCreate from starting another update at the
                            // next launch. A failure here is only logged, and the timer still
                            // stops.
                            FileInfo cloningFlagFile = new FileInfo(DEF.HOME_APP_DATA_DIRECTORY + DEF.HOME_APP_CLONING_FLAG_FILE);
                            cloningFlagFile.Delete();
                            Logger.Info("hotelhome cloning flag is deleted");
                        }
                        catch (Exception exception)
                        {
                            Logger.Exception(exception);
                        }

                        timer.Stop(true);
                        timer.Delete();
                        timer = null;
                        return false;
                    }
                }

                count++;
                return true;
            }
        }

        /// <summary>
        /// Set only when OnCreate finds both the cloning flag file and the preview data file.
        /// </summary>
        private UpdateHotelHomePreviewDBTimer hotelHomeTimer = null;
        /// <summary>
        /// Holds the factory registered by LoadHotelHomeViews. It is non-null only after a
        /// successful registration, and UnloadHotelView unregisters it.
        /// </summary>
        private object factoryObject = null;
        /// <summary>
        /// The package whose root path holds the HotelHomeViews assembly.
        /// </summary>
        private string packageID = "com.quavilor.tv.csfs";
        private CloneMessagePortHandler messagePortHandler;

        /// <summary>
        /// Create a new HotelBPIMain
        /// </summary>
        public HotelBPIMain(BPIBase bpi)
        {
            this.bpi = bpi;
        }

        /// <summary>
        /// [BPIMain override method] Gets window title for the application
		/// 	Bpi will use this title string to search corresponding view module.
        /// </summary>
        public string Title { get { return "HotelBPIMain"; } }

        /// <summary>
        /// [BPIMain override method] Application create event handler
        /// </summary>
        public void OnCreate()
        {
            Logger.Info(" ");
            HotelMessage.RegisterHotelMessage();

            // The clone port starts before the views load, so cloning requests are handled even if
            // view loading fails.
            messagePortHandler = new CloneMessagePortHandler();
            messagePortHandler.StartCloneMessagePort();

            LoadHotelHomeViews();

            // update previewDB after cloning
            FileInfo fileInfo = new FileInfo(DEF.HOME_APP_DATA_DIRECTORY + DEF.HOME_APP_CLONING_FLAG_FILE);

            // The preview update needs both the cloning flag and the existing preview data file;
            // if either is missing, no timer starts.
            if (fileInfo.Exists == true)
            {
                Logger.Info("CloningFlagFile is exist.");

                FileInfo hotelHomePreviewDBFileInfo = new FileInfo(DEF.HOME_APP_DATA_DIRECTORY + DEF.HOME_APP_DATA_FILE);

                if (hotelHomePreviewDBFileInfo.Exists == true)
                {
                    Logger.Info("Update HotelHome PreviewDB");
                    hotelHomeTimer = new UpdateHotelHomePreviewDBTimer(1000);
                }
                else
                {
                    Logger.Info("HotelHome previewData file is not exist.");
                }
            }

        }

        /// <summary>
        /// [BPIMain override method] Application paused event handler
        /// </summary>
        public void OnPause()
        {
            Logger.Info(" ");
        }

        /// <summary>
        /// [BPIMain override method] Application resumed event handler
        /// </summary>
        public void OnResume()
        {
            Logger.Info(" ");
        }

        /// <summary>
        /// [BPIMain override method] Application visibility show event handler
        /// </summary>
        public void OnShow()
        {
            Logger.Info(" ");
        }

        /// <summary>
        /// [BPIMain override method] Application visibility hide event handler
        /// </summary>
        public void OnHide()
        {
            Logger.Info(" ");
        }

        /// <summary>
        /// [BPIMain override method] Application terminate event handler
        /// </summary>
        public void OnTerminate()
        {
            Logger.Info(" ");

            // StopCloneMessagePort throws when the port is not running; catching here lets message
            // unregistration still happen.
            try
            {
                messagePortHandler.StopCloneMessagePort();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            HotelMessage.UnregisterHotelMessage();
        }

        /// <summary>
        /// [BPIMain override method] Application low memory event handler
        /// </summary>
        public void OnLowMemory()
        {
            Logger.Info(" ");
        }

        /// <summary>
        /// [BPIMain override method] Application control event handler
        /// </summary>
        /// <param name="e">AppControlEventArgs</param>
        public void OnAppControlReceived(AppControlEventArgs e)
        {
            Logger.Info(" ");
        }

        /// <summary>
        /// [BPIMain override method] Application Locale has been changed
        /// </summary>
        /// <param name="strChangedLocale">Corrent Locale</param>
        public void OnLocaleChanged(string strChangedLocale)
        {
            Logger.Debug($"New Locale : {strChangedLocale}, / Current Culture {CultureInfo.CurrentCulture}");

            // Points the hotel text resources at the culture now current.
            HotelText.Resources.Culture = CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Loads the view factory type from the package's bin directory and registers it with BPI,
        /// returning true only on success. A null package returns false without logging. A rejected
        /// registration throws into the catch, which logs it and returns false; OnCreate ignores
        /// the result.
        /// </summary>
        bool LoadHotelHomeViews()
        {
            try
            {
                var packageInfo = Tizen.Applications.PackageManager.GetPackage(packageID);
                if (packageInfo != null)
                {
                    Logger.Info("com.quavilor.tv.hotelhome" + " Path = " + packageInfo.RootPath);
                    var previewFactory = AssemblyLoader.CreateByName(packageInfo.RootPath + "/bin/HotelHomeViews.dll", "HotelHomeViewFactory");
                    if (BPI.GetInstance().RegisterViewFactory(previewFactory))
                    {
                        factoryObject = previewFactory;
                        return true;
                    }
                    else
                    {
                        throw new global::System.InvalidOperationException("Cannot register view for " + packageID);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Couldn't initialize " + packageID + " views: " + e);
            }
            return false;
        }

        /// <summary>
        /// Unregisters the factory saved by LoadHotelHomeViews and clears it, so a second call
        /// returns false. If unregistration throws, the error is logged, false is returned and the
        /// field keeps its value.
        /// </summary>
        public bool UnloadHotelView()
        {
            try
            {
                if (factoryObject != null)
                {
                    BPI.GetInstance().UnregisterViewFactory(factoryObject);
                    factoryObject = null;
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Error("Couldn't unregister " + packageID + " views: " + e);
            }
            return false;
        }
    }
}
