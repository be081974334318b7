/*
 * Thin ProgressBar subclass with three constructors and a disposal override that swallows any
 * exception from base disposal.
 */
using System;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class FSProgressBar : ProgressBar
    {
        public FSProgressBar(Attributes attrs = null) : base(attrs)
        {

        }
        public FSProgressBar(string style) : base(style)
        {

        }
        /// <summary>
        /// The cast selects the Attributes base constructor, since a bare null would match both the
        /// Attributes and string overloads. A call to new FSProgressBar() binds here rather than to
        /// the overload with an optional parameter.
        /// </summary>
        public FSProgressBar() : base((Attributes)null)
        {

        }
        ~FSProgressBar()
        {

        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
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
