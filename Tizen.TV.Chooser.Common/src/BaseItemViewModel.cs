/*
 * Extends ViewModelBase without adding state; the constructor passes its view straight to the base
 * class and logs the call.
 */
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.NUI.Components;

using Tizen.TV.NUI.MVP;
using Tizen.TV.NUI.GraphicsView;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Chooser.Common
{
    public class BaseItemViewModel : ViewModelBase
    {
        public BaseItemViewModel(IBaseView view)
            : base(view)
        {
            ChooserLogger.Log("");
        }
    }
}
