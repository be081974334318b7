/*
 * Loads the Bixby library by reflection, keeps its object, three of its methods and its handler
 * map, and sends every action request through one static callback. LoadBixby must run first,
 * because it fills the fields that SetBixbyAction, UnsetBixbyAction and the Complete methods use.
 * When Bixby calls BixbyActionHandler, the request's actionId and item select an IBixbyHandler
 * from the shared bixbyHandler map. The handler fills a response, and
 * CompleteExecutionRequestHandler then answers Bixby using the request's key. ActionKey and its
 * comparer give that map value equality on both strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public partial class BixbyManager
    {
        /// <summary>
        /// Created in LoadBixby and used as the target of every reflected call; it is set back to
        /// null when loading fails.
        /// </summary>
        private object bixbyObj = null;

        //// Property
        private PropertyInfo Instance = null;
        private PropertyInfo ActionExecutionRequestedEventHandler = null;
        /// <summary>
        /// Holds the value of the ActionExecutionRequestedEventHandler property, read once in
        /// LoadBixby; delegates are written into it through its Item indexer, keyed by action id.
        /// </summary>
        private object ExecutionRequestHandlerMap = null;

        /// <summary>
        /// LoadBixby fills this with the three entries it checks for. A missing entry makes the
        /// lookup throw inside the caller's try block, where it is only logged.
        /// </summary>
        Dictionary<BixbyMethods, MethodInfo> methods = null;

        private BixbyManager()
        {
            methods = new Dictionary<BixbyMethods, MethodInfo>();
        }

        /// <summary>
        /// The finalizer asks the Bixby object to dispose itself through the reflected Dispose and
        /// then drops the references. If loading never succeeded, that call fails and Dispose only
        /// logs the error.
        /// </summary>
        ~BixbyManager()
        {
            Dispose();
            methods = null;
            bixbyObj = null;
        }

        /// <summary>
        /// This method is static so it can be bound into a delegate without a target. The event
        /// args arrive as object, so Parameters, ActionHandlerKey and Response are reached by
        /// reflection on their runtime type.
        /// </summary>
        public static void BixbyActionHandler(object sender, object e)
        {
            try
            {
                using (var checkTime = new CheckTime("BixbyActionHandler"))
                {
                    // If this throws, or the Bundle is null, the outer catch only logs the error
                    // and no completion is sent for this request.
                    PropertyInfo Parameters = e.GetType().GetProperty("Parameters");
                    Bundle parameters = Parameters.GetValue(e, null) as Bundle;
                    if (parameters == null)
                    {
                        throw new Exception("Parameters is null");
                    }

                    PropertyInfo ActionHandlerKey = e.GetType().GetProperty("ActionHandlerKey");
                    int actionHandlerKey = Convert.ToInt32(ActionHandlerKey.GetValue(e, null));

                    string actionId = parameters.GetItem<string>("actionId");
                    string item = parameters.GetItem<string>("item");

                    // Both strings must match a registration, e.g. actionId "Play" with item
                    // "Movie" finds only a handler registered under exactly that pair.
                    ActionKey actionKey = new ActionKey(actionId, item);
                    FSLogger.Debug("actionId:" + actionKey.ActionId + ", item:" + actionKey.Item + ", action:" + parameters.GetItem<string>("action"));

                    IBixbyHandler handler = BixbyManager.GetInstance().BixbyHandler(actionKey);

                    // If no handler is registered for the pair, Response stays untouched, but the
                    // request is still completed as SUCCESS below.
                    if (handler != null)
                    {
                        BixbyActionRequestEventArgs bixbyActionEventArgs = new BixbyActionRequestEventArgs()
                        {
                            ActionHandlerKey = actionHandlerKey,
                            Parameters = parameters
                        };

                        // change caller appId
                        Vdb.GetInstance().Set(Vdb.StringKey.CallerAppId, "org.tizen.voice-client");

                        handler?.OnBixbyAction(bixbyActionEventArgs);

                        // Copies the handler's answer onto the original event args object, because
                        // the wrapper handed to the handler is not seen outside this method.
                        PropertyInfo Response = e.GetType().GetProperty("Response");
                        Response.SetValue(e, bixbyActionEventArgs.Response);
                    }

                    // The completion payload is always {"result_code": "SUCCESS"}, whatever the
                    // handler did.
                    JObject result = new JObject();
                    result["result_code"] = "SUCCESS";

                    BixbyManager.GetInstance().CompleteExecutionRequestHandler(actionHandlerKey, result.ToString());
                }
            }
            catch(Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// Capsule Actiond Id
        private void SetBixbyAction(string actionId)
        {
            FSLogger.Debug();

            MethodInfo invokeMethod = GetMethod(typeof(BixbyManager), "BixbyActionHandler");

            PropertyInfo Item = ExecutionRequestHandlerMap.GetType().GetProperty("Item");
            // The delegate type comes from the indexer's property type, so BixbyActionHandler must
            // match its signature or CreateDelegate throws. With no catch here, that exception
            // reaches the caller.
            global::System.Delegate del = global::System.Delegate.CreateDelegate(Item.PropertyType, invokeMethod);
            // Same as map[actionId] = del, with actionId as the single index argument.
            Item.SetValue(ExecutionRequestHandlerMap, del, new[] { actionId });
        }

        /// Capsule Actiond Id
        private void UnsetBixbyAction(string actionId)
        {
            FSLogger.Debug();

            PropertyInfo Item = ExecutionRequestHandlerMap.GetType().GetProperty("Item");
            // Clears the binding by writing null through the same indexer instead of removing the
            // key.
            Item.SetValue(ExecutionRequestHandlerMap, null, new[] { actionId });
        }

        private void CompleteApplicationStateRequestHandler(int appStateHandlerKey, string appState)
        {
            try
            {
                FSLogger.Debug(string.Format("CompleteApplicationStateRequestHandler : {0}, {1}", appStateHandlerKey, appState));

                object[] parameters = { appStateHandlerKey, appState };
                methods[BixbyMethods.CompleteApplicationStateRequestHandler].Invoke(bixbyObj, parameters);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private void CompleteExecutionRequestHandler(int actionHandlerkey, string response)
        {
            try
            {
                FSLogger.Debug(string.Format("CompleteExecutionRequestHandler : {0}, {1}", actionHandlerkey, response));

                object[] parameters = { actionHandlerkey, response };
                methods[BixbyMethods.CompleteExecutionRequestHandler].Invoke(bixbyObj, parameters);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private void Dispose()
        {
            try
            {
                FSLogger.Debug("Dispose");

                methods[BixbyMethods.Dispose].Invoke(bixbyObj, null);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private IBixbyHandler BixbyHandler(ActionKey actionKey)
        {
            IBixbyHandler retval = null;
            // Locks on the same dictionary that RegisterHandler and UnregisterHandler lock, so a
            // lookup never sees the map halfway through a change.
            lock (bixbyHandler)
            {
                if(bixbyHandler.ContainsKey(actionKey))
                {
                    retval = bixbyHandler[actionKey];
                }
            }
            return retval;
        }

        private MethodInfo GetMethod(Type type, string methodName)
        {
            FSLogger.Debug("GetMethod " + methodName + " in " + type.Name);

            // Searches only public methods, static and instance. Exactly one match is required, so
            // an overloaded name throws just as a missing one does.
            var query = from method in type.GetMethods() where method.Name == methodName select method;

            if (query.Count() == 1)
            {
                return query.Single();
            }
            else
                throw new Exception(string.Format("Method not found!! Type={0} MethodName={1}", type, methodName));
        }

        private bool LoadBixby()
        {
            try
            {
                string bixbyAssembly;
                Assembly bixby;
                Type bixbyType;

                // The path is fixed under DB.PATH_ROOT. A missing file makes LoadFile throw, and
                // the catch turns that into a false result.
                bixbyAssembly = DB.PATH_ROOT + "bin/Tizen.Bixby.dll";

                FSLogger.Debug("load : " + bixbyAssembly);

                bixby = Assembly.LoadFile(bixbyAssembly);
                if (bixby != null)
                {
                    // Takes the first exported type named Bixby; if there is none, CreateInstance
                    // receives null and throws. Passing true lets a non-public constructor be
                    // used.
                    bixbyType = bixby.ExportedTypes.FirstOrDefault(type => type.Name == "Bixby");
                    bixbyObj = Activator.CreateInstance(bixbyType, true);
                }

                if (bixbyObj != null)
                {
                    /// Methods
                    foreach (MethodInfo methodInfo in bixbyObj.GetType().GetMethods())
                    {
                        FSLogger.Debug("Method : " + methodInfo.Name);
                        // Keeps only these three names. A second public method with one of them
                        // makes Add throw on the duplicate key.
                        switch (methodInfo.Name)
                        {
                            case "CompleteApplicationStateRequestHandler":
                                methods.Add(BixbyMethods.CompleteApplicationStateRequestHandler, methodInfo);
                                break;
                            case "CompleteExecutionRequestHandler":
                                methods.Add(BixbyMethods.CompleteExecutionRequestHandler, methodInfo);
                                break;
                            case "Dispose":
                                methods.Add(BixbyMethods.Dispose, methodInfo);
                                break;
                        }
                    }

                    if (methods.Count != 3)
                    {
                        throw new Exception("BixbyMethod is missing");
                    }

                    /// Properties
                    foreach (PropertyInfo propertyInfo in bixbyObj.GetType().GetProperties())
                    {
                        FSLogger.Debug("Property : " + propertyInfo.Name);
                        switch (propertyInfo.Name)
                        {
                            case "Instance":
                                Instance = propertyInfo;
                                break;
                            case "ActionExecutionRequestedEventHandler":
                                ActionExecutionRequestedEventHandler = propertyInfo;
                                ExecutionRequestHandlerMap = ActionExecutionRequestedEventHandler.GetValue(bixbyObj, null);
                                break;
                        }
                    }

                    if (Instance == null || ActionExecutionRequestedEventHandler == null || ExecutionRequestHandlerMap == null)
                    {
                        throw new Exception("BixbyProperty is missing");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format("Exception : {0}", e));
                // Any failure leaves bixbyObj null, so the method returns false. The methods
                // dictionary and the property fields may still hold what was found before the
                // failure.
                bixbyObj = null;
            }
            return bixbyObj != null;
        }

        /// <summary>
        /// Has no equality of its own, so any dictionary keyed by it needs
        /// ActionKeyEqualityComparer.
        /// </summary>
        internal class ActionKey
        {
            public ActionKey(string actionId, string item)
            {
                ActionId = actionId;
                Item = item;
            }

            public string ActionId { get; set; }
            public string Item { get; set; }
        }

        private class ActionKeyEqualityComparer : IEqualityComparer<ActionKey>
        {
            public bool Equals(ActionKey x, ActionKey y)
            {
                return (x.ActionId == y.ActionId) && (x.Item == y.Item);
            }
            public int GetHashCode(ActionKey obj)
            {
                // Hashes the joined text, e.g. "Play|Movie". Pairs such as ("a|b","c") and
                // ("a","b|c") share a hash, but Equals still tells them apart.
                string key = obj.ActionId + "|" + obj.Item;
                return key.GetHashCode();
            }
        }
    }
}
