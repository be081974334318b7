namespace org.tizen.mycontents
{
    /// <summary>
    /// Get the field value from the item.
    /// </summary>
    public struct GetItemValue
    {
        /// <summary>
        /// param_field names the field to read; param_value carries the result or the value.
        /// </summary>
        public int param_agent;
        public int param_index;
        public string param_field;
        public string param_value;
    }
}
