/*
 * Contract for registering a list of Bixby chooser entries under a presentation State.
 */
using System.Collections.Generic;
using Tizen.Uix.Bixby;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
	public interface IBixbyHandler
	{
		void AddBixbyChooser(State state, List<BixbyChooserEntity> actionList);
	}
}
