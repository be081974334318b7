/*
 * Maps four internal enums to the exact strings written into outgoing Bixby messages. Each method
 * is a static switch with one case per listed enum member. Any other value, such as an integer
 * cast to the enum, throws ArgumentException, so callers get either a known token or an exception.
 */
using System;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Converter class to manage ConfirmMode, NlgParamMode, TtsModeString, StateResult as string
    /// </summary>
    internal class Converter
    {
        /// <summary>
        /// method to convert confirmMode to string
        /// </summary>
        /// <returns>returns confirmMode string</returns>
        internal static string ConfirmModeToString(ConfirmMode confirmMode)
        {
            // The empty initial value is never returned, because every path through the switch
            // either assigns a string or throws.
            string confirmModeString = "";
            switch (confirmMode)
            {
                case ConfirmMode.SEND:
                    confirmModeString = "send";
                    break;
                case ConfirmMode.DELETE:
                    confirmModeString = "delete";
                    break;
                case ConfirmMode.TURN_ON:
                    // The strings are emitted verbatim, so turnOn keeps its inner capital letter
                    // while the other modes are single lowercase words.
                    confirmModeString = "turnOn";
                    break;
                case ConfirmMode.APPLY:
                    confirmModeString = "apply";
                    break;
                case ConfirmMode.FORWARD:
                    confirmModeString = "forward";
                    break;
                case ConfirmMode.MERGE:
                    confirmModeString = "merge";
                    break;
                case ConfirmMode.DISCARD:
                    confirmModeString = "discard";
                    break;
                case ConfirmMode.RESET:
                    confirmModeString = "reset";
                    break;
                case ConfirmMode.UPDATE:
                    confirmModeString = "update";
                    break;
                case ConfirmMode.EXECUTE:
                    confirmModeString = "execute";
                    break;
                case ConfirmMode.INQUIRE:
                    confirmModeString = "inquire";
                    break;
                case ConfirmMode.SAVE:
                    confirmModeString = "save";
                    break;
                case ConfirmMode.REPLY:
                    confirmModeString = "reply";
                    break;
                case ConfirmMode.COMMON:
                    confirmModeString = "common";
                    break;
                // An undefined value such as (ConfirmMode)99 lands here; formatting an undefined
                // enum value prints its number, so the message ends with "Unknown
                // ConfirmMode(99)".
                default:
                    throw new ArgumentException("Invalid Parameter : Unknown ConfirmMode(" + confirmMode + ")");
            }
            return confirmModeString;
        }

        /// <summary>
        /// method to convert NlgParmMode to string
        /// </summary>
        /// <returns>returns NlgparmMode string</returns>
        internal static string NlgParamModeToString(NlgParamMode nlgParamMode)
        {
            string nlgParamModeString = "";
            switch (nlgParamMode)
            {
                // NONE still maps to the string none, not to null or an empty string.
                case NlgParamMode.NONE:
                    nlgParamModeString = "none";
                    break;
                case NlgParamMode.TARGETED:
                    nlgParamModeString = "targeted";
                    break;
                case NlgParamMode.MULTIPLE:
                    nlgParamModeString = "multiple";
                    break;
                case NlgParamMode.CONFIRM:
                    nlgParamModeString = "confirm";
                    break;
                // Any value beyond the four listed modes is rejected the same way as in
                // ConfirmModeToString.
                default:
                    throw new ArgumentException("Invalid Parameter : Unknown NlgParamMode(" + nlgParamMode + ")");
            }
            return nlgParamModeString;
        }

        /// <summary>
        /// method to convert TtsMode to string
        /// </summary>
        /// <returns>returns Ttsmode string</returns>

        internal static string TtsModeToString(TtsMode ttsMode)
        {
            string ttsModeString = "";
            switch (ttsMode)
            {
                // Only CUT and WAIT are accepted, and each gives a single lowercase word.
                case TtsMode.CUT:
                    ttsModeString = "cut";
                    break;
                case TtsMode.WAIT:
                    ttsModeString = "wait";
                    break;
                default:
                    throw new ArgumentException("Invalid Parameter : Unknown TtsMode(" + ttsMode + ")");
            }
            return ttsModeString;
        }

        /// <summary>
        /// method to convert stateResult to string
        /// </summary>
        /// <returns>returns stateResult string</returns>
        internal static string StateResultToString(StateResult stateResult)
        {
            string stateResultString = "";
            switch (stateResult)
            {
                case StateResult.SUCCESS:
                    stateResultString = "success";
                    break;
                case StateResult.FAILURE:
                    stateResultString = "failure";
                    break;
                // RULE_COMPLETE keeps its underscore as rule_complete, unlike the camel-cased
                // turnOn above.
                case StateResult.RULE_COMPLETE:
                    stateResultString = "rule_complete";
                    break;
                default:
                    throw new ArgumentException("Invalid Parameter : Unknown StateResult(" + stateResult + ")");
            }
            return stateResultString;
        }
    }
}
