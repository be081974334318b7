// Stands in for the TV platform: the error of a launch request the platform refused.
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
