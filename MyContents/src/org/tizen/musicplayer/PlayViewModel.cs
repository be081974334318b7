/*
 * Tracks the playing position in a list of ContentBaseModel entries and picks the previous, next
 * or a random entry from the shuffle and repeat settings in ConfigModel. Those settings are
 * compared as strings: "true", "one", "all" and "off". SetCollection and InitPlayIndex must be
 * called before navigating; while index is -1, PlayingPrev and PlayingNext return false. Every
 * move goes through SetPlayingIndex, which raises the update events and marks the entry Played,
 * and shuffle relies on that flag to avoid repeats. Unloaded entries raise "MusicPlayerGetItem"
 * before their ItemData is read.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using LitJson;
using Tizen.TV.Log;
using Tizen.TV.Service.Seal;
using System.Linq;
using org.tizen.mycontents;

namespace org.tizen.musicplayer
{
    class PlayViewModel
    {
        /// <summary>
        /// -1 means no position yet; GetPlayingIndex reports any negative value as -1.
        /// </summary>
        private int index = -1;
        private ConfigModel appConfig;
        /// <summary>
        /// The same list instance passed to SetCollection, so later changes to that list are seen
        /// here.
        /// </summary>
        List<object> musicCollection;
        public PlayViewModel() {
            Logger.E("PlayViewModel");
            appConfig = ConfigModel.GetInstance();
        }

        public void SetCollection(List<object> dataList){
            musicCollection = dataList;
        }

        public void InitPlayIndex(int index){
            this.index = index;
        }

        /// <summary>
        /// bManual is true for a user press and false for an automatic advance. At index 0, a
        /// manual press without repeat "all" shows the "FIRST" toast and stays put. An automatic
        /// call with repeat "one" replays the same entry.
        /// </summary>
        public bool PlayingPrev(bool bManual){
            Logger.E("PlayingPrev, current index = " + index);
            if(index == -1) {
                return false;
            }
            if(appConfig.ShuffleMode == "true") {
                return PlayingShuffle(bManual);
            }
            if(index == 0 && bManual == true && appConfig.RepeatMode != "all"){
                Logger.E("----show toast!!!!!!!!!!!!");
                EventMediator.Trigger("ShowToast", "FIRST");
                return true;
            }
            if(appConfig.RepeatMode == "one" && bManual == false){
                SetPlayingIndex(index);
                return true;
            }
            if(index > 0 && index <= musicCollection.Count-1) {
                index-=1;
            }else if(index == 0){
                if(appConfig.RepeatMode == "off" && bManual == false) {
                    return false;
                }
                index = musicCollection.Count-1;
            } else {
                Logger.E("play unknown index,need re-check");
            }
            Logger.E("playingPrev--------------"+index);
            SetPlayingIndex(index);
            return true;
        }

        /// <summary>
        /// Mirrors PlayingPrev and also returns false for an empty list.
        /// </summary>
        public bool PlayingNext(bool bManual){
            Logger.E("--------playingNext index = " + index);
            if(index == -1) {
                return false;
            }
            if(musicCollection.Count <= 0){
                Logger.E("--playingNext--playingNext  musicCollection legth is 0!");
                return false;
            }

            if(appConfig.ShuffleMode == "true") {
                Logger.E("[playing-music-model.js]---playingNext--goto shuffle");
                return PlayingShuffle(bManual);
            }

            // At the last entry, a manual press without repeat "all" does not wrap. If the last
            // entry is unavailable, the status changes to 7 and the player exits; otherwise the
            // "LAST" toast is shown.
            if(index == musicCollection.Count-1 && bManual == true && appConfig.RepeatMode != "all"){
                ContentBaseModel itemView = (ContentBaseModel)musicCollection[index];
                if (!itemView.DataFlag) {
                    Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                    EventMediator.Trigger ("MusicPlayerGetItem", itemView.IndexInList);
                }
                ContentModel item = itemView.ItemData;
                if (item.Available == false) {
                    Logger.E("[PlayViewModel] GetItemView item.Available == false");
                    MyContentsStatusMachine.ChangeStatus(7);
                    EventMediator.Trigger("ExitMusicplayer", null);
                    return true;
                }
                Logger.E("----show toast!!!!!!!!!!!!");
                EventMediator.Trigger("ShowToast", "LAST");
                return true;
            }

            Logger.E("--playingNext-repeat in playingModel = " + appConfig.RepeatMode);
            if(appConfig.RepeatMode == "one" && bManual == false){//user don't click prev/next button, so if repeat == one, we need repeat this song.
                Logger.E("[playing-music-model.js]--playingNext-we need repeat this song");
                SetPlayingIndex(index);
                return true;
            }
            // With 3 entries at index 2, repeat "all" moves to 0. An automatic advance with repeat
            // "off" returns false instead, ending playback.
            if(index < musicCollection.Count-1){
                index+=1;
            }else if(index == musicCollection.Count-1){
                if(appConfig.RepeatMode == "off" && bManual == false) {//when appConfig.repeat is off, we don't need to repeat any song because of finish(), so if user don't click prev/next button, we can exit.
                    return false;
                }
                index = 0;
            } else {
                Logger.E("[playing-music-model.js]--playingNext-play unknown index,need re-check");
            }

            Logger.E("[playing-music-model.js]--playingNext----- index: " + index);
            SetPlayingIndex(index);
            return true;
        }

        /// <summary>
        /// Returns false for an empty list. Repeat "one" on an automatic advance replays the
        /// current entry.
        /// </summary>
        public bool PlayingShuffle(bool bManual)
        {
            if( musicCollection.Count > 0 ) {
                Random rand = new Random();
                if (appConfig.RepeatMode == "one" && bManual == false) {
                    //we need repeat this song
                    Logger.E("we need repeat this song");
                    SetPlayingIndex(index);
                    return true;
                }

                // Despite its name, this counts entries not yet played.
                int playedCount = 0;
                for (int i = 0; i < musicCollection.Count; i++) {
                    ContentBaseModel itemView = (ContentBaseModel)musicCollection[i];
                    if (!itemView.DataFlag) {
                        Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                        EventMediator.Trigger ("MusicPlayerGetItem", itemView.IndexInList);
                    }
                    ContentModel item = itemView.ItemData;
                    if (!item.Played) {
                        playedCount++;
                    }
                }
                // When every entry has been played, repeat "all" or a manual press clears all
                // Played flags and starts a new random round. Otherwise shuffle ends with false.
                if (playedCount == 0) {
                    Logger.E("playingShuffle is over");
                    if (appConfig.RepeatMode == "all" || bManual == true) {
                        for (int i = 0; i < musicCollection.Count; i++) {
                            ContentBaseModel itemView = (ContentBaseModel)musicCollection[i];
                            if (!itemView.DataFlag) {
                                Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                                EventMediator.Trigger ("MusicPlayerGetItem", itemView.IndexInList);
                            }
                            ContentModel item = itemView.ItemData;
                            item.Played = false;
                        }
                        // The new round may pick the entry that just finished.
                        index = rand.Next(0, musicCollection.Count);
                        SetPlayingIndex(index);
                        return true;
                    } else {
                        return false;
                    }
                } else if (playedCount > 0) {
                    // Rerolls until it finds an unplayed entry. After 100 rerolls it gives up and
                    // keeps the last pick, even if already played, so a nearly finished round
                    // still returns.
                    index = rand.Next(0, musicCollection.Count);
                    bool exit = true;
                    int checkSafe = 0;
                    while(exit){
                        ContentBaseModel itemView = (ContentBaseModel)musicCollection[index];
                        if (!itemView.DataFlag) {
                            Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                            EventMediator.Trigger ("MusicPlayerGetItem", itemView.IndexInList);
                        }
                        ContentModel item = itemView.ItemData;
                        if(item.Played){
                            index = rand.Next(0, musicCollection.Count);
                            checkSafe++;
                            if(checkSafe == 100){
                                break;
                            }
                        } else {
                            exit = false;
                        }
                    }
                    SetPlayingIndex(index);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rejects only negative indexes. The events fire before the entry is marked Played, and
        /// the Played flag is what shuffle checks.
        /// </summary>
        public bool SetPlayingIndex(int index){
            Logger.E("----setPlayingIndex index = " + index);
            if( index < 0 ) {
                Logger.E("--error--invalid play index, index is less than 0");
                return false;
            }
            this.index = index;
            Logger.E("----setPlayingIndex this.index = " + this.index);
            Logger.E("----setPlayingIndex play music0504!!!!!!!!!!!!");
            EventMediator.Trigger("UpdatePlayingItem", this.index);
            EventMediator.Trigger("UpdateThumbnail", this.index);

            ContentBaseModel item = (ContentBaseModel)musicCollection[this.index];
            if (!item.DataFlag) {
                Logger.E("[PlayViewModel] GetItemView item.DataFlag == false");
                EventMediator.Trigger ("MusicPlayerGetItem", item.IndexInList);
            }
            ContentModel itemData = item.ItemData;
            itemData.Played=true;
            return true;
        }

        /// <summary>
        /// Returns 0 whenever the player was launched by the browser or the USB launcher, whatever
        /// the stored index; otherwise it returns the index, or -1 if negative.
        /// </summary>
        public int GetPlayingIndex(){
            Logger.E("[PlayviewModel]----getPlayingIndex------this.index--- is " + this.index);
            if(FunctionUtil.Instance.GetCalledAppName () == "org.tizen.browser" || FunctionUtil.Instance.GetCalledAppName () == "org.tizen.usb-launcher-tv") {
                Logger.E("getPlayingIndex launch music by borwser or usb luancher return 0");
                return 0;
            }
            if(index<0){
                return -1;
            }
            return index;
        }
    }
}
