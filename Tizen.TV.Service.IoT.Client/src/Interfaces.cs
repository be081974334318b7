using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.IoT.Client
{
    /// <summary>
    /// Basic information shared by places, groups, devices and modes.
    /// </summary>
    public interface IBase
    {
        event EventHandler<BasicInformationEventArgs> OnBasicInformationUpdate;
        string Id { get; }
        string Name { get; }
        string Nickname { get; }
        string Icon { get; }
        void RemoveAllBasicInformationEventtHandler();
    }

    /// <summary>
    /// An iot client made by ClientFactory.Create.
    /// </summary>
    public interface IClient
    {
        event EventHandler<ClientEventArgs> OnClientUpdate;
        string SSOUid { get; }
        IEnumerable<string> ConnectedDeviceTypes { get; }
        IEnumerable<IPlace> Places(OrderingOption option);
        IEnumerable<IDevice> Devices(OrderingOption option, string filterType = "no filtering");
        IEnumerable<IMode> Modes(OrderingOption option);
        ClientStatus GetClientStatus();
        bool GetConnectionStatus();
        IPlace FindPlace(string placeId);
        IGroup FindGroup(string groupId);
        IDevice FindDevice(string deviceId);
        IMode FindMode(string modeId);
        string GetUIMetadata(string mnmn, string vid);
        void RequestAccessoryList();
        void RemoveAllClientEventHandler();
    }

    public interface IPlace : IBase
    {
        IEnumerable<IGroup> Groups { get; }
        IEnumerable<IMode> Modes(OrderingOption option);
    }

    public interface IGroup : IBase
    {
        bool IsDefaultGroup { get; }
        IEnumerable<IDevice> Devices(OrderingOption option, string filterType = "no filtering");
    }

    public interface IDevice : IBase
    {
        event EventHandler<PropertyEventArgs> OnPropertyUpdate;
        event EventHandler<DeviceStatusEventArgs> OnStatusUpdate;
        string DeviceType { get; }
        DeviceStatus Status { get; }
        IPlace Place { get; }
        IGroup Group { get; }
        int CardColor { get; }
        IEnumerable<IResource> Resources { get; }
        IEnumerable<INotification> Notifications { get; }
        void Subscribe(string[] uris);
        void Unsubscribe(string[] uris);
        void SetValue(string uri, string propertyName, string value);
        string GetValue(string uri, string propertyName);
        void RequestValueRefresh(string uri);
        void RefreshAllValues();
        void RefreshAllValues(string uri);
        void SetAppLaunchCondition(string appid, Tuple<string, string>[] bundles, Condition condition);
        void UnsetAppLaunchCondition(string appid, Condition condition);
        void RemoveAllPropertyUpdateEventHandler();
        void RemoveAllStatusUpdateEventHandler();
    }

    public interface IMode : IBase
    {
        event EventHandler<ModeExecutionEventArgs> OnExecutionUpdate;
        IPlace Place { get; }
        IEnumerable<IDevice> Devices(OrderingOption option, string filterType = "no filtering");
        void Execute();
        void RemoveAllExecutionUpdateEventHandler();
    }

    /// <summary>
    /// A resource of a device, named by its URI, holding properties.
    /// </summary>
    public interface IResource
    {
        string URI { get; }
        bool IsSubscribed { get; }
        IEnumerable<IProperty> Properties { get; }
    }

    public interface IProperty
    {
        string Name { get; }
        string Value { get; }
    }

    /// <summary>
    /// A notification type of one device, to which applications register.
    /// </summary>
    public interface INotification
    {
        NotificationType Type { get; }
        void RegisterApp(string appId);
        void UnregisterApp(string appId);
        bool IsRegistered(string appId);
    }
}
