/*
 * Base for the region creators: each subclass returns an ordered list of setting component class
 * ids, and the protected helpers append optional entries only when device configuration supports
 * them.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public abstract class LayerListCreator
    {
        protected readonly string AITECH_CLASS_ID = "s/setting.layer.aitech";
        protected readonly string DEVICE_MANAGER_CLASS_ID = "s/setting.layer.devicemanager";

        public abstract List<string> ComponentList();

        /// <summary>
        /// Appends the auto motion component only when the AutoMotionPlusSupport flag reads true.
        /// </summary>
        protected void AddAutoMotion(List<string> componentList)
        {
            bool ret;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.AutoMotionPlusSupport, out ret);
            FSLogger.Debug(string.Format("KEY_AUTO_MOTION_MODE_SUPPORT: {0}", ret));
            
            if (ret)
                componentList.Add(CompSettingAutoMotion.CLASS_ID);
        }

        /// <summary>
        /// Any KEY_MAX_PIP_NUM other than 1 appends PIP and returns true; for example 2 adds it,
        /// while 1 returns false and leaves the list unchanged.
        /// </summary>
        protected bool AddPip(List<string> componentList)
        {
            int numberOfDisplay;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_MAX_PIP_NUM, out numberOfDisplay);
            FSLogger.Debug("numberOfDisplay: " + numberOfDisplay);
            
            if (numberOfDisplay == 1) {
                FSLogger.Debug("PIP func does not supported");
                return false;
            } else 
                componentList.Add(CompSettingPip.CLASS_ID);
            return true;
        }
    }
}
