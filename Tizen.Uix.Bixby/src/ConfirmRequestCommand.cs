/*
 * Builds an NLG request in confirm mode and registers the callback that will receive the user's
 * confirm result.
 */
using Newtonsoft.Json;

namespace Tizen.Uix.Bixby
{
    public class ConfirmRequestCommand : NlgRequestCommand
    {
        public ConfirmRequestCommand(NlgRequestInfo nlgRequestInfo, ConfirmMode confirmMode,
            IConfirmResultCallback callback)
        {
            if (nlgRequestInfo == null)
            {
                throw new global::System.ArgumentNullException("NlgReuqestInfo cannot be null");
            }

            if (callback == null)
            {
                throw new global::System.ArgumentNullException("IConfirmResultCallback cannot be null");
            }

            // These assignments modify the caller's NlgRequestInfo object directly, overwriting
            // any values it already had in these fields.
            nlgRequestInfo.RequestedAppName = BixbyInfo.AppName;
            nlgRequestInfo.CurrentStateIds = GetCurrentStateIds();
            nlgRequestInfo.NlgParamMode = Converter.NlgParamModeToString(NlgParamMode.CONFIRM);
            nlgRequestInfo.ConfirmMode = Converter.ConfirmModeToString(confirmMode);

            Content = nlgRequestInfo;

            // The callback is stored on the shared singleton, replacing any previously registered
            // one, so only the latest confirm request receives results.
            PathRuleClientImpl.Instance.ConfirmResultCallback = callback;
        }
    }
}
