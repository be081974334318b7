/*
 * Exposes one function that passes a string, two floats and an unsigned integer to a native
 * library and returns a pointer. It picks libdali-extension-tv or its -vk variant from
 * Graphics.Backend on each call.
 */
using global::System;
using global::System.Runtime.InteropServices;


namespace Tizen
{
    namespace TV
    {
        namespace NUI
        {
            internal static partial class Interop
            {
                internal static class BlurUtility
                {

                    /// <summary>
                    /// Both imports bind the same exported symbol and differ only in the library.
                    /// The runtime resolves a library when one of its imports is first called, so a
                    /// process that never takes the Vulkan branch never loads the -vk library.
                    /// </summary>
                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv.so.0", EntryPoint = "Csharp_Dali_GetBlurImageUrl_PropertyValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    public static extern IntPtr GetBlurImageUrl_PropertyValue_gl(string jarg1, float jarg2, uint jarg3, float jarg4);

                    [global::System.Runtime.InteropServices.DllImport("libdali-extension-tv-vk.so.0", EntryPoint = "Csharp_Dali_GetBlurImageUrl_PropertyValue", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
                    public static extern IntPtr GetBlurImageUrl_PropertyValue_vk(string jarg1, float jarg2, uint jarg3, float jarg4);

                    /// <summary>
                    /// The returned IntPtr is handed back as is. No CharSet is set, so the string
                    /// is marshalled as a null-terminated copy in the platform default encoding,
                    /// which is UTF-8 on Linux.
                    /// </summary>
                    public static IntPtr GetBlurImageUrl_PropertyValue(string jarg1, float jarg2, uint jarg3, float jarg4)
                    {
                        if (global::Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                        {
                            return GetBlurImageUrl_PropertyValue_vk(jarg1, jarg2, jarg3, jarg4);
                        }
                        else
                        {
                            return GetBlurImageUrl_PropertyValue_gl(jarg1, jarg2, jarg3, jarg4);
                        }
                    }
                }
            }
        }
    }
}
