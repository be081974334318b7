// Stands in for the TV platform: the multimedia exceptions the player throws.
using System;

namespace Tizen.Multimedia
{
    public enum CodecKind
    {
        Audio,
        Video,
    }

    public class FileFormatException : InvalidOperationException
    {
        public FileFormatException(string message) : base(message)
        {
        }
    }

    public class CodecNotSupportedException : InvalidOperationException
    {
        public CodecNotSupportedException(CodecKind codecKind) : base($"The {codecKind.ToString().ToLower()} codec is not supported.")
        {
        }
    }
}
