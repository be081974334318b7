namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// Task class for a command this client does not know: it only logs the command.
    /// </summary>
    internal class UnimplementedTask : TaskBase
    {
        private string command;

        public UnimplementedTask(string command, RawJsonString content) : base(content)
        {
            this.command = command;
        }

        protected override bool RunInternal()
        {
            Log.Warn(Configuration.LogTag, "Unimplemented command : " + command);
            return false;
        }
    }
}
