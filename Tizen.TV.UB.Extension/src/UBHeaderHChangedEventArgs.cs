/*
 * Event data carrying a target header height, which defaults to 0.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.NUI;

namespace Tizen.TV.UB.Extension
{
    public class UBHeaderHChangedEventArgs : EventArgs
    {
        public int toHeight = 0;
    }
}
