using System.Linq;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed partial class CompSettingPictureMode
    {
        /// <summary>
        /// The list the tile cycles through when no Dim or PC mode applies: the normal modes, then the calibrated ones
        /// that Avoc offers for the current source, keyed from 0 in that order.
        /// </summary>
        private void UpdateNormalData()
        {
            int i = 0;
            var modes = pictureTypeData.Where(p => p.Value == EPictureType.NormalType || (p.Value == EPictureType.CalType && FlagPictureModeOffered(p.Key)));
            foreach (PictureModeCommon.EPictureMode mode in modes.Select(p => p.Key))
            {
                pictureModeData.Add(i++, new PictureModeData() { pictureMode = mode, element = ElementByPictureMode(mode) });
            }
        }

        private bool FlagPictureModeOffered(PictureModeCommon.EPictureMode mode)
        {
            using (new CheckDeadlock("FlagPictureModeOffered"))
            {
                LibavocEnum.AvocErrore result = Avocd.AvocCheckPictureModeByMode((LibavocEnum.AvocPictureModee)mode);
                Logger.Debug($"AvocCheckPictureModeByMode {mode}: {result}");
                return result == LibavocEnum.AvocErrore.AVOC_ERROR_NONE;
            }
        }
    }
}
