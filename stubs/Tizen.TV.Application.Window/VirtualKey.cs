// Stands in for the TV platform: the virtual remote control, which sends a key as if pressed on the remote.
// No remote is here: the key sent goes to the log.
using System;

namespace Tizen.TV.Application.Window
{
    public enum KeyCode
    {
        KeyApps,
    }

    public enum ActionType
    {
        ActionTypeQuickTap,
    }

    public class VirtualKey : IDisposable
    {
        private readonly string device;

        public VirtualKey(string deviceName)
        {
            device = deviceName;
        }

        public void Send(KeyCode key, ActionType action)
        {
            Tizen.Log.Info("VirtualKey", $"send key={key} action={action} device={device}");
        }

        public void Dispose()
        {
        }
    }
}
