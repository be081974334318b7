using System;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.Ambient;

namespace Tests.AmbientContentApp
{
    /// <summary>
    /// An ambient content app: on its launch request it shows the BackgroundImage, prints its font colour, then tells
    /// the ambient host that its first rendering finished and that it needs a download; a BackgroundMusic track is played.
    /// </summary>
    class App : NUIContentAppBase
    {
        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);
            e.ReceivedAppControl.ExtraData.TryGet("BackgroundImage", out string image);
            Window.Instance.GetDefaultLayer().Add(new ImageView(image) { Name = "Background", Size = new Size(1920, 1080, 0) });
            Console.WriteLine("font " + GetFontColor());
            NotiFirstRenderFinished();
            NotiDownloadState(EDownloadType.E_MESSAGE_NEED_DOWNLOAD);
            if (e.ReceivedAppControl.ExtraData.TryGet("BackgroundMusic", out string track))
                PlayAudio(track, true);
        }

        static void Main(string[] args) => new App().Run(args);
    }
}
