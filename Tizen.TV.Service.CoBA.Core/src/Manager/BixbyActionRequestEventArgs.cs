/*
 * Carries an integer action handler key, a parameter bundle and a settable response string as
 * event data.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public class BixbyActionRequestEventArgs : EventArgs
    {
        public int ActionHandlerKey { get; set; }

        public Tizen.Applications.Bundle Parameters { get; set; }

        public string Response { get; set; }
    }
}
