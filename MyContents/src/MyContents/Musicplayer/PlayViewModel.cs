/*
 * Chooses which entry of a shared music list plays next or before, following shuffle and repeat
 * settings that ConfigModel holds as strings. PlayingNext and PlayingPrev handle sequential order
 * and hand off to PlayingShuffle when ShuffleMode is "true". Every successful step ends in
 * SetPlayingIndex, which stores the index, marks the entry Played and announces the change through
 * EventMediator events and the content panel. SetCollection and InitPlayIndex must be called
 * first, since an index of -1 means nothing is playing. The bManual flag separates a user key
 * press from automatic advance at the end of a track.
 */
using MyContents.Browser;
using System;
using System.Collections.Generic;
using LitJson;
using Tizen.TV.Service.SAF;
using MyContents.Common;


namespace MyContents.Musicplayer
{
    class PlayViewModel  //is not a mvvm pattern
    {
        /// <summary>
        /// Shared with the caller; entries are cast to ContentBaseModel and their Played flags are
        /// changed here.
        /// </summary>
        private List<object> musicCollection;//by Reference, dose not create
        private ConfigModel appConfig;
        /// <summary>
        /// -1 means no current track; PlayingPrev and PlayingNext return false in that state.
        /// </summary>
        private int index = -1;

        public PlayViewModel()
        {
            Logger.E("PlayViewModel");
            appConfig = ConfigModel.GetInstance();
        }

        public void SetCollection(List<object> dataList)
        {
            musicCollection = dataList;
        }

        public void InitPlayIndex(int index)
        {
            this.index = index;
        }

        public bool PlayingPrev(bool bManual)
        {
            Logger.E("PlayingPrev, current index = " + index);

            if (index == -1) //no currect music
            {
                return false;
            }

            if (appConfig.ShuffleMode == "true")
            {
                return PlayingShuffle(bManual);
            }
            else
            {
                // A manual step back from the first entry without repeat-all stays put and shows
                // the FIRST toast, returning true because the request was handled.
                if (index == 0 & bManual && appConfig.RepeatMode != "all")
                {
                    Logger.E("----show toast!!!!!!!!!!!!");
                    EventMediator.Trigger("ShowToast", "FIRST");
                    return true;
                }
                else
                {
                    // Track ended with repeat-one: the same index is played again.
                    if (!bManual && appConfig.RepeatMode == "one")//auto change and repeat only one
                    {
                        SetPlayingIndex(index);
                        return true;
                    }
                    else
                    {

                        // Example with 5 entries: index 3 becomes 2; index 0 wraps to 4 unless
                        // this is an automatic change with RepeatMode "off", which returns false.
                        if (index > 0 && index <= (musicCollection.Count - 1))
                        {
                            index--;
                        }
                        else if (index == 0)
                        {
                            if (!bManual && appConfig.RepeatMode == "off")    //auto change and won't repeat
                            {
                                return false;
                            }
                            index = (musicCollection.Count - 1);
                        }
                        else
                        {
                            // An index past the end is only logged and then passed unchanged to
                            // SetPlayingIndex.
                            Logger.E("play unknown index,need re-check");
                        }

                        Logger.E("playingPrev--------------" + index);

                        SetPlayingIndex(index);
                        return true;
                    }

                }
             }

        }

        public bool PlayingNext(bool bManual)
        {

            Logger.E("--------playingNext index = " + index);

            if (index == -1) //no currect music
            {
                return false;
            }


            if (!(musicCollection.Count > 0))
            {
                Logger.E("--playingNext--playingNext  musicCollection legth is 0!");
                return false;
            }

            if (appConfig.ShuffleMode == "true")       //Shuffle
            {
                Logger.E("[playing-music-model.js]---playingNext--goto shuffle");
                return PlayingShuffle(bManual);
            }
            else
            {
                // A manual step past the last entry without repeat-all does not move. The last
                // entry's details are loaded if missing, and an unavailable entry exits the player
                // with a network error status instead of showing the LAST toast.
                if (index == musicCollection.Count - 1 & bManual) 
                {
                    if (appConfig.RepeatMode != "all")// is last music
                    {
                        ContentBaseModel item = (ContentBaseModel)musicCollection[index];
                        if (!item.DataFlag)
                        {
                            Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                            EventMediator.Trigger("MusicPlayerGetItem", item.IndexInList);
                        }
                        ContentModel model = item.ItemData;
                        if (!model.Available)
                        {
                            Logger.E("[PlayViewModel] GetItemView item.Available == false");
                            MyContentsStatusMachine.ChangeStatus(MyContentsStatus.EXIT_DTCP_NETWORK_ERROR);
                            EventMediator.Trigger("ExitMusicplayer", null);
                        }
                        else
                        {
                            Logger.E("----show toast!!!!!!!!!!!!");
                            EventMediator.Trigger("ShowToast", "LAST");
                        }

                        return true;
                    }
                }


                Logger.E("--playingNext-repeat in playingModel = "+appConfig.RepeatMode);
                // Track ended with repeat-one: the same index is played again.
                if (!bManual && appConfig.RepeatMode  == "one") 
                {
                    Logger.E("[playing-music-model.js]--playingNext-we need repeat this song");
                    SetPlayingIndex(index);
                    return true;
                }
                else
                {
                    // Example with 5 entries: index 2 becomes 3; index 4 wraps to 0, except for an
                    // automatic change with RepeatMode "off", which returns false.
                    if (index < musicCollection.Count - 1)
                    {
                        index++;
                    }
                    else if (index == musicCollection.Count - 1)
                    {
                        if (!bManual && appConfig.RepeatMode == "off")    //auto change and won't repeat
                        {
                            return false;
                        }
                        index = 0;
                    }
                    else
                    {
                        Logger.E("[playing-music-model.js]--playingNext-play unknown index,need re-check");
                    }
                    Logger.E("[playing-music-model.js]--playingNext----- index: " + index);

                    SetPlayingIndex(index);
                    return true;
                }
            }
        }

        /// <summary>
        /// Picks a random entry not yet marked Played. SetPlayingIndex sets those flags, so a round
        /// ends once every entry has played. Returns false for an empty list.
        /// </summary>
        public bool PlayingShuffle(bool bManual)
        {
            if (musicCollection.Count > 0)
            {
                Random r = new Random();

                // Track ended with repeat-one: shuffle does not move to another entry.
                if (!bManual && appConfig.RepeatMode == "one")       //auto change and repeat only one
                {
                    Logger.E("we need repeat this song");
                    SetPlayingIndex(index);
                    return true;
                }
                // Counts entries still unplayed in the current round.
                int arrCount = 0;
                for (int i = 0; i < musicCollection.Count; i++)
                {
                    ContentBaseModel item = (ContentBaseModel)musicCollection[i];
                    if (!item.Played)
                    {
                        arrCount++;
                    }
                }

                // Round finished: with repeat-all or a manual press all flags are cleared and any
                // entry may be picked; otherwise false is returned.
                if (arrCount == 0)
                {
                    Logger.E("playingShuffle is over");

                    // repeatMode All or repeatMode is off && manual change!
                    if (appConfig.RepeatMode == "all" | bManual)
                    {
                        for (int i = 0; i < musicCollection.Count; i++)
                        {
                            ContentBaseModel item = (ContentBaseModel)musicCollection[i];
                            item.Played = false;
                        }

                        //must generate a random num
                        index = r.Next(0, musicCollection.Count);
                        SetPlayingIndex(index);
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                else if (arrCount > 0)
                {
                    // Redraws while the pick is already played, giving up after 100 redraws and
                    // then using the last pick even if it was played.
                    index = r.Next(0, musicCollection.Count);

                    // Judge whether the random number is used
                    bool flg = true;
                    int x = 0;
                    while (flg)
                    {
                        ContentBaseModel item = (ContentBaseModel)musicCollection[index];
                        if (item.Played)
                        {
                            index = r.Next(0, musicCollection.Count);
                            x++;
                            if (x == 100)
                            {
                                break;
                            }
                        }
                        else
                        {
                            flg = false;
                        }
                    }

                    SetPlayingIndex(index);
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// Only negative values are rejected. UpdatePlayingItem and UpdateThumbnail are raised
        /// before the entry is read. Missing details trigger MusicPlayerGetItem with the entry's
        /// IndexInList, and the entry's ItemData is then passed to the content panel.
        /// </summary>
        public bool SetPlayingIndex(int index)
        {
            Logger.E("[PlayViewModel] setPlayingIndex index = " + index);
            if (index < 0)
            {
                Logger.E("[PlayViewModel] error invalid play index, index is less than 0");
                return false;
            }
            this.index = index;

            Logger.E("[PlayViewModel] setPlayingIndex this.index = " + this.index);

            Logger.E("[PlayViewModel] setPlayingIndex play music0504!!!!!!!!!!!!");

            EventMediator.Trigger("UpdatePlayingItem", this.index);
            EventMediator.Trigger("UpdateThumbnail", this.index);

            Logger.E("[PlayViewModel] update current time end");

            ContentBaseModel item = (ContentBaseModel)musicCollection[this.index];
            if (!item.DataFlag)
            {
                Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                EventMediator.Trigger("MusicPlayerGetItem", item.IndexInList);
            }
            ContentModel model = item.ItemData;

            // PlayingShuffle counts this flag, and it is set for sequential and repeat-one plays
            // as well as shuffled ones.
            item.Played = true;

            //set contetPanel info
            ContentPanelController.GetInstance().setContentPanelMetaData(model);

            return true;
        }

        /// <summary>
        /// Reports 0 whenever the caller app is the browser or the USB launcher, whatever index is
        /// stored; otherwise -1 when nothing is set.
        /// </summary>
        public int GetPlayingIndex()
        {
            Logger.E("[PlayviewModel]----getPlayingIndex------this.index--- is " + index);
            if (MusicPlayerUtility.Instance.GetCalledAppName() == "org.tizen.browser" || MusicPlayerUtility.Instance.GetCalledAppName() == "org.tizen.usb-launcher-tv")
            {
                Logger.E("getPlayingIndex launch music by borwser or usb luancher return 0");
                return 0;
            }
            if (index < 0)
            {
                return -1;
            }
            return index;
        }
    }
}
