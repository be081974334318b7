/*
 * Layer element whose UI JSON does not depend on detection state; each Update takes the
 * MusicIDLayer resource data.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
	internal sealed class MusicIDLayerElement : Element
	{
		public MusicIDLayerElement(Entity parent) : base(parent)
		{
		}

		public override void Update()
		{
			this.UIJson = ResourceMusicID.Data(ResourceMusicID.EUIType.MusicIDLayer);
		}
	}
}
