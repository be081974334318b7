using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The service's media player (module "Player"). Its events come on the callback ids
    /// "Player:" and the event's name: prepare_complete, current_time, play_complete,
    /// seek_complete, error_event, resource_conflict.
    /// </summary>
    public class SealPlayer
    {
        private const string Module = "Player";

        public delegate void CallbackDelegate(JsonData value);

        private static void On(string name, CallbackDelegate cb)
        {
            SealCall.On("Player:" + name, cb == null ? null : new System.Action<JsonData>(cb));
        }

        public static void init()
        {
            SealCall.Sync(Module, "init", "callbackId", "Player:");
        }

        public static void SetCBOnprepare_complete(CallbackDelegate cb)
        {
            On("prepare_complete", cb);
        }

        public static void SetCBOncurrent_time(CallbackDelegate cb)
        {
            On("current_time", cb);
        }

        public static void SetCBOnplay_complete(CallbackDelegate cb)
        {
            On("play_complete", cb);
        }

        public static void SetCBOnseek_complete(CallbackDelegate cb)
        {
            On("seek_complete", cb);
        }

        public static void SetCBOnerror_event(CallbackDelegate cb)
        {
            On("error_event", cb);
        }

        public static void SetCBOnResource_Conflict(CallbackDelegate cb)
        {
            On("resource_conflict", cb);
        }

        /// <summary>
        /// Opens the url; prepare_complete (or error_event) follows.
        /// </summary>
        public static bool InitPlayerAsync(string url)
        {
            return SealCall.SyncBool(Module, "initPlayerAsync", "url", url);
        }

        public static bool Play(int startPosition = 0)
        {
            return SealCall.SyncBool(Module, "play", "position", startPosition);
        }

        public static bool Pause()
        {
            return SealCall.SyncBool(Module, "pause");
        }

        public static bool Resume()
        {
            return SealCall.SyncBool(Module, "resume");
        }

        public static bool SeekTo(int position)
        {
            return SealCall.SyncBool(Module, "seekTo", "position", position);
        }

        public static bool IsSeekAvailable()
        {
            return SealCall.SyncBool(Module, "isSeekAvailable");
        }

        public static bool Close()
        {
            return SealCall.SyncBool(Module, "close");
        }

        public static bool Destroy()
        {
            return SealCall.SyncBool(Module, "destroy");
        }

        /// <summary>
        /// 0 none, 1 ready, 2 preparing, 3 playing, 4 paused.
        /// </summary>
        public static int GetPlayerState()
        {
            return SealCall.SyncInt(Module, "getPlayerState");
        }

        public static int GetDuration()
        {
            return SealCall.SyncInt(Module, "getDuration");
        }

        public static int GetPlayingTime()
        {
            return SealCall.SyncInt(Module, "getPlayingTime");
        }
    }
}
