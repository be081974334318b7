/*
 * Forwards calls to TV extension native code for key combinations, key routing, locale and
 * object-dump registration, color filter shader maps and an extended shadow view. Each native
 * function is declared twice with the same entry point. One declaration binds to
 * libdali-extension-tv.so.0 (suffix _gl) and the other to libdali-extension-tv-vk.so.0 (suffix
 * _vk). A same-named unsuffixed wrapper picks one of the two by reading Tizen.NUI.Graphics.Backend
 * at the moment of each call. No class keeps managed state, so paired calls such as Initialize and
 * Deinitialize reach the same native library only while the backend value stays unchanged between
 * them.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.NUI
{
    internal static partial class Interop
    {
        /// <summary>
        /// Wraps the native key-combination service: Initialize, AddHandler and RemoveHandler per
        /// KeyCombinations value, then Deinitialize. The delegate passed to AddHandler is marshaled
        /// to a native function pointer. That pointer stays valid only while the managed delegate
        /// is reachable, so the caller must hold its own reference until RemoveHandler has run.
        /// </summary>
        internal static class KeyCombination
        {
            /// <summary>
            /// Both declarations of a pair share one EntryPoint and differ only in the library
            /// file. P/Invoke resolves a library on the first call through a declaration, so only
            /// the library for the backend actually in use is bound by these wrappers.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationInitialize")]
            internal static extern bool Initialize_gl();

            /// <summary>
            /// Vulkan counterpart of Initialize_gl; reached only through Initialize when the
            /// backend is Vulkan.
            /// </summary>
            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationInitialize")]
            internal static extern bool Initialize_vk();

            /// <summary>
            /// The native finalize returns nothing, so a failed teardown cannot be reported back
            /// through this declaration.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationFinalize")]
            internal static extern void Deinitialize_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationFinalize")]
            internal static extern void Deinitialize_vk();

            /// <summary>
            /// The bool result uses the default P/Invoke marshaling of a 4-byte native boolean,
            /// where any nonzero value reads as true. The combination crosses as its enum's
            /// underlying integer.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationAddHandler")]
            internal static extern bool AddHandler_gl(KeyCombinations combination, KeyCombinationDelegate combinationAddCallback);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationAddHandler")]
            internal static extern bool AddHandler_vk(KeyCombinations combination, KeyCombinationDelegate combinationAddCallback);

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationRemoveHandler")]
            internal static extern bool RemoveHandler_gl(KeyCombinations combination, KeyCombinationDelegate combinationRemoveCallback);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyCombinationRemoveHandler")]
            internal static extern bool RemoveHandler_vk(KeyCombinations combination, KeyCombinationDelegate combinationRemoveCallback);

            /// <summary>
            /// Returns whatever the chosen native initializer reports. This wrapper adds no check
            /// or exception, so a false result must be handled by the caller.
            /// </summary>
            internal static bool Initialize()
            {
                // Only the Vulkan value selects the -vk library; any other BackendType value falls
                // through to the GL library.
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Initialize_vk() : Initialize_gl();
            }

            /// <summary>
            /// Must reach the same library as the earlier Initialize, because each library holds
            /// its own native state. Both calls read the backend afresh, so they match only while
            /// Tizen.NUI.Graphics.Backend is unchanged.
            /// </summary>
            internal static void Deinitialize()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Deinitialize_vk();
                }
                else
                {
                    Deinitialize_gl();
                }
            }

            /// <summary>
            /// Example: with the backend set to Vulkan, AddHandler(c, cb) calls AddHandler_vk(c,
            /// cb) in libdali-extension-tv-vk.so.0. With any other backend it calls AddHandler_gl
            /// in libdali-extension-tv.so.0. The native result is passed back unchanged.
            /// </summary>
            internal static bool AddHandler(KeyCombinations combination, KeyCombinationDelegate combinationAddCallback)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? AddHandler_vk(combination, combinationAddCallback) : AddHandler_gl(combination, combinationAddCallback);
            }

            /// <summary>
            /// Uses the same backend test as AddHandler, so a handler registered in one library can
            /// only be removed while the backend still selects that library.
            /// </summary>
            internal static bool RemoveHandler(KeyCombinations combination, KeyCombinationDelegate combinationRemoveCallback)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? RemoveHandler_vk(combination, combinationRemoveCallback) : RemoveHandler_gl(combination, combinationRemoveCallback);
            }
        }

        /// <summary>
        /// Every member forwards to the native function of the same name in the library for the
        /// current backend. None keeps managed state, so the effect of each call lives in the
        /// library it reached. A sequence such as AddKey followed by SetKeyList therefore acts on
        /// one native state only if the backend does not change in between.
        /// </summary>
        internal static class KeyRouter
        {
            /// <summary>
            /// Separate native initializer from the key-combination one, declared for both
            /// libraries like every other entry point here.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterInitialize")]
            internal static extern bool Initialize_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterInitialize")]
            internal static extern bool Initialize_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterFinalize")]
            internal static extern void Deinitialize_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterFinalize")]
            internal static extern void Deinitialize_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterResetKeyList")]
            internal static extern void ResetKeyList_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterResetKeyList")]
            internal static extern void ResetKeyList_vk();

            /// <summary>
            /// keyname is converted to a null-terminated native string for the duration of the
            /// call. mode passes through as a raw int with no check in managed code.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterAddKey")]
            internal static extern bool AddKey_gl(string keyname, int mode);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterAddKey")]
            internal static extern bool AddKey_vk(string keyname, int mode);

            /// <summary>
            /// Takes only a mode and no key name; the meaning of keyMode values is defined by
            /// native code.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterAddAllKey")]
            internal static extern bool AddAllKey_gl(int keyMode);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterAddAllKey")]
            internal static extern bool AddAllKey_vk(int keyMode);

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterRemoveKey")]
            internal static extern bool RemoveKey_gl(string keyName, int keyMode);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterRemoveKey")]
            internal static extern bool RemoveKey_vk(string keyName, int keyMode);

            /// <summary>
            /// Takes no arguments, so whatever it applies comes from native state held by the
            /// library it binds to.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterSetKeyList")]
            internal static extern bool SetKeyList_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterSetKeyList")]
            internal static extern bool SetKeyList_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterUnSetKeyList")]
            internal static extern bool UnSetKeyList_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterUnSetKeyList")]
            internal static extern bool UnSetKeyList_vk();

            /// <summary>
            /// No arguments and a bool result, like SetKeyList; the matching UnRegisterIgnoreAllKey
            /// entry point follows below.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterRegisterIgnoreAllKey")]
            internal static extern bool RegisterIgnoreAllKey_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterRegisterIgnoreAllKey")]
            internal static extern bool RegisterIgnoreAllKey_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterUnRegisterIgnoreAllKey")]
            internal static extern bool UnRegisterIgnoreAllKey_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterUnRegisterIgnoreAllKey")]
            internal static extern bool UnRegisterIgnoreAllKey_vk();

            /// <summary>
            /// data is an unmanaged pointer passed through untouched. The memory it points to must
            /// stay valid at least until the native call returns.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterSetInputConfig")]
            internal static extern bool SetInputConfig_gl(int configMode, IntPtr data);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterSetInputConfig")]
            internal static extern bool SetInputConfig_vk(int configMode, IntPtr data);

            /// <summary>
            /// Only configMode is sent, so the native side has to work out what to undo from the
            /// mode alone.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterUnSetInputConfig")]
            internal static extern bool UnSetInputConfig_gl(int configMode);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_KeyRouterUnSetInputConfig")]
            internal static extern bool UnSetInputConfig_vk(int configMode);

            /// <summary>
            /// Same dispatch rule as KeyCombination.Initialize. The native result comes back
            /// unchanged, with no exception raised on false.
            /// </summary>
            internal static bool Initialize()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Initialize_vk() : Initialize_gl();
            }

            internal static void Deinitialize()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Deinitialize_vk();
                }
                else
                {
                    Deinitialize_gl();
                }
            }

            /// <summary>
            /// Returns nothing, so a caller cannot tell from here whether the reset took effect.
            /// </summary>
            internal static void ResetKeyList()
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    ResetKeyList_vk();
                }
                else
                {
                    ResetKeyList_gl();
                }
            }

            /// <summary>
            /// Example: AddKey(name, mode) on a non-Vulkan backend calls AddKey_gl(name, mode) with
            /// both values unchanged. No validation happens in managed code, and a null name is
            /// marshaled as a null pointer.
            /// </summary>
            internal static bool AddKey(string keyname, int mode)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? AddKey_vk(keyname, mode) : AddKey_gl(keyname, mode);
            }

            /// <summary>
            /// keyMode is forwarded raw to whichever library the backend selects; no key name is
            /// involved.
            /// </summary>
            internal static bool AddAllKey(int keyMode)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? AddAllKey_vk(keyMode) : AddAllKey_gl(keyMode);
            }

            /// <summary>
            /// Mirrors AddKey with the same backend choice, so removal reaches the library that
            /// received the key only while the backend is unchanged.
            /// </summary>
            internal static bool RemoveKey(string keyName, int keyMode)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? RemoveKey_vk(keyName, keyMode) : RemoveKey_gl(keyName, keyMode);
            }

            /// <summary>
            /// The result reports the native outcome; this wrapper neither retries nor checks it.
            /// </summary>
            internal static bool SetKeyList()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? SetKeyList_vk() : SetKeyList_gl();
            }

            /// <summary>
            /// Counterpart of SetKeyList, routed by the same backend test.
            /// </summary>
            internal static bool UnSetKeyList()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? UnSetKeyList_vk() : UnSetKeyList_gl();
            }

            /// <summary>
            /// The native result is returned as is. Pair it with UnRegisterIgnoreAllKey under the
            /// same backend so both reach one library.
            /// </summary>
            internal static bool RegisterIgnoreAllKey()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? RegisterIgnoreAllKey_vk() : RegisterIgnoreAllKey_gl();
            }

            internal static bool UnRegisterIgnoreAllKey()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? UnRegisterIgnoreAllKey_vk() : UnRegisterIgnoreAllKey_gl();
            }

            /// <summary>
            /// Ownership of data stays with the caller; this wrapper neither reads nor frees the
            /// memory it points to.
            /// </summary>
            internal static bool SetInputConfig(int configMode, IntPtr data)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? SetInputConfig_vk(configMode, data) : SetInputConfig_gl(configMode, data);
            }

            /// <summary>
            /// Dispatch matches SetInputConfig, so the undo reaches the library that received the
            /// config only if the backend is unchanged.
            /// </summary>
            internal static bool UnSetInputConfig(int configMode)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? UnSetInputConfig_vk(configMode) : UnSetInputConfig_gl(configMode);
            }
        }

        /// <summary>
        /// Two native registrations with no managed state: one takes no arguments, and one hands a
        /// managed callback to native code.
        /// </summary>
        internal static class Misc
        {
            /// <summary>
            /// No arguments; success or failure comes back only through the bool result.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_RegisterChinaLanguageLocale")]
            internal static extern bool RegisterChinaLanguageLocale_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_RegisterChinaLanguageLocale")]
            internal static extern bool RegisterChinaLanguageLocale_vk();

            /// <summary>
            /// Func becomes a native function pointer that native code can call only while the
            /// delegate is reachable from managed code. The caller must keep it alive for as long
            /// as the registration stands.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_RegisterNuiObjectdump")]
            internal static extern bool RegisterNuiObjectdump_gl(ObjectDumpCallback Func);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_RegisterNuiObjectdump")]
            internal static extern bool RegisterNuiObjectdump_vk(ObjectDumpCallback Func);

            /// <summary>
            /// Cdecl matches the calling convention of the native imports. On each call from native
            /// code the string argument is marshaled into a managed string, and the bool result is
            /// marshaled back as a native boolean.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate bool ObjectDumpCallback(string data);

            internal static bool RegisterChinaLanguageLocale()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? RegisterChinaLanguageLocale_vk() : RegisterChinaLanguageLocale_gl();
            }

            /// <summary>
            /// The callback is registered only with the library chosen by the backend at this
            /// moment.
            /// </summary>
            internal static bool RegisterNuiObjectdump(Misc.ObjectDumpCallback Func)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? RegisterNuiObjectdump_vk(Func) : RegisterNuiObjectdump_gl(Func);
            }
        }

        /// <summary>
        /// Single native entry point that returns a shader map pointer for a color filter mode.
        /// </summary>
        internal static class Shader
        {
            /// <summary>
            /// The ColorFilter.Mode value crosses as its underlying integer. The result is an
            /// unmanaged pointer that this class neither wraps nor frees, so whoever receives it
            /// owns it.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_CreateColorFilterShaderMap")]
            internal static extern IntPtr CreateColorFilterShaderMap_gl(ColorFilter.Mode fragShaderType);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Csharp_DaliExt_CreateColorFilterShaderMap")]
            internal static extern IntPtr CreateColorFilterShaderMap_vk(ColorFilter.Mode fragShaderType);

            /// <summary>
            /// If the native side returns a zero pointer, it is passed back unchanged; no check is
            /// made here.
            /// </summary>
            internal static IntPtr CreateColorFilterShaderMap(ColorFilter.Mode fragShaderType)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? CreateColorFilterShaderMap_vk(fragShaderType) : CreateColorFilterShaderMap_gl(fragShaderType);
            }
        }

        /// <summary>
        /// Wraps the extended shadow view. New and DownCast return raw IntPtr handles that these
        /// wrappers never wrap or release. Delete, Activate and Deactivate take a HandleRef, which
        /// keeps the owning managed object alive until the native call returns. Upcast takes a bare
        /// IntPtr. The Property_*_get members return ints read from native code.
        /// </summary>
        internal static class ShadowViewEx
        {
            /// <summary>
            /// shadowType is forwarded as a raw int; which values are accepted is decided by native
            /// code.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_New_1")]
            internal static extern IntPtr New_gl(int shadowType);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_New_1")]
            internal static extern IntPtr New_vk(int shadowType);

            /// <summary>
            /// HandleRef carries both the native pointer and its managed owner, so the owner cannot
            /// be collected while the native delete runs.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_delete")]
            internal static extern void Delete_gl(HandleRef shadowViewExHandle);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_delete")]
            internal static extern void Delete_vk(HandleRef shadowViewExHandle);

            /// <summary>
            /// The returned pointer is not checked here, so a zero result goes straight back to the
            /// caller.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_DownCast")]
            internal static extern IntPtr DownCast_gl(HandleRef baseHandle);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_DownCast")]
            internal static extern IntPtr DownCast_vk(HandleRef baseHandle);

            /// <summary>
            /// Returns nothing, so a caller gets no success signal from activation.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Activate")]
            internal static extern void Activate_gl(HandleRef shadowViewExHandle);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Activate")]
            internal static extern void Activate_vk(HandleRef shadowViewExHandle);

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Deactivate")]
            internal static extern void Deactivate_gl(HandleRef shadowViewExHandle);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Deactivate")]
            internal static extern void Deactivate_vk(HandleRef shadowViewExHandle);

            /// <summary>
            /// Each property getter queries native code on every call. Nothing is cached, so each
            /// use costs one backend test and one native call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_IMAGE_get")]
            internal static extern int Property_IMAGE_get_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_IMAGE_get")]
            internal static extern int Property_IMAGE_get_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_COLOR_get")]
            internal static extern int Property_COLOR_get_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_COLOR_get")]
            internal static extern int Property_COLOR_get_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_OFFSET_get")]
            internal static extern int Property_OFFSET_get_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_OFFSET_get")]
            internal static extern int Property_OFFSET_get_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_SPREAD_get")]
            internal static extern int Property_SPREAD_get_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_SPREAD_get")]
            internal static extern int Property_SPREAD_get_vk();

            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_BLUR_get")]
            internal static extern int Property_BLUR_get_gl();

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Property_BLUR_get")]
            internal static extern int Property_BLUR_get_vk();

            /// <summary>
            /// Takes and returns a bare IntPtr, so unlike Delete or Activate nothing keeps a
            /// managed owner alive during the call.
            /// </summary>
            [DllImport("libdali-extension-tv.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Upcast")]
            internal static extern IntPtr Upcast_gl(IntPtr shadowViewExHandle);

            [DllImport("libdali-extension-tv-vk.so.0", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CSharp_DaliExt_ShadowViewEx_Upcast")]
            internal static extern IntPtr Upcast_vk(IntPtr shadowViewExHandle);

            /// <summary>
            /// The pointer is returned unchanged. Releasing it through Delete under the same
            /// backend keeps creation and release in one library.
            /// </summary>
            internal static IntPtr New(int shadowType)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? New_vk(shadowType) : New_gl(shadowType);
            }

            /// <summary>
            /// Routed by the current backend, so it must run under the same backend as the New call
            /// that created the object.
            /// </summary>
            internal static void Delete(HandleRef shadowViewExHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Delete_vk(shadowViewExHandle);
                }
                else
                {
                    Delete_gl(shadowViewExHandle);
                }
            }

            /// <summary>
            /// Same dispatch as New; HandleRef keeps the owner of baseHandle alive through the
            /// native call.
            /// </summary>
            internal static IntPtr DownCast(HandleRef baseHandle)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? DownCast_vk(baseHandle) : DownCast_gl(baseHandle);
            }

            /// <summary>
            /// No result; activation goes to the library chosen at this moment.
            /// </summary>
            internal static void Activate(HandleRef shadowViewExHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Activate_vk(shadowViewExHandle);
                }
                else
                {
                    Activate_gl(shadowViewExHandle);
                }
            }

            /// <summary>
            /// Counterpart of Activate, using the same backend test.
            /// </summary>
            internal static void Deactivate(HandleRef shadowViewExHandle)
            {
                if (Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan)
                {
                    Deactivate_vk(shadowViewExHandle);
                }
                else
                {
                    Deactivate_gl(shadowViewExHandle);
                }
            }

            /// <summary>
            /// Example: on Vulkan, Property_IMAGE_get() returns Property_IMAGE_get_vk() from the
            /// -vk library; otherwise it returns Property_IMAGE_get_gl(). The value is not stored,
            /// so repeated calls query native code again.
            /// </summary>
            internal static int Property_IMAGE_get()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Property_IMAGE_get_vk() : Property_IMAGE_get_gl();
            }

            internal static int Property_COLOR_get()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Property_COLOR_get_vk() : Property_COLOR_get_gl();
            }

            internal static int Property_OFFSET_get()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Property_OFFSET_get_vk() : Property_OFFSET_get_gl();
            }

            internal static int Property_SPREAD_get()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Property_SPREAD_get_vk() : Property_SPREAD_get_gl();
            }

            internal static int Property_BLUR_get()
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Property_BLUR_get_vk() : Property_BLUR_get_gl();
            }

            /// <summary>
            /// The pointer passes in and out unchanged; no zero check is made in managed code.
            /// </summary>
            internal static IntPtr Upcast(IntPtr shadowViewExHandle)
            {
                return Tizen.NUI.Graphics.Backend == Tizen.NUI.Graphics.BackendType.Vulkan ? Upcast_vk(shadowViewExHandle) : Upcast_gl(shadowViewExHandle);
            }
        }
    }
}
