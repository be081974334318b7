// Stands in for the TV platform: the device's library folders. A native library named by a device path (/usr/lib/...)
// that this machine lacks is taken from the program's folder, where the native stand-ins are built, or else from the
// machine's own library of that name. An assembly loaded from a package's shared folder finds its neighbours there.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace Tizen.StandIn
{
    static class DeviceLibraries
    {
        [ModuleInitializer]
        internal static void Initialize()
        {
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += Resolve;
            AssemblyLoadContext.Default.Resolving += ResolveShared;
        }

        // An assembly that a program loaded by its path (a package's shared/lib folder) finds the assemblies beside it.
        static Assembly ResolveShared(AssemblyLoadContext context, AssemblyName name)
        {
            foreach (Assembly loaded in context.Assemblies)
            {
                string dir = loaded.IsDynamic || loaded.Location == "" ? null : Path.GetDirectoryName(loaded.Location);
                if (dir == null || Path.GetFullPath(dir + "/") == Path.GetFullPath(AppContext.BaseDirectory))
                    continue;
                string file = Path.Combine(dir, name.Name + ".dll");
                if (File.Exists(file))
                    return context.LoadFromAssemblyPath(file);
            }
            return null;
        }

        static IntPtr Resolve(Assembly assembly, string name)
        {
            if (!Path.IsPathRooted(name))
                return IntPtr.Zero;
            string file = Path.GetFileName(name);
            if (NativeLibrary.TryLoad(Path.Combine(AppContext.BaseDirectory, file), out IntPtr handle))
                return handle;
            return NativeLibrary.TryLoad(file, out handle) ? handle : IntPtr.Zero;
        }
    }
}
