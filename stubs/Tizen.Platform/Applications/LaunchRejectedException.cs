// Stands in for the TV platform: the exception of a launch request the platform refuses.
using System;

namespace Tizen.Applications.Exceptions
{
    public class LaunchRejectedException : InvalidOperationException
    {
        public LaunchRejectedException(string message) : base(message)
        {
        }
    }
}
