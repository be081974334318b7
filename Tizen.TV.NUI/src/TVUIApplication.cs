using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System.Reflection;
using Tizen.TV.System.Config;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Base class for TV NUI applications.
    /// </summary>
    /// <code>
    /// using System;
    /// using Tizen.Applications;
    /// using Tizen.TV.NUI;
    /// using Tizen.NUI;
    ///
    /// namespace TestApp11
    /// {
    ///   class Program : TVUIApplication
    ///   {
    ///   }
    /// }
    /// </code>
    /// <since_tizen> 6 </since_tizen>
    public class TVUIApplication : NUIApplication
    {
        /// <summary>
        /// A value can be used to support multiple environment variable for long term.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private static readonly string envKey = "PlatformSmartType";
        private static readonly string envValueFull = "Full";
        private static readonly string envValueEntry = "Entry";
        private Tizen.NUI.BaseComponents.View defaultFocusIndicator;
        private SystemProperty systemProperty;
        private EventService eventService;
        private IComponent component;
        /// <summary>
        /// Static because it is evaluated in the base constructor argument list, before this
        /// instance exists.
        /// </summary>
        private static Tizen.NUI.Graphics.BackendType GraphicsBackend()
        {
            string envValue = Environment.GetEnvironmentVariable("DALI_VULKAN_BACKEND");

            // An unset or non-numeric value parses to 0 and selects OpenGLES; any other integer,
            // negatives included, selects Vulkan. For example, "1" gives Vulkan and "on" gives
            // OpenGLES.
            Int32 mBackendType; Int32.TryParse(envValue, out mBackendType);

            Tizen.Log.Error("TV.NUI", "DALI_VULKAN_BACKEND : " + mBackendType);

            if (mBackendType == 0)
            {
                Tizen.Log.Error("TV.NUI", "NUI Vulkan disabled~!");
                return Tizen.NUI.Graphics.BackendType.OpenGLES;
            }
            else
            {
                Tizen.Log.Error("TV.NUI", "NUI Vulkan enabled~!");
                return Tizen.NUI.Graphics.BackendType.Vulkan;
            }
        }
        /// <summary>
        /// Initializes the new instance of the TVUIApplication class.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public TVUIApplication(WindowMode windowMode = WindowMode.Opaque):
        base(GraphicsBackend(), windowMode, null, null, "")
        {
            SecurityUtil.CheckPlatFormPrivileges();
        }

        /// <summary>
        /// Initializes the new instance of the TVUIApplication class. <br />
        /// StylesSheet method is deprecated. Please use StyleSheet instead. </summary>
        /// <since_tizen> 6 </since_tizen>
        /// <param name="styleSheet">The stylesheet of the application. <br />
        /// The file extension should be '.json'.</param>
        /// <param name="windowMode">Set the window opaque or transparent</param>
        public TVUIApplication(string styleSheet, WindowMode windowMode = WindowMode.Opaque):
        base(GraphicsBackend(), windowMode, null, null, styleSheet)
        {
            SecurityUtil.CheckPlatFormPrivileges();
        }

        /// <summary>
        /// <see cref="Tizen.Applications.CoreApplication.OnPreCreate"/>
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        protected override void OnPreCreate()
        {
            // Base pre-create runs first, then local setup, and only then is the object dump
            // handler subscribed.
            base.OnPreCreate();

            Initialize();

            ObjectDumper.Instance.ObjectDumpTriggered += ObjectDumpImpl.Instance_ObjectDumpTriggered;
        }

        /// <summary>
        /// <see cref="Tizen.Applications.CoreApplication.OnCreate"/>
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        protected override void OnCreate()
        {
            base.OnCreate();
        }

        /// <summary>
        /// <see cref="Tizen.Applications.CoreApplication.OnResume"/>
        /// </summary>
        /// <since_tizen> 6 </since_tizen>

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// <see cref="Tizen.Applications.CoreApplication.OnTerminate"/>
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        protected override void OnTerminate()
        {
            // Local services are released before the base terminates the application.
            CleanUp();
            base.OnTerminate();
        }

        /// <summary>
        /// <see cref="Tizen.Applications.CoreApplication.Run"/>
        /// </summary>
        /// <param name="args">Arguments</param>
        /// <since_tizen> 6 </since_tizen>
        public override void Run(string[] args)
        {
            base.Run(args);
        }

        private void Initialize()
        {
            // A transparent view replaces the focus indicator, so focus is tracked without a
            // visible highlight.
            defaultFocusIndicator = new Tizen.NUI.BaseComponents.View();
            defaultFocusIndicator.BackgroundColor = Tizen.NUI.Color.Transparent;
            Tizen.NUI.FocusManager.Instance.FocusIndicator = defaultFocusIndicator;

            // Any platform type other than the two hub values falls back to Full.
            switch (system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.SystemInfoKeyPlatformTypeEntryPlusFullfn))
            {
                case (int)SystemInfoPlatformTypeE.HUB_FULL:
                    Environment.SetEnvironmentVariable(envKey, envValueFull);
                    break;
                case (int)SystemInfoPlatformTypeE.HUB_ENTRY:
                    Environment.SetEnvironmentVariable(envKey, envValueEntry);
                    break;
                default:
                    Environment.SetEnvironmentVariable(envKey, envValueFull);
                    break;
            }

            systemProperty = SystemProperty.Instance;
            eventService = EventService.Instance;

            // To register locales which such as "zh-CN", "zh_CN" because those locale are not in ISOLanguageCode information.
            Interop.Misc.RegisterChinaLanguageLocale();

            InitializeComponent();
        }

        /// <summary>
        /// Assumes Initialize ran in OnPreCreate; otherwise component and the services are still
        /// null. The component is released before the services it may use.
        /// </summary>
        private void CleanUp()
        {
            CleanupComponent();
            eventService.CleanUp();
            systemProperty.CleanUp();
        }

        /// <summary>
        /// The component assembly is loaded by exact name and version. Its ComponentEntry type must
        /// have a public parameterless constructor and implement IComponent, or creation throws.
        /// Initialize is called after the end log line.
        /// </summary>
        private void InitializeComponent()
        {
            Tizen.Log.Info("TV.NUI", "Start InitializeComponet");

            Assembly component = Assembly.Load("Tizen.TV.NUI.Component, Version=4.4.0.0, Culture=neutral, PublicKeyToken=null");
            if (component == null)
            {
                throw new SystemException("Tizen.TV.NUI.Component doesn't exist");
            }

            Type type = component.GetType("Tizen.TV.NUI.ComponentEntry");
            this.component = (IComponent)Activator.CreateInstance(type);

            Tizen.Log.Info("TV.NUI", "End InitializeComponet");

            this.component.Initialize();
        }

        private void CleanupComponent()
        {
            component.CleanUp();
        }
    }
}
