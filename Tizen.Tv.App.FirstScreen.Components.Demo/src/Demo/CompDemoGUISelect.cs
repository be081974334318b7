/*
 * Each instance is a demo menu entry whose behaviour depends on its instance id. Each one holds a
 * single element whose preview JSON comes from ResourceDemo. Selecting an instance runs the action
 * named by its id: shifting and saving a shared ratio, exiting the process, launching an app,
 * forcing GC, toggling log marker files, copying a log to USB, showing a Bixby chooser, or saving
 * a GUI resource package name. Only the "clock" instance creates a timer and registers for BPI
 * show/hide events, which start and stop that timer and destroy any open chooser. ratio and
 * bciCurChooser are static, so all instances share them.
 */
namespace Tizen.Tv.App.FirstScreen.Components.Demo
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    using Tizen.Applications;
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Presentation;
    using Tizen.Tv.App.FirstScreen.Presentation.Library;
    using ITimer = Tizen.Tv.App.FirstScreen.Presentation.Library.ITimer;

    /// <summary>
    /// Acts as a Component, as the handler its own timer calls through OnTimer, and as a BPI event
    /// listener.
    /// </summary>
    public class CompDemoGUISelect : Component, ITimer, OnBPIListener
    {
        // CLASS ID
        public static readonly string CLASS_ID = "d/demo.layer.guiselect";

        // TIMER
        private static readonly uint TIMER_DELAY = 10000;

        /// <summary>
        /// Shared by every instance and read back from the data file by the "ratio" instance. The
        /// left/right steps add the float literal 0.1f converted to double, so one "left" from 1.0
        /// gives about 0.899999998509884, not exactly 0.9.
        /// </summary>
        private static double ratio = 1.0f;

        /// <summary>
        /// Static so the clock instance's Hide handler can destroy a chooser that the
        /// "bixby_chooser" instance created.
        /// </summary>
        private static BCIBase bciCurChooser = null;

        /// <summary>
        /// Set only by Run for the "clock" instance and stays null on every other instance.
        /// </summary>
        private CSTimer timer = null;

        public CompDemoGUISelect(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The element picks its preview id from this component's InstanceID, so it is built
            // after the base constructor has taken the id.
            this.Elements = new Element[1] { new CompDemoGUISelectElement(this) };
            this.CurrentElement = this.Elements[0];

            // Only the "ratio" instance loads the stored value; every other id keeps whatever
            // ratio already holds.
            switch (instanceId)
            {
                case "ratio":
                    Stream st = null;
                    try
                    {
                        // A missing or unopenable file throws here, and the catch sets 1.0 and its
                        // break leaves the switch, so the reader below is never built.
                        st = File.Open(DB.PATH_DATA + "ratio", FileMode.Open);
                    }
                    catch (Exception)
                    {
                        // using default value = 1
                        CompDemoGUISelect.ratio = 1.0f;
                        break;
                    }
                    try
                    {
                        // Disposing the reader also closes the stream opened above.
                        using (BinaryReader br = new BinaryReader(st))
                        {
                            // Reads the 8-byte double written by BinaryWriter.Write(double) in
                            // OnSelected and OnFocused. A file shorter than 8 bytes throws here
                            // and falls back to 1.0 through the catch below.
                            CompDemoGUISelect.ratio = br.ReadDouble();
                        }
                    }
                    catch (Exception)
                    {
                        // using default value = 1
                        CompDemoGUISelect.ratio = 1.0f;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the clock instance registers in Run, and only after its timer exists.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            if (e == BPIEvent.Show)
            {
                Logger.Debug("GUI Show");
                this.UpdateAll();
                // The UI is re-rendered at once on Show, so it doesn't wait a full TIMER_DELAY
                // before the first refresh.
                this.timer.Start();
            }
            else if (e == BPIEvent.Hide)
            {
                Logger.Debug("GUI Hide");
                this.timer.Stop(true);

                if (CompDemoGUISelect.bciCurChooser != null)
                {
                    Logger.Debug("Try to destroy chooser");
                    // The static is cleared after destroying the chooser so a later Hide doesn't
                    // destroy it a second time.
                    CompDemoGUISelect.bciCurChooser.DestoryChooser();
                    CompDemoGUISelect.bciCurChooser = null;
                }
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            if (this.InstanceID == "clock")
            {
                // The timer fires with TIMER_DELAY, and each tick calls OnTimer on this component.
                this.timer = BPI.GetInstance().GetLibrary().GetTimer(CompDemoGUISelect.TIMER_DELAY);
                this.timer.SetHandler(this);
                this.timer.Start();
            }

            // Non-clock instances stop here and are never registered for BPI events.
            if (this.InstanceID != "clock")
            {
                return;
            }

            // Registration happens only once a timer exists, because OnBPIEvent calls Start and
            // Stop on it.
            if (this.timer == null)
            {
                return;
            }

            // Add listener for event
            BPI.GetInstance().RegisterEvent(this);
        }

        /// <summary>
        /// Factory with the constructor's signature, for creating the component by class id.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompDemoGUISelect(parent, instanceId);
        }

        /// <summary>
        /// This tests the parent's instance id, not this one. The 8-byte double overwrites the
        /// start of the file, because OpenOrCreate doesn't truncate.
        /// </summary>
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);

            if (this.Parent.InstanceID == "ratio")
            {
                using (Stream st = File.Open(DB.PATH_DATA + "ratio", FileMode.OpenOrCreate))
                {
                    using (BinaryWriter bw = new BinaryWriter(st))
                    {
                        bw.Write(CompDemoGUISelect.ratio);
                    }
                }
            }
        }

        /// <summary>
        /// Re-renders the clock preview on every tick and always returns true.
        /// </summary>
        public bool OnTimer()
        {
            Logger.Debug("OnTimer update elements");
            this.UpdateAll();

            return true;
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            AppListManager alm = null;
            PreviewManager pm = null;

            switch (this.InstanceID)
            {
                case "left":
                    // Test to ratio option
                    CompDemoGUISelect.ratio -= 0.1f;
                    // The parent re-renders every child so sibling previews pick up the new ratio.
                    this.Parent.UpdateAll();
                    BPI.GetInstance().ShowToastPopup(new ToastPopup(String.Format("RATIO: {0}", CompDemoGUISelect.ratio)));
                    // The value is saved so the "ratio" constructor reads it back when that
                    // instance is next built.
                    using (Stream st = File.Open(DB.PATH_DATA + "ratio", FileMode.OpenOrCreate))
                    {
                        using (BinaryWriter bw = new BinaryWriter(st))
                        {
                            bw.Write(CompDemoGUISelect.ratio);
                        }
                    }
                    break;
                case "right":
                    // Test to ratio option
                    CompDemoGUISelect.ratio += 0.1f;
                    this.Parent.UpdateAll();
                    BPI.GetInstance().ShowToastPopup(new ToastPopup(String.Format("RATIO: {0}", CompDemoGUISelect.ratio)));
                    using (Stream st = File.Open(DB.PATH_DATA + "ratio", FileMode.OpenOrCreate))
                    {
                        using (BinaryWriter bw = new BinaryWriter(st))
                        {
                            bw.Write(CompDemoGUISelect.ratio);
                        }
                    }
                    break;
                case "ratio":
                    // The toast is shown first and the thread is blocked for one second so it can
                    // appear, then the process exits with code -9.
                    BPI.GetInstance().ShowToastPopup(new ToastPopup("Waiting..."));

                    // Need some waiting showing toast
                    Thread.Sleep(1000);
                    Environment.Exit(-9);
                    break;
                case "iot-dashboard":
                    // Launch request for the app id below; no reply handler is attached.
                    AppControl ac = new AppControl();
                    ac.ApplicationId = "org.tizen.iot-dashboard";
                    AppControl.SendLaunchRequest(ac);
                    break;
                case "gc":
                    // GetTotalMemory(true) collects again before measuring, while the false call
                    // measures without collecting, so both numbers are logged for comparison.
                    GC.Collect();
                    Logger.Debug("MEMORY SIZE:" + GC.GetTotalMemory(true));
                    Logger.Debug("MEMORY SIZE:" + GC.GetTotalMemory(false));

                    BPI.GetInstance().ShowToastPopup(new ToastPopup("Garbage Collect done!!!"));
                    break;

                case "test1":
                   // A new AppListManager is made on each selection and the search component is
                   // inserted with a null parent.
                   alm = new AppListManager(null);
                   alm.InsertComponent(null, "s/search", false);
                   Logger.Debug("########## InsertComponent Test");
                   BPI.GetInstance().ShowToastPopup(new ToastPopup("InsertComponenet done!!!"));
                   break;

                case "update":
                   alm = new AppListManager(null);
                   pm = new PreviewManager();
                   // Each preview key is refreshed before the app list is updated as a whole.
                   foreach (string i in pm.Keys())
                   {
                       pm.Update(i);
                   }
                   alm.UpdateAll();
                   Logger.Debug("######### UpdateAll");
                   BPI.GetInstance().ShowToastPopup(new ToastPopup("UpdateAll done!!!"));
                   break;

                case "exception":
                   // The exception is only logged, never thrown, so the app keeps running.
                   Exception ex = new Exception("This log is made by Demo");
                   Logger.Exception(ex);
                   break;
                case "guilog":
                   // GuiLog is flipped between 0 and 1 by subtracting it from 1. This assumes
                   // the stored value is already 0 or 1.
                   Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.GuiLog, 1 - Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.GuiLog));
                   BPI.GetInstance().ShowToastDebugPopup(new ToastPopup(String.Format("GUI Log : {0}", Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.GuiLog))));
                   break;

                // The presence of the first marker file counts as logging on. If it exists, both
                // files are deleted; otherwise both are created empty.
                case "toggle_logging":
                    try
                    {
                        var cslogPath = "/home/owner/share/filelog";
                        var angelLogPath = "/home/owner/share/angellog";

                        var cslogInfo = new FileInfo(cslogPath);
                        bool exists = cslogInfo.Exists;
                        if (exists)
                        {
                            File.Delete(cslogPath);
                            File.Delete(angelLogPath);
                        }
                        else
                        {
                            using (var cslogFs = File.Open(cslogPath, FileMode.Create))
                            {
                            }

                            using (var angelLogFs = File.Open(angelLogPath, FileMode.Create))
                            {
                            }
                        }

                        // exists is read before the toggle, so an existing file reports "Off"
                        // because it has just been deleted.
                        var text = $"Toggle Logging : {(exists ? "Off" : "On")}";
                        BPI.GetInstance().ShowToastPopup(new ToastPopup(text));
                    }
                    catch (Exception e)
                    {
                        Logger.Error($"toggle_logging - EX: {e.Message}");
                        BPI.GetInstance().ShowToastPopup(new ToastPopup($"Fail: {e.Message}"));
                    }
                    break;
                case "copy_log":
                    try
                    {
                        var src = "/run/user/5001/cslog.txt";
                        var curTimeMs = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                        var dst = string.Empty;
                        // Only the first USB device is used; the loop breaks after reading its
                        // mount path.
                        foreach (var usb in USBInfo.GetUSBs())
                        {
                            dst = usb.MountPath;
                            Logger.Debug($"USB MountPath : {dst}");
                            break;
                        }

                        // With no USB mounted this throws, and the catch shows "Fail: invalid
                        // target path".
                        if (string.IsNullOrEmpty(dst))
                        {
                            throw new Exception("invalid target path");
                        }

                        // The millisecond timestamp gives each copy a distinct name such as
                        // cslog_<ms>.txt in the mount root.
                        dst += $"/cslog_{curTimeMs}.txt";
                        using (var fs = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            using (var dfs = new FileStream(dst, FileMode.Create))
                            {
                                int val;
                                // The file is copied byte by byte until ReadByte returns -1 at end
                                // of stream.
                                while ((val = fs.ReadByte()) != -1)
                                {
                                    dfs.WriteByte((byte) val);
                                }
                            }
                        }

                        var text = $"Copy to {dst}";
                        BPI.GetInstance().ShowToastPopup(new ToastPopup(text));
                    }
                    catch (Exception e)
                    {
                        Logger.Error($"copy_log - EX: {e.Message}");
                        BPI.GetInstance().ShowToastPopup(new ToastPopup($"Fail: {e.Message}"));
                    }
                    break;
                case "bixby_chooser":
                    // Four source entries; each one focuses the live TV component of one HDMI
                    // input when chosen.
                    List<BixbyChooserEntity> chooserEntityList = new List<BixbyChooserEntity>
                    {
                        new ChooserEntitySource(EBixbyAction.CompSetFocus, EBixbyCompType.Source, "HDMI1", "s/livetv@HDMI11/0"),
                        new ChooserEntitySource(EBixbyAction.CompSetFocus, EBixbyCompType.Source, "HDMI2", "s/livetv@HDMI12/0"),
                        new ChooserEntitySource(EBixbyAction.CompSetFocus, EBixbyCompType.Source, "HDMI3", "s/livetv@HDMI13/0"),
                        new ChooserEntitySource(EBixbyAction.CompSetFocus, EBixbyCompType.Source, "HDMI4", "s/livetv@HDMI14/0"),
                    };

                    Logger.Error($"Show Bixby chooser {chooserEntityList.Count}");
                    // The new chooser is kept in the static field so the clock's Hide event can
                    // destroy it later.
                    CompDemoGUISelect.bciCurChooser = BCI.AllocInstance(null);
                    foreach (var i in chooserEntityList) {
                        CompDemoGUISelect.bciCurChooser.AddItem(i);
                    }

                    CompDemoGUISelect.bciCurChooser.ShowChooser();

                    break;
                default:
                   // Ids containing "<PACKAGE_NAME>.res." name a GUI resource package; any other
                   // unknown id does nothing.
                   if (this.InstanceID.Contains(String.Format("{0}.res.", DB.PACKAGE_NAME)))
                   {
                       try
                       {
                            Logger.Info($"Switching GUI Package: {this.InstanceID}");
                            CSFSResourceManager csfsRm = new CSFSResourceManager();
                            // The id is saved as the resource package name, and after a one-second
                            // wait the process exits with code 0.
                            csfsRm.SaveResourcePkgName(this.InstanceID);
                            Logger.Info("Wait for 1s for terminate application.");
                            Thread.Sleep(1000);
                            Environment.Exit(0);
                       }
                       catch (Exception e)
                       {
                            // If saving fails, the error is logged and control falls through to
                            // print the preview tree instead of exiting.
                            Logger.Exception(e);
                       }
                       
                       // Print head components in your preview mode.
                       pm = new PreviewManager();
                       pm.PrintTree();
                   }

                   break;
            }
        }

        /// <summary>
        /// async void returns to the caller at the first await, so callers cannot wait for the
        /// delay to finish.
        /// </summary>
        public async void Delay(int ms)
        {
            await System.Threading.Tasks.Task.Delay(ms);
        }
    }

    public class CompDemoGUISelectElement : Element
    {
        /// <summary>
        /// Chooses which preview ResourceDemo returns, and whether Update builds the clock preview.
        /// </summary>
        private string PreviewId { get; set; }

        public CompDemoGUISelectElement(Entity parent) : base(parent, null)
        {
            var instanceId = parent.InstanceID;
            // For example, "gc" maps to "GUI_GC" and PACKAGE_NAME + ".res.tizen30" maps to
            // "GUI_SELECT_TIZEN30"; any other id is used unchanged.
            switch (instanceId) {
                case "gc":
                  PreviewId = "GUI_GC";
                  break;
                case var id when id == DB.PACKAGE_NAME + ".res.tizen-lite":
                  PreviewId = "GUI_SELECT_TIZEN-LITE";
                  break;
                case var id when id == DB.PACKAGE_NAME + ".res.tizen30":
                  PreviewId = "GUI_SELECT_TIZEN30";
                  break;
                default:
                  PreviewId = parent.InstanceID;
                  break;
            }
        }

        /// <summary>
        /// UIJson is rebuilt on each call, so the clock preview shows the current time whenever the
        /// timer or a Show event triggers UpdateAll.
        /// </summary>
        public override void Update()
        {
            if (this.PreviewId == "clock")
            {
                base.UIJson = this.UIClockData();
            }
            else
            {
                base.UIJson = this.UIData();
            }
        }

        private string UIData()
        {
            ResourceDemo rd = new ResourceDemo();
            return rd.Data(ResourceDemo.EUIType.PREVIEW, PreviewId);
        }

        private string UIClockData()
        {
            ResourceDemo rd = new ResourceDemo();

            // "hh" is a 12-hour format with no AM/PM marker, so 14:05 renders as "02 : 05".
            string time = DateTime.Now.ToString("hh : mm");
            string date = DateTime.Now.ToString("yyyy년 MM 월 dd일");

            return rd.ClockPreviewData(time, date);
        }
    }
}
