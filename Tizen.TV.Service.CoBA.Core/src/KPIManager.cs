/*
 * Builds KPIData records for user actions on launcher and accelerator tiles and for hub sessions,
 * then hands each one to the KPILogger singleton's Send. The fields come from the Component tree
 * around the acted-on tile, from AppListManager's visible child count, from FSConfigAdapter
 * integers and from the remote type reported by BPIFactory. SendSelect is the routing entry point:
 * it inspects the tile's ancestors and calls either the launcher or the accelerator sender. Each
 * sender wraps its work in a try block that logs any exception message at debug level, so a failed
 * record is dropped rather than thrown to the caller. The only shared state is two static counters
 * that grow for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class KPIManager
    {
        /// <summary>
        /// Incremented before use by SendMaxPopup, so the first record carries 1, the second 2, and
        /// so on; it is never reset.
        /// </summary>
        private static int kpiPopupCount = 0;
        /// <summary>
        /// Same pre-increment counter for SendSelectViewInfo, kept separate from the popup count.
        /// </summary>
        private static int viewInfoCount = 0;

        public static void SendMenuSelect(Tizen.TV.Service.CoBA.BPI.MenuItem menu, Tizen.TV.Service.CoBA.BPI.Element element)
        {
            try 
            {
                // Casting through object lets the compiler accept the conversion from the
                // element's parent type; at run time it succeeds only if the parent object really
                // is a Component, and an InvalidCastException or a null parent ends up in the
                // catch below.
                Component comp = (Component)(object)element.Parent;
                String acc = comp.AcceleratorInfo();

                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_MORESETTING;
                data.SelectedFn = acc;
                // The menu item's ID is stored as the selected setting, paired with the parent
                // component's accelerator info as the selected function.
                data.SelectedQs = menu.ID;
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );                                    
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        public static void SendSelect(Component comp)
        {
            // The using block disposes ct on every way out of this method, including the early
            // returns below.
            using( Tizen.TV.Service.CoBA.Common.CheckTime ct = new Tizen.TV.Service.CoBA.Common.CheckTime("SendSelect:"+comp.ID) )
            {
                if( comp.Parent == null )
                {
                    Tizen.TV.Service.CoBA.Common.FSLogger.Error("Parent == null");
                    return;
                }
                ct.Check();
                // A component whose direct parent is an app or system layer is treated as a
                // launcher tile and reported as SELECT_LAUNCHER.
                if( comp.Parent.ClassID == ComponentAppLayerBase.CLASS_ID || comp.Parent.ClassID == ComponentSystemLayerBase.CLASS_ID )
                {
                    SendSelectLauncher(comp);
                    return;
                }
                // The accelerator case needs three ancestor levels; with fewer, nothing is
                // reported.
                if( ( comp.Parent.Parent == null ) || ( comp.Parent.Parent.Parent == null ) ) 
                {
                    return;
                }
                ct.Check();
                // A component whose great-grandparent is a layer is treated as an accelerator
                // tile; its grandparent is the launcher tile whose position and tile count get
                // reported. Any other depth falls through with no record.
                if( comp.Parent.Parent.Parent.ClassID == ComponentAppLayerBase.CLASS_ID || comp.Parent.Parent.Parent.ClassID == ComponentSystemLayerBase.CLASS_ID )
                {
                    SendSelectAccelerator(comp);
                    return;
                }
            }
            return;
        }
        
        public static void SendAddToHome(Component comp, int indexOnLauncher)
        {   
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_ADDTOHOME;
                // The position comes from the caller's indexOnLauncher as given, not from the
                // component, and unlike the other position fields it gets no +1.
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                data.PositionIndex = indexOnLauncher;
                int tileCount;
                // The accelerator tile count is read from the grandparent, the launcher tile that
                // owns this accelerator; a missing parent or grandparent throws and is caught.
                comp.Parent.Parent.AcceleratorTileCount(out tileCount);
                data.AcceleratorTileCount = tileCount;
                int index;
                comp.GetAcceleratorTilePositionIndex(out index);
                // The returned index is shifted by one before sending: an index of 2 is reported
                // as 3.
                data.AcceleratorPositionIndex = index+1;
                data.AcceleratorType = comp.AcceleratorType();
                data.AcceleratorInfo = comp.AcceleratorInfo();
                data.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );           
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }		
        }
        
        public static void SendEditAccelerator(Component comp)
        {
            try
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.EDIT_ACCEL;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                int tileCount;
                comp.Parent.Parent.AcceleratorTileCount(out tileCount);
                data.AcceleratorTileCount = tileCount;
                int index;
                comp.GetAcceleratorTilePositionIndex(out index);
                data.AcceleratorPositionIndex = index+1;
                data.AcceleratorType = comp.AcceleratorType();
                data.AcceleratorInfo = comp.AcceleratorInfo();
                data.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );           
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }	
        }
        
        public static void SendDeleteAccelerator(Component comp)
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.DEL_ACCEL;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                int tileCount;
                comp.Parent.Parent.AcceleratorTileCount(out tileCount);
                // The sent count is one below what AcceleratorTileCount returns, for example 5
                // becomes 4; the edit and select paths send the count unchanged.
                data.AcceleratorTileCount = tileCount-1;
                int index;
                comp.GetAcceleratorTilePositionIndex(out index);
                data.AcceleratorPositionIndex = index+1;
                data.AcceleratorType = comp.AcceleratorType();
                data.AcceleratorInfo = comp.AcceleratorInfo();
                data.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );           
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        public static void SendClearAccelerator(Component comp)
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.CLEARALL_ACCEL;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                // Clearing all accelerators sends zero counts and the literal "n" in the
                // accelerator text fields instead of reading them from the component; only the
                // content fields still come from comp.
                data.AcceleratorTileCount = 0;
                data.AcceleratorPositionIndex = 0;
                data.AcceleratorType = "n";
                data.AcceleratorInfo = "n";
                data.AcceleratorSectionInfo = "n";
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );           
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }		
        }
        
        public static void SendSelectViewInfo()
        {
            try
            {						
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_VIEWINFO;
                // Pre-increment, so the first view-info record carries Count 1.
                data.Count = ++viewInfoCount;
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );           
            }
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        internal static void SendMaxPopup()
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_MAXPOP;
                data.PopupCount = ++kpiPopupCount;
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );	           
            }
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        private static void SendSelectLauncher(Component comp)
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_LAUNCHER;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                int tileCount;
                // In the launcher path the tile count is read from comp itself, since comp is the
                // launcher tile; the accelerator path reads it from comp.Parent.Parent.
                comp.AcceleratorTileCount(out tileCount);
                data.AcceleratorTileCount = tileCount;
                int index;
                string str;
                // Only the index output is used; the string output of PositionIndex is discarded.
                comp.PositionIndex(out index, out str);
                data.PositionIndex = index+1;
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );         
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        private static void SendSelectAccelerator(Component comp)
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_ACCEL;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                int index1;
                string str;
                // Position and tile count both come from the grandparent launcher tile, while the
                // accelerator position comes from comp; each index is sent one higher, so indexes
                // 0 and 4 are reported as 1 and 5.
                comp.Parent.Parent.PositionIndex(out index1, out str);
                data.PositionIndex = index1+1;
                int tileCount;
                comp.Parent.Parent.AcceleratorTileCount(out tileCount);
                data.AcceleratorTileCount = tileCount;
                int index2;
                comp.GetAcceleratorTilePositionIndex(out index2);
                data.AcceleratorPositionIndex = index2+1;
                data.AcceleratorType = comp.AcceleratorType();
                data.AcceleratorInfo = comp.AcceleratorInfo();
                data.AcceleratorSectionInfo = comp.AcceleratorSectionInfo();
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );    
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }

        internal static void SendDeleteLauncher(Component comp)
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.DEL_LAUNCHER;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                int index;
                string str;
                comp.PositionIndex(out index, out str);
                data.PositionIndex = index+1;
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );    
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        internal static void SendMoveLauncher(Component comp, int fromPositionIndex)
        {
            try 
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_MOVE;
                AppListManager apps = new AppListManager(null);
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                // The starting position gets the same +1 shift as the new position: a move from 0
                // to 3 is sent as 1 and 4.
                data.OrigianlPositionIndex = fromPositionIndex+1;
                int index;
                string str;
                comp.PositionIndex(out index, out str);
                data.PositionIndex = index+1;
                data.ContentType = comp.ContentType();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RemoteType();
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );    
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }

        internal static void SendSmartHubLauncher(int duration, string hideReason, Component focusedLauncherComp, string cTypeList, string cInfoList)
        {
            try 
            {
                KPIData data = new KPIData();
                AppListManager apps = new AppListManager(null);
                data.TcName = KPIData.TcNameType.SMARTHUB_LAUNCHER;
                data.Duration = duration;
                data.TileCount = apps.VisibleChildCount(AppListManager.Type.All);
                // GetConfigInt writes straight into data.AutoStart through out, which C# allows
                // only for fields, so these KPIData members must stay fields.
                Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.SmartHubAutoStart, out data.AutoStart);	
                Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.AppBooting, out data.AppBooting);
                data.HideReason = hideReason;
                data.ContentTypeList = cTypeList;
                data.ContentInfoList = cInfoList;
                // focusedLauncherComp may be null here; the record is still sent, with null
                // content type and info.
                data.ContentType = focusedLauncherComp != null ? focusedLauncherComp.ContentType() : null;
                data.ContentInfo = focusedLauncherComp != null ? focusedLauncherComp.ContentInfo() : null;
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data);
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        internal static void SendHubAccelerator(int duration, string hideReason, Component focusedLauncherComp, string aTypeList, string aInfoList, string settingsBefore, string settingsAfter)
        {
            try 
            {
                KPIData data = new KPIData();
                AppListManager apps = new AppListManager(null);
                data.TcName = KPIData.TcNameType.SMARTHUB_ACCEL;
                data.Duration = duration;
                // Here focusedLauncherComp is dereferenced directly, so a null argument raises an
                // exception that the catch logs, and no record is sent.
                focusedLauncherComp.AcceleratorTileCount(out data.AcceleratorTileCount);
                data.SectionCount = focusedLauncherComp.VisibleChildCount();
                Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.SmartHubAutoStart, out data.AutoStart);	
                Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.AppBooting, out data.AppBooting);
                data.ContentType = focusedLauncherComp.ContentType();
                data.ContentInfo = focusedLauncherComp.ContentInfo();
                data.PreviewTypeList = aTypeList;
                data.PreviewInfoList = aInfoList;
                data.QuickSettingBefore = settingsBefore;
                data.QuickSettingAfter = settingsAfter;
                data.HideReason = hideReason;
                // The record is sent only when both counts are nonzero; a launcher with three
                // sections but no accelerator tiles produces nothing.
                if( data.SectionCount != 0 && data.AcceleratorTileCount != 0 )
                {
                    Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );	
                }
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
        
        internal static void SendHubLiveTvAccelerator(int duration, string hideReason, Component focusedLauncherComp, string aTypeList, string aInfoList, Component selectedComp)
        {
            try 
            {
                KPIData data = new KPIData();
                AppListManager apps = new AppListManager(null);
                data.TcName = KPIData.TcNameType.LIVETV_ACCEL;
                data.Duration = duration;
                focusedLauncherComp.AcceleratorTileCount(out data.AcceleratorTileCount);
                data.SectionCount = focusedLauncherComp.VisibleChildCount();
                Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.SmartHubAutoStart, out data.AutoStart);	
                Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.AppBooting, out data.AppBooting);
                data.ContentType = focusedLauncherComp.ContentType();
                data.ContentInfo = focusedLauncherComp.ContentInfo();
                data.PreviewTypeList = aTypeList;
                data.PreviewInfoList = aInfoList;
                data.HideReason = hideReason;
                // The counters and list are reset before the walk, and RecommendList starts empty
                // so the separator test below works on the first entry.
                data.AccelOnScreen = 0;
                data.RecommendCount = 0;
                data.RecommendList = "";
                // A null child list is treated as empty, both for the sections here and for their
                // tiles below.
                List< Component > nav = focusedLauncherComp.ChildAll() ?? new List< Component >();
                for( int sz = 0; sz < nav.Count; ++sz )
                {
                    List< Component > rows = nav[ sz ].ChildAll() ?? new List< Component >();
                    for( int rowsCnt = 0;rowsCnt < rows.Count;++rowsCnt )
                    {
                        Component tile = rows[ rowsCnt ];
                        // Hidden tiles are left out of both the on-screen count and the
                        // recommendation list.
                        if( tile.Visible == false ) continue;
                        
                        // AccelOnScreen counts visible tiles in every section, including the
                        // first, for which BPIFactory reports that the tile's node is on screen.
                        if( Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().IsOnScreen( tile.Node ) == true )
                        {
                            ++data.AccelOnScreen;
                        }
                        // Only sections after the first feed the recommendation fields: with 3, 2
                        // and 2 visible tiles in three sections, RecommendCount becomes 4.
                        if( sz > 0 )
                        {
                            ++data.RecommendCount;
                            // A "|" goes only between entries, so four tiles give "a|b|c|d" with
                            // no leading or trailing separator.
                            if( data.RecommendList.Length != 0 ) data.RecommendList += "|";
                            data.RecommendList += tile.AcceleratorInfo();
                        }
                    }
                }
                // When no tile was selected, RecommendSelected is left at whatever KPIData holds
                // by default.
                if( selectedComp != null )
                {
                    data.RecommendSelected = selectedComp.AcceleratorInfo();
                }
                // Unlike SendHubAccelerator, this record is sent even when the section or tile
                // counts are zero.
                Tizen.TV.Service.CoBA.Common.Singleton< KPILogger >.GetInstance().Send( data );	
            } 
            catch( Exception e )
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.Debug("Exception:"+e.Message);	
            }
        }
    }
}
