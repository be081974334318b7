/*
 * Declares callback delegate types: one takes an Int32 event code, three take a DeviceModel, one
 * takes a group and an index.
 */
using System;

namespace org.tizen.mycontents
{
    public delegate void DataReadyDelegate(Int32 eventType);
    public delegate void DeviceConnect(DeviceModel device);
    public delegate void DeviceDisConnect(DeviceModel device);
    public delegate void DeviceUpdate(DeviceModel device);
    public delegate void GridViewFocusChage(Int32 group, Int32 index);
}
