/*
 * Base for the entries of an Element's Menu list. Subclasses set ID, title, title type and voice
 * type through protected setters, while Enable and Visible stay publicly writable and start as
 * true. TitleType starts as Text and VoiceType as None. The virtual hooks do nothing unless
 * overridden, and subclasses must supply Update.
 */
namespace Tizen.TV.Service.CoBA.BPI
{
    public abstract class MenuItem
    {
        public enum MenuTitleType
        {
            Text,
            Image,
            ImageAndText
        }

        public enum VoiceMenuType
        {
            None,       // Voice Menu - none
            Move,       // Voice Menu - Move
            Remove,     // Voice Menu - Remove
            AddToHome,  // Voice Menu - Add to HOME
            ClearAll,   // Voice Menu - Clear all
            Information,  // Voice Menu - Information
        }

        public string ID
        {
            get; protected set;
        }

        public MenuTitleType TitleType
        {
            get; protected set;
        } = MenuTitleType.Text;

        public string Title
        {
            get; protected set;
        }

        public string TitleImage
        {
            get; protected set;
        }

        public bool Enable
        {
            get; set;
        } = true;

        public bool Visible
        {
            get; set;
        } = true;

        public VoiceMenuType VoiceType
        {
            get; protected set;
        } = VoiceMenuType.None;

        protected MenuItem()
        {
        }

        public virtual void OnSelected()
        {
        }

        public virtual void OnFocused()
        {
        }

        public virtual void OnUnfocused()
        {
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public abstract void Update();
    }
}
