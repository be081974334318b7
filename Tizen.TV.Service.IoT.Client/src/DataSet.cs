/*
 * Event-argument types that each carry one immutable snapshot to event handlers: a device status,
 * the URI of a property update, a client event type with a description, a changed
 * basic-information property, or a mode execution outcome. Each assigns its readonly fields once
 * in its constructor and exposes them directly, so handlers can read the fields but never reassign
 * them.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.IoT.Client
{
    public class DeviceStatusEventArgs : EventArgs
    {
        public readonly DeviceStatus State;
        public DeviceStatusEventArgs(DeviceStatus state)
        {
            State = state;
        }
    }
    public class PropertyEventArgs : EventArgs
    {
        public readonly string URI; //last update uri
        public PropertyEventArgs(string uri)
        {
            URI = uri;
        }
    }

    public class ClientEventArgs : EventArgs
    {
        public readonly ClientEventType Type;
        public readonly string Description;
        public ClientEventArgs(ClientEventType type, string description)
        {
            Type = type;
            Description = description;
        }
    }
    public class BasicInformationEventArgs : EventArgs
    {
        public readonly string Type;
        public readonly string ChangedProperty;
        public BasicInformationEventArgs(string type, string changedProperty)
        {
            Type = type;
            ChangedProperty = changedProperty;
        }
    }

    /// Event arguments for ModeActionExecution event
    /// When all applicable devices are controlled with action request, this event is raised.
    /// Event handler will return the execution result.
    public class ModeExecutionEventArgs : EventArgs
    {
        public readonly bool IsSuccess;
        /// <summary>
        /// Stored as the caller passed it, with no copy or null check, so later changes to that
        /// collection show through to handlers.
        /// </summary>
        public readonly IEnumerable<IDevice> FailedDevices;

        public ModeExecutionEventArgs(bool isSuccess, IEnumerable<IDevice> failedDevices)
        {
            IsSuccess = isSuccess;
            FailedDevices = failedDevices;
        }
    }
}
