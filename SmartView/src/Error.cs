using System;
using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// Code is a public mutable field, while Name and Message are read-only. A code of -1 marks
    /// errors that were made locally, with no server code.
    /// </summary>
    public class Error
    {
        private static PrivilegeUtil privTest = new PrivilegeUtil();

        private const string LogTag = "smartviewsdk-api";

        public long Code;
        public string Name { get; }
        public string Message { get; }

        /// <summary>
        /// 
        /// Error object constructor
        /// 
        /// </summary>
        /// <param name="code"> This is error code</param>
        /// <param name="name">This is error name</param>
        /// <param name="message">This is error message</param>
        private Error(long code, string name, String message)
        {
            try
            {
                privTest.PrivilegeChecker();
                Code = code;
                Name = name;
                Message = message;
            }
            catch (MethodAccessException me)
            {
                throw new Exception("Access Denied", me);
            }
        }

        /// <summary>
        /// 
        /// Factory method to create error object with only error message
        /// 
        /// </summary>
        /// <param name="message"> This is error message</param>
        /// <returns>Error Object</returns>
        public static Error Create(String message)
        {
            // This overload still rejects a null message through the three-argument Create.
            return Error.Create(-1, "error", message);
        }

        /// <summary>
        /// 
        /// Factory method to create error object from an exception
        /// 
        /// </summary>
        /// <param name="e"> This is exception</param>
        /// <returns>Error Object</returns>
        public static Error Create(Exception e)
        {
            if (e == null)
            {
                // A null exception throws NullReferenceException, not ArgumentNullException. This
                // overload skips the null check on e.Message.
                throw new NullReferenceException();
            }

            return new Error(-1, "error", e.Message);
        }

        /// <summary>
        /// 
        /// Factory method to create error object with code and Error Data
        /// 
        /// </summary>
        /// <param name="code">This is code</param>
        /// <param name="data">This is error data from other server</param>
        /// <returns>Error Object</returns>
        public static Error Create(long code, Dictionary<string, object> data)
        {
            if (data == null)
            {
                throw new NullReferenceException();
            }
            // When "name" is absent or holds null, it defaults to "error". A non-string name makes
            // the cast below throw.
            object rName = null;
            data.TryGetValue("name", out rName);
            if (rName == null)
            {
                rName = "error";
            }

            // "message" is required. A missing key throws KeyNotFoundException, and a non-string
            // value throws InvalidCastException.
            string message = (string)data["message"];
            return new Error(code, (string)rName, message);
        }

        /// <summary>
        /// 
        /// Factory method to create error object with code,Name and Message
        /// 
        /// </summary>
        /// <param name="code">This is error code</param>
        /// <param name="name">his is error name</param>
        /// <param name="message">This is error message</param>
        /// <returns>Error Object</returns>
        public static Error Create(long code, String name, String message)
        {
            // Null is rejected for either text. An empty string is accepted.
            if (name == null || message == null)
            {
                throw new NullReferenceException();
            }
            return new Error(code, name, message);
        }

        /// <summary>
        /// 
        /// To string.
        /// 
        /// </summary>
        /// <returns>description about error</returns>
        public override String ToString()
        {
            return "code: " + Code +
                "\nname: " + Name +
                "\nmessage: " + Message + "\n";
        }
    }
}
