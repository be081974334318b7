/*
 * Bundles the edited source, its fixed display strings and the list of device entries.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    internal class EditSourceUserData
    {
        public EditSourceInfo editSourceInfo;
        public FixedInfo fixedInfo;
        public List<DeviceData> deviceDataList;
    }
}
