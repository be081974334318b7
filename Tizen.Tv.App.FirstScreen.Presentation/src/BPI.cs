/*
 * Selects and holds the one active BPIBase implementation for the process. AllocInstance maps a
 * Type value to an assembly name, and the nested loader loads that assembly and builds the
 * implementation through its Alloc method. The result is kept in a static field that GetInstance
 * returns. AllocInstance must run before any GetInstance caller, such as MessageBox.Show or
 * ToastPopup.Show, or those callers get null.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using System.Runtime.CompilerServices;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public class AppControlEventArgs
    {
        public ReceivedAppControl receivedApp;
        public string CallerAppId { get; set; }
        public Dictionary<string, string> control = null;
    }

    public class BPI
    {
        private class AssemblyLoader
        {
            public static T CreateByIface<T>(string dllName) where T : class
            {
                var TypeByIFace = typeof(T).GetTypeInfo();
                var asmName = new AssemblyName(dllName);
                var asm = Assembly.Load(asmName);

                if (asm != null)
                {
                    foreach (var type in asm.ExportedTypes)
                    {
                        var info = type.GetTypeInfo();

                        if (TypeByIFace.IsAssignableFrom(info))
                        {
                            // Takes the first exported type, in the assembly's listing order, that
                            // implements T and has a public method named Alloc. That method is
                            // invoked with no target and no arguments, so it has to be static and
                            // parameterless.
                            var Allocator = info.GetMethod("Alloc");
                            if (Allocator != null)
                            {
                                return (T)Allocator.Invoke(null, null);
                            }
                        }
                    }
                }
                // Reached when no exported type both implements T and has an Alloc method.
                throw new Exception($"Could not load type {typeof(T).FullName} from assembly {dllName}");
            }
        }


        public enum Type
        {
            IMPL_HALOCS,
            IMPL_NUI,
            IMPL_SIMULATOR,
            IMPL_DUMMY,
            IMPL_MAX
        };

        /// <summary>
        /// Shared by every caller of GetInstance; each AllocInstance call replaces it.
        /// </summary>
        private static BPIBase m_bpi = null;

        public static BPIBase AllocInstance(Type type)
        {
            switch (type)
            {
                case Type.IMPL_NUI:
                    m_bpi = AssemblyLoader.CreateByIface<BPIBase>("ImplNUI");
                    break;
                case Type.IMPL_HALOCS:
                    m_bpi = AssemblyLoader.CreateByIface<BPIBase>("HaloCSBPI");
                    break;
                case Type.IMPL_SIMULATOR:
                    m_bpi = AssemblyLoader.CreateByIface<BPIBase>("HaloUISimulator");
                    break;
                case Type.IMPL_DUMMY:
                    m_bpi = AssemblyLoader.CreateByIface<BPIBase>("ImplDummy");
                    break;
                // IMPL_MAX and any value outside the enum clear the stored instance, so a later
                // GetInstance also returns null.
                default:
                    m_bpi = null;
                    break;
            }
            return m_bpi;
        }

        public static BPIBase GetInstance()
        {
            return m_bpi;
        }
    }
}
