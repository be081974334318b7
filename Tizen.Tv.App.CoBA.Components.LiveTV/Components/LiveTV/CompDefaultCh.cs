/*
 * Shows one default-channel tile whose content comes entirely from its dot-separated instance ID.
 * SetID parses that ID into a LiveTVParameter. It takes the channel numbers from the service data
 * when a service ID is present and otherwise from the channel-number text. It then looks up the
 * channel name and antenna mode by source, requests a channel logo, builds a single element and
 * attaches the remove-tile menu. The constructor registers the tile with SLiveManager and
 * TVServiceManager, and OnExit unregisters it. Service list changes reread the numbers, and a
 * finished logo download with the matching ID refreshes the logo.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Component = Tizen.TV.Service.CoBA.Core.Component;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompDefaultCh : Component, IServiceListChangedListener, ISLiveEventListener
    {
        public new const string CLASS_ID = "s/livetv.default_ch";

        /// <summary>
        /// Replaced by a new object on every SetID, so its values always reflect the current
        /// instance ID.
        /// </summary>
        public LiveTVParameter Param = null;

        public string ChannelName = null;
        public int ChMajor = 0;
        public int ChMinor = 0;
        public string AntennaMode = null;

        /// <summary>
        /// Only ever set to true, in SetMajorMinorByServiceID, for DTV, CDTV and SDTV channel
        /// types.
        /// </summary>
        public bool isDigitalRFChannel = false;
        public string logoPath = null;
        /// <summary>
        /// Stays -1 until RequestMsoChannelLogo fills it; OnSLiveEvent matches completed downloads
        /// against this ID.
        /// </summary>
        public int logoDownloadID = -1;

        public CompDefaultCh(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The full parse and setup run before the listeners below are registered.
            SetID(InstanceID);

            Singleton<SLiveManager>.GetInstance().RegisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().RegisterServiceListChangedHandler(this);
        }

        /// <summary>
        /// Only logs; all unregistering happens in OnExit.
        /// </summary>
        ~CompDefaultCh()
        {
            FSLogger.Debug("CompLiveTV Destructor " + ID);
        }

        public override void OnExit()
        {
            base.OnExit();

            // Removes the two registrations made in the constructor, so the managers stop calling
            // back into this tile.
            Singleton<SLiveManager>.GetInstance().UnregisterEventHandler(this);
            Singleton<TVServiceManager>.GetInstance().UnregisterServiceListChangedHandler(this);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);
            m_control = null;

            ParseInstanceID();

            // Without a service ID the number comes from the instance ID text: "7-2" gives major 7
            // and minor 2, "11" gives major 11 and leaves minor unchanged. Non-numeric text makes
            // Int32.Parse throw. Without a channel number either, the numbers are left as they are.
            if (string.IsNullOrEmpty(Param.ServiceID) && string.IsNullOrEmpty(Param.ChannelNumber))
            {
                // No channel number to parse.
            }
            else if (string.IsNullOrEmpty(Param.ServiceID))
            {
                int index = Param.ChannelNumber.IndexOf('-');
                if (index > 0)
                {
                    ChMajor = Int32.Parse(Param.ChannelNumber.Substring(0, index));
                    ChMinor = Int32.Parse(Param.ChannelNumber.Substring(index + 1));
                }
                else
                {
                    ChMajor = Int32.Parse(Param.ChannelNumber);
                }
            }
            else
            {
                SetMajorMinorByServiceID(Param.ServiceID);
            }

            // Sources other than RF, TVPlus and HDMI leave ChannelName and AntennaMode unchanged.
            // For HDMI, the antenna mode is "HDMI" followed by the port, e.g. port 2 gives
            // "HDMI2".
            switch (Param.Source)
            {
                case ParamSource.RF:
                case ParamSource.TVPlus:
                    ChannelName = LiveTVUtil.GetChannelNameByTVService(Param.ServiceID);
                    AntennaMode = Singleton<TVServiceManager>.GetInstance().GetAntennaMode().ToString();
                    break;
                case ParamSource.HDMI:
                    ChannelName = LiveTVUtil.GetChannelNameBySLive(Param.SourceType, ChMajor, ChMinor);
                    AntennaMode = "HDMI" + Param.HdmiPort;
                    break;
            }

            // Runs after the channel numbers are set, because non-TV sources key the logo request
            // by those numbers.
            TryToGetLogoPath();
            // CurrentElement must be set here because SetupRemoveTileMenu dereferences it.
            Elements = new Element[] { new DefaultChElement(this) };
            CurrentElement = Elements[0];

            SetupRemoveTileMenu();
        }

        private void ParseInstanceID()
        {
            // A fresh object ensures no field from a previous instance ID carries over.
            Param = new LiveTVParameter();

            // At least four dot-separated parts are needed, in the order source, default channel
            // type, channel number, service ID. With fewer, Param keeps its defaults and SetID
            // parses no channel number.
            string[] id = InstanceID.Split('.');
            if (id != null && id.Length >= 4)
            {
                // Fills Param in place through ref instead of returning a value.
                LiveTVParameter.ResolveSourceValue(id[0], ref Param);
                Param.DefaultChType = LiveTVParameter.ResolveDefChTypeValue(id[1]);
                Param.ChannelNumber = id[2];
                Param.ServiceID = id[3];
            }
            DumpLiveTVParameter();
        }

        /// <summary>
        /// When no service data is found, ChMajor, ChMinor and isDigitalRFChannel keep their
        /// previous values.
        /// </summary>
        private void SetMajorMinorByServiceID(string serviceID)
        {
            ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetServiceData(serviceID);
            if (serviceData != null)
            {
                ChMajor = serviceData.GetMajor();
                ChMinor = serviceData.GetMinor();

                switch (serviceData.GetChannelType())
                {
                    case ChannelType.DTV:
                    case ChannelType.CDTV:
                    case ChannelType.SDTV:
                        isDigitalRFChannel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Both out values are overwritten on each call. The TV source is keyed by service ID, and
        /// other sources by "major-minor", e.g. major 7 and minor 2 give "7-2".
        /// </summary>
        public void TryToGetLogoPath()
        {
            SLiveManager slive = Singleton<SLiveManager>.GetInstance();
            if (Param.SourceType == SourceType.TV)
            {
                slive.RequestMsoChannelLogo(Param.SourceType, Param.ServiceID, out logoPath, out logoDownloadID);
            }
            else
            {
                slive.RequestMsoChannelLogo(Param.SourceType, string.Format("{0}-{1}", ChMajor, ChMinor), out logoPath, out logoDownloadID);
            }
        }

        /// <summary>
        /// Rereads the numbers for the same service ID, because a rebuilt service list can renumber
        /// the channel. It then redraws the element and the item.
        /// </summary>
        public void OnServiceListChanged(ServiceListChangedEventArgs eventArgs)
        {
            FSLogger.Debug(string.Format("[{0}] ServiceCount: {1}", InstanceID, eventArgs.TotalServiceData));

            FSLogger.Info("update channel number. " + ID);
            SetMajorMinorByServiceID(Param.ServiceID);
            CurrentElement?.Update();
            UpdateItem();
        }

        public void OnSLiveEvent(SLiveEventArgs eventArgs)
        {
            switch (eventArgs.EventName)
            {
                case Tizen.TV.Broadcast.Hybridcast.HybridcastEvent.ThumbnailDownloadComplete:
                    // Ignores downloads that other components started; only the download ID from
                    // this tile's last request applies.
                    if (logoDownloadID == eventArgs.param1)
                    {
                        FSLogger.Info("update channel logo. " + ID);
                        // Replaces logoPath with the downloaded logo before redrawing.
                        Singleton<SLiveManager>.GetInstance().GetMsoChannelLogo(logoDownloadID, out logoPath);

                        CurrentElement?.Update();
                        UpdateItem();
                    }
                    break;
                // A new request can give a new download ID; the redraw waits for the matching
                // ThumbnailDownloadComplete.
                case Tizen.TV.Broadcast.Hybridcast.HybridcastEvent.LiveUpdateComplete: // reload channel logo
                    TryToGetLogoPath();
                    break;
            }
        }

        private void DumpLiveTVParameter()
        {
            FSLogger.Debug("[LiveTV Parameter: " + ID + "]");
            FSLogger.Debug(string.Format("    - Source ({0}), HdmiPort ({1}/{2})", Param.Source, Param.HdmiPort, Param.MbrIndex));
            FSLogger.Debug(string.Format("    - DefaultChType ({0})", Param.DefaultChType));
            FSLogger.Debug("    - ChannelNumber (" + Param.ChannelNumber + ")");
            FSLogger.Debug("    - ServiceID     (" + Param.ServiceID + ")");
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // Selection stops here when the check fails, or when the next call launches through
            // the EPG instead.
            if (!ExceptionCase.CheckSelectedAction(CLASS_ID, Param))
            {
                return;
            }
            if (ExceptionCase.LaunchViaEPG(Param.Source, null, Param.ServiceID))
            {
                return;
            }
            FSLogger.Debug(string.Format("Changing Channel >>>>> {0}.{1} -> ({2}-{3}, {4})", Param.Source, Param.HdmiPort, ChMajor, ChMinor, Param.ServiceID));
            switch (Param.Source)
            {
                case ParamSource.RF:
                    // RF tunes by service ID; HDMI launches an MBR request with only the major
                    // number as text.
                    LiveTVUtil.ChangeSourceAndServiceID(Param.Source, Param.HdmiPort, Param.MbrIndex, Param.ServiceID, false);
                    break;
                case ParamSource.HDMI:
                    LiveTVUtil.LaunchMbrRequest(Param.Source, Param.HdmiPort, Param.MbrIndex, true, ChMajor.ToString());
                    break;
                default:
                    FSLogger.Error("(Not implemented) changing source & channel.");
                    break;
            }

            // Sent for every selection that gets past the two early returns, including sources
            // that only log an error.
            KPIManager.SendSelect(this);
        }

        private void SetupRemoveTileMenu()
        {
            // Only MostWatched and Recent tiles can be removed. On The Wall the menu item still
            // exists but is hidden.
            if (Param.DefaultChType == ParamDefChType.MostWatched || Param.DefaultChType == ParamDefChType.Recent)
            {
                CurrentElement.Menu = new List<MenuItem>();
                CurrentElement.Menu.Add(new MenuItemRemoveChannelTileMenu(this));

                if (FSSystemProperty.IsTheWall)
                {
                    foreach (MenuItem menu in CurrentElement.Menu)
                    {
                        menu.Visible = false;
                    }
                }
            }
            else
            {
                // Other types clear any list left from an earlier SetID before dropping it, so the
                // element ends up with no menu.
                if (CurrentElement.Menu != null)
                {
                    CurrentElement.Menu.Clear();
                }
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

        public override string AcceleratorSectionInfo()
        {
            // The section name is the title of the parent's current channel-layer element; any
            // other parent state gives an empty string.
            if (Parent != null && Parent.CurrentElement != null && Parent.CurrentElement is ChLayerElement)
            {
                ChLayerElement chLayerElemnet = Parent.CurrentElement as ChLayerElement;
                return chLayerElemnet.TitleText;
            }
            return "";
        }

        public override string AcceleratorType()
        {
            return "channel";
        }

        public override string AcceleratorInfo()
        {
            if (Param.Source == ParamSource.RF || Param.Source == ParamSource.TVPlus)
            {
                // For example, DefaultChType Recent, service ID "s1", name "News" and channel 7-2
                // give "RF_Recent-s1,News,7-2". The other branch gives "STB_Recent-,News,7-2",
                // with no service ID.
                return string.Format("RF_{0}-{1},{2},{3}-{4}", Param.DefaultChType, Param.ServiceID, ChannelName, ChMajor, ChMinor);
            }
            else
            {
                return string.Format("STB_{0}-,{1},{2}-{3}", Param.DefaultChType, ChannelName, ChMajor, ChMinor);
            }
        }

        /// <summary>
        /// This is the method that Factory wraps in a DelegateFork under CLASS_ID.
        /// </summary>
        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompDefaultCh(parent, instanceId);
        }
    }
}
