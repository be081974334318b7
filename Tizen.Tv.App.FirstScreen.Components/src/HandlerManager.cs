/*
 * Process-wide registry of IReset listeners that AppLayerCache calls while it rebuilds its row, so
 * other code can edit the id list before it is stored.
 */
using Tizen.Tv.App.FirstScreen.Common;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class HandlerManager
    {
        private static readonly HandlerManager instance = new HandlerManager();
        List<IReset> listReset = new List<IReset>();

        public static HandlerManager GetInstance()
        {
            return instance;
        }

        public void AddResetListener(IReset listener)
        {
            Logger.Debug("AddResetListener");
            listReset.Add(listener);
        }

        public void RemoveResetListener(IReset listener)
        {
            Logger.Debug("RemoveResetListener");
            listReset.Remove(listener);
        }

        /// <summary>
        /// Calls each listener in registration order with the same list object, so changes made by
        /// one listener are seen by the next and by the caller.
        /// </summary>
        public void InvokeResetListener(ref List<string> list)
        {
            Logger.Debug("InvokeResetListener");
            foreach (IReset listener in listReset)
            {
                listener.OnReset(list);
            }
        }
    }
}
