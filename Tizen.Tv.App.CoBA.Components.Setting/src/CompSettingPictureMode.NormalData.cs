using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed partial class CompSettingPictureMode
    {
        /// <summary>
        /// The list the tile cycles through when no Dim mode applies: the normal modes that Avoc offers for the
        /// current source, keyed from 0 in their order (as FirstScreen's twin builds it).
        /// </summary>
        private void UpdateNormalData()
        {
            int i = 0;
            foreach (PictureModeCommon.PictureMode mode in pictureTypeData.Where(p => p.Value == PictureType.NormalType).Select(p => p.Key))
            {
                if (FlagPictureModeOffered(mode))
                {
                    pictureModeData.Add(i++, new PictureModeData() { pictureMode = mode, element = ElementByPictureMode(mode) });
                }
            }
        }

        private bool FlagPictureModeOffered(PictureModeCommon.PictureMode mode)
        {
            using (new CheckDeadlock("FlagPictureModeOffered"))
            {
                LibavocEnum.AvocErrore result = Avocd.AvocCheckPictureModeByMode((LibavocEnum.AvocPictureModee)mode);
                FSLogger.Debug($"AvocCheckPictureModeByMode {mode}: {result}");
                return result == LibavocEnum.AvocErrore.AVOC_ERROR_NONE;
            }
        }
    }
}
