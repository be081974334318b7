/*
 * A tile for one default channel, such as the last-watched, most-watched, network-tracker or PVR
 * channel. SetID splits the instance ID into a LiveTVParameter, gets the major and minor numbers
 * from the instance ID text or from the service ID, then finds the channel name and antenna mode,
 * requests a logo and builds a single DefaultChElement. The constructor registers the tile with
 * SLiveManager and TVServiceManager, and OnExit unregisters it, so OnExit must run to stop
 * callbacks. A service-list change re-reads the channel numbers. A matching thumbnail download
 * redraws the logo. Selecting the tile tunes an RF channel by service ID or sends an HDMI request
 * with the major number.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Components.Web;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompDefaultCh : Component, IServiceListChangedListener, ISLiveEventListener
    {
        public const string CLASS_ID = "s/livetv.default_ch";

        // Instance ID parameter:
        // LIVETV_s_livetv.default_ch.{LiveTVSource}.{DefaultChannelType}.{ChannelNumber}.{ServiceID}
        // {LiveTVSource}
        //  - 0: RF, {DefaultChannelType}
        //    - 101: Last Watched (Recent), 102: Most watched
        //    - 103: PAS (Program Auto Satrt: Network Tracker), 104: PVR
        //  - 1: HDMI
        //  - 2: TV+
        // {Channel Number}
        // {Service ID}

        public LiveTVParameter Param = null;

        public string ChannelName = null;
        /// <summary>
        /// ChMajor and ChMinor stay 0 when the instance ID has no channel number and the service
        /// lookup finds nothing.
        /// </summary>
        public int ChMajor = 0;
        public int ChMinor = 0;
        public string AntennaMode = null;
        /// <summary>
        /// Only SetMajorMinorByServiceID sets this, and only to true, for DTV, CDTV and SDTV
        /// services; nothing in this class sets it back to false.
        /// </summary>
        public bool isDigitalRFChannel = false;

        public string logoPath = null;
        /// <summary>
        /// Stays -1 until TryToGetLogoPath runs. It is compared with param1 of
        /// ThumbnailDownloadComplete, so only this tile's own download triggers a redraw.
        /// </summary>
        public int logoDownloadID = -1;

        /// <summary>
        /// SetID runs before the two registrations, so Param is already filled when a service-list
        /// or S-Live callback reads Param.ServiceID.
        /// </summary>
        public CompDefaultCh(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);

            Singleton<SLiveManager>.GetInstance().RegisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
        }

        /// <summary>
        /// Only logs; unregistering happens in OnExit, not here.
        /// </summary>
        ~CompDefaultCh()
        {
            Logger.Debug(string.Format("CompLiveTV Destructor {0}", ID), "Finalize");
        }

        public override void OnExit()
        {
            base.OnExit();

            Singleton<SLiveManager>.GetInstance().UnregisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
        }

        /// <summary>
        /// The order matters. ParseInstanceID must come first because every later step reads Param.
        /// The numbers must be set before the HDMI name lookup and before the logo request, which
        /// uses "major-minor" for sources other than TV. Elements must exist before
        /// SetupRemoveTileMenu writes CurrentElement.Menu. Example: "0.101.7-1." has an empty
        /// ServiceID, so ChMajor is 7 and ChMinor is 1. Example: "0.101.7-1.1234" takes the numbers
        /// from the lookup of service 1234 instead.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            ParseInstanceID();

            int delimitPos;

            // Param.ServiceID is null when the instance ID has fewer than four dot-separated
            // parts. Param.ChannelNumber is also unset in that case, so the numbers are left as
            // they are.
            if (string.IsNullOrEmpty(Param.ServiceID) && string.IsNullOrEmpty(Param.ChannelNumber))
            {
                // No channel number to parse.
            }
            else if (string.IsNullOrEmpty(Param.ServiceID))
            {
                // <version 0.5> : "{ChannelNumber}"
                delimitPos = Param.ChannelNumber.IndexOf('-');
                // With no '-' after the first character, the whole text is parsed. "11" gives
                // ChMajor 11 and leaves ChMinor at its previous value. "-5" has its dash at
                // position 0 and parses as -5.
                if (delimitPos > 0)
                {
                    // int.Parse throws FormatException on text such as "7a-1", and the exception
                    // propagates out of SetID.
                    ChMajor = int.Parse(Param.ChannelNumber.Substring(0, delimitPos));
                    ChMinor = int.Parse(Param.ChannelNumber.Substring(delimitPos + 1));
                }
                else
                {
                    ChMajor = int.Parse(Param.ChannelNumber);
                }
            }
            else // Param.ServiceID is valid
            {
                // <version 1.5> : ServiceID will be provided by EPF (as same as TileID)
                // <version 2.5> : "{ChannelNumber}.{ServiceID}"
                SetMajorMinorByServiceID(Param.ServiceID);
            }

            // A source not listed here leaves ChannelName and AntennaMode as they were.
            switch (Param.Source)
            {
                // RF (ATV, DTV), TV+
                case EParamSource.RF:
                case EParamSource.TVPlus:
                {
                    ChannelName = LiveTVUtil.GetChannelNameByTVService(Param.ServiceID);
                    AntennaMode = Singleton<TVServiceManager>.GetInstance().GetAntennaMode().ToString();
                    break;
                }
                // Digital STB (HDMI)
                case EParamSource.HDMI:
                {
                    // The HDMI name lookup uses the numbers parsed above, not a service ID.
                    ChannelName = LiveTVUtil.GetChannelNameBySLive(Param.SourceType, ChMajor, ChMinor);
                    // For example, port 2 gives "HDMI2".
                    AntennaMode = "HDMI" + Param.HdmiPort;
                    break;
                }
            }

            TryToGetLogoPath();

            // Exactly one element is created, and it becomes current at once.
            Elements = new Element[] { new DefaultChElement(this) };
            CurrentElement = Elements[0];

            SetupRemoveTileMenu();
        }

        /// <summary>
        /// Param is replaced each time. With fewer than four dot-separated parts, only the defaults
        /// of a new LiveTVParameter remain, and parts after the fourth are ignored.
        /// </summary>
        private void ParseInstanceID()
        {
            Param = new LiveTVParameter();
            string[] arrInstanceID = InstanceID.Split('.');
            if (arrInstanceID != null && arrInstanceID.Length >= 4)
            {
                LiveTVParameter.ResolveSourceValue(arrInstanceID[0], ref Param);
                // Default Channel Type (defined by EPF and Origination)
                Param.DefaultChType = LiveTVParameter.ResolveDefChTypeValue(arrInstanceID[1]);
                Param.ChannelNumber = arrInstanceID[2];
                Param.ServiceID = arrInstanceID[3];
            }
            DumpLiveTVParameter();
        }

        /// <summary>
        /// When the service is not found, ChMajor, ChMinor and isDigitalRFChannel keep their
        /// previous values.
        /// </summary>
        private void SetMajorMinorByServiceID(string serviceID)
        {
            ServiceData service = Singleton<TVServiceManager>.GetInstance().GetServiceData(serviceID);
            if (service != null)
            {
                ChMajor = service.GetMajor();
                ChMinor = service.GetMinor();

                switch (service.GetChannelType())
                {
                    case ChannelType.DTV:
                    case ChannelType.CDTV:
                    case ChannelType.SDTV:
                    {
                        isDigitalRFChannel = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A TV source is keyed by service ID. Other sources are keyed by the numbers, so major 7
        /// and minor 1 give "7-1". Both out values are overwritten, so only the latest download ID
        /// is matched later.
        /// </summary>
        public void TryToGetLogoPath()
        {
            SLiveManager slm = Singleton<SLiveManager>.GetInstance();
            if (Param.SourceType == ESourceType.TV)
            {
                // S-Live TV Source ID
                slm.RequestMsoChannelLogo(Param.SourceType, Param.ServiceID, out logoPath, out logoDownloadID);
            }
            else
            {
                // Non-S-Live Source ID
                slm.RequestMsoChannelLogo(Param.SourceType, string.Format("{0}-{1}", ChMajor, ChMinor), out logoPath, out logoDownloadID);
            }
        }

        /// <summary>
        /// Only the channel numbers are refreshed here. ChannelName and the logo are not re-read.
        /// The element is updated before UpdateItem, the same order the logo event uses.
        /// </summary>
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            Logger.Debug(string.Format("[{0}] ServiceCount: {1}", InstanceID, eventArgs.TotalServiceData));
            Logger.Info(string.Format("update channel number. {0}", ID));

            SetMajorMinorByServiceID(Param.ServiceID);

            CurrentElement?.Update();
            UpdateItem();
        }

        /// <summary>
        /// A LiveUpdateComplete event only re-requests the logo. A redraw happens only through the
        /// ThumbnailDownloadComplete branch, once the matching download ID arrives.
        /// </summary>
        public void OnSLiveEvent(SLiveEventArgs eventArgs)
        {
            switch (eventArgs.EventName)
            {
                case HybridcastEvent.ThumbnailDownloadComplete:
                    {
                        // event_param1: mso_download_id
                        if (logoDownloadID == eventArgs.param1)
                        {
                            Logger.Info(string.Format("update channel logo. {0}", ID));
                            Singleton<SLiveManager>.GetInstance().GetMsoChannelLogo(logoDownloadID, out logoPath);
                            CurrentElement?.Update();
                            UpdateItem();
                        }
                        break;
                    }
                case HybridcastEvent.LiveUpdateComplete:
                    {
                        TryToGetLogoPath();
                        break;
                    }
                default:
                    break;
            }
        }

        private void DumpLiveTVParameter()
        {
            Logger.Debug(string.Format("[LiveTV Parameter: {0}]", ID));
            Logger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            Logger.Debug(string.Format("    - DefaultChType ({0})", Param.DefaultChType));
            Logger.Debug(string.Format("    - ChannelNumber ({0})", Param.ChannelNumber));
            Logger.Debug(string.Format("    - ServiceID     ({0})", Param.ServiceID));
        }

        /// <summary>
        /// The two checks can return early, and then no KPI select is sent. RF tunes by service ID.
        /// HDMI passes only the major number as text, so channel 7-1 is sent as "7". TV+ falls to
        /// the default branch, which logs an error but still sends the KPI select.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            if (ExceptionCase.CheckSelectedAction(CLASS_ID, Param) == false)
            {
                return;
            }

            // EPF Server Error: EPF will sends the wrong response after changing region or reseting channels.
            //  - EPF will sends 'hdmi' tile with 'tvplus' parameter.
            //  - A refresh is needed.
            if (ExceptionCase.LaunchViaEPG(Param.Source, null, Param.ServiceID) == true)
            {
                return;
            }

            Logger.Debug(string.Format("Changing Channel >>>>> {0}.{1} -> ({2}-{3}, {4})", Param.Source, Param.HdmiPort, ChMajor, ChMinor, Param.ServiceID));

            switch (Param.Source)
            {
                case EParamSource.RF:
                {
                    LiveTVUtil.ChangeSourceAndServiceID(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.ServiceID);
                    break;
                }
                case EParamSource.HDMI:
                {
                    LiveTVUtil.LaunchMbrRequest(Param.Source, Param.HdmiPort, Param.MbrIndex, true, ChMajor.ToString());
                    break;
                }
                default:
                {
                    Logger.Error("(Not implemented) changing source & channel.");
                    break;
                }
            }

            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Only Most watched and Recent tiles get the remove-channel menu item. Any other type
        /// drops an existing menu and sets it to null.
        /// </summary>
        private void SetupRemoveTileMenu()
        {
            if (Param.DefaultChType == EParamDefChType.MostWatched || Param.DefaultChType == EParamDefChType.Recent)
            {
                // Remove Channel from a list
                CurrentElement.Menu = new List<MenuItem>();
                CurrentElement.Menu.Add(new MenuItemRemoveChannelTileMenu(this));
            }
            else if (CurrentElement.Menu != null)
            {
                CurrentElement.Menu.Clear();
                CurrentElement.Menu = null;
            }
        }

        public override string ContentType()
        {
            return LiveTVKPI.ContentType(Param.Source);
        }

        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(Param.Source, Param.HdmiPort, Param.MbrIndex);
        }

        /// <summary>
        /// The parent's title text is used only when the parent's current element is a
        /// ChLayerElement; otherwise the result is an empty string.
        /// </summary>
        public override string AcceleratorSectionInfo()
        {
            // For LIVE TV channels, the default_accelerator_section_info (ATV, DTV, HDMIn) will be an empty string.
            if (Parent != null && Parent.CurrentElement != null && Parent.CurrentElement is ChLayerElement)
            {
                ChLayerElement parentElement = Parent.CurrentElement as ChLayerElement;
                // NOTE: the section info should be same with the main UI text
                return parentElement.TitleText;
            }
            return "";
        }

        public override string AcceleratorType()
        {
            return "channel";
        }

        /// <summary>
        /// For example, a Recent tile with service "1234", name "News" and channel 7-1 gives
        /// "RF_Recent-1234,News,7-1" on RF or TV+. On other sources it gives
        /// "STB_Recent-,News,7-1".
        /// </summary>
        public override string AcceleratorInfo()
        {
            if (Param.Source == EParamSource.RF || Param.Source == EParamSource.TVPlus)
            {
                return string.Format("RF_{0}-{1},{2},{3}-{4}", Param.DefaultChType, Param.ServiceID, ChannelName, ChMajor, ChMinor);
            }
            else
            {
                return string.Format("STB_{0}-,{1},{2}-{3}", Param.DefaultChType, ChannelName, ChMajor, ChMinor);
            }
        }

        /// <summary>
        /// This is the factory method that the component registration wraps in a ComponentAgent.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompDefaultCh(parent, instanceId);
        }
    }
}
