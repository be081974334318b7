using System;
using System.Collections.Generic;

namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Base class of the tasks CommandHandler runs for incoming commands: it holds the parsed
    /// content, and Run logs it and runs the task.
    /// </summary>
    internal abstract class TaskBase
    {
        private IData data;

        protected TaskBase(IData data)
        {
            this.data = data;
        }

        protected IData GetData()
        {
            return data;
        }

        protected abstract bool RunInternal();

        /// <summary>
        /// An exception of the task is logged and gives false, so it never reaches the native
        /// caller.
        /// </summary>
        internal bool Run()
        {
            Log.Info(Configuration.LogTag, "Run " + GetType().Name);
            data?.DescribeContents("  ");
            try
            {
                return RunInternal();
            }
            catch (Exception e)
            {
                Log.Error(Configuration.LogTag, GetType().Name + " failed : " + e.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// Content kept as the raw JSON text.
    /// </summary>
    internal class RawJsonString : IData
    {
        internal string Json { get; }

        internal RawJsonString(string json)
        {
            Json = json;
        }

        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- RawJsonString : " + Json);
        }
    }

    /// <summary>
    /// A JSON array of strings as content.
    /// </summary>
    internal class StringList : List<string>, IData
    {
        public void DescribeContents(string prefix = "")
        {
            Log.Info(Configuration.LogTag, prefix + "- StringList : " + string.Join(",", this));
        }
    }
}
