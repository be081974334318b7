namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// A string the Serializer sends as UTF-8 bytes.
    /// </summary>
    public class StringUTF8Wrapper
    {
        public StringUTF8Wrapper() : this(string.Empty)
        {
        }

        public StringUTF8Wrapper(string str)
        {
            Str = str;
        }

        public string Str { get; set; }
    }

    /// <summary>
    /// A string the Serializer sends as UTF-16 big-endian bytes.
    /// </summary>
    public class StringUTF16Wrapper
    {
        public StringUTF16Wrapper() : this(string.Empty)
        {
        }

        public StringUTF16Wrapper(string str)
        {
            Str = str;
        }

        public string Str { get; set; }
    }
}
