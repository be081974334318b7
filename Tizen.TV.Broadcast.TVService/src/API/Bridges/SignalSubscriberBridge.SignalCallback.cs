namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using System;

    using Tizen.TV.Broadcast.TVService.Core;
    using Tizen.TV.Broadcast.TVService.Types;

    partial class SignalSubscriber
    {
        /// <summary>
        /// Receives a signal message from the connection. The message id is the signal type the
        /// match rule was added for; the message carries the profile, the screen id and the
        /// signal data. The callback gets the user data stored for that (type, profile, screen),
        /// or null.
        /// </summary>
        unsafe static void OnSignalCallback(int messageid, IntPtr data)
        {
            SignalType type = (SignalType)messageid;
            Profile profile = Profile.Main;
            ushort screen = 0;
            SignalData signalData = new SignalData();

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&profile, profile.GetType()));
            helper.PushOut(new ValueWrapper(&screen, screen.GetType()));
            helper.PushOut(signalData);
            using (MessageBuffer buffer = new MessageBuffer(data))
            {
                helper.Load(buffer);
            }

            object userData;
            lock (looker)
            {
                UserDataMap.TryGetValue(new SignalKey(type, profile, screen), out userData);
            }

            Logger.Debug(string.Format("Signal type={0}, profile={1}, screen={2}", type, profile, screen));
            m_callbackobj?.Invoke(type, profile, screen, signalData, userData);
        }
    }
}
