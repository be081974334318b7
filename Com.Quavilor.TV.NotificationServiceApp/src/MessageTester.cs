/*
 * Builds hardcoded JSON sample messages for manual testing, selected by a numeric string from "1"
 * to "23". Each private builder returns one message shape. IoT messages carry iotivity
 * notification fields. Notification messages carry a data object holding a notification with
 * buttons and actions. Action messages carry a single action such as tune, launch, delete or
 * service registration. Builders that call string.Format double every literal brace so that only
 * the numbered placeholders are replaced. The others concatenate Resource.Path.AppRes into the
 * text for local image paths. No value is JSON-escaped, so inserted arguments and the resource
 * path must contain no quotes or backslashes.
 */
namespace Com.Quavilor.TV.NotificationServiceApp
{
    internal class MessageTester
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "01" or " 1" fall to default; an unknown or
        /// null testType returns null, which callers must handle.
        /// </summary>
        public static string GetTestMessage(string testType)
        {
            string message = null;
            switch (testType)
            {
            // Tests 1 and 2 produce the same IoT message and differ only in the code written into
            // its code field.
            case "1":
                message = TestIoTMessage("DA_RC_E_0");
                break;
            case "2":
                message = TestIoTMessage("DA_WM_E_5E");
                break;
            case "3":
                message = TestOcfMessage();
                break;
            // Tests 4 to 7 are notifications whose OK button does one of four things: tunes,
            // launches an app with arguments, launches an app with a URI, or launches by store app
            // id and content id.
            case "4":
                message = TestTuneMessage();
                break;
            case "5":
                message = TestLaunchMessage();
                break;
            case "6":
                message = TestLaunchURIsMessage();
                break;
            case "7":
                message = TestDeepLinkMessage();
                break;
            // Tests 8 to 10 send the same kinds of action directly, without a notification or
            // buttons around them.
            case "8":
                message = TestTuneAction();
                break;
            case "9":
                message = TestLaunchAction();
                break;
            case "10":
                message = TestDeepLinkAction();
                break;
            // Tests 11 and 12 reuse the search service's message ids ending in _1 and _2, the same
            // ids as tests 5 and 6. Tests 13 and 14 use another service with ids "0" and "1".
            case "11":
                message = TestDownloadImage("com.quavilor.vd.notification.search", "com.quavilor.vd.notification.search_1");
                break;
            case "12":
                message = TestDownloadImage("com.quavilor.vd.notification.search", "com.quavilor.vd.notification.search_2");
                break;
            case "13":
                message = TestDownloadImage("com.quavilor.notification.iot", "0");
                break;
            case "14":
                message = TestDownloadImage("com.quavilor.notification.iot", "1");
                break;
            // Test 15 deletes one notification by service and message id (the id used by test 4);
            // test 16 names only the service.
            case "15":
                message = TestDeleteMessage();
                break;
            case "16":
                message = TestDeleteMessageAll();
                break;
            // Tests 17 and 19 both send service_register, for two different service ids; test 18
            // sends service_delete for the search service.
            case "17":
                message = TestServiceRegister();
                break;
            case "18":
                message = TestServiceUnRegister();
                break;
            case "19":
                message = TestServiceUpdate();
                break;
            // Tests 20 and 21 differ only in the skip filter list, "mobile,tv" against "mobile".
            case "20":
                message = TestSkipIoTMessage("mobile,tv");
                break;
            case "21":
                message = TestSkipIoTMessage("mobile");
                break;
            // Tests 22 and 23 wrap the notification in a rep object and differ in how the tune
            // target is given: a source id, or a major and minor channel.
            case "22":
                message = TestMobileTuneSourceidMessage();
                break;
            case "23":
                message = TestMobileTuneChannelMessage();
                break;
            default:
                break;
            }
            // message is still null here when no case matched.
            return message;
        }

        /// <summary>
        /// The template is a composite format string: {{ and }} print single braces and {0} takes
        /// code, so TestIoTMessage("DA_RC_E_0") yields a code field of DA_RC_E_0. Besides the data
        /// object with a device name and device type, the iotivity fields give message id 1, a
        /// provider id, type 1 and Korean content text.
        /// </summary>
        private static string TestIoTMessage(string code)
        {
            string message = @"{{
                ""x.com.quavilor.code"":""{0}"",
                ""x.com.quavilor.data"":{{
                    ""dname"":""[robot vacuum] Quavilor"",
                    ""dt"":""oic.d.refrigerator""
                }},
                ""x.org.iotivity.ns.messageid"":1,
                ""x.org.iotivity.ns.providerid"":""97785cac-854a-4fee-a314-6ce4dda60e55"",
                ""x.org.iotivity.ns.type"":1,
                ""x.org.iotivity.ns.contenttext"":""주행 중 끼임, 걸림, 갇힘 등 문제 발생. 바닥면에 있는 비상스위치를 끈 후 다른 곳으로 청소로봇을 이동하여 주세요.""
            }}";
            // A stray single brace added to the template would make string.Format throw
            // FormatException.
            return string.Format(message, code);
        }

        /// <summary>
        /// Unlike the Format templates, this string is returned as written, so its braces are
        /// single. It carries iotivity title, content text, datetime, type 2 and source fields,
        /// plus a data object with a numeric mobileAppId and a mobileBtAddr string.
        /// </summary>
        private static string TestOcfMessage()
        {
            string message = @"{
                ""x.org.iotivity.ns.messageid"": 1,
                ""x.org.iotivity.ns.providerid"": ""Quavilor Connect's di"",
                ""x.org.iotivity.ns.title"":""Test Ocf message"",
                ""x.org.iotivity.ns.contenttext"":""Success"",
                ""x.org.iotivity.ns.datetime"":""2017-10-24T22:59:51"",
                ""x.org.iotivity.ns.type"": 2,
                ""x.org.iotivity.ns.source"":""org.tizen.ScreenMirroring-app-tv"",
                ""x.com.quavilor.data"":{
                    ""mobileAppId"":2,
                    ""mobileBtAddr"":""F8:E6:1A:45:65:EB""
                }
            }";
            return message;
        }

        /// <summary>
        /// A notification for the search service with a message id ending in _0, basic layout, two
        /// local images and two buttons. OK carries a tune action for antenna channel 10-1 marked
        /// tuneable, and Cancel has no action.
        /// </summary>
        private static string TestTuneMessage()
        {
            // Resource.Path.AppRes is concatenated between the verbatim pieces, so the images
            // resolve to test/test_test.png and test/crying_baby.jpg under the app's resource
            // directory. hide_timeout and delete_timeout are the string "100", not numbers, here
            // and in the other notification samples.
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""notification"",
                    ""x.com.quavilor.tv.notification"":{
                        ""service_info"":{
                            ""service_id"":""com.quavilor.vd.notification.search""
                        },
                        ""message_id"":""com.quavilor.vd.notification.search_0"",
                        ""layout_type"":""basic"",
                        ""type"":""app"",
                        ""main_image"":""" + Resource.Path.AppRes + @"test/test_test.png"",
                        ""large_image"":""" + Resource.Path.AppRes + @"test/crying_baby.jpg"",
                        ""title"":""Test Notification"",
                        ""message"":""Do you want to change channel to 10-1"",
                        ""message_sid"":""MESSAGE_ENG_TUNE_CAHNNEL"",
                        ""hide_timeout"":""100"",
                        ""delete_timeout"":""100"",
                        ""buttons"":[{
                            ""text_sid"":""COM_SID_OK"",
                            ""action"":{
                                ""action_type"":""launch"",
                                ""action_type"":""tune"",
                                ""tune_info"":{
                                    ""tune_type"":""antenna"",
                                    ""tune_major"":10
                                    ,""tune_minor"":1,
                                    ""is_tuneable"":true
                                }
                            }
                        },
                        {
                            ""text_sid"":""COM_SID_CANCEL""
                        }]
                    }
                }
            }";
            // This is also the notification that test 15 deletes, since both use the search
            // service and the _0 message id.
            return message;
        }

        /// <summary>
        /// Same layout as the tune sample but with message id _1 and an OK action of type launch.
        /// launch_info names the app id and a launch_params object whose launch_args array lists
        /// key and value pairs (type, title, text, btn1_txt, btn2_txt) for the launched app.
        /// </summary>
        private static string TestLaunchMessage()
        {
            // Several key and value pairs share a line here; the JSON is the same as if each were
            // on its own line.
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""notification"",
                    ""x.com.quavilor.tv.notification"":{
                        ""service_info"":{
                            ""service_id"":""com.quavilor.vd.notification.search""
                        },
                        ""message_id"":""com.quavilor.vd.notification.search_1"",
                        ""layout_type"":""basic"",
                        ""type"":""app"",
                        ""main_image"":""" + Resource.Path.AppRes + @"test/test_test.png"",
                        ""large_image"":""" + Resource.Path.AppRes + @"test/crying_baby.jpg"",
                        ""title"":""Test Notification"",""message"":""Do you want run test popup?"",
                        ""message_sid"":""MESSAGE_ENG_LAUNCH_POPUP"",
                        ""hide_timeout"":""100"",
                        ""delete_timeout"":""100"",
                        ""buttons"":[{
                            ""text_sid"":""COM_SID_OK"",
                            ""action"":{
                                ""action_type"":""launch"",
                                ""launch_info"":{
                                    ""launch_appid"":""org.tizen.alert-syspopup"",
                                    ""launch_params"":{
                                        ""launch_args"":[{
                                            ""key"":""type"",
                                            ""value"":""title_message_2button""
                                        },
                                        {
                                            ""key"":""title"",""value"":""Test""
                                        },
                                        {
                                            ""key"":""text"",
                                            ""value"":""NotificationServiceApp""
                                        },
                                        {
                                            ""key"":""btn1_txt"",""value"":""Ok""
                                        },
                                        {
                                            ""key"":""btn2_txt"",
                                            ""value"":""Cancel""
                                        }]
                                    }
                                }
                            }
                        },
                        {
                            ""text_sid"":""COM_SID_CANCEL""
                        }]
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Launch with a URI instead of arguments: launch_info holds only launch_appid and
        /// launch_uri. This is the only sample with three buttons; the added Close button, like
        /// Cancel, has no action.
        /// </summary>
        private static string TestLaunchURIsMessage()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""notification"",
                    ""x.com.quavilor.tv.notification"":{
                        ""service_info"":{
                            ""service_id"":""com.quavilor.vd.notification.search""
                        },
                        ""message_id"":""com.quavilor.vd.notification.search_2"",
                        ""layout_type"":""basic"",
                        ""type"":""app"",
                        ""main_image"":""" + Resource.Path.AppRes + @"test/test_test.png"",
                        ""large_image"":""" + Resource.Path.AppRes + @"test/crying_baby.jpg"",
                        ""title"":""Test Notification"",
                        ""message"":""Do you want run Google?"",
                        ""message_sid"":""MESSAGE_ENG_RUN_GOOGLE"",
                        ""hide_timeout"":""100"",
                        ""delete_timeout"":""100"",
                        ""buttons"":[{
                            ""text_sid"":""COM_SID_OK"",
                            ""action"":{
                                ""action_type"":""launch"",
                                ""launch_info"":{
                                    ""launch_appid"":""org.tizen.browser"",
                                    ""launch_uri"":""www.google.com""
                                }
                            }
                        },{
                            ""text_sid"":""COM_SID_CANCEL""
                        },{
                            ""text_sid"":""COM_SID_CLOSE""
                        }]
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Deep-link style launch with message id _3. action_type is still launch, but launch_info
        /// gives launch_store_appid and launch_contentid in place of launch_appid.
        /// </summary>
        private static string TestDeepLinkMessage()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""notification"",
                    ""x.com.quavilor.tv.notification"":{
                        ""service_info"":{
                            ""service_id"":""com.quavilor.vd.notification.search""
                        },
                        ""message_id"":""com.quavilor.vd.notification.search_3"",
                        ""layout_type"":""basic"",
                        ""type"":""app"",
                        ""main_image"":""" + Resource.Path.AppRes + @"test/test_test.png"",
                        ""large_image"":""" + Resource.Path.AppRes + @"test/crying_baby.jpg"",
                        ""title"":""Test Notification"",
                        ""message"":""Do you want watch the movie trailer?"",
                        ""message_sid"":""MESSAGE_ENG_MOVIE_TRAILER"",
                        ""hide_timeout"":""100"",
                        ""delete_timeout"":""100"",
                        ""buttons"":[{
                            ""text_sid"":""COM_SID_OK"",
                            ""action"":{
                                ""action_type"":""launch"",
                                ""launch_info"":{
                                    ""launch_store_appid"":""111299001912"",
                                    ""launch_contentid"":""rBuSpbWRDGw""
                                }
                            }
                        },{
                            ""text_sid"":""COM_SID_CANCEL""
                        }]
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// An action message rather than a notification: the data object's message_type is action
        /// and it holds one action object directly. Here that action is the same antenna tune to
        /// 10-1 as test 4's OK button.
        /// </summary>
        private static string TestTuneAction()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""tune"",
                        ""tune_info"":{
                            ""tune_type"":""antenna"",
                            ""tune_major"":10,
                            ""tune_minor"":1,
                            ""is_tuneable"":true
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Direct launch action with the same app id and launch_args as test 5, without any
        /// notification text or buttons.
        /// </summary>
        private static string TestLaunchAction()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""launch"",
                        ""launch_info"":{
                            ""launch_appid"":""org.tizen.alert-syspopup"",
                            ""launch_params"":{
                                ""launch_args"":[{
                                    ""key"":""type"",
                                    ""value"":""title_message_2button""
                                },{
                                    ""key"":""title"",""value"":""Test""
                                },{
                                    ""key"":""text"",""value"":""NotificationServiceApp""
                                },{
                                    ""key"":""btn1_txt"",""value"":""Ok""
                                },{
                                    ""key"":""btn2_txt"",""value"":""Cancel""
                                }]
                            }
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Direct launch action with the same store app id and content id as test 7.
        /// </summary>
        private static string TestDeepLinkAction()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""launch"",
                        ""launch_info"":{
                            ""launch_store_appid"":""111299001912"",
                            ""launch_contentid"":""rBuSpbWRDGw""
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Format template with two placeholders: {0} becomes the service id and {1} the message
        /// id. For test 13, service_info gets the second service's id and message_id becomes "0".
        /// </summary>
        private static string TestDownloadImage(string service_id, string message_id)
        {
            // main_image and large_image are remote http addresses rather than
            // Resource.Path.AppRes files; the rest, including the OK button's launch, matches test
            // 5.
            string message = @"{{
                ""x.com.quavilor.data"":{{
                    ""x.com.quavilor.tv.message_type"":""notification"",
                    ""x.com.quavilor.tv.notification"":{{
                        ""service_info"":{{
                            ""service_id"":""{0}""
                        }},
                        ""message_id"":""{1}"",
                        ""layout_type"":""basic"",
                        ""type"":""app"",
                        ""main_image"":""http://cdn.example/etc/designs/global/imgs/logo-square-letter.png"",
                        ""large_image"":""http://images.example/is/image/p5/uk/tv&av/tv/qled_pcd/Full_HD_PCD_R.2.png"",
                        ""title"":""Test Notification"",
                        ""message"":""Do you want run test popup?"",
                        ""message_sid"":""MESSAGE_ENG_LAUNCH_POPUP"",
                        ""hide_timeout"":""100"",
                        ""delete_timeout"":""100"",
                        ""buttons"":[{{
                            ""text_sid"":""COM_SID_OK"",
                            ""action"":{{
                                ""action_type"":""launch"",
                                ""launch_info"":{{
                                    ""launch_appid"":""org.tizen.alert-syspopup"",
                                    ""launch_params"":{{
                                        ""launch_args"":[{{
                                            ""key"":""type"",
                                            ""value"":""title_message_2button""
                                        }},{{
                                            ""key"":""title"",
                                            ""value"":""Test""
                                        }},{{
                                            ""key"":""text"",
                                            ""value"":""NotificationServiceApp""
                                        }},{{
                                            ""key"":""btn1_txt"",
                                            ""value"":""Ok""
                                        }},{{
                                            ""key"":""btn2_txt"",
                                            ""value"":""Cancel""
                                        }}]
                                    }}
                                }}
                            }}
                        }},{{
                            ""text_sid"":""COM_SID_CANCEL""
                        }}]
                    }}
                }}
            }}";
            // Every literal brace in the template is doubled; only {0} and {1} are replaced.
            return string.Format(message, service_id, message_id);
        }

        /// <summary>
        /// noti_delete action naming both message id and service id, aimed at the _0 notification
        /// that test 4 creates.
        /// </summary>
        private static string TestDeleteMessage()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""noti_delete"",
                        ""noti_info"":{
                            ""message_id"":""com.quavilor.vd.notification.search_0"",
                            ""service_id"":""com.quavilor.vd.notification.search""
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Differs from test 15 only by leaving out message_id from noti_info, so just the service
        /// is named.
        /// </summary>
        private static string TestDeleteMessageAll()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""noti_delete"",
                        ""noti_info"":{
                            ""service_id"":""com.quavilor.vd.notification.search""
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// service_register action. Its service_info carries a display name, the search service id,
        /// an AppRes icon path, service_default_option true, service_show_popup true and a popup
        /// name.
        /// </summary>
        private static string TestServiceRegister()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""service_register"",
                        ""service_info"":{
                            ""service_name"":""search"",
                            ""service_id"":""com.quavilor.vd.notification.search"",
                            ""service_icon"":""" + Resource.Path.AppRes + @"test/test_test.png"",
                            ""service_default_option"":true,
                            ""service_show_popup"":true,
                            ""service_popup_name"":""Quavilor Connect""
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// service_delete action that identifies the service by service_id alone.
        /// </summary>
        private static string TestServiceUnRegister()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                    ""x.com.quavilor.tv.message_type"":""action"",
                    ""x.com.quavilor.tv.action"":{
                        ""action_type"":""service_delete"",
                        ""service_info"":{
                            ""service_id"":""com.quavilor.vd.notification.search""
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Also a service_register action, not a separate update type, for a different service id
        /// ending in .test. It sets service_default_option false and adds service_account_option
        /// false. The inner lines are indented differently, but the JSON nesting matches test 17.
        /// </summary>
        private static string TestServiceUpdate()
        {
            string message = @"{
                ""x.com.quavilor.data"":{
                ""x.com.quavilor.tv.message_type"":""action"",
                ""x.com.quavilor.tv.action"":{
                    ""action_type"":""service_register"",
                    ""service_info"":{
                        ""service_name"":""test"",
                        ""service_id"":""com.quavilor.vd.notification.test"",
                        ""service_icon"":""" + Resource.Path.AppRes + @"test/test_test.png"",
                        ""service_default_option"":false,
                        ""service_show_popup"":true,
                        ""service_popup_name"":""Quavilor Connect"",
                        ""service_account_option"":false
                        }
                    }
                }
            }";
            return message;
        }

        /// <summary>
        /// Format template for an IoT message whose data object holds message_type notification and
        /// a skip_filter set to filter, for example "mobile,tv" in test 20. The iotivity fields
        /// match TestIoTMessage except for the content text.
        /// </summary>
        private static string TestSkipIoTMessage(string filter)
        {
            string message = @"{{
                ""x.com.quavilor.data"":{{
                    ""x.com.quavilor.tv.message_type"":""notification"",
                    ""x.com.quavilor.tv.skip_filter"":""{0}""
                }},
                ""x.org.iotivity.ns.messageid"":1,
                ""x.org.iotivity.ns.providerid"":""97785cac-854a-4fee-a314-6ce4dda60e55"",
                ""x.org.iotivity.ns.type"":1,
                ""x.org.iotivity.ns.contenttext"":""test""
            }}";
            return string.Format(message, filter);
        }

        /// <summary>
        /// The notification sits one level deeper than in the other samples, inside a rep object
        /// within the data object, with message_type beside it. Its type is user_requested;
        /// replacements maps &lt;&lt;A&gt;&gt; to "5", and message_sid contains &lt;&lt;A&gt;&gt;.
        /// The OK button tunes by tune_sourceid instead of major and minor, and an extra array
        /// holds source_id, reservationID and virtual_ch.
        /// </summary>
        private static string TestMobileTuneSourceidMessage()
        {
            // The string is not passed to string.Format, so the closing }} at the end are two
            // literal braces that close rep and the data object. The tab characters in the
            // indentation are only JSON whitespace.
            string message = @"{
                ""x.com.quavilor.data"": {
                ""rep"": {
                    ""x.com.quavilor.tv.notification"": {
                        ""type"": ""user_requested"",
                        ""service_info"": {
	                        ""service_id"": ""com.quavilor.tv.UniversalBrowse""
                        },
                        ""replacements"": [{
	                        ""key"": ""<<A>>"",
	                        ""value"": ""5""
                        }],
                        ""large_image"": ""http://img-resize.example/resize?faces=true&w=1457&h=820&url=http%3A%2F%2Fimages.example%2Fpooq%2F201811%2F20181120%2Fd9e964f07f302c85fd70f86ccc8cd0eb_11.jpg"",
                        ""title"": ""황후의품격"",
                        ""buttons"": [{
	                        ""text_sid"": ""COM_SID_OK"",
	                        ""action"": {
		                        ""tune_info"": {
                                    ""tune_sourceid"":6073499,
		                            ""tune_type"": ""antenna""
		                        },
		                        ""action_type"": ""tune""
	                        }
                        },
                        {
	                        ""text_sid"": ""COM_SID_CANCEL""
                        }],
                        ""message_sid"": ""Starting in <<A>> mins"",
                        ""extra"": [{
	                        ""source_id"": 6073499,
	                        ""reservationID"": ""1857807-1537345800"",
	                        ""virtual_ch"": ""0""
                        }]
                    },
                    ""x.com.quavilor.tv.message_type"": ""notification""
                }}
            }";
            return message;
        }

        /// <summary>
        /// Identical to the source-id sample except for the title and tune_info, which gives
        /// tune_major 5 and tune_minor 1 with tune_type antenna; extra still carries the same
        /// source_id.
        /// </summary>
        private static string TestMobileTuneChannelMessage()
        {
            string message = @"{
                ""x.com.quavilor.data"": {
                ""rep"": {
                    ""x.com.quavilor.tv.notification"": {
                        ""type"": ""user_requested"",
                        ""service_info"": {
	                        ""service_id"": ""com.quavilor.tv.UniversalBrowse""
                        },
                        ""replacements"": [{
	                        ""key"": ""<<A>>"",
	                        ""value"": ""5""
                        }],
                        ""large_image"": ""http://img-resize.example/resize?faces=true&w=1457&h=820&url=http%3A%2F%2Fimages.example%2Fpooq%2F201811%2F20181120%2Fd9e964f07f302c85fd70f86ccc8cd0eb_11.jpg"",
                        ""title"": ""오번"",
                        ""buttons"": [{
	                        ""text_sid"": ""COM_SID_OK"",
	                        ""action"": {
		                        ""tune_info"": {
                                    ""tune_major"": 5,
                                    ""tune_minor"": 1,
		                            ""tune_type"": ""antenna""
		                        },
		                        ""action_type"": ""tune""
	                        }
                        },
                        {
	                        ""text_sid"": ""COM_SID_CANCEL""
                        }],
                        ""message_sid"": ""Starting in <<A>> mins"",
                        ""extra"": [{
	                        ""source_id"": 6073499,
	                        ""reservationID"": ""1857807-1537345800"",
	                        ""virtual_ch"": ""0""
                        }]
                    },
                    ""x.com.quavilor.tv.message_type"": ""notification""
                }}
            }";
            return message;
        }
    }
}
