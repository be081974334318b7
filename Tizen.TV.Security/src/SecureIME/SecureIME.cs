using System;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;
using System.Text;

namespace Tizen.TV.Security.SecureIME
{
    internal class Library
    {
        internal const string Name = "/usr/lib/libsecureime.so";
    }

    /// <summary>
    /// Drives the secure on-screen input: create a session, feed it key events, fetch the encrypted
    /// result, decrypt it with a key pair, then close it.
    /// </summary>
    public class API
    {
        private static string privilegeName;
        private static string smackLabel;
        private static string uid;
        private static string clientSession;

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CsapiSIMEcreate(
            [In] int iType,
            [In] int iMethod,
            [In] int uMinLen,
            [In] int uMaxLen,
            [In] byte[] publicKey,
            [In] int uNLen,
            [In] int uELen,
            [In] byte[] privateData,
            [In] int dataLen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int CsapiSIMEevent(
            [In][MarshalAs(UnmanagedType.LPStr)] string keycode,
            out int rawInputLen,
            out int isCloseNeeded);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int CsapiSIMEgetdata(
            out byte* encryptedKey,
            out int encryptedKeyLen,
            out byte* encryptedData,
            out int encryptedDataLen,
            out int rawInputLen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int CsapiSIMEdecryptWithRSAKeyPair(
            [In] byte[] pubKey,
            [In] int pubKeyLen,
            [In] byte[] privKey,
            [In] int privKeyLen,
            [In] int privDataLen,
            [In] byte[] encryptedKey,
            [In] int encryptedKeyLen,
            [In] byte[] encryptedData,
            [In] int encryptedDataLen,
            out byte* plainTxt,
            out int plainTxtLen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static extern int CsapiSIMEclose();

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int CsapiSIMEfreemem(
            [In] byte* buffer
            );

        public API()
        {
            privilegeName = "http://tizen.org/privilege/internal/default/platform";
            smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid().ToString();
            clientSession = "";

            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
        }

        ~API()
        {
            Cynara.CynaraFinish();
        }

        /// <summary>
        /// Only a result of exactly 2 grants access; everything else throws MethodAccessException.
        /// </summary>
        private void SecureIMECheckPrivilege()
        {
            int result;
            result = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);

            if (result != 2)
            {
                throw new MethodAccessException("Only allowed for platform level privileged app");
            }
        }

        /// <summary>
        /// publicKey and ge are joined into one buffer, with the key bytes first, and their
        /// separate lengths are passed so the native side can split them again. For example, a
        /// 256-byte key and a 3-byte ge give a 259-byte buffer.
        /// </summary>
        public static int CreateSIME(
            int iType,
            int iMethod,
            int uMinLen,
            int uMaxLen,
            byte[] publicKey,
            byte[] ge,
            byte[] privateData)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            byte[] pubKeyWithGE = new byte[publicKey.Length + ge.Length];

            int idx = 0;
            for (; idx <= publicKey.Length - 1; idx++)
            {
                pubKeyWithGE[idx] = publicKey[idx];
            }

            for (int geIdx = 0; geIdx <= ge.Length - 1; geIdx++, idx++)
            {
                pubKeyWithGE[idx] = ge[geIdx];
            }

            Log.Info("SIME", "pubKeyWithGE len = " + pubKeyWithGE.Length);
            // This log reads ge[0] to ge[2], so a ge shorter than 3 bytes throws
            // IndexOutOfRangeException before the native create runs.
            Log.Info("SIME", "GE0"+ge[0]+"GE1"+ge[1]+"GE2"+ge[2]);

            ret = CsapiSIMEcreate(iType, iMethod, uMinLen, uMaxLen, pubKeyWithGE, publicKey.Length, ge.Length, privateData, privateData.Length);

            return ret;
        }

        public static int ProcessKeyEvent(string keyname, out int closeNeeded)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            int inputLen;
            int toClose;
            // closeNeeded is whatever flag the native layer sets after handling this key; the
            // caller decides from it when to stop feeding keys.
            ret = CsapiSIMEevent(keyname, out inputLen, out toClose);
            closeNeeded = toClose;

            Log.Info("SIME", "rawInputLen"+inputLen + "closeNeeded"+ closeNeeded);

            return ret;
        }

        /// <summary>
        /// Both native buffers are copied and then freed here, whatever ret is, so the lengths and
        /// pointers returned on failure are used as they are.
        /// </summary>
        public unsafe static int GetData(out byte[] bufferOfEncryptedKey, out byte[] bufferOfEncryptedData, out int rawInputLen)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            byte* encryptedKey;
            int encryptedKeyLen;
            byte* encryptedData;
            int encryptedDataLen;
            int inputLen;
            ret = CsapiSIMEgetdata(out encryptedKey, out encryptedKeyLen, out encryptedData, out encryptedDataLen, out inputLen);
            rawInputLen = inputLen;

            bufferOfEncryptedKey = new byte[encryptedKeyLen];
            IntPtr encryptedKeyPtr = new IntPtr((void*)encryptedKey);

            // The key buffer is released right after it is copied; encryptedKey must not be
            // touched after CsapiSIMEfreemem.
            Marshal.Copy(encryptedKeyPtr, bufferOfEncryptedKey, 0, encryptedKeyLen);

            CsapiSIMEfreemem(encryptedKey);

            bufferOfEncryptedData = new byte[encryptedDataLen];
            IntPtr encryptedDataPtr = new IntPtr((void*)encryptedData);

            Marshal.Copy(encryptedDataPtr, bufferOfEncryptedData, 0, encryptedDataLen);

            CsapiSIMEfreemem(encryptedData);

            Log.Info("SIME", "encryptedKeyLen"+encryptedKeyLen+"encryptedDataLen"+encryptedDataLen+"rawInputLen"+rawInputLen);

            StringBuilder encryptedKeyHex = new StringBuilder();
            for (int i = 0; i < bufferOfEncryptedKey.Length; i++)
            {
                encryptedKeyHex.Append(string.Format("{0:X2}", bufferOfEncryptedKey[i]));
            }
            Log.Info("SIME", "ENCRYPTEDKEY = " + encryptedKeyHex.ToString());

            StringBuilder encryptedDataHex = new StringBuilder();
            for (int i = 0; i < bufferOfEncryptedData.Length; i++)
            {
                encryptedDataHex.Append(string.Format("{0:X2}", bufferOfEncryptedData[i]));
            }
            Log.Info("SIME", "bufferOfEncryptedData = " + encryptedDataHex.ToString());

            return ret;
        }

        /// <summary>
        /// The ref parameters are only read; their lengths are taken from the arrays themselves, so
        /// each array must hold exactly the bytes to pass in.
        /// </summary>
        public static unsafe int DecryptWithRSAKeyPair(ref byte[] pubKey, ref byte[] privKey, int privDataLen, ref byte[] encryptedKey, ref byte[] encryptedData, out byte[] plainTxt)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            byte* outPlainTxt;
            int outPlainTxtLen;
            ret = CsapiSIMEdecryptWithRSAKeyPair(
                pubKey,
                pubKey.Length,
                privKey,
                privKey.Length,
                privDataLen,
                encryptedKey,
                encryptedKey.Length,
                encryptedData,
                encryptedData.Length,
                out outPlainTxt,
                out outPlainTxtLen);
            // The plaintext is copied out and the native buffer freed even when ret reports an
            // error.
            plainTxt = new byte[outPlainTxtLen];
            IntPtr intPtr = new IntPtr((void*)outPlainTxt);

            Marshal.Copy(intPtr, plainTxt, 0, outPlainTxtLen);

            CsapiSIMEfreemem(outPlainTxt);

            return ret;
        }

        public static int DeleteSIME()
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            ret = CsapiSIMEclose();

            return ret;
        }

        /// <summary>
        /// Shared by all static methods; constructing it reads the process label and takes one
        /// Cynara init reference.
        /// </summary>
        private static API privChecker = new API();
    }
}
