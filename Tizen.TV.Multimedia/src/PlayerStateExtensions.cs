/*
 * Tests whether a player state appears in a list; an empty list always gives false.
 */
using System;
using Tizen.Multimedia;

namespace Tizen.TV.Multimedia
{
    internal static class PlayerStateExtensions
    {
        internal static bool IsAnyOf(this PlayerState thisState, params PlayerState[] states)
        {
            return (Array.IndexOf(states, thisState) != -1);
        }
    }
}
