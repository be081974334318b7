/*
 * Carries an optional NUI key event and an optional parameter object for a command; KeyEv can be
 * replaced after construction, while Parameter is read-only but virtual.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.SAF
{
    public class CommandEventArgs
    {
        private object parameter;
        private View.KeyEventArgs keyEv;

        /// <param name="e">the key event</param>
        /// <param name="para">mostly used parameter</param>
        public CommandEventArgs(View.KeyEventArgs e = null, object para = null)
        {
            parameter = para;
            keyEv = e;
        }

        /// <summary>
        /// A single argument that is not a View.KeyEventArgs resolves here and is stored as the
        /// parameter, with no key event.
        /// </summary>
        public CommandEventArgs(object para)
        {
            parameter = para;
            keyEv = null;
        }

        public View.KeyEventArgs KeyEv { get { return keyEv; } set { keyEv = value; } }
        public virtual object Parameter { get { return parameter; } }
    }
}
