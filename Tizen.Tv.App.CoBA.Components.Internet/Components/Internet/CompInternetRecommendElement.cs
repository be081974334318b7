/*
 * Renders a recommended-site tile for its parent component. On each Update the element looks up
 * the recommend data by the parent's instance id. If the data is missing or has no source URL, the
 * parent is hidden and UIJson becomes null. Otherwise the parent is made visible and gets a
 * preview built from the title and source URL.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.Tv.App.CoBA.Components.Internet;
using static Tizen.Tv.App.CoBA.Components.Internet.ResourceInternet;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    class CompInternetRecommendElement : Element
    {
        CompInternetRecommend parent = null;

        public CompInternetRecommendElement(Entity entity) : base(entity)
        {
            // Holds the entity only when it is a CompInternetRecommend; UIData reads its instance
            // id and visibility through this field.
            parent = entity as CompInternetRecommend;
        }

        public override void Update()
        {
            UIJson = UIData();
            // Logged only when a preview was built, since a hidden tile leaves UIJson null.
            if(!string.IsNullOrEmpty(UIJson))
                FSLogger.Debug(UIJson);
        }

        string UIData()
        {
            InternetRecommendData data = InternetRecommendManager.GetInstance().InternetDataById(parent.InstanceID);
            // An empty srcUrl counts the same as no data, because it is the only image the preview
            // would show.
            if(data == null || string.IsNullOrEmpty(data.srcUrl))
            {
                FSLogger.Debug("Visible False!");
                parent.Visible = false;
                return null;
            }

            parent.Visible = true;
            var inputData = new ResourceInternet.InputData();
            inputData.title = data.title;
            inputData.focused_icon = data.srcUrl;
            FSLogger.Debug("Recommend:" + inputData.title);
            FSLogger.Debug("Recommend:" + inputData.focused_icon);
            return ResourceInternet.Data(ResourceInternet.UIType.PREVIEW, inputData);
        }
    }
}
