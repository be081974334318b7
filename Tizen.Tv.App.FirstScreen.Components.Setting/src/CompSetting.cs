using System;
using Tizen.TV.System.Framework.Lwipc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// CompSetting class
    /// </summary>
    public class CompSetting : Component
    {
        /// <summary>Class ID</summary>
        public static readonly string CLASS_ID = "s/setting";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="instanceId">Instance ID.</param>
        public CompSetting(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Create
            Elements = new Element[1] { new SettingLauncherElement(this) };

            // First select
            CurrentElement = Elements[0];

            // Control
            m_control = new ComponentControl(this, new CompSettingList());
        }

        /// <summary>
        /// Alloc instance
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="instanceId">Instance ID.</param>
        /// <returns>new Component instance.</returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            // Factory used to create this component from its class id.
            return new CompSetting(parent, instanceId);
        }

        /// <summary>
        /// Send KPI and launch setting app
        /// </summary>
        /// <param name="element">Element instasnce</param>
        public override void OnSelected(Element element)
        {
            // base
            base.OnSelected(element);

            // Log KPI
            KPIManager.SendSelect(this);

            // Check if context manager is ready
            try
            {
                // Timeout 0 polls the ready event once without blocking; a nonzero result means
                // the context service has not signalled readiness.
                if (Lwipc.WaitEvent("/tmp/context-mgr_ready", 0) != 0)
                {
                    Logger.Error("/tmp/context-mgr_ready is not ready");
                    // Pausing only happens when the service is not ready, and the settings app is
                    // still launched afterwards, so the launch never waits on readiness.
                    BPI.GetInstance().Pause();
                }
                else
                {
                    Logger.Debug("/tmp/context-mgr_ready is ready");
                }

                // Launch setting. Launc and default position
                CompSettingCommon.LaunchSettingApp();
            }
            catch (Exception e)
            {
                // Any failure in the wait, pause or launch is logged and swallowed so selecting
                // the tile never throws to the caller.
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Content information
        /// </summary>
        /// <returns>content info</returns>
        public override string ContentInfo()
        {
            // Content info identifies this tile's target to callers of ContentInfo, such as KPI
            // reporting.
            return "org.tizen.menu";
        }

        /// <summary>
        /// Content type
        /// </summary>
        /// <returns>content type</returns>
        public override string ContentType()
        {
            // Content type reported for this tile.
            return "settings";
        }

        /// <summary>
        /// VoiceName
        /// </summary>
        /// <returns>string voicename</returns>
        public override string VoiceName()
        {
            return ResourceSettingLauncher.VoiceName();
        }
    }

    /// <summary>
    /// CompSettingList class
    /// </summary>
    public sealed class CompSettingList : ComponentCache
    {
        /// <summary>
        /// Get items
        /// </summary>
        /// <param name="items">items string[].</param>
        /// <returns>bool.</returns>
        public override bool GetItems(out string[] items)
        {
            // Child components.
            items = new string[]
            {
                CompSettingLayer.CLASS_ID,
            };

            // The child list is fixed, so it is always reported as available.
            return (true);
        }
    }
}
