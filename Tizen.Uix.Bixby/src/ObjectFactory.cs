/*
 * Picks the implementations used at run time: a system feature flag chooses the path rule client,
 * and the message broker is always the native IPC agent.
 */
using Tizen.System;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Object factory interface to produce internal objects
    /// </summary>
    internal class ObjectFactory
    {
        internal static PathRuleClientImpl CreatePathRuleClientImpl()
        {
            bool isBixbyEnabled = false;
            // TryGetValue fails when the platform does not define the feature key; that case is
            // treated the same as enabled.
            if (!SystemInfo.TryGetValue<bool>("developer.quavilor.com/tizen/feature/bixby", out isBixbyEnabled))
            {
                Log.Warn(Configuration.LogTag, "bixby feature is not defined. return real instance by default !");
                return new PathRuleClientImplReal();
            }
            else if (isBixbyEnabled) {
                return new PathRuleClientImplReal();
            }
            // Reached only when the feature is defined and false, which gives the
            // PathRuleClientImplNull variant.
            return new PathRuleClientImplNull();
        }

        internal static IMessageBroker CreateMessageBroker()
        {
            // A new agent per call; its constructor initializes the native IPC and registers the
            // incoming command callback.
            return new MessageBrokerBixbyAgent();
        }
    }
}
