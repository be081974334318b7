/*
 * Produces the localized labels and the JSON preview tile for the picture mode entry of the
 * settings screen. Text turns a TextType into a string from ResourceSettingHelper.Text. Data
 * starts a ResourcePreview with a fixed title and animation values, picks the subtitle and icon
 * from the mode, the HDR kind and one of two feature flags, and serializes it with
 * Newtonsoft.Json. The four standard modes branch on HDR kind and AI picture, and the two game
 * modes branch on HDR kind and FreeSync and force the tile dimmed. The calibrated and SeeColors
 * modes use one icon each, and nothing is stored between calls.
 */
using System;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Holds only static members, and neither method reads a field, so each result depends only on
    /// its arguments and on what ResourceSettingHelper returns.
    /// </summary>
    public sealed class ResourcePictureMode
    {
        /** EDEN UI: Settings > Picture Mode **/
        public enum TextType
        {
            PictureSetup,
            PictureMode,
            FunctionNotAvailable,
            ChangeMode,
            Game,
            SeeColors,
            Settings,
            QuickSettings,
            Picture,
            General,
            ExternalDeviceManager,
            Ok,
            // The sound mode tile's notice names these; no text of the tree is theirs, so they read as "".
            POPUP_SOUND_MODE_IS_AVAILABLE_WHEN,
            MENU_STANDARD
        }
        /// <summary>
        /// Looks up the resource key for type and returns its localized text. Any value without a
        /// case, including an int cast outside the enum, is logged and yields an empty string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.PictureSetup:
                    return ResourceSettingHelper.Text("TV_SID_PICTURE_SETUP");
                case TextType.PictureMode:
                    return ResourceSettingHelper.Text("SID_PICTURE_MODE");
                case TextType.FunctionNotAvailable:
                    return ResourceSettingHelper.Text("COM_TV_SID_THIS_FUNCTION_ISNT_AVAILABLE");
                case TextType.ChangeMode:
                    return ResourceSettingHelper.Text("TV_SID_MIX_CHANGE_MODE_TURN_OFF_MODE_GOING_PATH");
                case TextType.Game:
                    return ResourceSettingHelper.Text("COM_SID_GAME_MODE");
                case TextType.SeeColors:
                         // SeeColors is returned as the literal word with no lookup, so it reads
                         // the same in every language. Data uses the same literal for its
                         // subtitle.
                         return "SeeColors";
                case TextType.Settings:
                    return ResourceSettingHelper.Text("COM_SID_SETTINGS");
                case TextType.QuickSettings:
                    return ResourceSettingHelper.Text("TV_SID_EDEN_QUICK_SETTINGS");
                case TextType.Picture:
                    return ResourceSettingHelper.Text("COM_IDS_TXT_PICTURE");
                case TextType.General:
                    return ResourceSettingHelper.Text("TV_SID_GENERAL");
                case TextType.ExternalDeviceManager:
                    return ResourceSettingHelper.Text("TV_SID_SYSTEM_42683_EXTERNAL_DEVICE_MANAGER");
                case TextType.Ok:
                    return ResourceSettingHelper.Text("COM_SID_OK");
            }
            FSLogger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }


        /// <summary>
        /// Kind of HDR signal that selects the icon variant in Data. None and any undeclared value
        /// reach the default branches.
        /// </summary>
        public enum HdrType
        {
            None, HDR, HDR10Plus
        }
        /// <summary>
        /// Picture modes the tile can show. Dynamic, Movie, Natural and Standard use HDR kind and
        /// AI picture; Game and GameHdr use HDR kind and FreeSync; CalNight, CalDay and SeeColors
        /// ignore all three extra inputs.
        /// </summary>
        public enum UIType
        {
            Dynamic, Movie, Natural, Standard, CalNight, CalDay, Game, GameHdr, SeeColors
        }
        /// <summary>
        /// Returns the picture mode tile as JSON, or an empty string for an undeclared type.
        /// flagAiPicture affects only the four standard modes and flagFreeSync only the two game
        /// modes, and flagDim is overridden to true for Game, GameHdr and SeeColors. Example:
        /// Data(Movie, HDR10Plus, false, true, false) gives the COM_SID_MOVIE subtitle, dim false
        /// and the 105 AI movie HDR10+ icon for both icon states.
        /// </summary>
        public static string Data(UIType type, HdrType hdrType, bool flagDim, bool flagAiPicture, bool flagFreeSync)
        {
            var res = new ResourcePreview();
            res.title = ResourceSettingHelper.Text("SID_PICTURE_MODE");
            res.extension.dim = flagDim;
            // This is the base path for both icons. Each branch appends one relative file to both,
            // so they stay equal.
            res.focused_icon = ResourceSettingHelper.RESOURCE_PATH;
            res.unfocused_icon = ResourceSettingHelper.RESOURCE_PATH;
            // Animation frames 1 through 60 counted inclusively give 60, which matches
            // focused_icon_animation_count.
            res.extension.unfocused_icon_index = 0;
            res.extension.focused_icon_animation_count = 60;
            res.extension.focused_icon_animation_start_index = 1;
            res.extension.focused_icon_animation_end_index = 60;

            // This logs before the switch, so the inputs appear in the debug log even when type is
            // undeclared and the method returns empty.
            FSLogger.Debug(string.Format("hdrType: {0}, flagDim: {1}, flagAiPicture: {2}, flagFreeSync: {3}",
            hdrType, flagDim, flagAiPicture, flagFreeSync));

            switch (type)
            {
                // Each of the four standard modes follows the same two-level pattern. The HDR kind
                // picks among HDR, HDR10+ and a non-HDR default, and within that, flagAiPicture
                // picks the AI icon over the plain one, giving six possible icons per mode.
                case UIType.Dynamic:
                {
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_DYNAMIC");

                    // HdrType.None and any undeclared HdrType reach default and get the non-HDR
                    // icon.
                    switch (hdrType)
                    {
                        case HdrType.HDR:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/84_AI_picture mode_dynamic_hdr.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/84_AI_picture mode_dynamic_hdr.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/08_picturemodeHDR_Dynamic.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/08_picturemodeHDR_Dynamic.json";
                            }
                            break;
                        }
                        case HdrType.HDR10Plus:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/103_AI_picture mode_dynamic_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/103_AI_picture mode_dynamic_hdr10+.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/96_picture mode_dynamic_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/96_picture mode_dynamic_hdr10+.json";
                            }
                            break;
                        }
                        default:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/83_AI_picture mode_dynamic.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/83_AI_picture mode_dynamic.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/13_picturemode_Dynamic.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/13_picturemode_Dynamic.json";
                            }
                            break;
                        }
                    }
                    break;
                }


                // Movie has the same structure as Dynamic; for example, HDR with flagAiPicture
                // false appends the 07 HDR movie file.
                case UIType.Movie:
                {
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_MOVIE");

                    switch (hdrType)
                    {
                        case HdrType.HDR:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/101_AI_picture mode_movie_hdr.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/101_AI_picture mode_movie_hdr.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/07_picturemodeHDR_Movie.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/07_picturemodeHDR_Movie.json";
                            }
                            break;
                        }
                        case HdrType.HDR10Plus:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/105_AI_picture mode_movie_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/105_AI_picture mode_movie_hdr10+.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/98_picturr mode_movie_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/98_picturr mode_movie_hdr10+.json";
                            }
                            break;
                        }
                        default:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/86_picture mode_movie.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/86_picture mode_movie.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/12_picturemode_Movie.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/12_picturemode_Movie.json";
                            }
                            break;
                        }
                    }
                    break;
                }


                // Natural mirrors Dynamic and Movie, with its own subtitle key and icon files.
                case UIType.Natural:
                {
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_NATURAL");

                    switch (hdrType)
                    {
                        case HdrType.HDR:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/100_AI_picture mode_natural_hdr.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/100_AI_picture mode_natural_hdr.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/03_picturemodeHDR_Natural.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/03_picturemodeHDR_Natural.json";
                            }
                            break;
                        }
                        case HdrType.HDR10Plus:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/104_AI_picture mode_natural_hdr10+ .json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/104_AI_picture mode_natural_hdr10+ .json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/97_natural_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/97_natural_hdr10+.json";
                            }
                            break;
                        }
                        default:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/85_AI_natural.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/85_AI_natural.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/10_picturemode_Natural.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/10_picturemode_Natural.json";
                            }
                            break;
                        }
                    }
                    break;
                }


                // For Standard, AI picture on with no HDR picks the 82 file, and AI picture off
                // picks the 09 file.
                case UIType.Standard:
                {
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_STANDARD_KR_PICTURE_MALEID");

                    switch (hdrType)
                    {
                        case HdrType.HDR:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/99_AI_picture mode_standard_hdr.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/99_AI_picture mode_standard_hdr.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/02_picturemode HDR_Standard.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/02_picturemode HDR_Standard.json";
                            }
                            break;
                        }
                        case HdrType.HDR10Plus:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/102_AI_picture mode_standard_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/102_AI_picture mode_standard_hdr10+.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/95_picture mode_standard_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/95_picture mode_standard_hdr10+.json";
                            }
                            break;
                        }
                        default:
                        {
                            if (flagAiPicture)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/82_AI_picture mode_standard.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/82_AI_picture mode_standard.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/09_picturemode_Standard.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/09_picturemode_Standard.json";
                            }
                            break;
                        }
                    }
                    break;
                }


                // The two calibrated modes ignore hdrType, flagAiPicture and flagFreeSync and keep
                // the caller's flagDim.
                case UIType.CalNight:
                    res.subtitle = ResourceSettingHelper.Text("SID_CAL_NIGHT");
                    res.focused_icon += "Resource/Eden QuickSetting/15_picturemode_Night.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/15_picturemode_Night.json";
                    break;


                case UIType.CalDay:
                    res.subtitle = ResourceSettingHelper.Text("SID_CAL_DAY");
                    res.focused_icon += "Resource/Eden QuickSetting/14_picturemode_Day.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/14_picturemode_Day.json";
                    break;


                // Dim is forced on whatever flagDim says, and the icon depends on HDR kind and
                // flagFreeSync instead of AI picture. The subtitle comes from COM_SID_GAME, not
                // the COM_SID_GAME_MODE key that Text uses for Game.
                case UIType.Game:
                {
                    res.extension.dim = true;
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_GAME");

                    // For Game, None falls to default and picks the non-HDR game icons, using the
                    // FreeSync one when flagFreeSync is set.
                    switch (hdrType)
                    {
                        case HdrType.HDR:
                        {
                            if (flagFreeSync)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/107_picture mode_game_freesync_hdr.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/107_picture mode_game_freesync_hdr.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/04_picturemodeHDR_Game.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/04_picturemodeHDR_Game.json";
                            }
                            break;
                        }
                        case HdrType.HDR10Plus:
                        {
                            if (flagFreeSync)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/108_picture mode_game_freesync_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/108_picture mode_game_freesync_hdr10+.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/106_picture mode_game_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/106_picture mode_game_hdr10+.json";
                            }
                            break;
                        }
                        default:
                        {
                            if (flagFreeSync)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/60_gamemode_Freesync.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/60_gamemode_Freesync.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/11_picturemode_Game.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/11_picturemode_Game.json";
                            }
                            break;
                        }
                    }
                    break;
                }


                // GameHdr shares all icon files with Game, but here the default label is grouped
                // with HDR, so HdrType.None also gets the HDR game icon and a GameHdr tile never
                // shows a non-HDR icon. Example: GameHdr with None and flagFreeSync true appends
                // the 107 FreeSync HDR file.
                case UIType.GameHdr:
                {
                    res.extension.dim = true;
                    res.subtitle = ResourceSettingHelper.Text("COM_SID_GAME");

                    switch (hdrType)
                    {
                        // Because HDR shares a block with default, the order of the two case
                        // sections does not change which one matches.
                        case HdrType.HDR:
                        default:
                        {
                            if (flagFreeSync)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/107_picture mode_game_freesync_hdr.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/107_picture mode_game_freesync_hdr.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/04_picturemodeHDR_Game.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/04_picturemodeHDR_Game.json";
                            }
                            break;
                        }
                        case HdrType.HDR10Plus:
                        {
                            if (flagFreeSync)
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/108_picture mode_game_freesync_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/108_picture mode_game_freesync_hdr10+.json";
                            }
                            else
                            {
                                res.focused_icon += "Resource/Eden QuickSetting/106_picture mode_game_hdr10+.json";
                                res.unfocused_icon += "Resource/Eden QuickSetting/106_picture mode_game_hdr10+.json";
                            }
                            break;
                        }
                    }
                    break;
                }


                // SeeColors forces dim like the game modes, uses the same literal subtitle that
                // Text returns, and has one icon whatever the HDR kind or flags.
                case UIType.SeeColors:
                    res.extension.dim = true;
                    res.subtitle = "SeeColors";
                    res.focused_icon += "Resource/Eden QuickSetting/19_picturemode_See Color.json";
                    res.unfocused_icon += "Resource/Eden QuickSetting/19_picturemode_See Color.json";
                    break;


                // Only an int cast to UIType outside the nine members reaches here, and the early
                // return skips serialization.
                default:
                {
                    FSLogger.Debug(String.Format("Wrong type !!! : {0}", type));
                    return "";
                }
            }
            // Default Json.NET settings are used, so the JSON mirrors the public members of
            // ResourcePreview.
            return JsonConvert.SerializeObject(res);
        }
    }
}
