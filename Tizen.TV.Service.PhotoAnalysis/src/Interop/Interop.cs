/*
 * Binds two cdecl entry points of a native photo analysis library through P/Invoke: one
 * initializes it, the other runs it.
 */
using System.Runtime.InteropServices;

namespace Tizen.TV.Service.PhotoAnalysis.Interop
{
    internal class Interop
    {
        private const string PhotoAnalysisLibrary = "liblib-photo-analysis.so";

        public static class PhotoAnalysisApi
        {
            [DllImport(PhotoAnalysisLibrary, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PhotoAnalysis_Init")]
            public extern static void Init();

            [DllImport(PhotoAnalysisLibrary, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PhotoAnalysis_Run")]
            public extern static void Run(string[] in_imageList, PhotoRect[] in_photoTemplate, ref TypeResultInfo crop_list, int cnt);
        }
    }
}
