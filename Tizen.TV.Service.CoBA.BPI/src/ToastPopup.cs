/*
 * Short notification holding a message and an optional image URL, shown by passing itself to the
 * current BPIBase's ShowToastPopup.
 */
namespace Tizen.TV.Service.CoBA.BPI
{
    public class ToastPopup
    {
        string message;
        string imageUrl = null;

        public ToastPopup(string message)
        {
            this.message = message;
        }

        public string Message()
        {
            return message;
        }

        public string ImageUrl()
        {
            return imageUrl;
        }

        public void SetImageUrl(string imageUrl)
        {
            this.imageUrl = imageUrl;
        }

        public void Show()
        {
            // Needs BPIFactory.AllocInstance to have run, because GetInstance returns null before
            // that.
            BPIFactory.GetInstance().ShowToastPopup(this);
        }
    }
}
