/*
 * Dispatches one incoming command to the task type that handles it. A ContentParser is built over
 * the JSON content, and each known command string picks a task whose data comes from the parser.
 * Some commands take the whole content, some a named sub-key, and two take no data. Command
 * strings not listed fall through to UnimplementedTask with the raw JSON. The chosen task is run
 * synchronously between two Streamline annotations on the same channel.
 */
using Newtonsoft.Json.Linq;

namespace Tizen.Uix.Bixby
{
    internal class CommandHandler
    {
        internal static bool Execute(string version, string command, string requestId, string jsonContent)
        {
            Interop.Streamline.AnnotateChannelColor(777, Interop.Streamline.AnnotateColor.Green, "Tizen.UIx.Bixby API : Start Get Json Data");
            Interop.Streamline.AnnotateChannelEnd(777, "Tizen.UIx.Bixby API : Start Get Json Data");
            // The parser is created for every command, including those whose task ignores the
            // content.
            ContentParser parser = new ContentParser(jsonContent, command);

            TaskBase task = null;

            Log.Debug(Configuration.LogTag, "----------------------------------------------------------------------------");
            Log.Debug(Configuration.LogTag, "  @ version   : " + version);
            Log.Debug(Configuration.LogTag, "  @ command   : " + command);
            Log.Debug(Configuration.LogTag, "  @ requestId : " + requestId);
            Log.Debug(Configuration.LogTag, "  @ content   : " + jsonContent);
            Log.Debug(Configuration.LogTag, "----------------------------------------------------------------------------");

            switch (command)
            {
                case "emes_state":
                    task = new StateChangeTask(parser.Parse<State>());
                    break;

                case "emes_request_param_filling":
                    // The string argument names the content sub-key to deserialise, here
                    // "slotFillingResult", instead of the whole content object.
                    task = new ParameterFillingTask(parser.Parse<ParameterFilling>("slotFillingResult"));
                    break;

                case "emes_pathrule_info":
                    task = new PathRuleInfoTask(parser.Parse<PathRuleInfo>("pathRuleInfo"));
                    break;

                case "emes_request_context":
                    // Context requests carry no input, so no parsing is done.
                    task = new RequestContextTask(null);
                    break;

                case "emes_partial_landing_state":
                    task = new PartialLandingStateTask(parser.Parse<ObjectDictionary>());
                    break;

                case "emes_split_state":
                    task = new SplitStateTask(parser.Parse<StringList>("stateIds"));
                    break;

                case "emes_chatty_mode":
                    task = new ChatTextTask(parser.Parse<ObjectDictionary>());
                    break;

                case "emes_user_confirm":
                    task = new UserConfirmTask(parser.Parse<ObjectDictionary>());
                    break;

                case "emes_tts_result":
                    task = new TtsResultTask(parser.Parse<ObjectDictionary>());
                    break;

                case "emes_nlg_end_result":
                    task = new NlgEndTask();
                    break;

                default:
                    // Keeps unknown commands as raw JSON instead of failing, so new server
                    // commands do not throw here.
                    task = new UnimplementedTask(command, new RawJsonString(jsonContent));
                    break;
            }
            Log.Debug(Configuration.LogTag, "task");

            if (task != null)
            {
                task.Run();
            }
            Interop.Streamline.AnnotateChannelColor(777, Interop.Streamline.AnnotateColor.Green, "Tizen.UIx.Bixby API : End Call Function");
            Interop.Streamline.AnnotateChannelEnd(777, "Tizen.UIx.Bixby API : End Call Function");
            // Returns true whatever the task did, so callers cannot learn a task's outcome from
            // this value.
            return true;
        }
    }
}
