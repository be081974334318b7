/*
 * Carries a toast message and an optional image URL; Show hands it to the active backend from
 * BPI.GetInstance, so BPI.AllocInstance must have run first.
 */
using System;

using SystemEnv = System.Environment;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public class ToastPopup
    {
        public ToastPopup(string message)
        {
            this.message = message;
        }

        public string Message() { return message; }
        public string ImageUrl() { return imageUrl;  }

        public void SetImageUrl(string imageUrl)
        {
            this.imageUrl = imageUrl;
        }

        public void Show()
        {
            BPI.GetInstance().ShowToastPopup(this);
        }

        private string message;
        private string imageUrl = null;
    }
}
