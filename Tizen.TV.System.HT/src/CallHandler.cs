/*
 * Records call sites with a native history-trace library, and for CallMethod wraps a reflection
 * call between a trace begin event and a trace end event. HTraceContext holds one caller's file
 * name, line and member name. A trace call that reaches the native side looks that file and line
 * up in the static uniqueList, adding it on first sight, and sends its 1-based position as the
 * call-site id along with a new-site flag. Inputs and out values become JSON objects that map each
 * index to a string. These are copied into unmanaged ANSI strings for the bridge and freed after
 * the native call returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.System.HT {
    /// <summary>
    /// Identity of one traced call site. The lookups in HTraceContext compare both properties field
    /// by field and do not use Equals.
    /// </summary>
    internal class UniqueKey {
        public int lineNum { get; set; }
        public string filePath { get; set; }

        public UniqueKey(int line, string file) {
            lineNum = line;
            filePath = file;
        }
    }

    public class HTraceContext {
        /// <summary>
        /// Shared by every HTraceContext in the process. An entry's position plus one is the id
        /// sent to the native side. Entries are only appended and never removed or reordered, so a
        /// call site keeps its id for the life of the process.
        /// </summary>
        static ArrayList uniqueList = new ArrayList();
        private const int FileIndex = 0;
        private const int LineNumIndex = 1;
        private const int FuncNameIndex = 2;
        private const int CallerInfoIndex = 3;
        private const int IndexOfOut1 = 0;
        private const int IndexOfOut2 = 1;
        private const int IndexOfOut3 = 2;
        /// <summary>
        /// OutParamCntN is the number of trailing by-ref slots added to the method lookup and also
        /// the out count passed to htrace_bridge_begin.
        /// </summary>
        private const int OutParamCnt1 = 1;
        private const int OutParamCnt2 = 2;
        private const int OutParamCnt3 = 3;
        /// <summary>
        /// Bare file name of the caller: the part of the path after the last backslash.
        /// </summary>
        private string callerFileName;
        private int callerLineNumber;
        private string callerFunc;

        /// <summary>
        /// Captures the call site once, and every trace method on this instance reuses these three
        /// values, so one context stands for one call site.
        /// </summary>
        public HTraceContext(string fileName, int lineNumber, string memberName) {
            // Only backslashes are treated as separators. A path written with forward slashes has
            // no backslash, so Split returns one element and the whole path is kept. Example:
            // C:\src\App.cs splits into three parts and keeps App.cs.
            string[] fileNameList = fileName.Split('\\');
            callerFileName = fileNameList[fileNameList.Length - 1];
            callerLineNumber = lineNumber;
            callerFunc = memberName;
        }

        //==========================================================
        //+ HistoryTrace I/F
        //==========================================================
        public void HScope(params object[] args) {
            // HScope sends one scope event: it serializes args, finds or assigns the call-site id,
            // and passes both to hscope_bridge.
            string metaData;
            int retr = 0;
            IntPtr lastInfo;
            JObject argsdata = new JObject();
            bool isNewCall = true;

            uint index = 0;

            // Each argument becomes a string under its index, so HScope(5, "on") gives {"0": "5",
            // "1": "on"}. A null argument makes ToString throw before any unmanaged memory is
            // allocated.
            for (int i = 0; i < args.Length; i++) {
                argsdata.Add(i.ToString(), args[i].ToString());
            }

            metaData = argsdata.ToString();

            // The native side takes char pointers, so the JSON is copied into unmanaged ANSI
            // memory, which must be released with FreeHGlobal after the bridge call.
            lastInfo = Marshal.StringToHGlobalAnsi(metaData);

            // index counts the entries checked before a match. If nothing matches, the loop runs
            // to the end and index equals the list count, which is the position the new key gets
            // below. Example: with two keys stored, a new site gets index 2 and id 3; a later call
            // from the same site finds it at position 2 and again sends 3, with isNewCall false.
            foreach (UniqueKey unique in uniqueList) {
                if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                    isNewCall = false;
                    break;
                }
                index++;
            }

            // The key is added only after the search, so index equals its position in the list.
            if (isNewCall) {
                uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
            }

            IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
            IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
            // The id sent is 1-based, and file and func go as separate ANSI strings next to the
            // line number.
            retr = HistoryTrace_Bridge.hscope_bridge(index + 1, isNewCall, file, callerLineNumber, func, lastInfo);
            // The buffers are freed only after the native call, because the pointers must stay
            // valid while the native side reads them.
            Marshal.FreeHGlobal(lastInfo);
            Marshal.FreeHGlobal(file);
            Marshal.FreeHGlobal(func);
        }

        //CallMethod
        public object CallMethod(object myObject, string function) {
            // The result is boxed false when the object's runtime type has no public parameterless
            // method of that name. Otherwise it is the invoked method's own return value, which is
            // null for a void method.
            object retr = false;
            // An empty Type array limits the lookup to the overload with no parameters.
            MethodInfo mi = myObject.GetType().GetMethod(function, new Type[0]);

            if (mi != null) {
                JObject argsdata = new JObject();
                // A parameterless call is still recorded with one entry, {"0": "void"}, so the
                // begin record is never an empty object.
                argsdata.Add("0", "void");

                IntPtr arg = Marshal.StringToHGlobalAnsi(argsdata.ToString());

                bool isNewCall = true;

                uint index = 0;

                // This is the same call-site lookup as in HScope. HScope and CallMethod on one
                // context share an id because both key on the stored file and line.
                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                // Begin is sent before Invoke and end after it, so the native side brackets the
                // call. The 0 means the end record carries no out values.
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, 0, arg);
                // If the target throws, Invoke raises TargetInvocationException and the end event
                // below is not sent.
                retr = mi.Invoke(myObject, new object[0]);

                JObject returnData = new JObject();
                // The end record is the empty object {}, because there are no out values and the
                // return value itself is not recorded.
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(arg);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);
            } else {
                // When nothing matches, nothing is sent to the native side: one log line is
                // written and false is returned.
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(object myObject, string function) " + function);
            }
            return retr;
        }

        //CallMethod
        public object CallMethod(object myObject, string function, params object[] args) {
            object retr = false;

            // Lookup types come from each argument's runtime type, not the caller's static types,
            // so a null argument makes GetType throw. Example: passing 3 and "x" looks for
            // function(int, string).
            Type[] paramTypes = new Type[args.Length];

            for (int i = 0; i < paramTypes.Length; i++) {
                paramTypes[i] = args[i].GetType();
            }

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[args.Length];
                JObject argsdata = new JObject();

                // The Invoke array and the begin JSON are built in one pass, so arguments (3, "x")
                // give {"0": "3", "1": "x"}.
                for (int i = 0; i < args.Length; i++) {
                    arguments[i] = args[i];
                    argsdata.Add(i.ToString(), args[i].ToString());
                }

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                // Begin is sent with 0 out values, and its JSON lists the inputs.
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, 0, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                JObject returnData = new JObject();
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);
            } else {
                // Each argument is logged on its own line so that the runtime types that failed to
                // match can be seen.
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(object myObject, string function, params object[] args) " + function);
                for (int i = 0; i < args.Length; i++) {
                    Log.Info("CSHistoryTrace", "args : " + args[i].ToString());
                }
            }
            return retr;
        }

        //CallMethod
        public object CallMethod(object myObject, string function, ref object out1, params object[] args) {
            // The target must take the inputs first and one by-ref parameter last. On return, out1
            // holds what the target wrote; when no method matches, out1 is left as it was passed.
            object retr = false;

            Type[] paramTypes = new Type[args.Length + OutParamCnt1];

            for (int i = 0; i < args.Length; i++) {
                paramTypes[i] = args[i].GetType();
            }

            // out1 must already hold a value of the expected out type, because its runtime type
            // made by-ref is the last lookup type. Passing 0 matches a by-ref int, and a null out1
            // makes GetType throw.
            paramTypes[args.Length] = out1.GetType().MakeByRefType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[args.Length + OutParamCnt1];
                JObject argsdata = new JObject();

                for (int i = 0; i < args.Length; i++) {
                    arguments[i] = args[i];
                    argsdata.Add(i.ToString(), args[i].ToString());
                }
                // The out slot starts as null. Invoke writes the by-ref result back into this
                // array slot, and the value is read from there afterwards.
                arguments[args.Length] = null;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                // OutParamCnt1 tells the native side that the end record will carry one out value.
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt1, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                // Reflection writes the result only into the arguments array, so it is copied back
                // to the ref parameter here.
                out1 = arguments[args.Length];

                JObject returnData = new JObject();
                // The end record maps index 0 to the out value's text, for example {"0": "42"}. If
                // the target leaves the out value null, ToString throws here before the end event
                // is sent.
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);

            } else {
                // The log names the out type because that type, together with the argument types,
                // decided the lookup that failed.
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1) : " + function + " outtype : " + out1.GetType().ToString());
                for (int i = 0; i < args.Length; i++) {
                    Log.Info("CSHistoryTrace", "args : " + args[i].ToString());
                }
            }
            return retr;
        }

        //CallMethod
        public object CallMethod(object myObject, string function, ref object out1, ref object out2, params object[] args) {
            // Same flow as the one-out overload, with two trailing by-ref parameters. Inputs (5)
            // with samples 0 and "" look for function(int, by-ref int, by-ref string).
            object retr = false;

            Type[] paramTypes = new Type[args.Length + OutParamCnt2];

            for (int i = 0; i < args.Length; i++) {
                paramTypes[i] = args[i].GetType();
            }

            paramTypes[args.Length] = out1.GetType().MakeByRefType();
            paramTypes[args.Length + 1] = out2.GetType().MakeByRefType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[args.Length + OutParamCnt2];
                JObject argsdata = new JObject();

                for (int i = 0; i < args.Length; i++) {
                    arguments[i] = args[i];
                    argsdata.Add(i.ToString(), args[i].ToString());
                }
                // Both out slots start as null and are filled by Invoke in order.
                arguments[args.Length] = null;
                arguments[args.Length + 1] = null;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                // Begin announces two out values, and the end record then holds keys "0" and "1"
                // for out1 and out2.
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt2, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                out1 = arguments[args.Length];
                out2 = arguments[args.Length + 1];

                JObject returnData = new JObject();
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                returnData.Add(IndexOfOut2.ToString(), out2.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);

            } else {
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1, out2) : " + function + " outtype : " + out1.GetType().ToString() + "," + out2.GetType().ToString());
                for (int i = 0; i < args.Length; i++) {
                    Log.Info("CSHistoryTrace", "args : " + args[i].ToString());
                }
            }
            return retr;
        }

        //CallMethod
        public object CallMethod(object myObject, string function, ref object out1, ref object out2, ref object out3, params object[] args) {
            // Three trailing by-ref parameters whose types come from the sample values in out1 to
            // out3. The values are read back from positions args.Length, args.Length + 1 and
            // args.Length + 2 after Invoke.
            object retr = false;

            Type[] paramTypes = new Type[args.Length + OutParamCnt3];

            for (int i = 0; i < args.Length; i++) {
                paramTypes[i] = args[i].GetType();
            }

            paramTypes[args.Length] = out1.GetType().MakeByRefType();
            paramTypes[args.Length + 1] = out2.GetType().MakeByRefType();
            paramTypes[args.Length + 2] = out3.GetType().MakeByRefType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[args.Length + OutParamCnt3];
                JObject argsdata = new JObject();

                for (int i = 0; i < args.Length; i++) {
                    arguments[i] = args[i];
                    argsdata.Add(i.ToString(), args[i].ToString());
                }
                arguments[args.Length] = null;
                arguments[args.Length + 1] = null;
                arguments[args.Length + 2] = null;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                // OutParamCnt3 matches the three entries that the end record will carry.
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt3, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                out1 = arguments[args.Length];
                out2 = arguments[args.Length + 1];
                out3 = arguments[args.Length + 2];

                JObject returnData = new JObject();
                // End keys follow the out positions, not the input count: one input and three outs
                // give a begin record of {"0": ...} and an end record with keys "0", "1" and "2".
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                returnData.Add(IndexOfOut2.ToString(), out2.ToString());
                returnData.Add(IndexOfOut3.ToString(), out3.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);

            } else {
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1, out2, out3) : " + function + " outtype : " + out1.GetType().ToString() + "," + out2.GetType().ToString() + "," + out3.GetType().ToString());
                for (int i = 0; i < args.Length; i++) {
                    Log.Info("CSHistoryTrace", "args : " + args[i].ToString());
                }
            }
            return retr;
        }

        //CallMethod
        public object CallMethod(object myObject, string function, ref object out1, ref object out2) {
            // The target takes exactly two by-ref parameters and no inputs. With no inputs given,
            // C# picks this form over the params overload because a non-expanded form wins.
            object retr = false;

            Type[] paramTypes = new Type[OutParamCnt2];

            paramTypes[0] = out1.GetType().MakeByRefType();
            paramTypes[1] = out2.GetType().MakeByRefType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[OutParamCnt2];
                JObject argsdata = new JObject();
                // With no inputs, the begin record is the placeholder {"0": "void"}, as in the
                // parameterless CallMethod.
                argsdata.Add("0", "void");

                arguments[0] = null;
                arguments[1] = null;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt2, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                // The out values sit at positions 0 and 1 because no inputs come before them.
                out1 = arguments[0];
                out2 = arguments[1];

                JObject returnData = new JObject();
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                returnData.Add(IndexOfOut2.ToString(), out2.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);
            } else {
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1, out2) : " + function + " outtype : " + out1.GetType().ToString() + "," + out2.GetType().ToString());
            }
            return retr;
        }

        //CallMethod
        public object CallMethod(object myObject, string function, ref object out1) {
            // One by-ref parameter and no inputs. The sample value in out1 sets the out type, and
            // it is replaced by what the target writes.
            object retr = false;

            Type[] paramTypes = new Type[OutParamCnt1];

            paramTypes[0] = out1.GetType().MakeByRefType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[OutParamCnt1];
                JObject argsdata = new JObject();
                argsdata.Add("0", "void");

                arguments[0] = null;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt1, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                out1 = arguments[0];

                JObject returnData = new JObject();
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);
            } else {
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1) : " + function + " outtype : " + out1.GetType().ToString());
            }
            return retr;
        }

        //CallMethod
        public object CallMethodUnsafeOutType(object myObject, string function, object out1) {
            // Unlike the ref overloads, the lookup uses out1's plain runtime type, not a by-ref
            // type. It therefore matches a method that takes one ordinary parameter of that type,
            // and out1 is passed in as that argument.
            object retr = false;

            Type[] paramTypes = new Type[OutParamCnt1];

            paramTypes[0] = out1.GetType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[OutParamCnt1];
                JObject argsdata = new JObject();
                argsdata.Add("0", "void");

                arguments[0] = out1;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt1, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                // out1 is a value parameter here, so this assignment stays local. For a
                // reference-type argument, changes the target made inside the object appear in the
                // end record's text. A value-type argument reaches the target as a copy.
                out1 = arguments[0];

                JObject returnData = new JObject();
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);
            } else {
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1) : " + function + " outtype : " + out1.GetType().ToString());
            }
            return retr;
        }

        //CallMethod
        public object CallMethodUnsafeOutType(object myObject, string function, object out1, object out2) {
            // Two ordinary parameters, matched by the plain runtime types of out1 and out2 and
            // passed in that order. The end record shows their text after the call, and the
            // caller's variables are not reassigned.
            object retr = false;

            Type[] paramTypes = new Type[OutParamCnt2];

            paramTypes[0] = out1.GetType();
            paramTypes[1] = out2.GetType();

            MethodInfo mi = myObject.GetType().GetMethod(function, paramTypes);

            if (mi != null) {
                object[] arguments = new object[OutParamCnt2];
                JObject argsdata = new JObject();
                argsdata.Add("0", "void");

                arguments[0] = out1;
                arguments[1] = out2;

                bool isNewCall = true;

                uint index = 0;

                foreach (UniqueKey unique in uniqueList) {
                    if (unique.lineNum == callerLineNumber && unique.filePath == callerFileName) {
                        isNewCall = false;
                        break;
                    }
                    index++;
                }

                if (isNewCall) {
                    uniqueList.Add(new UniqueKey(callerLineNumber, callerFileName));
                }

                IntPtr beginInfo = Marshal.StringToHGlobalAnsi(argsdata.ToString());
                IntPtr file = Marshal.StringToHGlobalAnsi(callerFileName);
                IntPtr func = Marshal.StringToHGlobalAnsi(callerFunc);
                HistoryTrace_Bridge.htrace_bridge_begin(index + 1, isNewCall, file, callerLineNumber, func, OutParamCnt2, beginInfo);
                retr = mi.Invoke(myObject, arguments);

                out1 = arguments[0];
                out2 = arguments[1];

                JObject returnData = new JObject();
                returnData.Add(IndexOfOut1.ToString(), out1.ToString());
                returnData.Add(IndexOfOut2.ToString(), out2.ToString());
                IntPtr lastInfo = Marshal.StringToHGlobalAnsi(returnData.ToString());

                HistoryTrace_Bridge.htrace_bridge_end(lastInfo);
                Marshal.FreeHGlobal(beginInfo);
                Marshal.FreeHGlobal(lastInfo);
                Marshal.FreeHGlobal(file);
                Marshal.FreeHGlobal(func);
            } else {
                Log.Info("CSHistoryTrace", "no matched function : CallMethod(out1, out2) : " + function + " outtype : " + out1.GetType().ToString() + out2.GetType().ToString());
            }
            return retr;
        }

        public void CallHtraceBridgeBegin(string functionName, int cntOfOut, params object[] args) {

        }

        public void CallHtraceBridgeBegin(string functionName, int cntOfOut) {

        }

        public void CallHtraceBridgeEnd(params object[] args) {

        }

        public void CallHtraceBridgeEnd() {

        }
    }
}
