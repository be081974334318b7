/*
 * Exposes the native photo analysis calls to managed code as thin pass-throughs, along with the
 * structs they marshal, and returns results in TypeResultInfo.
 */
using System.Runtime.InteropServices;
using Tizen.TV.Service.PhotoAnalysis.Interop;

namespace Tizen.TV.Service.PhotoAnalysis
{
    public struct TypeResultInfo
    {
        /// <summary>
        /// Each array is marshaled inline as exactly eight ints, so index i across Order, Sx, Sy,
        /// Width and Height refers to the same result slot.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Order;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Sx;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Sy;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Width;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Height;
    };

    public struct PhotoRect
    {
        public int Sx;
        public int Sy;
        public int Width;
        public int Height;
    }

    public static class PhotoAnalysis
    {
        public static void Init()
        {
            Interop.Interop.PhotoAnalysisApi.Init();
        }

        public static void Run(string[] in_imageList, PhotoRect[] in_photoTemplate, ref TypeResultInfo crop_list, int cnt)
        {
            // Arguments go to the native call unchanged, so any checking of cnt against the array
            // lengths is left to the caller.
            Interop.Interop.PhotoAnalysisApi.Run(in_imageList, in_photoTemplate, ref crop_list, cnt);
        }
    }
}
