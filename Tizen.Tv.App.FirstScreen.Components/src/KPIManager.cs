/*
 * Builds KPIData records for user actions on launcher tiles, accelerator tiles, popups and the hub
 * and Live TV screens, and passes each record to the KPILogger singleton. Most senders fill a
 * fresh record from the same sources: the caller app id from Vdb, a visible tile count from a new
 * AppListManager, the component's own content and accelerator data, and the remote type from BPI.
 * SendSelect decides how a selection is reported by walking up the component tree. A component
 * whose parent is an app or system layer is reported as a launcher tile. A component whose
 * great-grandparent is such a layer is reported as an accelerator tile. Each method that builds a
 * record catches any exception and logs it at debug level, so a failed report is dropped and never
 * reaches the caller.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class KPIManager
    {
        /// <summary>
        /// Number of max-popup reports sent during this process's life. It is pre-incremented, so
        /// the first report carries 1, and nothing in this class resets it.
        /// </summary>
        private static int kpiPopupCount = 0;
        /// <summary>
        /// Running count for view-info reports, which works the same way as kpiPopupCount: it
        /// counts 1, 2, 3 and so on across calls.
        /// </summary>
        private static int viewInfoCount = 0;

        //--------------------------------------
        public static void SendMaxPopup()
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.SELECT_MAXPOP;
                // The counter is increased before it is stored, so the third popup in a session
                // sends PopupCount 3.
                kpiData.PopupCount = ++kpiPopupCount;
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendMaxPopup()

        //--------------------------------------
        public static void SendSelect(Component comp)
        {
            // comp.ID is read here before any null check, so comp itself must be non-null. The
            // using block disposes the CheckTime on every early return below as well.
            using (CheckTime check = new CheckTime(String.Format("SendSelect:{0}", comp.ID)))
            {
                // A component without a parent cannot be placed in the tree, so an error is logged
                // and nothing is sent.
                if (comp.Parent == null)
                {
                    Logger.Error("Parent == null");
                    return;
                }

                check.Check();

                //----- Launcher
                if (comp.Parent.ClassID == ComponentAppLayer.CLASS_ID || comp.Parent.ClassID == ComponentSystemLayer.CLASS_ID)
                {
                    // The component is a direct child of an app or system layer, so it is reported
                    // as a launcher tile.
                    SendSelectLauncher(comp);
                    return;
                }

                // The grandparent and great-grandparent must both exist before the accelerator
                // check below reads their ClassID. Shallower components that are not directly
                // under a layer send nothing.
                if (comp.Parent.Parent == null || comp.Parent.Parent.Parent == null)
                    return;

                check.Check();

                //----- Accelerator
                if (comp.Parent.Parent.Parent.ClassID == ComponentAppLayer.CLASS_ID || comp.Parent.Parent.Parent.ClassID == ComponentSystemLayer.CLASS_ID)
                {
                    // The component sits three levels below a layer, so it is reported as an
                    // accelerator tile. A component at any other depth falls through without
                    // sending anything.
                    SendSelectAccelerator(comp);
                    return;
                }
            }
        }//SendSelect(Component comp)

        //--------------------------------------
        private static void SendSelectLauncher(Component comp)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.SELECT_LAUNCHER;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                // A new AppListManager is created on each call, and the count covers visible
                // children of every type.
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                int acceleratorTileCount;
                comp.AcceleratorTileCount(out acceleratorTileCount);
                kpiData.AcceleratorTileCount = acceleratorTileCount;
                int indexOnLauncher;
                string sectionTitle;
                // Only the index is used; the section title output is discarded.
                comp.PositionIndex(out indexOnLauncher, out sectionTitle);
                // Indices from PositionIndex get 1 added before sending, so a tile at index 0 is
                // reported as position 1.
                kpiData.PositionIndex = indexOnLauncher + 1;
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendSelectLauncher(Component comp)

        //--------------------------------------
        private static void SendSelectAccelerator(Component comp)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.SELECT_ACCEL;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                int positionIndex;
                string sectionTitle;
                // SendSelect has already checked that comp.Parent.Parent is a direct child of a
                // layer, which makes it the launcher tile that owns this accelerator. Its
                // position, not comp's, is sent as PositionIndex.
                comp.Parent.Parent.PositionIndex(out positionIndex, out sectionTitle);
                kpiData.PositionIndex = positionIndex + 1;
                int acceleratorTileCount;
                comp.Parent.Parent.AcceleratorTileCount(out acceleratorTileCount);
                kpiData.AcceleratorTileCount = acceleratorTileCount;
                int acceleratorPositionIndex;
                comp.GetAcceleratorTilePositionIndex(out acceleratorPositionIndex);
                // The accelerator's own index also gets 1 added: a tile at accelerator index 2 is
                // reported as 3.
                kpiData.AcceleratorPositionIndex = acceleratorPositionIndex + 1;
                kpiData.AcceleratorType = comp.AcceleratorType();
                kpiData.AcceleratorInfo = comp.AcceleratorInfo();
                kpiData.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendSelectAccelerator(Component comp)

        //--------------------------------------
        public static void SendAddToHome(Component comp, int indexOnLauncher)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.SELECT_ADDTOHOME;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                // Unlike the other senders, indexOnLauncher is stored unchanged with no +1, so the
                // caller must pass the value in the form it should be reported.
                kpiData.PositionIndex = indexOnLauncher;
                int acceleratorTileCount;
                // This dereferences comp.Parent.Parent without a null check. If comp is less than
                // two levels deep, the exception is caught below and no report is sent.
                comp.Parent.Parent.AcceleratorTileCount(out acceleratorTileCount);
                kpiData.AcceleratorTileCount = acceleratorTileCount;
                int acceleratorPositionIndex;
                comp.GetAcceleratorTilePositionIndex(out acceleratorPositionIndex);
                kpiData.AcceleratorPositionIndex = acceleratorPositionIndex + 1;
                kpiData.AcceleratorType = comp.AcceleratorType();
                kpiData.AcceleratorInfo = comp.AcceleratorInfo();
                kpiData.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendAddToHome(Component comp, int indexOnLauncher)

        //--------------------------------------
        public static void SendEditAccelerator(Component comp)
        {
            try
            {
                KPIData kpiData = new KPIData();
                // This fills the same accelerator fields as SendAddToHome but never sets
                // PositionIndex.
                kpiData.TcName = KPIData.ETcName.EDIT_ACCEL;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                int acceleratorTileCount;
                comp.Parent.Parent.AcceleratorTileCount(out acceleratorTileCount);
                kpiData.AcceleratorTileCount = acceleratorTileCount;
                int acceleratorPositionIndex;
                comp.GetAcceleratorTilePositionIndex(out acceleratorPositionIndex);
                kpiData.AcceleratorPositionIndex = acceleratorPositionIndex + 1;
                kpiData.AcceleratorType = comp.AcceleratorType();
                kpiData.AcceleratorInfo = comp.AcceleratorInfo();
                kpiData.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendEditAccelerator(Component comp)

        //--------------------------------------
        public static void SendDeleteAccelerator(Component comp)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.DEL_ACCEL;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                int acceleratorTileCount;
                comp.Parent.Parent.AcceleratorTileCount(out acceleratorTileCount);
                // The count sent is one less than AcceleratorTileCount returns: 5 is reported as
                // 4, and 0 would be reported as -1.
                kpiData.AcceleratorTileCount = acceleratorTileCount - 1;
                int acceleratorPositionIndex;
                comp.GetAcceleratorTilePositionIndex(out acceleratorPositionIndex);
                kpiData.AcceleratorPositionIndex = acceleratorPositionIndex + 1;
                kpiData.AcceleratorType = comp.AcceleratorType();
                kpiData.AcceleratorInfo = comp.AcceleratorInfo();
                kpiData.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendDeleteAccelerator(Component comp)

        //--------------------------------------
        public static void SendClearAccelerator(Component comp)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.CLEARALL_ACCEL;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                // Every accelerator field is fixed here regardless of comp: the count and position
                // are 0, and type, info and section are the constant "n". Only the content fields
                // come from comp.
                kpiData.AcceleratorTileCount = 0;
                kpiData.AcceleratorPositionIndex = 0;
                kpiData.AcceleratorType = "n";
                kpiData.AcceleratorInfo = "n";
                kpiData.AcceleratorSectionInfo = "n";
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendClearAccelerator(Component comp)

        //--------------------------------------
        public static void SendDeleteLauncher(Component comp)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.DEL_LAUNCHER;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                int indexOnLauncher;
                string sectionTitle;
                // The section title is ignored; only the launcher index is used, with 1 added.
                comp.PositionIndex(out indexOnLauncher, out sectionTitle);
                kpiData.PositionIndex = indexOnLauncher + 1;
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendDeleteLauncher(Component comp)

        //--------------------------------------
        public static void SendMoveLauncher(Component comp, int fromPositionIndex)
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.SELECT_MOVE;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.TileCount = new AppListManager().VisibleChildCount(AppListManager.Type.All);
                // Both positions are reported one-based: a move from index 0 to index 3 sends
                // OrigianlPositionIndex 1 and PositionIndex 4.
                kpiData.OrigianlPositionIndex = fromPositionIndex + 1;
                int indexOnLauncher;
                string sectionTitle;
                // The destination is whatever PositionIndex returns for comp when this call runs,
                // while the source comes only from the caller's argument.
                comp.PositionIndex(out indexOnLauncher, out sectionTitle);
                kpiData.PositionIndex = indexOnLauncher + 1;
                kpiData.ContentType = comp.ContentType();
                kpiData.ContentInfo = comp.ContentInfo();
                kpiData.RemoteType = BPI.GetInstance().RemoteType();
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendMoveLauncher(Component comp, int fromPositionIndex)

        //--------------------------------------
        public static void SendSelectViewInfo()
        {
            try
            {
                KPIData kpiData = new KPIData();
                kpiData.TcName = KPIData.ETcName.SELECT_VIEWINFO;
                // This record carries only the name and the running count; no caller id, tile
                // count or remote type is set.
                kpiData.Count = ++viewInfoCount;
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendSelectViewInfo()

        //--------------------------------------
        public static void SendSmartHubLauncher(int duration, string hideReason, Component focusedLauncherComp, string cTypeList, string cInfoList)
        {
            try
            {
                KPIData kpiData = new KPIData();

                AppListManager appListManager = new AppListManager();

                kpiData.TcName = KPIData.ETcName.SMARTHUB_LAUNCHER;
                kpiData.Duration = duration;
                kpiData.TileCount = appListManager.VisibleChildCount(AppListManager.Type.All);
                // GetConfigInt writes straight into kpiData.AutoStart through out, which C# allows
                // only because AutoStart is a field and not a property.
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SmartHubAutoStart, out kpiData.AutoStart);
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.AppBooting, out kpiData.AppBooting);

                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
                kpiData.HideReason = hideReason;

                kpiData.ContentTypeList = cTypeList;
                kpiData.ContentInfoList = cInfoList;

                // focusedLauncherComp may be null, and then both content fields are sent as null
                // instead of throwing.
                kpiData.ContentType = (focusedLauncherComp != null) ? focusedLauncherComp.ContentType() : null;
                kpiData.ContentInfo = (focusedLauncherComp != null) ? focusedLauncherComp.ContentInfo() : null;

                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendSmartHubLauncher(...)

        //--------------------------------------
        public static void SendHubAccelerator(int duration, string hideReason, Component focusedLauncherComp, string aTypeList, string aInfoList, string settingsBefore, string settingsAfter)
        {
            try
            {
                KPIData kpiData = new KPIData();

                AppListManager appListManager = new AppListManager();

                kpiData.TcName = KPIData.ETcName.SMARTHUB_ACCEL;
                kpiData.Duration = duration;
                // focusedLauncherComp is used without a null check here. A null component throws,
                // the exception is caught below, and nothing is sent.
                focusedLauncherComp.AcceleratorTileCount(out kpiData.AcceleratorTileCount);
                kpiData.SectionCount = focusedLauncherComp.VisibleChildCount();
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SmartHubAutoStart, out kpiData.AutoStart);
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.AppBooting, out kpiData.AppBooting);

                kpiData.ContentType = focusedLauncherComp.ContentType();
                kpiData.ContentInfo = focusedLauncherComp.ContentInfo();
                
                kpiData.PreviewTypeList = aTypeList;
                kpiData.PreviewInfoList = aInfoList;

                kpiData.QuickSettingBefore = settingsBefore;
                kpiData.QuickSettingAfter = settingsAfter;

                kpiData.HideReason = hideReason;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);

                // The report is suppressed unless at least one section is visible and at least one
                // accelerator tile exists. For example, with SectionCount 2 and
                // AcceleratorTileCount 0, nothing is sent.
                if( kpiData.SectionCount != 0 && kpiData.AcceleratorTileCount != 0 )
                {
                    Singleton<KPILogger>.GetInstance().Send(kpiData);
                }
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendHubAccelerator(...)

        //--------------------------------------
        public static void SendHubLiveTvAccelerator(int duration, string hideReason, Component focusedLauncherComp, string aTypeList, string aInfoList, Component selectedComp)
        {
            try
            {
                KPIData kpiData = new KPIData();

                AppListManager appListManager = new AppListManager();

                kpiData.TcName = KPIData.ETcName.LIVETV_ACCEL;
                kpiData.Duration = duration;
                focusedLauncherComp.AcceleratorTileCount(out kpiData.AcceleratorTileCount);
                kpiData.SectionCount = focusedLauncherComp.VisibleChildCount();
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SmartHubAutoStart, out kpiData.AutoStart);
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.AppBooting, out kpiData.AppBooting);

                kpiData.ContentType = focusedLauncherComp.ContentType();
                kpiData.ContentInfo = focusedLauncherComp.ContentInfo();

                kpiData.PreviewTypeList = aTypeList;
                kpiData.PreviewInfoList = aInfoList;

                kpiData.HideReason = hideReason;
                kpiData.InReference = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);

                // The three accumulators start empty because the loop below only ever adds to
                // them.
                kpiData.AccelOnScreen = 0;
                kpiData.RecommendCount = 0;
                kpiData.RecommendList = "";
                // A null result from ChildAll is treated as an empty list, both here and for each
                // section's children.
                List<Component> SectionList = focusedLauncherComp.ChildAll() ?? new List<Component>();
                // The section index s is kept so that the first section (s == 0) can be treated
                // differently from the rest.
                for (int s = 0; s < SectionList.Count; s++)
                {
                    foreach (Component comp in SectionList[s].ChildAll() ?? new List<Component>())
                    {
                        // Hidden tiles are skipped entirely and count toward neither total.
                        if (comp.Visible)
                        {
                            // AccelOnScreen counts visible tiles in every section, including
                            // section 0, when BPI reports their node as on screen.
                            if (BPI.GetInstance().IsOnScreen(comp.Node))
                            {
                                kpiData.AccelOnScreen++;
                            }

                            // Only tiles in sections after the first are counted and listed as
                            // recommendations. Section 0 adds only to AccelOnScreen.
                            if (s > 0)
                            {
                                kpiData.RecommendCount++;
                                // A separator is added only when the list is already non-empty, so
                                // the tiles A, B and C give "A|B|C" with no leading or trailing
                                // bar.
                                if (kpiData.RecommendList.Length != 0)
                                {
                                    kpiData.RecommendList += "|";
                                }
                                kpiData.RecommendList += comp.AcceleratorInfo();
                            }
                        }
                    }
                }

                // With no selected component, RecommendSelected keeps the value KPIData gives it
                // on construction.
                if (selectedComp != null)
                {
                    kpiData.RecommendSelected = selectedComp.AcceleratorInfo();
                }

                // Unlike SendHubAccelerator, this report is sent even when there are no sections
                // or tiles.
                Singleton<KPILogger>.GetInstance().Send(kpiData);
            }
            catch (Exception e)
            {
                Logger.Debug("Exception:" + e.Message);
            }
        }//SendHubLiveTvAccelerator(...)
    }//class
}//namespace
