/*
 * One chooser entry: a JSON UI string plus focus, unfocus and select hooks, which do nothing
 * unless a subclass overrides them.
 */
using System.Runtime.CompilerServices;


namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public class BixbyChooserEntity
    {
        public string UIJson { get; set; }

        public virtual void OnFocused()
        {
        }

        public virtual void OnUnfocused()
        {
        }

        public virtual void OnSelected()
        {
        }
    }
}
