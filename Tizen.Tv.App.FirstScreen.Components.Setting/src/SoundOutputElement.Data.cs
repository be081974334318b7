/*
 * Holds the input record and the output-type enum that SoundOutputElement reads to build its menu
 * and card JSON. It also holds the MbrStatus value that marks a multiroom speaker as loading.
 */
using Tizen.Network.Bluetooth;
using Tizen.TV.Network.Speaker;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed partial class SoundOutputElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// UIData compares this with the MbrStatus config integer; only an exact match turns the
        /// loading flag on.
        /// </summary>
        private const int MULTI_ROOM_SPEAKER_LOADING = 2;
        
        /// <summary>
        /// The fields are public and mutable. The defaults describe the TV speaker with no device
        /// name, no model name and no multiroom selection.
        /// </summary>
        public class SoundOutputElementData
        {
            public ESoundOutput soundOutputType = ESoundOutput.TvSpeaker;
            public string deviceName;
            public string modelName;
            public bool multiRoomSelected = false;
            public int multiRoomId = 0;
        }

        public enum ESoundOutput
        {
            TvSpeaker = 0,
            ExternalSpeaker,
            Receiver,
            SoundShare,
            MultiroomLink,
            BluetoothHeadSet
        }
    }
}
