/*
 * Thin EdenImageView subclass whose disposal override discards any exception thrown while the base
 * class disposes.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    public class FSEdenImageView : EdenImageView
    {
        /// <summary>
        /// EdenImageView resolves and loads this URL during construction.
        /// </summary>
        public FSEdenImageView(string url) : base(url)
        {

        }

        public FSEdenImageView() : base()
        {

        }

        ~FSEdenImageView()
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
