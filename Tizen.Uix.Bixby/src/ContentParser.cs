/*
 * Turns the JSON text of an incoming command into typed objects, choosing the route by the command
 * string given at construction. Parse<T>() builds a State by hand for "emes_state", keeps three
 * top-level tokens in an ObjectDictionary for "emes_request_context", and otherwise hands the
 * whole text to Json.NET. Parse<T>(name) first checks that a top-level property with that name
 * exists and returns default(T) if not; it then builds a PathRuleInfo with nested states for
 * "emes_pathrule_info", or else deserializes only that property. Every call parses the stored text
 * anew, so one parser can be called repeatedly, but its text and command are fixed once it is
 * constructed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// This class used to parse JSON content using Newtonsoft API
    /// </summary>
    internal class ContentParser
    {
        /// <summary>
        /// Raw JSON text; each Parse call re-reads it from scratch and nothing parsed is cached
        /// between calls.
        /// </summary>
        private string jsonContent;
        /// <summary>
        /// Selects the parsing route by exact, case-sensitive string comparison, so any unlisted
        /// value falls through to plain Json.NET deserialization.
        /// </summary>
        private string command;
        /// <summary>
        /// Used by the generic deserialization fallbacks of both Parse overloads; configured once
        /// in the constructor.
        /// </summary>
        private JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();

        /// <summary>
        /// Default parser class constructor
        /// </summary>
        /// <param name="jsonContent"> json file </param>
        /// <param name="command"> type of a command</param>
        public ContentParser(string jsonContent, string command)
        {
            // With Ignore, JSON members that have no matching member on T are skipped instead of
            // failing deserialization, so an extra field in the payload is dropped silently.
            this.jsonSerializerSettings.MissingMemberHandling = MissingMemberHandling.Ignore;

            this.jsonContent = jsonContent;
            this.command = command;
        }

        /// <summary>
        /// Parse json content to class type
        /// </summary>
        /// <typeparam name="T"> return class type </typeparam>
        public T Parse<T>()
        {
            Log.Fatal(Configuration.LogTag, "json parse start");

            // Hand-built route: each known key is copied only when present, so absent keys leave
            // the State's own defaults in place.
            if (this.command == "emes_state")
            {
                State state = new State();
                try
                {
                    Log.Fatal(Configuration.LogTag, "parse json Content");

                    // Malformed text throws here and lands in the catch below, which still returns
                    // an empty State instead of rethrowing.
                    JObject contentObject = JObject.Parse(this.jsonContent);
                    Log.Fatal(Configuration.LogTag, "parse json Content end");

                    if(contentObject == null)
                    {
                        Log.Fatal(Configuration.LogTag, "contentObject null");
                        return default(T);
                    }
                    if (contentObject["appName"] != null)
                    {
                        // JValue.ToString gives the bare value, so a JSON string "camera" becomes
                        // camera without quotes, while an object or array value would become its
                        // JSON text.
                        state.AppName = contentObject["appName"].ToString();
                    }
                    if (contentObject["seqNum"] != null)
                    {
                        // seqNum may arrive as a number or a numeric string: 3 and "3" both become
                        // the text "3" and then 3. A non-numeric value throws FormatException,
                        // which is caught below and leaves every later field unset.
                        state.SequenceNumber = Convert.ToInt32(contentObject["seqNum"].ToString());
                    }
                    if (contentObject["stateId"] != null)
                    {
                        state.StateId = contentObject["stateId"].ToString();
                    }
                    if (contentObject["isLandingState"] != null)
                    {
                        // JSON true turns into the text "True", which Convert.ToBoolean accepts in
                        // any case; values such as 1 or "yes" throw and end the field copying
                        // early.
                        state.IsLandingState = Convert.ToBoolean(contentObject["isLandingState"].ToString());
                    }
                    if (contentObject["isExecuted"] != null)
                    {
                        state.IsExecuted = Convert.ToBoolean(contentObject["isExecuted"].ToString());
                    }
                    if (contentObject["subIntent"] != null)
                    {
                        state.SubIntent = contentObject["subIntent"].ToString();
                    }
                    if (contentObject["ruleId"] != null)
                    {
                        // The JSON key ruleId is stored in PathRuleId; the path rule route in the
                        // other overload maps state entries the same way.
                        state.PathRuleId = contentObject["ruleId"].ToString();
                    }
                    if (contentObject["isLastState"] != null)
                    {
                        state.IsLastState = Convert.ToBoolean(contentObject["isLastState"].ToString());
                    }

                    if (contentObject["parameters"] != null)
                    {
                        Log.Fatal(Configuration.LogTag, "parse parameters");

                        List<Parameter> parameters = new List<Parameter>();
                        // The cast needs parameters to be a JSON array; an object here throws
                        // InvalidCastException, is caught below, and Parameters stays unassigned.
                        JArray jsonParameters = (JArray)contentObject["parameters"];

                        // Parameters keep their JSON order, and an empty array yields an empty,
                        // non-null list.
                        int psize = jsonParameters.Count;
                        Log.Fatal(Configuration.LogTag, "param size : " + psize);

                        for (int i = 0; i < psize; i++)
                        {
                            Parameter parameter = new Parameter();
                            if (jsonParameters[i]["parameterName"] != null)
                            {
                                parameter.ParameterName = jsonParameters[i]["parameterName"].ToString();
                            }
                            if (jsonParameters[i]["parameterType"] != null)
                            {
                                parameter.ParameterType = jsonParameters[i]["parameterType"].ToString();
                            }
                            if (jsonParameters[i]["isMandatory"] != null)
                            {
                                parameter.IsMandatory = Convert.ToBoolean(jsonParameters[i]["isMandatory"].ToString());
                            }
                            if (jsonParameters[i]["slotType"] != null)
                            {
                                parameter.SlotType = jsonParameters[i]["slotType"].ToString();
                            }
                            if (jsonParameters[i]["slotName"] != null)
                            {
                                parameter.SlotName = jsonParameters[i]["slotName"].ToString();
                            }
                            if (jsonParameters[i]["slotValue"] != null)
                            {
                                parameter.SlotValue = jsonParameters[i]["slotValue"].ToString();
                            }
                            if (jsonParameters[i]["slotValueType"] != null)
                            {
                                parameter.SlotValueType = jsonParameters[i]["slotValueType"].ToString();
                            }
                            // CH_Objects is optional per parameter: when absent CriteriaHandlers
                            // is left untouched, when present each element becomes one
                            // CriteriaHandler in array order.
                            if (jsonParameters[i]["CH_Objects"] != null)
                            {
                                Log.Fatal(Configuration.LogTag, "ch object is exist");
                                List<CriteriaHandler> cHandlers = new List<CriteriaHandler>();
                                JArray jsonCHandlers = (JArray)jsonParameters[i]["CH_Objects"];
                                int chsize = jsonCHandlers.Count;
                                for (int j = 0; j < chsize; j++)
                                {
                                    CriteriaHandler handler = new CriteriaHandler();
                                    if (jsonCHandlers[j]["CH_Type"] != null)
                                    {
                                        handler.Type = jsonCHandlers[j]["CH_Type"].ToString();
                                    }
                                    if (jsonCHandlers[j]["CH_Value"] != null)
                                    {
                                        handler.Value = jsonCHandlers[j]["CH_Value"].ToString();
                                    }
                                    if (jsonCHandlers[j]["CH_ValueType"] != null)
                                    {
                                        handler.ValueType = jsonCHandlers[j]["CH_ValueType"].ToString();
                                    }
                                    cHandlers.Add(handler);
                                }
                                parameter.CriteriaHandlers = cHandlers;
                            }
                            parameters.Add(parameter);
                        }
                        state.Parameters = parameters;
                    }
                    Log.Fatal(Configuration.LogTag, "parameter parse end");

                } catch (Exception e)
                {
                    // Only the message is logged; fields set before the failure stay on the
                    // returned State, so a caller may get a partly filled object.
                    Log.Fatal(Configuration.LogTag, "error : " + e.Message);
                }
                Log.Fatal(Configuration.LogTag, "state parse end");

                // Convert.ChangeType is used to return the State as T, so callers are expected to
                // ask for State here; this call sits outside the try, so a conversion failure
                // reaches the caller.
                return (T)Convert.ChangeType(state, typeof(T));
            } else if (this.command == "emes_request_context")
            {
                Log.Fatal(Configuration.LogTag, "context parse start");
                // Values are stored as JTokens, not strings, so "content" can carry a whole nested
                // object on to later handling.
                var dict = new ObjectDictionary();

                // No try here: malformed text throws straight to the caller, unlike the emes_state
                // route above.
                JObject jsonObj = JObject.Parse(this.jsonContent);
                // Only version, command and content are kept; any other top-level key is dropped,
                // and a missing key is simply absent from the dictionary.
                if (jsonObj["version"] != null)
                {
                    dict.Add("version", jsonObj["version"]);
                }
                if(jsonObj["command"] != null)
                {
                    dict.Add("command", jsonObj["command"]);
                }
                if(jsonObj["content"] != null)
                {
                    dict.Add("content", jsonObj["content"]);
                }
                Log.Fatal(Configuration.LogTag, "json parse end");

                // As with State, T is expected to be ObjectDictionary for this conversion to
                // succeed.
                return (T)Convert.ChangeType(dict, typeof(T));
            }
            else
            {
                // Any other command is deserialized whole into T, with members that T lacks
                // ignored through the shared settings.
                return JsonConvert.DeserializeObject<T>(this.jsonContent, this.jsonSerializerSettings);
            }          

        }

        /// <summary>
        /// Parse json content to class type
        /// <param name="jsonObjectNameToStrip"> variable name of json information </param> 
        /// <typeparam name="T"> return class type </typeparam>
        /// </summary> 
        public T Parse<T>(string jsonObjectNameToStrip)
        {
            Log.Fatal(Configuration.LogTag, "json parse start");

            // Parsed once and used by both routes below; malformed text throws to the caller
            // because this overload has no catch.
            JObject jsonObj = JObject.Parse(this.jsonContent);
           
            Log.Fatal(Configuration.LogTag, "json text reader end");

            // Only an absent property counts here: a property set to JSON null is a non-null token
            // and passes this check. For a missing name, reference types get null back before any
            // command-specific work.
            if (jsonObj[jsonObjectNameToStrip] == null)
            {
                Log.Fatal(Configuration.LogTag, "Failed to find object : " + jsonObjectNameToStrip);
                return default(T);
            }
            else if (this.command == "emes_pathrule_info")
            {
                // This route reads everything under the fixed key pathRuleInfo, whatever name was
                // passed; the name only serves the presence check above.
                PathRuleInfo pathRuleInfo = new PathRuleInfo();

                List<App> apps = new List<App>();
                // apps is optional; when it is absent Apps is not assigned at all.
                if (jsonObj["pathRuleInfo"]["apps"] != null)
                {
                    JArray jsonApps = (JArray)jsonObj["pathRuleInfo"]["apps"];
                    int jsonAppsSize = jsonApps.Count;

                    for (int i = 0; i < jsonAppsSize; i++)
                    {
                        App app = new App();
                        // appName is read with no presence check, so an app entry without it
                        // throws NullReferenceException out of Parse.
                        app.AppName = jsonObj["pathRuleInfo"]["apps"][i]["appName"].ToString();
                        apps.Add(app);
                    }
                    pathRuleInfo.Apps = apps;
                }
                if (jsonObj["pathRuleInfo"]["intent"] != null)
                {
                    pathRuleInfo.Intent = jsonObj["pathRuleInfo"]["intent"].ToString();
                }

                if (jsonObj["pathRuleInfo"]["executionType"] != null)
                {
                    pathRuleInfo.ExecutionType = jsonObj["pathRuleInfo"]["executionType"].ToString();
                }
                if (jsonObj["pathRuleInfo"]["isRoot"] != null)
                {
                    pathRuleInfo.IsRoot = Convert.ToBoolean(jsonObj["pathRuleInfo"]["isRoot"].ToString());
                }
                if (jsonObj["pathRuleInfo"]["pathRuleId"] != null)
                {
                    pathRuleInfo.PathRuleId = jsonObj["pathRuleInfo"]["pathRuleId"].ToString();
                }
                if (jsonObj["pathRuleInfo"]["id"] != null)
                {
                    // The JSON id goes to PathRuleName while pathRuleId goes to PathRuleId; they
                    // are two separate fields.
                    pathRuleInfo.PathRuleName = jsonObj["pathRuleInfo"]["id"].ToString();
                }
                if (jsonObj["pathRuleInfo"]["sampleUtterance"] != null)
                {
                    pathRuleInfo.SampleUtterance = jsonObj["pathRuleInfo"]["sampleUtterance"].ToString();
                }
                if (jsonObj["pathRuleInfo"]["utterance"] != null)
                {
                    pathRuleInfo.Utterance = jsonObj["pathRuleInfo"]["utterance"].ToString();
                }

                List<State> states = new List<State>();
                // states has no presence check: a missing key makes this cast give null and Count
                // then throws, so every payload on this route must carry a states array.
                JArray jsonStates = (JArray)jsonObj["pathRuleInfo"]["states"];

                int jsonStatesSize = jsonStates.Count;

                // Each state entry uses the same key mapping as the emes_state route of the other
                // overload, including nested parameters and their CH_Objects.
                for (int i = 0; i < jsonStatesSize; i++)
                {
                    State state = new State();
                    if (jsonStates[i]["appName"] != null)
                    {
                        state.AppName = jsonStates[i]["appName"].ToString();
                    }
                    if (jsonStates[i]["seqNum"] != null)
                    {
                        state.SequenceNumber = Convert.ToInt32(jsonStates[i]["seqNum"].ToString());
                    }
                    if (jsonStates[i]["stateId"] != null)
                    {
                        state.StateId = jsonStates[i]["stateId"].ToString();
                    }
                    if (jsonStates[i]["isLandingState"] != null)
                    {
                        state.IsLandingState = Convert.ToBoolean(jsonStates[i]["isLandingState"].ToString());
                    }
                    if (jsonStates[i]["isExecuted"] != null)
                    {
                        state.IsExecuted = Convert.ToBoolean(jsonStates[i]["isExecuted"].ToString());
                    }
                    if (jsonStates[i]["subIntent"] != null)
                    {
                        state.SubIntent = jsonStates[i]["subIntent"].ToString();
                    }
                    if (jsonStates[i]["ruleId"] != null)
                    {
                        state.PathRuleId = jsonStates[i]["ruleId"].ToString();
                    }
                    if (jsonStates[i]["isLastState"] != null)
                    {
                        state.IsLastState = Convert.ToBoolean(jsonStates[i]["isLastState"].ToString());
                    }

                    // Parameters are optional per state; a state without them keeps its default
                    // Parameters value.
                    if (jsonStates[i]["parameters"] != null)
                    {
                        Log.Fatal(Configuration.LogTag, "parse parameters");

                        List<Parameter> parameters = new List<Parameter>();
                        JArray jsonParameters = (JArray)jsonStates[i]["parameters"];

                        int psize = jsonParameters.Count;
                        Log.Fatal(Configuration.LogTag, "param size : " + psize);

                        for (int j = 0; j < psize; j++)
                        {
                            Parameter parameter = new Parameter();
                            if (jsonParameters[j]["parameterName"] != null)
                            {
                                parameter.ParameterName = jsonParameters[j]["parameterName"].ToString();
                            }
                            if (jsonParameters[j]["parameterType"] != null)
                            {
                                parameter.ParameterType = jsonParameters[j]["parameterType"].ToString();
                            }
                            if (jsonParameters[j]["isMandatory"] != null)
                            {
                                parameter.IsMandatory = Convert.ToBoolean(jsonParameters[j]["isMandatory"].ToString());
                            }
                            if (jsonParameters[j]["slotType"] != null)
                            {
                                parameter.SlotType = jsonParameters[j]["slotType"].ToString();
                            }
                            if (jsonParameters[j]["slotName"] != null)
                            {
                                parameter.SlotName = jsonParameters[j]["slotName"].ToString();
                            }
                            if (jsonParameters[j]["slotValue"] != null)
                            {
                                parameter.SlotValue = jsonParameters[j]["slotValue"].ToString();
                            }
                            if (jsonParameters[j]["slotValueType"] != null)
                            {
                                parameter.SlotValueType = jsonParameters[j]["slotValueType"].ToString();
                            }
                            if (jsonParameters[j]["CH_Objects"] != null)
                            {
                                Log.Fatal(Configuration.LogTag, "ch object is exist");
                                List<CriteriaHandler> cHandlers = new List<CriteriaHandler>();
                                // Same rule as above: a non-array CH_Objects throws
                                // InvalidCastException, and here nothing catches it.
                                JArray jsonCHandlers = (JArray)jsonParameters[j]["CH_Objects"];
                                int chsize = jsonCHandlers.Count;
                                for (int c = 0; c < chsize; c++)
                                {
                                    CriteriaHandler handler = new CriteriaHandler();
                                    if (jsonCHandlers[c]["CH_Type"] != null)
                                    {
                                        handler.Type = jsonCHandlers[c]["CH_Type"].ToString();
                                    }
                                    if (jsonCHandlers[c]["CH_Value"] != null)
                                    {
                                        handler.Value = jsonCHandlers[c]["CH_Value"].ToString();
                                    }
                                    if (jsonCHandlers[c]["CH_ValueType"] != null)
                                    {
                                        handler.ValueType = jsonCHandlers[c]["CH_ValueType"].ToString();
                                    }
                                    cHandlers.Add(handler);
                                }
                                parameter.CriteriaHandlers = cHandlers;
                            }
                            parameters.Add(parameter);
                        }
                        state.Parameters = parameters;
                    }
                    states.Add(state);
                }
                // States is always assigned, as an empty list when the array is empty.
                pathRuleInfo.States = states;
                // Returned through Convert.ChangeType, so T is expected to be PathRuleInfo here.
                return (T)Convert.ChangeType(pathRuleInfo, typeof(T));
            }
            else
                return JsonConvert.DeserializeObject<T>(jsonObj[jsonObjectNameToStrip].ToString(), this.jsonSerializerSettings);
        }
    }
}
