/*
 * Reassembles messages that arrive split into numbered packets, keyed by a unique ID carried in
 * each bundle. Add reads the reserved keys, creates a storage entry on the first packet of an ID
 * and files each packet under its order. When the received count reaches the total, the pieces are
 * joined in order 1..N, handed to the listener and the entry is removed. A background thread
 * started in the constructor drops entries older than the maximum lifetime. Every read or change
 * of the shared ID map happens under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;

///
/// For concatenating transferred message packets which are combined with a list of tuple {sequence number, message}. 
/// 
namespace Tizen.TV.Service.ContentSharing
{
    class MessageConcatenator: Singleton<MessageConcatenator>
    {
        /// <summary>
        /// Sleep between expiry scans in milliseconds. With the 30 s lifetime, an entry is dropped
        /// on the first scan after it passes 30 s of age, so roughly 30 to 31 s after its first
        /// packet.
        /// </summary>
        private static readonly int MONITORING_PERIOD = 1000; //1sec
        private static readonly long MAX_LIFETIME = 30 * 1000; //30sec

        /// <summary>
        /// Per-ID reassembly state. Timestamp is taken once at creation and never refreshed, so
        /// lifetime counts from the first packet of an ID, not from the latest one.
        /// </summary>
        private class MessageStorage
        {
            public long Timestamp { get; protected set; } = 0;
            public int totalPacketNumber = 0;
            public int receivedPacketNumber = 0;
            /// <summary>
            /// Maps 1-based packet order to its text. Duplicates are rejected before insertion, so
            /// the pool's count equals receivedPacketNumber.
            /// </summary>
            public Dictionary<int, string> packetPool;
            public string messageType;
            /// <summary>
            /// Held weakly, so this entry does not keep the listener alive. If the listener has
            /// been collected by completion time, the message is dropped without a callback.
            /// </summary>
            public WeakReference<IMessagePoolListener> MessageListener = null;

            public MessageStorage()
            {
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                packetPool = new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// An entry lives from the first packet of its ID until completion or expiry.
        /// </summary>
        private Dictionary<string /* unique ID*/, MessageStorage> MessageList = null;
        /// <summary>
        /// Loop condition for the monitor thread; only the finalizer clears it.
        /// </summary>
        private bool working = false;

        private MessageConcatenator()
        {
            MessageList = new Dictionary<string, MessageStorage>();
            working = true;
            (new Thread(MonitorExpiredMessage) { IsBackground = true }).Start();
        }

        ~MessageConcatenator()
        {
            working = false;
        }

        /// <summary>
        /// A packet with no unique ID throws. A bad total (checked on the first packet of an ID) or
        /// a bad order is logged and ignored. The packet that completes the set triggers reassembly
        /// and the listener callback on the calling thread.
        /// </summary>
        public void Add(Tizen.Applications.Bundle message, IMessagePoolListener listener)
        {
            string uniqueID;
            message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_UNIQUEID, out uniqueID);
            if (string.IsNullOrEmpty(uniqueID))
            {
                throw new ArgumentNullException();
            }
            FSLogger.Debug("Add: [" + uniqueID + "]");

            // TryGetItem leaves a missing value null, and Convert.ToInt32 turns null into 0. A
            // missing total or order therefore fails the range checks below, while non-numeric
            // text throws FormatException.
            string R_totalPacketNumber;
            message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_TOTAL_PACKET_NUMBER, out R_totalPacketNumber);

            string R_Order;
            message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_ORDER, out R_Order);

            string messageType;
            message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGETYPE, out messageType);

            string packetMessage;
            message.TryGetItem(Globals.MessageKey.CSFW_RESERVED_MESSAGE, out packetMessage);

            lock (this) /* begin lock */
            {
                // Only the first packet seen for an ID sets the total, the type and the listener.
                // These values on later packets are ignored, even if they differ.
                if (!MessageList.ContainsKey(uniqueID))
                {
                    int totalPacketNumber = Convert.ToInt32(R_totalPacketNumber);
                    if (totalPacketNumber <= 0)
                    {
                        FSLogger.Error("Invalid total packet number: [" + uniqueID + "][" + totalPacketNumber + "]");
                        return;
                    }
                    MessageStorage ms = new MessageStorage();
                    ms.totalPacketNumber = totalPacketNumber;
                    ms.messageType = messageType;
                    ms.MessageListener = new WeakReference<IMessagePoolListener>(listener);
                    MessageList.Add(uniqueID, ms);
                }

                MessageStorage storage = MessageList[uniqueID];
                int order = Convert.ToInt32(R_Order);
                // Accepts each order from 1 to the total once. Example: total 3 with packets
                // arriving as 2, 2, 1, 3; the second 2 is logged and dropped, and the set
                // completes on 3.
                if (order < 1 || order > storage.totalPacketNumber || storage.packetPool.ContainsKey(order))
                {
                    FSLogger.Error("Invalid packet order: [" + uniqueID + "][" + order + "]");
                    return;
                }

                MessageList[uniqueID].packetPool.Add(order, packetMessage);
                MessageList[uniqueID].receivedPacketNumber++;

                // Because only accepted packets are counted, this equality holds exactly once per
                // ID, when every order from 1 to the total is present.
                if (MessageList[uniqueID].receivedPacketNumber == MessageList[uniqueID].totalPacketNumber)
                {
                    PacketMessageConcatenator(uniqueID);
                }
            } /* end lock */
        }

        /// <summary>
        /// Returns false and logs when the ID is already gone, for example after the expiry scan
        /// removed it.
        /// </summary>
        private bool Remove(string uniqueID)
        {
            FSLogger.Debug("Remove: [" + uniqueID + "]");
            lock (this) /* begin lock */
            {
                if (!MessageList.ContainsKey(uniqueID))
                {
                    FSLogger.Error("Invaild Request: [" + uniqueID + "]");
                    return false;
                }
                MessageList.Remove(uniqueID);
                return true;
            } /* end lock */
        }

        /// <summary>
        /// Joins packets in ascending order, not arrival order: a pool of {2:"b", 1:"a", 3:"c"}
        /// yields "abc". Add calls this with the lock already held, and lock is re-entrant on the
        /// same thread.
        /// </summary>
        private void PacketMessageConcatenator(string uniqueID)
        {
            IMessagePoolListener listener;

            lock (this) /* begin lock */
            {
                if (!MessageList.ContainsKey(uniqueID))
                {
                    return;
                }
                MessageStorage ms = MessageList[uniqueID];
                // Starts as null; string concatenation treats null as empty, so the result is just
                // the joined text.
                string totalMessage = null;

                for (int seqNumber = 1; seqNumber <= ms.totalPacketNumber; seqNumber++)
                {
                    totalMessage += ms.packetPool[seqNumber];
                }

                FSLogger.Debug("message : [" + uniqueID + "][" + totalMessage + "]");
                if (ms.MessageListener.TryGetTarget(out listener))
                {
                    if (listener != null)
                    {
                        // The callback runs inside the lock, so other Add calls and the expiry
                        // scan wait until it returns.
                        listener.MessageReceivedDoneHandler(ms.messageType, uniqueID, totalMessage);
                    }
                }
            } /* end lock */

            // This call runs after this method's lock block but still inside Add's lock. The entry
            // is removed whether or not a listener received the message.
            Remove(uniqueID);
        }

        /// <summary>
        /// Body of the background thread. Each period it first collects IDs whose age exceeds the
        /// lifetime, then removes them in a second pass, because removing from a dictionary while
        /// enumerating it throws.
        /// </summary>
        private void MonitorExpiredMessage()
        {
            FSLogger.Debug("");
            while (working)
            {
                Thread.Sleep(MONITORING_PERIOD);
                long nowTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                List<string> expiredKeyList = new List<string>();

                lock (this) /* begin lock */
                {
                    foreach (KeyValuePair<string, MessageStorage> elem in MessageList)
                    {
                        // Example: an entry created at 1000 ms and scanned at 31001 ms gives 30001
                        // > 30000, so it expires. A difference of exactly 30000 survives until the
                        // next scan.
                        long timeDiff = nowTime - elem.Value.Timestamp;
                        FSLogger.Debug(string.Format("[{0}]: CT:[{1}] - TS:[{2}] = Diff:[{3}]", elem.Key, nowTime, elem.Value.Timestamp, timeDiff));
                        if (timeDiff > MAX_LIFETIME)
                        {
                            expiredKeyList.Add(elem.Key);
                        }
                    }

                    foreach (string key in expiredKeyList)
                    {
                        FSLogger.Debug("Remove RequestInfo: [" + key + "]");
                        MessageList.Remove(key);
                    }
                } /* end lock */
            }
            FSLogger.Debug("End of MonitorExpiredRequest");
        }
    }
}
