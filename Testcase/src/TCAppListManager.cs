/*
 * Exercises AppListManager against three stub components that are registered in the
 * ComponentManager singleton under the IDs "11111", "22222" and "33333". Precondition clears the
 * preview, download and app-list stores. Each test method then builds fresh AppListManager
 * instances and checks the component list after adds, inserts and removes. The tests hand state to
 * one another: TC_Create leaves only "33333", TC_Reload expects to find it after LoadApp and then
 * removes it, and TC_InsertComponent starts from an empty list. They only pass when run in that
 * order.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Testcase
{
    /// <summary>
    /// TCAppListManager Testcase Class
    /// </summary>
    public class TCAppListManager : TC
    {
        /// <summary>
        /// Test Component Classes, simple implementation for Test
        /// </summary>
        private class Test1Component : Component
        {
            public Test1Component(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
            {
            }

            /// <summary>
            /// Passed to ComponentManager.AddComponent as the factory for this stub's class ID.
            /// </summary>
            public static Tizen.Tv.App.FirstScreen.Components.Component Alloc(Component parent, string instanceId)
            {
                return new Test1Component(parent, instanceId);
            }

            /// <summary>
            /// Must equal the ID registered for this stub in TC_Create, so the component built for
            /// "11111" carries the same class ID it was requested by.
            /// </summary>
            private static readonly string CLASS_ID = "11111";
        }

        /// <summary>
        /// Identical to Test1Component apart from its class ID. Three distinct IDs let the tests
        /// check the ordering of the list.
        /// </summary>
        private class Test2Component : Component
        {
            public Test2Component(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
            {
            }

            public static Tizen.Tv.App.FirstScreen.Components.Component Alloc(Component parent, string instanceId)
            {
                return new Test2Component(parent, instanceId);
            }

            private static readonly string CLASS_ID = "22222";
        }

        private class Test3Component : Component
        {
            public Test3Component(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
            {
            }

            public static Tizen.Tv.App.FirstScreen.Components.Component Alloc(Component parent, string instanceId)
            {
                return new Test3Component(parent, instanceId);
            }

            private static readonly string CLASS_ID = "33333";
        }

        /// <summary>
        /// Precondition Method
        /// </summary>
        private void Precondition()
        {
            // Exceptions are only logged, so a failed reset does not stop the test methods. They
            // then run against whatever state was left behind.
            try
            {
                // Reset the DataBase. Data from Data can be lost.  
                Tizen.Tv.App.FirstScreen.Components.PreviewManager.Clear();
                Tizen.Tv.App.FirstScreen.Common.Manager.DownloadManager.Clear();

                // Clear Common Database 
                Tizen.Tv.App.FirstScreen.Components.AppListManager.Clear();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Postcondition Method.
        /// </summary>
        private void Postcondition()
        {
        }

        /// <summary>
        /// Adds three registered IDs, checks that an unregistered one is rejected, and checks the
        /// order after removals and re-adds. It leaves only "33333" for TC_Reload.
        /// </summary>
        private void TC_Create()
        {
            Boolean ret = false;
            List<string> components = null;

            // Initialize AppList
            Tizen.Tv.App.FirstScreen.Components.AppListManager appListManager1 = new Tizen.Tv.App.FirstScreen.Components.AppListManager(null);
            // This first instance loads the stored list only so it can be emptied, so the counts
            // below start from zero. The second instance below never calls LoadApp.
            appListManager1.LoadApp();

            // Clear Component if exists.
            components = appListManager1.Components();
            foreach (string compId in components)
            {
                appListManager1.RemoveComponent(compId);
            }

            // Prepare ComponentManager for testcase.
            Tizen.Tv.App.FirstScreen.Components.ComponentManager testComponentManager = Singleton<ComponentManager>.GetInstance();
            // Registration must come before AppListManager.AddComponent. "44444" is never
            // registered, which is why its add and check below are expected to fail.
            testComponentManager.AddComponent("11111", Test1Component.Alloc, 1);
            testComponentManager.AddComponent("22222", Test2Component.Alloc, 1);
            testComponentManager.AddComponent("33333", Test3Component.Alloc, 1);

            // Add ComponenID 
            Tizen.Tv.App.FirstScreen.Components.AppListManager appListManager = new Tizen.Tv.App.FirstScreen.Components.AppListManager(null);
            Logger.Debug("##########");
            ret = appListManager.AddComponent("11111", true, null);

            DTF.ASSERT("AddComponent", ret == true);
            ret = appListManager.AddComponent("22222", true, null);
            DTF.ASSERT("AddComponent", ret == true);
            ret = appListManager.AddComponent("33333", true, null);
            DTF.ASSERT("AddComponent", ret == true);
            ret = appListManager.AddComponent("44444", true, null);
            DTF.ASSERT("AddComponent", ret != true);

            // CheckComponent 
            ret = appListManager.CheckComponent("11111");
            DTF.ASSERT("CheckComponent:11111", ret == true);
            ret = appListManager.CheckComponent("22222");
            DTF.ASSERT("CheckComponent:22222", ret == true);
            ret = appListManager.CheckComponent("33333");
            DTF.ASSERT("CheckComponent:33333", ret == true);
            ret = appListManager.CheckComponent("44444");
            DTF.ASSERT("CheckComponent:44444", ret != true);

            // Component
            components = appListManager.Components();
            Logger.Debug("Component Size: " + components.Count);
            DTF.ASSERT("Component Size", components.Count == 3);
            foreach (string compId in components)
            {
                Logger.Debug(string.Format(" ComponentID:{0}", compId));
            }

            // Removing the last added ID is expected to drop the count from 3 to 2 and keep
            // "11111" and "22222".
            appListManager.RemoveComponent("33333");
            Logger.Debug("-------------");
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 2);
            foreach (string compId in components)
            {
                Logger.Debug(string.Format(" ComponentID:{0}", compId));
            }

            // Removing an ID that is not in the list is expected to leave the count at 2.
            appListManager.RemoveComponent("44444");
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 2);
            // Re-adding "33333" is expected to append it: [11111, 22222, 33333]. Removing "22222"
            // then gives [11111, 33333], which the index checks below confirm.
            appListManager.AddComponent("33333", true, null);
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 3);
            appListManager.RemoveComponent("22222");
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 2);

            Logger.Debug("-------------");
            components = appListManager.Components();
            foreach (string compId in components)
            {
                Logger.Debug(string.Format(" ComponentID:{0}", compId));
            }

            DTF.ASSERT("CheckComponent", components[0] == "11111");

            DTF.ASSERT("CheckComponent", components[1] == "33333");

            // reset for other testcase.
            appListManager.RemoveComponent("11111");
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 1);
            DTF.ASSERT("CheckComponent", components[0] == "33333");
        }

        private static void TC_Reload()
        {
            // A fresh instance that reads the stored list through LoadApp is expected to see the
            // single "33333" left by TC_Create. This test therefore depends on TC_Create having
            // run first.
            Tizen.Tv.App.FirstScreen.Components.AppListManager appListManager = new Tizen.Tv.App.FirstScreen.Components.AppListManager(null);
            appListManager.LoadApp();

            List<string> components = appListManager.Components();
            Logger.Debug("Component Size:" + components.Count);
            DTF.ASSERT("Component Size", components.Count == 1);
            DTF.ASSERT("CheckComponent", components[0] == "33333");
            foreach (string compId in components)
            {
                Logger.Debug(string.Format(" ComponentID:{0}", compId));
            }

            // Empties the list so that TC_InsertComponent starts from nothing.
            appListManager.RemoveComponent("33333");
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 0);
        }

        private static void TC_InsertComponent()
        {
            Tizen.Tv.App.FirstScreen.Components.AppListManager appListManager = new Tizen.Tv.App.FirstScreen.Components.AppListManager(null);
            appListManager.LoadApp();

            // Each insert is expected to land directly after the anchor ID. Add "33333" gives
            // [33333]. Inserting "11111" after it gives [33333, 11111]. Inserting "22222" after it
            // gives [33333, 22222, 11111].
            appListManager.AddComponent("33333", true, null);
            appListManager.InsertComponent("33333", "11111", true, null);
            appListManager.InsertComponent("33333", "22222", true, null);

            List<string> components = appListManager.Components();
            foreach (string compId in components)
            {
                Logger.Debug("COMP:" + compId);
            }

            Logger.Debug("Component Size:" + components.Count);
            DTF.ASSERT("Component Size", components.Count == 3);
            DTF.ASSERT("InsertComponent", components[0] == "33333");
            DTF.ASSERT("InsertComponent", components[1] == "22222");
            DTF.ASSERT("InsertComponent", components[2] == "11111");

            List<Component> comps = new List<Component>();
            // Looks up live Component instances by ID. Exactly one is expected, and its ID must be
            // "22222".
            Boolean ret = appListManager.GetComponents("22222", ref comps);
            DTF.ASSERT("GetComponents", ret);
            DTF.ASSERT("GetComponents", comps.Count == 1);

            // The count guard keeps the indexing from throwing when the lookup returned nothing.
            if (comps.Count > 0)
            {
                DTF.ASSERT("GetComponents", comps[0].ID == "22222");
            }

            // reset for next Testcases.
            appListManager.RemoveComponent("33333");

            // CHeck if "33333" component was reomved.
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 2);

            // Check if "33333" component addition after current.
            appListManager.InsertComponent(null, "33333", true, null);

            // After "33333" was removed the list is [22222, 11111]. Inserting with a null anchor
            // is expected to put "33333" at the front, restoring [33333, 22222, 11111].
            components = appListManager.Components();
            DTF.ASSERT("Component Size", components.Count == 3);
            DTF.ASSERT("InsertComponent", components[0] == "33333");
            DTF.ASSERT("InsertComponent", components[1] == "22222");
            DTF.ASSERT("InsertComponent", components[2] == "11111");
        }
    }
}
