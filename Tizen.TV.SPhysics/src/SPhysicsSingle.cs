/*
 * Binds the id-based single-animation API of libSPMotion.so for use by SPhysicsMotion. Every
 * export carries the __sphysics_ prefix and is named through EntryPoint, and each call after
 * Create takes the integer id that Create returned.
 */
using System.Runtime.InteropServices;

namespace Tizen.TV.SPhysics {
  internal class SPhysicsSingle {
    private const string name = "libSPMotion.so";
    /// <summary>
    /// Parameterless stop callback; SPhysicsMotion keeps the instance it passes in a field so that
    /// it stays reachable.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void StopEvent();

    /// <summary>
    /// Returns the new animation id; SPhysicsMotion treats a negative value as failure.
    /// </summary>
    [DllImport(name, EntryPoint = "__sphysics_CrateAnimation", CallingConvention = CallingConvention.Cdecl)]
    internal extern static int Create(SPhysicsAttribute attr);

    /// <summary>
    /// SPhysicsMotion sends its whole filtered copy each time, not only the fields that changed.
    /// </summary>
    [DllImport(name, EntryPoint = "__sphysics_ModifyAnimation", CallingConvention = CallingConvention.Cdecl)]
    internal extern static void Modify(int id, SPhysicsAttribute attr);

    [DllImport(name, EntryPoint = "__sphysics_DeleteAnimation", CallingConvention = CallingConvention.Cdecl)]
    internal extern static void Delete(int id);

    [DllImport(name, EntryPoint = "__sphysics_PlayAnimtion", CallingConvention = CallingConvention.Cdecl)]
    internal extern static void Play(int id);

    [DllImport(name, EntryPoint = "__sphysics_PauseAnimation", CallingConvention = CallingConvention.Cdecl)]
    internal extern static void Pause(int id);

    [DllImport(name, EntryPoint = "__sphysics_StopAnimation", CallingConvention = CallingConvention.Cdecl)]
    internal extern static void Stop(int id);

    /// <summary>
    /// delta is a float passed through as given; SPhysicsMotion.Update has already rejected
    /// negative values.
    /// </summary>
    [DllImport(name, EntryPoint = "__sphysics_UpdateAnimation", CallingConvention = CallingConvention.Cdecl)]
    internal extern static void Update(int id, float delta);

    [DllImport(name, EntryPoint = "__sphysics_GetX", CallingConvention = CallingConvention.Cdecl)]
    internal extern static float GetX(int id);

    [DllImport(name, EntryPoint = "__sphysics_GetY", CallingConvention = CallingConvention.Cdecl)]
    internal extern static float GetY(int id);

    [DllImport(name, EntryPoint = "__sphysics_GetXi", CallingConvention = CallingConvention.Cdecl)]
    internal extern static int GetXi(int id);

    [DllImport(name, EntryPoint = "__sphysics_GetYi", CallingConvention = CallingConvention.Cdecl)]
    internal extern static int GetYi(int id);

    /// <summary>
    /// Passing null for stopEvent is how SPhysicsMotion clears the callback.
    /// </summary>
    [DllImport(name, EntryPoint = "__sphysics_CB_AnimationStop", CallingConvention = CallingConvention.Cdecl)]
    internal extern static float RegisterStopEvent(int id, [MarshalAs(UnmanagedType.FunctionPtr)]StopEvent stopEvent);
  }
}
