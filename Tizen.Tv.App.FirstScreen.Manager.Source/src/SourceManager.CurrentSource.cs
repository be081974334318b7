/*
 * Works out which input source is active and tells registered listeners when that changes. Config
 * change callbacks (OnChange), start-up and explicit update requests all post
 * OnCurrentSourceEventForMainThreadSwitching through EventManager. That handler resolves an ID
 * with GetCurrentSourceID, which blocks on GetCurrentSourceIDAsync, and hands it to
 * SendCurrentSourceEvent. The resolver maps the CurrentSource and LastService config strings to an
 * ESourceServiceType, then either matches an entry in previousSourceInfoList or builds an ID with
 * GenerateSourceID. As a side effect it updates previousSourceID and previousSourceType, and
 * previousSourceID fills in whenever no ID can be derived, as with app sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Threading.Tasks;

using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.System.Mbr;

using Logger = Tizen.Tv.App.FirstScreen.Common.Logger;
using EventManager = Tizen.Tv.App.FirstScreen.Common.EventManager;
using Config = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;
using Util = Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Manager.Source
{
  partial class SourceManager
  {
    /// <summary>
    /// Last non-null ID the resolver produced. Callers get it in place of a null current ID, for
    /// example while an app source is active, so they still see the last real input.
    /// </summary>
    private string previousSourceID;
    /// <summary>
    /// Service type from the previous resolution. When a new resolution sees a different type, it
    /// requests one more current-source update.
    /// </summary>
    private ESourceServiceType previousSourceType;

    /// <summary>
    /// Origin tag carried in param[0] of the posted event. All three values take the same path in
    /// the handler; the tag is only logged.
    /// </summary>
    private enum ECurrentSourceEvent
    {
      Init,
      Vconf,
      User
    }

    /// <summary>
    /// Config string listener, registered by InitVconf for CurrentSource and LastService, and
    /// ignored while power is off. For CurrentSource, the changed value itself (a plain name or
    /// JSON) goes to the resolver. For LastService, null is passed instead, so the resolver rereads
    /// CurrentSource from config and combines it with the new LastService. Any other key does
    /// nothing.
    /// </summary>
    public void OnChange(Common.Wrapper.Config.ConfigAdapter.EStrKey key, string changedValue)
    {
      Logger.Debug($"DelegateChangeConfigStrHandler : {key}");

      if (!GetInstance().IsPowerOn())
      {
        Logger.Error("POWER OFF ==> Cannot update CurrentSource!!!");
        return;
      }

      switch (key)
      {
        case Config.EStrKey.CurrentSource:
          Logger.Debug($"[{key}] changed value : {changedValue}");
          EventManager.Send(OnCurrentSourceEventForMainThreadSwitching, new EventManager.Object(GetInstance(), ECurrentSourceEvent.Vconf, changedValue), EventManager.Priority.High);
          break;
        case Config.EStrKey.LastService:
          Logger.Debug($"[{key}] changed value : {changedValue}");
          EventManager.Send(OnCurrentSourceEventForMainThreadSwitching, new EventManager.Object(GetInstance(), ECurrentSourceEvent.Vconf, null), EventManager.Priority.High);
          break;
      }
    }

    /// <summary>
    /// Event handler run by EventManager, with param[0] as the origin and param[1] as an optional
    /// config value. TryEnter with a zero timeout means a second event that arrives during
    /// processing is not queued: it sets retryOnCurrentSourceEvent and returns, and the running
    /// call posts one more update when it finishes. A burst of overlapping events therefore
    /// collapses into at most one extra pass.
    /// </summary>
    private static void OnCurrentSourceEventForMainThreadSwitching(EventManager.Object context)
    {

      if (Monitor.TryEnter(lockForOnCurrentSourceEvent, TimeSpan.FromMilliseconds(0)))
      {
        try
        {
          using (new Common.CheckTime($"OnCurrentSourceEvent : {context.param[0]}"))
          {
            ECurrentSourceEvent from = (ECurrentSourceEvent)context.param[0];
            Logger.Debug("ECurrentSourceEvent from : " + from.ToString());

            SourceManager instance = (SourceManager)context.userdata;

            CurrentSourceEventArgs args = null;
            bool process = false;

            switch (from)
            {
              case ECurrentSourceEvent.Init:
              case ECurrentSourceEvent.Vconf:
              case ECurrentSourceEvent.User:
                {
                  string key_value = (string)context.param[1];
                  string sourceID, systemSourceType;
                  // process is the resolver's success flag. On failure no event is sent, even
                  // though args is still built below.
                  process = instance.GetCurrentSourceID(key_value, out sourceID, out systemSourceType);
                  // A null resolved ID falls back to previousSourceID, which the resolver has
                  // already overwritten whenever it found a non-null ID.
                  args = new CurrentSourceEventArgs() { sourceID = sourceID ?? instance.previousSourceID };
                  break;
                }
            }

            if (process)
            {
              instance.SendCurrentSourceEvent(args);
            }

            // A skipped call asked for a retry. The retry is posted as a new event rather than run
            // here, and the flag is cleared after posting.
            if (retryOnCurrentSourceEvent)
            {
              instance._TryToUpdateCurrentSource();
              retryOnCurrentSourceEvent = false;
            }
          }
        }
        finally
        {
          Monitor.Exit(lockForOnCurrentSourceEvent);
        }
      }
      else
      {
        Logger.Error("Already processing... SKIP");
        retryOnCurrentSourceEvent = true;
      }
    }

    /// <summary>
    /// Carries the async resolver's three results, because an async method cannot have out
    /// parameters.
    /// </summary>
    private class CurrentSourceInfoResult
    {
      public bool Result { get; set; } = false;
      public string SourceID { get; set; } = null;
      public string SystemSourceType { get; set; } = null;
    }

    /// <summary>
    /// True when sourceID is the current source: either it equals the resolved ID, or the resolver
    /// returned null and sourceID equals previousSourceID. A null argument throws, and the call
    /// waits for Phase1 so the list is loaded. An ID that is not in previousSourceInfoList goes to
    /// NotifyNonDetectedRemovedSource, which queues it for removal and requests a list refresh, and
    /// the method returns false. A failed resolution or any exception also gives false.
    /// </summary>
    private bool _IsCurrentSource(string sourceID)
    {
      Logger.Debug($"SourceID: {sourceID}");

      if (sourceID == null) throw new NullReferenceException("sourceID is null");

      WaitForReady(EReadyForUse.Phase1);

      try
      {
        bool bRet = false;
        if (!previousSourceInfoList.ContainsKey(sourceID))
        {
          Logger.Error($"Cannot find : {sourceID}");
          NotifyNonDetectedRemovedSource(sourceID);
          return bRet;
        }

        string currentSourceID, systemSourceType;
        if (!GetCurrentSourceID(null, out currentSourceID, out systemSourceType))
        {
          Logger.Error($"Cannot Get Current SourceID!!!");
          return bRet;
        }

        // Example: current "HDMI1/3" and sourceID "HDMI1/3" give true. A null current ID with
        // previousSourceID "TV" and sourceID "TV" also gives true.
        bRet = ((sourceID == currentSourceID) || (currentSourceID == null && sourceID == previousSourceID));

        return bRet;
      }
      catch (Exception ex)
      {
        Logger.Error($"Error : {ex}");
        return false;
      }
    }

    /// <summary>
    /// Turns the info into its ID with GenerateSourceID and delegates to the string overload, so
    /// the same lookup, unknown-ID reporting and fallback rules apply. A null argument throws.
    /// </summary>
    private bool _IsCurrentSource(SourceInfo sourceInfo)
    {
      if (sourceInfo == null) throw new NullReferenceException("sourceInfo is null");

      WaitForReady(EReadyForUse.Phase1);

      string sourceID = GenerateSourceID(sourceInfo);
      return IsCurrentSource(sourceID);
    }

    /// <summary>
    /// Resolves the current ID from config. When the service type string is "app-source" and no ID
    /// was produced, the last real input (previousSourceID) is returned instead. The return value
    /// is still the resolver's success flag, whether or not that substitution happened.
    /// </summary>
    private bool _GetCurrentSourceID(out string sourceID)
    {
      WaitForReady(EReadyForUse.Phase1);

      bool ret;
      string systemSourceType;

      ret = GetCurrentSourceID(null, out sourceID, out systemSourceType);
      if ((sourceID == null) && (systemSourceType == "app-source"))
      {
        sourceID = previousSourceID;
      }

      return ret;
    }

    /// <summary>
    /// Launcher variant that reduces the ID to coarse names, in this branch order. A TV ID under
    /// "tv-service" becomes "RF", or "TVPLUS" if the main profile's current channel is virtual.
    /// "vc-service" becomes "TVPLUS". HDMI IDs pass through unchanged, and "app-source" becomes
    /// null. Any other ID, such as "AV1" or "USB/…", passes through as resolved. A null ID for a
    /// type other than an app source, or any exception, gives false with both outputs null.
    /// </summary>
    private bool _GetCurrentSourceIDForLauncher(out string sourceID, out string systemSourceType)
    {
      WaitForReady(EReadyForUse.Phase1);

      try
      {
        bool ret;
        ret = GetCurrentSourceID(null, out sourceID, out systemSourceType);
        if (sourceID == null && systemSourceType != "app-source")
        {
          throw new Exception("sourceID is null");
        }

        if (sourceID == ESourceType.TV.ToString() && systemSourceType == "tv-service")
        {
          // Stays "RF" if reading the channel type throws, because the catch below only logs.
          sourceID = "RF";

          try
          {
            using (Tizen.TV.Broadcast.TVService.Types.ServiceData serviceData = Util.Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(Profile.Main))
            {
              if (serviceData.GetChannelType() == ChannelType.Virtual)
              {
                sourceID = "TVPLUS";
              }
            }
          }
          catch (Exception ex)
          {
            Logger.Error($"Can't determine current source is TVPlus / RF. {ex.Message}");
          }
        }
        else if (systemSourceType == "vc-service")
        {
          sourceID = "TVPLUS";
        }
        else if (sourceID != null && sourceID.Contains("HDMI"))
        {
          // nothing
        }
        else if (systemSourceType == "app-source")
        {
          sourceID = null;
        }

        string info = $"Converted Current Source ID for Launccher : [{sourceID}]_[{systemSourceType}]";
        Logger.Debug(info);

        return ret;
      }
      catch (Exception ex)
      {
        sourceID = null;
        systemSourceType = null;
        Logger.Error($"Error : {ex}");
        return false;
      }
    }

    /// <summary>
    /// Synchronous wrapper: runs the async resolver on the thread pool and blocks on Task.Result,
    /// so the caller stalls until resolution ends. The resolver catches its own exceptions, so
    /// failures normally arrive as a false flag rather than as a throw here.
    /// </summary>
    private bool GetCurrentSourceID(string key_value, out string sourceID, out string systemSourceType)
    {
      using (new Common.CheckTime($"GetCurrentSourceID"))
      {
        Task<CurrentSourceInfoResult> task = Task.Run(async () => await GetCurrentSourceIDAsync(key_value));
        CurrentSourceInfoResult result = task.Result;

        sourceID = result.SourceID;
        systemSourceType = result.SystemSourceType;

        return result.Result;

      }
    }

    /// <summary>
    /// Resolves the current source into a success flag, an ID and a service type string. bRet
    /// starts true and is cleared only by a failed TV service query, an HDMI ID missing from the
    /// list, an unknown service type, or an exception. For each service type, an existing entry in
    /// previousSourceInfoList with a matching discriminator is preferred; otherwise an ID is built
    /// with GenerateSourceID from a throwaway SourceInfo.
    /// </summary>
    private async Task<CurrentSourceInfoResult> GetCurrentSourceIDAsync(string key_value)
    {
      bool bRet = true;
      string sourceID = null, systemSourceType = null;

      Logger.Debug($"key_value : {key_value}");

      using (new Common.CheckTime($"GetCurrentSourceIDAsync"))
      {
        await Task.Run(() =>
        {
          // With no list yet, the lookups below are skipped and every branch falls through to
          // generating an ID.
          bool empty = false;
          if (previousSourceInfoList.Count == 0)
          {
            Logger.Debug("no list");
            empty = true;
          }

          try
          {
            ESourceServiceType serviceType;
            JObject obj;
            // obj is non-null only when the config value was JSON. The Rvu, Dlna, Widi, Ptp and
            // Usb branches index into it, so a plain-name value for those types throws into the
            // catch below and the result is false.
            GetCurrentServiceTypeInfo(key_value, out serviceType, out obj);

            switch (serviceType)
            {
              case ESourceServiceType.TvService:
                {
                  Tizen.TV.Broadcast.TVService.Types.Source tvSource = (Tizen.TV.Broadcast.TVService.Types.Source)(-1);
                  using (new Common.CheckDeadlock("TVS: GetCurrentSourceInfo"))
                  {
                    ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0);
                    int result = sourceControl.GetCurrentSourceInfo(ref tvSource);
                    // Only a result of 1 counts as success. The break leaves the outer switch with
                    // sourceID still null and bRet false.
                    if (result != 1)
                    {
                      Logger.Error($"Cannot get current source type from GetCurrentSourceInfo!!! result : {result}");
                      bRet = false;
                      break;
                    }
                  }

                  // The TV service source value is cast straight to ESourceType, so the code
                  // relies on the two enums sharing numeric values.
                  ESourceType realSourceType = (ESourceType)tvSource;
                  Logger.Debug($"Source Type : [{realSourceType}]|[{tvSource}]");

                  switch (realSourceType)
                  {
                    case ESourceType.TV:
                    case ESourceType.AV1:
                    case ESourceType.AV2:
                    case ESourceType.AV3:
                    case ESourceType.COMP1:
                    case ESourceType.COMP2:
                    case ESourceType.COMP3:
                      if (!empty)
                      {
                        // When nothing matches, FirstOrDefault returns a default pair whose Key is
                        // null, which leads to generating an ID below. TV and analog lookups match
                        // on type alone, so the first listed entry of that type wins.
                        var pair = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == realSourceType).FirstOrDefault();
                        sourceID = pair.Key;
                      }

                      if (sourceID == null)
                      {
                        SourceInfo sourceInfo = new SourceInfo
                        {
                          SourceType = realSourceType
                        };
                        sourceID = GenerateSourceID(sourceInfo);
                      }
                      break;
                    case ESourceType.HDMI1:
                    case ESourceType.HDMI2:
                    case ESourceType.HDMI3:
                    case ESourceType.HDMI4:
                      if (!empty)
                      {
                        // An HDMI match needs both the type and the current MBR activity index,
                        // because one HDMI port can appear under several activity-suffixed IDs
                        // such as "HDMI1/3".
                        ESourceMbrActivityIndex currentActivityIndex = (ESourceMbrActivityIndex)Mbr.GetActivityIndex();

                        var pair = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == realSourceType).Where(kvp => kvp.Value.MbrActivityIndex == currentActivityIndex).FirstOrDefault();
                        sourceID = pair.Key;
                        Logger.Debug($"Current Activity Index : [{currentActivityIndex}]");
                      }

                      if (sourceID == null)
                      {
                        // The fallback asks MbrManager for the index tied to this source type,
                        // rather than reusing the global current index read above.
                        ESourceMbrActivityIndex currentActivityIndex = MbrManager.GetActivityIndexBySource(realSourceType);
                        Logger.Debug($"Cannot find current sourceID ===> retry to get Current Activity Index : [{currentActivityIndex}]");
                        SourceInfo sourceInfo = new SourceInfo
                        {
                          SourceType = realSourceType,
                          MbrActivityIndex = currentActivityIndex
                        };
                        sourceID = GenerateSourceID(sourceInfo);

                        // Handling HDMI Device when this device was removed
                        SourceInfo result;
                        // A generated HDMI ID must already exist in the list. If it does not,
                        // which is always the case while the list is empty, resolution fails with
                        // a null ID, so an HDMI ID that is not in the list is never reported.
                        GetSourceInfo(sourceID, out result);
                        if (result == null)
                        {
                          Logger.Error($"cannot find [{sourceID}] ---> need to check MBR or non-existent source");
                          sourceID = null;
                          bRet = false;
                        }
                      }
                      break;
                    case ESourceType.PLAYBACK:
                      Logger.Debug("PLAYBACK ---> Set Focus on LiveTV");
                      // Playback is reported as the TV ID.
                      sourceID = ESourceType.TV.ToString();
                      break;
                    default:
                      // An unrecognised TV-service type leaves the ID null while bRet stays true.
                      Logger.Debug($"unknwon source : [{tvSource}]");
                      break;
                  }

                  break;
                }

              case ESourceServiceType.VcService:
                // VC service is reported under the TV ID. _GetCurrentSourceIDForLauncher tells it
                // apart by the "vc-service" type string.
                sourceID = ESourceType.TV.ToString();
                break;
              case ESourceServiceType.Rvu:
                {
                  ESourceType sourceType = ESourceType.RVU;
                  string uuid;
                  string rvuUUID;

                  uuid = obj["uuid"].ToString();
                  string url = obj["url"].ToString();
                  string uiid = obj["uiid"].ToString();

                  // The RVU key is the url followed by "uiid:" and the uiid value; for example,
                  // url "a/" and uiid "7" give "a/uiid:7". This key is compared with UniqueKey.
                  rvuUUID = url + "uiid:" + uiid;

                  if (!empty)
                  {
                    var pair = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == sourceType).Where(kvp => kvp.Value.UniqueKey == rvuUUID).FirstOrDefault();
                    sourceID = pair.Key;
                  }

                  if (sourceID == null)
                  {
                    SourceInfo sourceInfo = new SourceInfo
                    {
                      SourceType = sourceType,
                      UniqueKey = rvuUUID
                    };

                    sourceID = GenerateSourceID(sourceInfo);
                  }

                  break;
                }
              case ESourceServiceType.Dlna:
              case ESourceServiceType.Widi:
                {
                  // DLNA, Widi
                  ESourceType sourceType = (ESourceType)Enum.Parse(typeof(ESourceType), serviceType.ToString().ToUpperInvariant());
                  string uuid;
                  // The ESourceType name comes from upper-casing the service type name (Dlna to
                  // DLNA, Widi to WIDI), and the device is identified by the JSON uuid field.
                  uuid = obj["uuid"].ToString();
                  if (!empty)
                  {
                    var pair = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == sourceType).Where(kvp => kvp.Value.UniqueKey == uuid).FirstOrDefault();
                    sourceID = pair.Key;
                  }

                  if (sourceID == null)
                  {
                    SourceInfo sourceInfo = new SourceInfo
                    {
                      SourceType = sourceType,
                      UniqueKey = uuid
                    };

                    sourceID = GenerateSourceID(sourceInfo);
                  }
                  break;
                }
              case ESourceServiceType.Ptp:
                {
                  ESourceType sourceType = (ESourceType)Enum.Parse(typeof(ESourceType), serviceType.ToString().ToUpperInvariant());
                  string uuid;
                  // PTP devices are keyed by the JSON address_number field.
                  uuid = obj["address_number"].ToString();
                  if (!empty)
                  {
                    var pair = previousSourceInfoList.Where(kvp => kvp.Value.SourceType == sourceType).Where(kvp => kvp.Value.UniqueKey == uuid).FirstOrDefault();
                    sourceID = pair.Key;
                  }

                  if (sourceID == null)
                  {
                    SourceInfo sourceInfo = new SourceInfo
                    {
                      SourceType = sourceType,
                      UniqueKey = uuid
                    };

                    sourceID = GenerateSourceID(sourceInfo);
                  }
                  break;
                }
              case ESourceServiceType.Usb:
                {
                  string mountPath;
                  mountPath = obj["mount_path"].ToString();

                  if (!empty)
                  {
                    // USB entries are matched on UsbDevicePath, while a generated entry puts the
                    // mount path in UniqueKey, so its ID takes the form "USB/<mount path>".
                    var pair = (previousSourceInfoList.Where(kvp => kvp.Value.SourceType == ESourceType.USB).Where(kvp => kvp.Value.UsbDevicePath == mountPath)).FirstOrDefault();
                    sourceID = pair.Key;
                  }

                  if (sourceID == null)
                  {
                    SourceInfo sourceInfo = new SourceInfo
                    {
                      SourceType = ESourceType.USB,
                      UniqueKey = mountPath
                    };

                    sourceID = GenerateSourceID(sourceInfo);
                  }

                  break;
                }
              case ESourceServiceType.AppSource:
                {
                  // An app source has no ID of its own, so previousSourceID keeps the last input.
                  sourceID = null;
                  break;
                }
              default:
                Logger.Debug("unknwon source!!!");
                bRet = false;
                break;
            }

            // The string form returned to callers comes from the SourceServiceType table, and it
            // is set even when bRet is already false.
            systemSourceType = SourceServiceType[serviceType];

            // A null ID never overwrites previousSourceID; this is what lets app sources report
            // the last input.
            if (sourceID != null)
            {
              previousSourceID = sourceID;
            }

            // A type change posts another current-source update. When that pass runs, the type
            // already matches, so it does not chain further.
            if (serviceType != previousSourceType)
            {
              Logger.Debug($"Source Type changed - Prev[{previousSourceType}] Cur[{serviceType}]");
              previousSourceType = serviceType;
              _TryToUpdateCurrentSource();
            }

            Logger.Info("Current SourceID is : " + sourceID);
          }
          catch (Exception ex)
          {
            Logger.Exception(ex);
            bRet = false;
          }
        });

      }

      // Also reached after the catch, carrying whatever ID was set before the exception.
      return new CurrentSourceInfoResult() { Result = bRet, SourceID = sourceID, SystemSourceType = systemSourceType };
    }

    /// <summary>
    /// Turns the current-source config value into a service type. A null json means CurrentSource
    /// is read from config. A value starting with "{" is parsed as JSON, its source_type field
    /// names the type, and the object is returned in obj; otherwise the whole string is the type
    /// name and obj is null. Both names are looked up by value in SourceServiceType, and an
    /// unmatched name stays Unknown. Any exception gives Unknown and a null obj.
    /// </summary>
    private void GetCurrentServiceTypeInfo(string json, out ESourceServiceType serviceType, out JObject obj)
    {
      try
      {
        if (json == null)
        {
          Config.GetInstance().GetConfigStr(Config.EStrKey.CurrentSource, out json);
        }

        string currentSource = null;
        if (json.StartsWith("{"))
        {
          obj = JObject.Parse(json);
          currentSource = obj["source_type"].ToString();
        }
        else
        {
          currentSource = json;
          obj = null;
        }

        string lastService;
        Config.GetInstance().GetConfigStr(Config.EStrKey.LastService, out lastService);

        Logger.Info($"CurrentSource : [{currentSource}]    LastService: [{lastService}]");

        ESourceServiceType current = ESourceServiceType.Unknown;
        var resultForCurSrc = SourceServiceType.Where(kvp => kvp.Value == currentSource).FirstOrDefault();
        // Comparing with the default pair is how "no match" from FirstOrDefault is detected.
        if (!resultForCurSrc.Equals(default(KeyValuePair<ESourceServiceType, string>)))
        {
          current = resultForCurSrc.Key;
        }

        ESourceServiceType last = ESourceServiceType.Unknown;
        var resultForLastSrc = SourceServiceType.Where(kvp => kvp.Value == lastService).FirstOrDefault();
        if (!resultForLastSrc.Equals(default(KeyValuePair<ESourceServiceType, string>)))
        {
          last = resultForLastSrc.Key;
        }

        Logger.Error($"ServiceType -- CurrentSource : [{current}]    LastService : [{last}]");

        // Exceptional handling for VC Service (TvPlus)
        if (current == ESourceServiceType.TvService && last == ESourceServiceType.VcService)
        {
          // Example: CurrentSource "tv-service" with LastService "vc-service" gives VcService. In
          // every other combination the CurrentSource type is used.
          serviceType = last;
          Logger.Debug($"Replace with LastService : [{serviceType}]");
        }
        else
        {
          serviceType = current;
          Logger.Debug($"Keep Current Source Type : [{serviceType}]");
        }
      }
      catch (Exception ex)
      {
        Logger.Debug($"Exception: {ex}");
        serviceType = ESourceServiceType.Unknown;
        obj = null;
      }
    }

    /// <summary>
    /// Drops the event if its ID equals the static lastSentCurrentSourceID. Otherwise it takes a
    /// snapshot of live handlers under the lock and posts one High priority event per handler, so
    /// each handler runs later through EventManager, outside the lock. If power goes off during the
    /// loop, the remaining handlers are skipped and lastSentCurrentSourceID is reset to null, so
    /// the same ID is sent again next time. lastSentCurrentSourceID is updated only after every
    /// post.
    /// </summary>
    private void SendCurrentSourceEvent(CurrentSourceEventArgs e)
    {
      if (e.sourceID == lastSentCurrentSourceID)
      {
        Logger.Error($"Same SourceID : [{e.sourceID}] ==> Do NOT send Event!!!");
        return;
      }

      using (new Common.CheckDeadlock("SendCurrentSourceEvent"))
      {
        List<CurrentSourceEvent> itemList = new List<CurrentSourceEvent>();

        lock (lockForCurrentSourceEvent)
        {
          foreach (var item in currentSourceEventHandler)
          {
            CurrentSourceEvent to;
            // A handler whose target has been collected is skipped here; such entries are pruned
            // only by UnregisterEventHandler.
            item.TryGetTarget(out to);

            if (to != null)
            {
              itemList.Add(to);
            }
          }
        }

        foreach (var item in itemList)
        {
          if (!GetInstance().IsPowerOn())
          {
            Logger.Error("POWER OFF ==> DO NOT SEND Update Event!!!");
            lastSentCurrentSourceID = null;
            return;
          }
          EventManager.Send(
            context =>
            {
              CurrentSourceEvent asyncItem;
              // param[0] holds the handler and param[1] the args, matching the Object built below.
              if ((asyncItem = context.param[0] as CurrentSourceEvent) != null)
              {
                asyncItem.Invoke(context.userdata, context.param[1] as CurrentSourceEventArgs);
              }
            },
            new EventManager.Object(this, item, e), EventManager.Priority.High);
        }

        lastSentCurrentSourceID = e.sourceID;
        Logger.Error($"lastSentCurrentSourceID : [{lastSentCurrentSourceID}]");
      }
    }
  }
}
