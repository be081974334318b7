/*
 * Base for an entry in an Element's Menu list: subclasses set the title, while the enable flag and
 * voice category, which defaults to None, have default values, and the show, hide and select hooks
 * do nothing unless overridden.
 */
namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public abstract class MenuItem
    {
        public enum VoiceMenuType
        {
            None,
            Move,
            Remove,
            AddToHome,
            ClearAll,
            Information
        }

        public string Title { get; protected set; }

        public bool Enable { get; set; } = true;

        public VoiceMenuType VoiceType { get; protected set; } = VoiceMenuType.None;

        public virtual void OnSelected() { }
        public virtual void OnShow() { }
        public virtual void OnHide() { }
        public abstract void Update();
    }
}
