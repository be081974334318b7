using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// The one PathRule client of the process, behind the PathRuleClient facade. It holds the
    /// callbacks and the state of the running pathrule, which the tasks and commands read and set.
    /// </summary>
    internal abstract class PathRuleClientImpl
    {
        private static PathRuleClientImpl instance;
        private static readonly object instanceLock = new object();

        /// <summary>
        /// Made on first use by ObjectFactory, which decides from the bixby feature between the
        /// real client and the one that does nothing.
        /// </summary>
        internal static PathRuleClientImpl Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = ObjectFactory.CreatePathRuleClientImpl();
                    }
                    return instance;
                }
            }
        }

        internal bool IsRuleRunning { get; set; }

        internal bool IsPartiallyLanded { get; set; }

        internal PathRuleInfo PathRuleInfo { get; set; }

        /// <summary>
        /// The state last received; a StateResponseCommand answers it and clears it.
        /// </summary>
        internal State LastState { get; set; }

        internal IPathRuleCallback PathRuleCallback { get; set; }

        internal IChatTextCallback ChatTextCallback { get; set; }

        internal IMultiPathRuleCallback MultiPathRuleCallback { get; set; }

        internal ITtsResultCallback TtsResultCallback { get; set; }

        internal INlgEndCallback NlgEndCallback { get; set; }

        internal IConfirmResultCallback ConfirmResultCallback { get; set; }

        internal abstract void Initialize();

        internal abstract void Deinitialize();

        internal abstract bool SendCommand(CommandBase command);
    }

    /// <summary>
    /// The client talking to Bixby through the message broker.
    /// </summary>
    internal class PathRuleClientImplReal : PathRuleClientImpl
    {
        private IMessageBroker messageBroker;

        internal override void Initialize()
        {
            if (messageBroker == null)
            {
                messageBroker = ObjectFactory.CreateMessageBroker();
            }
        }

        internal override void Deinitialize()
        {
            if (messageBroker != null)
            {
                messageBroker.Dispose();
                messageBroker = null;
            }
        }

        /// <summary>
        /// The command goes out as JSON only when its OnBeforeSend agrees; OnAfterSend runs after
        /// every send. Before Initialize nothing can be sent.
        /// </summary>
        internal override bool SendCommand(CommandBase command)
        {
            if (messageBroker == null)
            {
                Log.Error(Configuration.LogTag, "PathRuleClient is not initialized !");
                return false;
            }

            if (!command.OnBeforeSend())
            {
                return false;
            }

            bool result = messageBroker.Send(JsonConvert.SerializeObject(command));
            command.OnAfterSend();
            return result;
        }
    }

    /// <summary>
    /// The client of a device without bixby: it keeps the callbacks and sends nothing.
    /// </summary>
    internal class PathRuleClientImplNull : PathRuleClientImpl
    {
        internal override void Initialize()
        {
            Log.Warn(Configuration.LogTag, "bixby is not supported on this device !");
        }

        internal override void Deinitialize()
        {
        }

        internal override bool SendCommand(CommandBase command)
        {
            Log.Warn(Configuration.LogTag, "bixby is not supported on this device ! " + command.GetCommand() + " is not sent");
            return false;
        }
    }
}
