/*
 * Fetches a service's name through a direct native call instead of the marshalled remote
 * interface, with one instance per TVSHandle created under a lock, as Instance shows.
 * GetServiceName hands the native function a fixed byte buffer and its length, then decodes the
 * bytes and trims the text to the length the call reports.
 */
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceDataUtility : IServiceDataUtility
    {
        private static ServiceDataUtility _instance;
        private static object looker = new object();
        private TVSHandle _tvsHandle = new TVSHandle();
        private static Dictionary<TVSHandle, ServiceDataUtility> _instances = new Dictionary<TVSHandle, ServiceDataUtility>();

        /// <summary>
        /// sizeOfData goes in as the buffer length and is read back after the call, and pData
        /// receives the name bytes.
        /// </summary>
        [DllImport("/usr/lib/libtvs-api.so")]
        public static extern bool TCServiceDataUtility_GetServiceName(ulong serviceId, ref uint sizeOfData, byte[] pData, bool remebered);

        protected ServiceDataUtility(TVSHandle tvsHandle)
        {
            _tvsHandle = new TVSHandle(tvsHandle);
        }

        public static ServiceDataUtility Instance(TVSHandle tvsHandle)
        {
            lock (looker)
            {
                if (_instances.TryGetValue(tvsHandle, out _instance))
                {
                    Logger.Debug($"Old Instance");
                }
                else
                {
                    Logger.Debug($"New Instance");
                    _instance = new ServiceDataUtility(tvsHandle);
                    _instances.Add(tvsHandle, _instance);
                }
                return _instance;
            }
        }

        public bool GetServiceName(ulong serviceId, ref string serviceName, bool remembered = true)
        {
            Logger.Debug($"serviceId={serviceId} remembered={remembered}");

            // The 1024 bytes decode to 512 UTF-16 characters; the same variable goes by ref so the
            // native call can overwrite it.
            uint sizeOfResult = 1024;
            byte[] result1 = new byte[sizeOfResult];

            bool rtn = TCServiceDataUtility_GetServiceName(serviceId, ref sizeOfResult, result1, remembered);
            Logger.Debug($"ret={rtn}");

            // The whole buffer is decoded as big-endian UTF-16 and then cut to sizeOfResult
            // characters: if 5 comes back, serviceName is the first 5 decoded characters, and a
            // value above 512 makes Substring throw ArgumentOutOfRangeException.
            string str = System.Text.Encoding.BigEndianUnicode.GetString(result1);

            // serviceName is assigned even when rtn is false.
            serviceName = str.Substring(0,(int)sizeOfResult);
            Logger.Debug("serviceName=" + serviceName);

            return rtn;
        }
    }
}
