using System;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// What was asked for is not there (yet): no provider list from the framework, no response info for a request.
    /// </summary>
    public class NotExistException : Exception
    {
        public NotExistException() : base("Not exist")
        {
        }
    }
}

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// What may be set once has been set already (the resolver's listener).
    /// </summary>
    public class AlreadySetException : Exception
    {
        public AlreadySetException(string message) : base(message)
        {
        }
    }
}
