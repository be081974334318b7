/*
 * Declares the P/Invoke entry points of the native home data control service library, which is
 * named by the library constant. Item ids and model names are marshalled as ANSI C strings, and
 * the agreement getter receives its value through a by-reference int.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;

namespace Tizen.TV.HomeDataControl.API
{
    public class HomeDataControlCTypeAPI
    {
        #region Functions

        [DllImport(Tizen.TV.HomeDataControl.API.Library.Library.TermssAPI, EntryPoint = "CSharpGetInstance")]
        internal static extern void CSharpGetInstance();

        [DllImport(Tizen.TV.HomeDataControl.API.Library.Library.TermssAPI, EntryPoint = "CSharpDestroy")]
        internal static extern void CSharpDestroy();

        [DllImport(Tizen.TV.HomeDataControl.API.Library.Library.TermssAPI, EntryPoint = "CSharpGetDisclaimerItemAgreement")]
        internal static extern int CSharpGetDisclaimerItemAgreement(
        [MarshalAs(UnmanagedType.LPStr)] String ItemId, ref int isagreed);

        [DllImport(Tizen.TV.HomeDataControl.API.Library.Library.TermssAPI, EntryPoint = "CSharpSetDisclaimerItemAgreement")]
        internal static extern int CSharpSetDisclaimerItemAgreement(
        [MarshalAs(UnmanagedType.LPStr)] String ItemId, int isagreed, [MarshalAs(UnmanagedType.LPStr)] String modeName);

        /// <summary>
        /// The native result is marshalled with the default bool rule: a 4-byte integer where any
        /// nonzero value means true.
        /// </summary>
        [DllImport(Tizen.TV.HomeDataControl.API.Library.Library.TermssAPI, EntryPoint = "CSharpIsServiceAvailable")]
        internal static extern bool CSharpIsServiceAvailable();


        #endregion
    }
}
