using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// One command to the service: {"module":..,"func":..,"params":{..}}. The service dispatches
    /// on the module and function names; parameters keep the JSON type they were added with.
    /// </summary>
    public class CommandObject
    {
        private readonly JsonData command = new JsonData();
        private readonly JsonData parameters = new JsonData();

        public CommandObject()
        {
            parameters.SetJsonType(JsonType.Object);
        }

        public void SetModule(string module)
        {
            command["module"] = module;
        }

        public void SetFunction(string function)
        {
            command["func"] = function;
        }

        public void AddParameters(string key, int value)
        {
            parameters[key] = value;
        }

        public void AddParameters(string key, string value)
        {
            parameters[key] = value;
        }

        public void AddParameters(string key, bool value)
        {
            parameters[key] = value;
        }

        /// <summary>
        /// A structured parameter; null is sent as an empty object.
        /// </summary>
        public void AddParameters(string key, JsonData value)
        {
            parameters[key] = value ?? JsonMapper.ToObject("{}");
        }

        /// <summary>
        /// The command as JSON text, opening with "{" so that an id can be put in after it.
        /// </summary>
        public string GetCommand()
        {
            command["params"] = parameters;
            return command.ToJson();
        }
    }
}
