using MyContents.Browser;
using MyContents.Common;
using System;
using Tizen.Multimedia.Remoting;
using LitJson;
using Tizen.TV.Service.SAF;
using static MyContents.Common.MyContentsUtility;

namespace MyContents.Musicplayer
{
    /// <summary>
    /// Connects the player to the system media panel: it publishes metadata and play, repeat and
    /// shuffle state, and passes panel commands on through EventMediator.
    /// </summary>
    public class ContentPanelController
    {
        // The player's states and repeat modes as the play view hands them on (ContentPlayState, ContentPanelRepeatType).
        public enum PLAYBACK_STATE_TYPE
        {
            PLAYING = ContentPlayState.Playing,
            PAUSE = ContentPlayState.Paused,
            NEXTTOPLAY = ContentPlayState.MovingToNext,
            PREVTOSTART = ContentPlayState.MovingToPrevious,
        }

        public enum GRID_REPEAT_TYPE
        {
            OFF = ContentPanelRepeatType.Off,
            ALL = ContentPanelRepeatType.On,
            ONE = ContentPanelRepeatType.OneMedia,
        }

        private static ContentPanelController instance = new ContentPanelController();
        /// <summary>
        /// Every public method returns at once when this is false, which turns off all panel
        /// reporting.
        /// </summary>
        private bool openFlag = true;
        private MediaControlMetadata metadata = null;

        public ContentPanelController()
        {
            Logger.E("[ContentPanelController]");
            metadata = new MediaControlMetadata();
            if (metadata == null)
            {
                Logger.E("[ContentPanelController] metadata is null");
            }
        }

        public static ContentPanelController GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Errors from the server are logged and swallowed, so a failed start does not stop
        /// playback.
        /// </summary>
        public void Start()
        {
            Logger.E("[ContentPanelController] Start");
            if (openFlag == false)
            {
                return;
            }
            try
            {
                Logger.E("[ContentPanelController] start MediaControlServer");
                MediaControlServer.Start();
            }
            catch (Exception e)
            {
                Logger.E("ContentPanelController] start MediaControlServer error: " + e.Message);
            }
        }

        public void Stop()
        {
            Logger.E("[ContentPanelController] Stop");
            if (openFlag == false)
            {
                return;
            }
            try
            {
                Logger.E("[ContentPanelController] stop MediaControlServer");
                MediaControlServer.Stop();
            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] stop MediaControlServer error: " + e.Message);
            }
        }


        /// <summary>
        /// Declares music content and repeat and shuffle support, then subscribes to panel
        /// commands. Calling it more than once adds the handlers again, so each command would be
        /// raised several times.
        /// </summary>
        public void Initialize()
        {
            Logger.E("[ContentPanelController] Initialize");
            if (openFlag == false)
            {
                return;
            }
            try
            {
                Logger.E("[ContentPanelController] Initialize MediaControlServer.IsRunning: " + MediaControlServer.IsRunning);
                MediaControlServer.SetPlaybackContentType(MediaControlContentType.Music);
                Logger.E("[ContentPanelController] SetPlaybackContentType = " + MediaControlContentType.Music);
                MediaControlServer.SetRepeatModeCapability(MediaControlCapabilitySupport.Supported);
                MediaControlServer.SetShuffleModeCapability(MediaControlCapabilitySupport.Supported);

                MediaControlServer.RepeatModeCommandReceived += MediaControlServer_RepeatModeCommandReceived;
                MediaControlServer.ShuffleModeCommandReceived += MediaControlServer_ShuffleModeCommandReceived;
                MediaControlServer.PlaybackActionCommandReceived += MediaControlServer_PlaybackActionCommandReceived;
            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] Initialize error: " + e.Message);
            }
        }


        /// <summary>
        /// Forwards the panel action to listeners of "contentPanelAction"; listener errors are
        /// logged instead of being thrown into the media service.
        /// </summary>
        private void MediaControlServer_PlaybackActionCommandReceived(object sender, PlaybackActionCommandReceivedEventArgs e)
        {
            Logger.E("[ContentPanelController] MediaControlServer_PlaybackActionCommandReceived action = " + e.Command.Action);
            try
            {
                EventMediator.Trigger("contentPanelAction", e.Command.Action);
            }
            catch (Exception ex)
            {
                Logger.E("[ContentPanelController] MediaControlServer_PlaybackActionCommandReceived error: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the requested repeat mode to "contentPanelRepeatCB" unchanged.
        /// </summary>
        private void MediaControlServer_RepeatModeCommandReceived(object sender, RepeatModeCommandReceivedEventArgs e)
        {
            Logger.E("[ContentPanelController] MediaControlServer_RepeatModeCommandReceived");
            try
            {
                Logger.E("e.Command.Mode = " + e.Command.Mode);
                EventMediator.Trigger("contentPanelRepeatCB", e.Command.Mode);
            }
            catch (Exception ex)
            {
                Logger.E("[ContentPanelController] MediaControlServer_RepeatModeCommandReceived error: " + ex.Message);
            }
        }

        //Mode could be Enabled or Disabled
        private void MediaControlServer_ShuffleModeCommandReceived(object sender, ShuffleModeCommandReceivedEventArgs e)
        {
            Logger.E("[ContentPanelController] MediaControlServer_ShuffleModeCommandReceived e.Command.Enabled = " + e.Command.Enabled);
            try
            {
                EventMediator.Trigger("contentPanelShuffleCB", e.Command.Enabled);
            }
            catch (Exception ex)
            {
                Logger.E("[ContentPanelController] MediaControlServer_ShuffleModeCommandReceived error: " + ex.Message);
            }
        }

        /// <summary>
        /// Publishes a ContentModel to the panel. The title falls back to DisplayName. Empty
        /// artist, album or genre leave the value from the previous track in the shared metadata
        /// object.
        /// </summary>
        public void setContentPanelMetaData(Object o)
        {
            Logger.E("[ContentPanelController] setContentPanelMetaData " );
            if (openFlag == false)
            {
                return;
            }

            // Any other object type is ignored.
            ContentModel item = o as ContentModel;
            if (item == null)
            {
                Logger.E("[ContentPanelController] setContentPanelMetaData musicItem is null");
                return;
            }
            Logger.E("[ContentPanelController] setContentPanelMetaData musicItem = " + item);
            try
            {
                // set media info to media control server
                Logger.E("[ContentPanelController] to set metadata for media control");
                if (metadata == null)
                {
                    Logger.E("[ContentPanelController]  metadata is null");
                    return;
                }
                else
                {
                    Logger.E("[ContentPanelController]  metadata is effective");
                }
                {
                    Logger.E("[ContentPanelController]  metadata param is not null");
                    if(!string.IsNullOrEmpty(item.ContentTitle))
                    {
                        Logger.E("[ContentPanelController]metadata title = " + item.ContentTitle);
                        metadata.Title = item.ContentTitle;
                    }
                    else
                    {
                        metadata.Title = item.DisplayName;
                        Logger.E("[ContentPanelController] to set title with display name, metadata.Title = " + metadata.Title);
                    }
                    if (!string.IsNullOrEmpty(item.Artist))
                    {
                        metadata.Artist = item.Artist;
                        Logger.E("[ContentPanelController]setContentPanelMetaData artist = " + metadata.Artist);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, artist is null!");
                    }
                    if (!string.IsNullOrEmpty(item.Album))
                    {
                        metadata.Album = item.Album;
                        Logger.E("[ContentPanelController]setContentPanelMetaData album = " + metadata.Album);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, album is null!");
                    }
                    if (!string.IsNullOrEmpty(item.Genre))
                    {
                        metadata.Genre = item.Genre;
                        Logger.E("[ContentPanelController]setContentPanelMetaData genre = " + metadata.Genre);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, genre is null!");
                    }
                    // Duration and date are always overwritten, since they are converted with
                    // ToString and never skipped.
                    metadata.Duration = item.Duration.ToString();
                    Logger.E("[ContentPanelController]setContentPanelMetaData duration = " + metadata.Duration);
                    metadata.Date = item.Lastsaved.ToString();
                    Logger.E("[ContentPanelController]setContentPanelMetaData lastsaved = " + metadata.Date);
                    metadata.Description = item.DisplayName;
                    Logger.E("[ContentPanelController]setContentPanelMetaData description = " + metadata.Description);
                    // The file path of the content itself is sent as the album art path.
                    metadata.AlbumArtPath = item.FilePath;
                    Logger.E("[ContentPanelController]setContentPanelMetaData AlbumArtPath = " + metadata.AlbumArtPath);
                    
                    MediaControlServer.SetMetadata(metadata);
                }

            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] set metadata error: " + e.Message);
            }
        }

        /// <summary>
        /// Same as setContentPanelMetaData but reads from JSON keys: title, artist, album, genre,
        /// duration, lastsaved, description and content_path. A missing or empty key leaves the
        /// earlier value in place. The title falls back to description.
        /// </summary>
        public void setContentPanelMetaDataWithJason(Object o)
        {
            Logger.E("setContentPanelMetaDataWithJason");
            if (openFlag == false)
            {
                return;
            }

            JsonData param = o as JsonData;
            if (param == null)
            {
                Logger.E("[ContentPanelController] setContentPanelMetaData param is null");
                return;
            }
            Logger.E("[ContentPanelController] setContentPanelMetaData param = " + param);
            try
            {
                // set media info to media control server
                Logger.E("[ContentPanelController] to set metadata for media control");
                if (metadata == null)
                {
                    Logger.E("[ContentPanelController]  metadata is null");
                    return;
                }
                else
                    Logger.E("[ContentPanelController]  metadata is effective");
                if (param != null)
                {
                    Logger.E("[ContentPanelController]  metadata param is not null");
                    // Casting a non-string JSON value to string throws; the catch below logs it
                    // and skips SetMetadata.
                    if (param.GetValue("title") != null && (string)param["title"] != "")
                    {
                        Logger.E("[ContentPanelController]metadata title = " + (string)param["title"]);
                        metadata.Title = (string)param["title"];
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, title is null!");
                        if (param.GetValue("description") != null && (string)param["description"] != "")
                        {
                            metadata.Title = (string)param["description"];
                            Logger.E("[ContentPanelController]setContentPanelMetaData metadata.Title = " + metadata.Title);
                        }
                    }
                    if (param.GetValue("artist") != null && (string)param["artist"] != "")
                    {
                        metadata.Artist = (string)param["artist"];
                        Logger.E("[ContentPanelController]setContentPanelMetaData artist = " + metadata.Artist);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, artist is null!");
                    }
                    if (param.GetValue("album") != null && (string)param["album"] != "")
                    {
                        metadata.Album = (string)param["album"];
                        Logger.E("[ContentPanelController]setContentPanelMetaData album = " + metadata.Album);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, album is null!");
                    }
                    if (param.GetValue("genre") != null && (string)param["genre"] != "")
                    {
                        metadata.Genre = (string)param["genre"];
                        Logger.E("[ContentPanelController]setContentPanelMetaData genre = " + metadata.Genre);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, genre is null!");
                    }
                    if (param.GetValue("duration") != null && param["duration"].ToString() != "")
                    {
                        metadata.Duration = param["duration"].ToString();
                        Logger.E("[ContentPanelController]setContentPanelMetaData duration = " + metadata.Duration);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, duration is null!");
                    }
                    if (param.GetValue("lastsaved") != null && param["lastsaved"].ToString() != "")
                    {
                        metadata.Date = param["lastsaved"].ToString();
                        Logger.E("[ContentPanelController]setContentPanelMetaData lastsaved = " + metadata.Date);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, lastsaved is null!");
                    }
                    if (param.GetValue("description") != null && (string)param["description"] != "")
                    {
                        metadata.Description = (string)param["description"];
                        Logger.E("[ContentPanelController]setContentPanelMetaData description = " + metadata.Description);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, description is null!");
                    }
                    if (param.GetValue("content_path") != null && (string)param["content_path"] != "")
                    {
                        metadata.AlbumArtPath = (string)param["content_path"];
                        Logger.E("[ContentPanelController]setContentPanelMetaData AlbumArtPath = " + metadata.AlbumArtPath);
                    }
                    else
                    {
                        Logger.E("[ContentPanelController] to set metadata, content_path is null!");
                    }
                    MediaControlServer.SetMetadata(metadata);
                }
                else
                    Logger.E("[ContentPanelController] set metadata  param is null");
            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] set metadata error: " + e.Message);
            }
        }

        /// <summary>
        /// Maps player state codes to panel states: 1 playing, 2 paused, 3 stopped, 6 next, 7
        /// previous. Codes 0, 4, 5 and any other value are ignored. currentTime is the position
        /// passed to the panel.
        /// </summary>
        public void SetPlaybackState(int state, int currentTime)
        {
            Logger.E("[ContentPanelController] SetPlaybackState state = " + state + ", currentTime = " + currentTime);
            if (openFlag == false)
            {
                return;
            }
            Logger.E("[ContentPanelController] SetPlaybackState state = " + state + ", currentTime =" + currentTime);
            try
            {
                switch (state)
                {
                    case 0:
                        break;
                    case 1:
                        Logger.E("[ContentPanelController] MediaControlServer set playing status");
                        MediaControlServer.SetPlaybackState(MediaControlPlaybackState.Playing, currentTime);
                        break;
                    case 2:
                        Logger.E("[ContentPanelController] MediaControlServer set pause status");
                        MediaControlServer.SetPlaybackState(MediaControlPlaybackState.Paused, currentTime);
                        break;
                    case 3:
                        Logger.E("[ContentPanelController] notify contentpanel to stop, currentTime = " + currentTime);
                        MediaControlServer.SetPlaybackState(MediaControlPlaybackState.Stopped, currentTime);
                        break;
                    case 4:
                    case 5:
                        break;
                    case 6:
                        MediaControlServer.SetPlaybackState(MediaControlPlaybackState.MovingToNext, currentTime);
                        break;
                    case 7:
                        Logger.E("[ContentPanelController] MediaControlServer move to previous status, currentTime = " + currentTime);
                        MediaControlServer.SetPlaybackState(MediaControlPlaybackState.MovingToPrevious, currentTime);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] set contentpanel state, error: " + e.Message);
            }
        }
        //mode may be int (1/0/2)

        public void SetRepeatMode(int mode)
        {
            Logger.E("[ContentPanelController] SetRepeatMode mode = " + mode);
            if (openFlag == false)
            {
                return;
            }
            try
            {
                switch (mode)
                {
                    case (int)MediaControlRepeatMode.Off:
                        Logger.E("[ContentPanelController] MediaControlServer set repeat off");
                        MediaControlServer.SetRepeatMode(MediaControlRepeatMode.Off);

                        break;
                    case (int)MediaControlRepeatMode.On:
                        Logger.E("[ContentPanelController] MediaControlServer set repeat on");
                        MediaControlServer.SetRepeatMode(MediaControlRepeatMode.On);

                        break;
                    case (int)MediaControlRepeatMode.OneMedia:
                        Logger.E("[ContentPanelController] MediaControlServer set repeat one");
                        MediaControlServer.SetRepeatMode(MediaControlRepeatMode.OneMedia);

                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] MediaControlServer set repeat state, error: " + e.Message);
            }
        }

        /// <summary>
        /// true turns shuffle on in the panel and false turns it off.
        /// </summary>
        public void SetShuffleMode(bool mode)
        {
            Logger.E("[ContentPanelController] SetShuffleMode mode = " + mode);
            if (openFlag == false)
            {
                return;
            }
            try
            {
                Logger.E("[ContentPanelController] MediaControlServer set shuffle mode");
                MediaControlServer.SetShuffleModeEnabled(mode);
            }
            catch (Exception e)
            {
                Logger.E("[ContentPanelController] MediaControlServer set shuffle mode, error: " + e.Message);
            }
        }
    }
}
