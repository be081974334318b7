/*
 * Declares a disposable sender taking one string message, returning bool.
 */
using System;

namespace Tizen.Uix.Bixby
{
    interface IMessageBroker : IDisposable
    {
        bool Send(string message);
    }
}
