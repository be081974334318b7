/*
 * Caches the platform privilege check. Allowed returns at once, Denied throws
 * MethodAccessException, and NotDecidedYet runs the Cynara check and stores its result through the
 * ref argument, which callers pass as the same field they call on.
 */
using System;

namespace Tizen.TV.Multimedia
{
    internal static class ResultExtensions
    {
        internal static void DoAction(this ResultOfPrivilegeCheck lastResult,
            ref ResultOfPrivilegeCheck newResult, string privilege)
        {
            if (lastResult == ResultOfPrivilegeCheck.Allowed)
            {
                return;
            }
            if (lastResult == ResultOfPrivilegeCheck.Denied)
            {
                throw new MethodAccessException(privilege);
            }

            newResult = PrivilegeChecker.IsAllowdPrivilege(PrivilegeChecker.platformPrivilege);
            if (newResult == ResultOfPrivilegeCheck.Denied)
            {
                throw new MethodAccessException(privilege);
            }
        }
    }
}
