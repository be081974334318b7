/*
 * Carries one app control request to BPIMain.OnAppControlReceived: caller ID, key-value data and
 * the received object.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class AppControlEventArgs
    {
        public string CallerAppId { get; set; }
        public Dictionary<string,string> control = null;
        public Tizen.Applications.ReceivedAppControl receivedApp;
    }
}
