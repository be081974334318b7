/*
 * Menu entry that, when selected, runs the caller-supplied add-to-home delegate after the base
 * selection handling. Its title is read from the resource table by Update, which the constructor
 * calls once.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public sealed class AddToHomeMenuItem : CommonMenuItem
    {
        public DelegateAddToHome Handler { get; set; }

        public AddToHomeMenuItem(DelegateAddToHome handler)
        {
            VoiceType = VoiceMenuType.AddToHome;
            Handler = handler;

            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            Handler();
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.EMenuItem.AddToHome);
        }
    }
}
