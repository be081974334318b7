/*
 * Bridges broadcaster queries for an operator-spec control interface to a remote TV service over
 * one shared connection. A single instance lives in a nested class's static field, and its
 * constructor waits on the connection for the interface, so InitTVSConnection must run before
 * Instance is first used. GetBroadcaster marshals a return slot, the mode and an output
 * broadcaster, and copies the broadcaster back when Run succeeds.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceOperatorSpecControl : IServiceOperatorSpecControl
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, and the int cast is the code
        /// sent, so reordering members changes the remote function called.
        /// </summary>
        internal enum FunctionCode
        {
            ChangeDigitalServiceOperatorSpec, ChangeDigitalServiceOperatorSpec2, ChangeDigitalServiceOperatorSpec3,
            ChangeAnalogServiceOperatorSpec, ChangeAnalogServiceOperatorSpec_2, GetBroadcaster, GetDefaultBroadcaster,
            CheckBroadcasterSupported, SetDefalutUserSettings
        }

        private string _interfaceName = "com.quavilor.ISOSpecControl";

        protected ServiceOperatorSpecControl()
        {
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        private static TVServiceAPIConnection _pTVSConnection = null;

        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        /// <summary>
        /// The runtime runs this static initializer once, so every Instance call returns the same
        /// object without explicit locking.
        /// </summary>
        private class Nested
        {
            internal static readonly ServiceOperatorSpecControl instance = new ServiceOperatorSpecControl();
        }

        public static ServiceOperatorSpecControl Instance()
        {
            return Nested.instance;
        }

        /// <summary>
        /// Unlike the ServiceNavigation calls, no profile or sub id is pushed, only the return
        /// slot, the mode and the output. broadcaster is updated only on success; on failure it
        /// keeps its value and -1 is returned.
        /// </summary>
        public unsafe int GetBroadcaster(TvMode tvMode, ref BroadCaster broadcaster)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            helper.PushIn(tvMode);

            BroadCaster tmpBroadcaster = BroadCaster.Unknown;
            helper.PushOut(new ValueWrapper(&tmpBroadcaster, tmpBroadcaster.GetType()));
            if (helper.Run(_pTVSConnection, _interfaceName, "GetBroadcaster", (int)FunctionCode.GetBroadcaster, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) rtn=" + rtn);
                return -1;
            }
            else
            {
                broadcaster = tmpBroadcaster;
                Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) returned: broadcaster="
                    + broadcaster + ", rtn=" + rtn);
            }

            return rtn;
        }
    }
}
