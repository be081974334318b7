using System;

namespace Tizen.TV.System.Avoc
{
    /// <summary>
    /// The data of one picture and sound event as the native callback gives it: the element
    /// pointer, the integer option (the new value) and the user data pointer.
    /// </summary>
    public class AvocPictureModeChangedEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class AvocSoundModeChangedEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class AvocHdrModeChangedEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class AvocGameItemChangedEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class AvocAiAudioSceneBasedEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class AvocAiTechIlluminationStatusEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    public class AvocDigitalAudioFormatChangedEventArgs : EventArgs
    {
        public IntPtr Element { get; internal set; }
        public int Option { get; internal set; }
        public IntPtr UserData { get; internal set; }
    }

    /// <summary>The picture setting period; only the option of the native event.</summary>
    public class AvocPictureSettingPeriodEventArgs : EventArgs
    {
        public int period { get; internal set; }
    }
}
