namespace Tizen.Uix.Bixby
{
    /// <summary>
    /// A Interface that is to be used while getting the Resource value.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    public interface IData
    {
        /// <summary>
        /// Print all the fields of the Resource value.
        /// The result, with a prefix to each line specified in the parameter, is printed to logs.
        /// Especially, this is useful when checking the parameter value in the app which was received the result value through the callback function.
        /// </summary>
        /// <param name="prefix">The string to be added to the beginning of each line in the output.</param>
        void DescribeContents(string prefix = "");
    }
}
