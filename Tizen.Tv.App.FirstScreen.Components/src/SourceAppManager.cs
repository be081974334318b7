/*
 * Keeps the launcher's home components in step with the TV's source list. A single instance is
 * created with the type, and its constructor starts a thread. That thread creates the app list
 * manager and the add-to-home handler, registers the handler as a reset listener and subscribes to
 * source-list changes. Each change is passed to the handler, and then live-TV components tied to
 * MBR-changed entries are removed. OnAddToHome and OnRemoveFromHome insert, add or remove launcher
 * components through the app list manager.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using static Tizen.Tv.App.FirstScreen.Components.AddToHomeHandler;
using Object = Tizen.Tv.App.FirstScreen.Common.EventManager.Object;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <remarks>
    /// - SourceManager의 ListChange Event
    ///   (='delegateSourceListChangedEvent')가 발생하면 addToHomeHandler에 통지하고,
    ///   MBR 변경된 Source를 Home에서 삭제 한다.
    ///
    /// - Event Handler
    ///   - OnAddToHome : Attach되지 않은 Virtual Source 를 AddToHome mode(Movable, Instant) 에 따라 Source layer 에
    ///                     Attach 하도록 처리 한다.
    ///   - OnRemoveFromHome : Virtual Source 및 Movable mode 인 Source 의 경우 Source layer 에서
    ///                          Detach 하도록 처리 한다.
    /// </remarks>

    public class SourceAppManager : IAddToHome
    {
        /// <summary>
        /// alm and addToHomeHandler are set on a background thread, so they stay null until
        /// InitializingThread has finished.
        /// </summary>
        private static readonly SourceAppManager Instance = new SourceAppManager();
        public static SourceAppManager GetInstance()
        {
            return Instance;
        }

        private AddToHomeHandler addToHomeHandler = null;
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        private AppListManager alm = null;

        // 초기화 처리 수행.
        private SourceAppManager()
        {
            using (new CheckTime("SourceAppManager"))
            {
                // InitializingThread method
                var t = new Thread(InitializingThread);
                // Start returns at once, so CheckTime here measures only the creation of the
                // thread, not the initialization.
                t.Start();
            }
        }

        // #finalizer
        // finalizer
        ~SourceAppManager()
        {
            // Unregisters the same delegate instance that was registered in InitializingThread.
            SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            HandlerManager.GetInstance().RemoveResetListener(addToHomeHandler);
            addToHomeHandler = null;
        }


        private void InitializingThread()
        {
            using (new CheckTime("SourceAppManager - InitializingThread"))
            {
                alm = new AppListManager(null);
                // The handler is given this object, which implements IAddToHome.
                addToHomeHandler = new AddToHomeHandler(this);
                HandlerManager.GetInstance().AddResetListener(addToHomeHandler);
                SourceManager sm = SourceManager.GetInstance();
                // The delegate is kept in a field so that the finalizer can unregister the same
                // instance.
                delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
                sm.RegisterEventHandler(delegateSourceListChangedEvent, true);
            }
        }

        /// <summary>
        /// True when the launcher already holds a component with this ID.
        /// </summary>
        public bool IsDuplicatedChild(string childID)
        {
            return alm.CheckComponent(childID);
        }

        void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            Logger.Error(@"OnSourceListChangedEvent");

            addToHomeHandler.NotifySourceListChangedEvent();
            RemoveMbrChangedSourceFromHome();
        }

        public void OnAddToHome(Object context)
        {
            Logger.Error(@"OnAddToHome called!!!");

            // param[0] must be the mode dictionary. Any other value skips the loop, but the
            // live-TV check at the end still runs.
            if (context.param[0] is Dictionary<string, EAddToHomeMode> dic)
            {
                foreach (KeyValuePair<string, EAddToHomeMode> pair in dic)
                {
                    string Key = pair.Key;
                    EAddToHomeMode Value = pair.Value;

                    //Get childID from source id
                    SourceManager.GetInstance().GetSourceInfo(Key, out var info);
                    // Source IDs that the source manager no longer knows are skipped, and the rest
                    // of the dictionary is still processed.
                    if (info == null)
                    {
                        Logger.Error($"requested [{Key}] doesn't exist...");
                        continue;
                    }

                    string childID = GenerateComponentID(info.SourceType, Key);

                    Logger.Error($"available on Source Layer : [{childID}] ==>> AddToHome Mode : [{Value.ToString()}]");

                    switch (Value)
                    {
                        // Instant removes any component already built from the source's type and
                        // key, then inserts a live-TV component for the same key if none exists. A
                        // source already on home under its own ID is therefore swapped for a
                        // live-TV entry.
                        case EAddToHomeMode.Instant:

                            if (IsDuplicatedChild(childID))
                            {
                                Logger.Error($"Remove duplicate [{childID}] from Launcher");
                                alm.RemoveComponent(childID);
                            }

                            string liveTvID = Component.ComponentID(LIVETV_CLASSID, Key);
                            if (IsDuplicatedChild(liveTvID) == false)
                            {
                                alm.InsertComponent(null, liveTvID, false, null);
                            }
                            break;
                        case EAddToHomeMode.Movable:

                            // Movable adds the source's own component only when it is absent. Only
                            // this branch reads param[1], which must then be an EAddToHomeFrom;
                            // hotplug additions get Globals.HOTPLUG_POSTFIX as the name.
                            if (IsDuplicatedChild(childID) == false)
                            {
                                EAddToHomeFrom eFrom = (EAddToHomeFrom)context.param[1];
                                string Name = eFrom == EAddToHomeFrom.Hotplug ? Globals.HOTPLUG_POSTFIX : null;
                                alm.AddComponent(childID, true, Name);
                            }
                            break;
                        default:
                            Logger.Error("Invalid AddToHome mode ... WHY!!!");
                            break;
                    }
                }
            }

            // Runs after every request, even one with a wrong-typed parameter, and is skipped
            // while the handler is still null.
            addToHomeHandler?.CheckToRemoveLiveTV();
        }

        public void OnRemoveFromHome(Object context)
        {
            Logger.Error("OnRemoveFromHome called!!!");

            // param[0] must be a string component ID, because the cast throws on any other type.
            string childID = (string)context.param[0];
            Logger.Error($"Remove Child ID : {childID}");
            alm.RemoveComponent(childID);
        }

        /// <summary>
        /// SourceManager 로 추가/수정된 것중 항목에 과거 이력이 있지만, family/mdc_variant가 다른 경우 home에서 삭제한다.
        /// #18617663 홈에서 디바이스 소스 아이콘이 뜨지 않는 문제(#62)
        /// </summary>
        private void RemoveMbrChangedSourceFromHome()
        {
            using (new CheckTime("RemoveMbrChangedSourceFromHome"))
            {
                try
                {
                    SourceManager.GetInstance().GetMbrChangedList(out var MbrChangedList);
                    foreach (var item in MbrChangedList)
                    {
                        // Entries whose value contains '/' are skipped. For each remaining entry,
                        // the live-TV component built from the key is removed.
                        if (item.Value.Contains("/")) continue;
                        Logger.Error($"Found Non-MBR : [{item.Key}|{item.Value}]");

                        var liveTvIDBeforeMbrChanged = Component.ComponentID(LIVETV_CLASSID, item.Key);
                        if (alm.CheckComponent(liveTvIDBeforeMbrChanged))
                        {
                            Logger.Error($"Found Previous LiveTV : [{liveTvIDBeforeMbrChanged}] ==> Remove");
                            alm.RemoveComponent(liveTvIDBeforeMbrChanged);
                        }

                        var liveTvIDAfterMbrChanged = Component.ComponentID(LIVETV_CLASSID, item.Value);
                        // A live-TV component built from the value is only logged, never removed.
                        if (alm.CheckComponent(liveTvIDAfterMbrChanged))
                        {
                            Logger.Error($"Found New LiveTV : [{liveTvIDAfterMbrChanged}] ==> This case is not allowed!!!");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and ends processing of the remaining entries, so the
                    // source-list event handler still returns normally.
                    Logger.Error($"{ex.Message}");
                }
            }
        }
    }
}
