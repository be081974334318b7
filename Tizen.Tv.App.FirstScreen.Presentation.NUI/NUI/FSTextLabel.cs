/*
 * TextLabel subclass whose only added behavior is a disposal override that discards any exception
 * thrown by TextLabel's own Dispose; both constructors forward their arguments unchanged.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class FSTextLabel : TextLabel
    {
        public FSTextLabel() : base()
        {

        }

        /// <summary>
        /// The given text becomes the label's initial content.
        /// </summary>
        public FSTextLabel(string text) : base(text)
        {

        }
        ~FSTextLabel()
        {

        }

        protected override void Dispose(DisposeTypes type)
        {
            try {
                base.Dispose(type);
            }
            catch (Exception)
            {

            }
        }

        private static int refCnt = 0;
    }
}
