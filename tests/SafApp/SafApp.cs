using System;
using LitJson;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;

namespace Tests.SafApp
{
    /// <summary>
    /// Prints "seal ready" when SAF reports the Seal service ready. An app-control request's extra data asks:
    /// vconf=KEY (prints the key's value read through the service), watch=KEY (prints each change of the key),
    /// launch=APPID (launches the app through the service), to=APPID text=TEXT (sends the text to that app's
    /// SAF/TEST port). A message to its own SAF/TEST port is printed with the port it came from.
    /// </summary>
    class App : SAFUIApplication
    {
        const string PortName = "SAF/TEST";
        MessagePort port;

        App() : base(true, true, WindowMode.Opaque)
        {
        }

        protected override void OnCreate()
        {
            SealReadyEvent += (s, ready) => Console.WriteLine("seal ready " + ready);
            base.OnCreate();
            port = new MessagePort(PortName, false);
            port.MessageReceived += (s, e) => Console.WriteLine("message from " + e.Remote.AppId + "/" + e.Remote.PortName + ": text=" + e.Message.GetItem<string>("text"));
            port.Listen();
        }

        protected override void OnAppControlReceived(AppControlReceivedEventArgs e)
        {
            base.OnAppControlReceived(e);
            var extra = e.ReceivedAppControl.ExtraData;
            if (extra.TryGet("vconf", out string key))
                Console.WriteLine("vconf " + key + " = " + SealVconf.GetVconfString(key));
            if (extra.TryGet("watch", out string watched))
                SealVconf.setOnChangeHandler(watched, v => Console.WriteLine("changed " + watched + " = " + ((JsonData)v)["rsp"]["return"]));
            if (extra.TryGet("launch", out string appId))
                Console.WriteLine("launch " + appId + " " + SealAul.LaunchApp(appId));
            if (extra.TryGet("to", out string to))
            {
                var message = new Bundle();
                message.AddItem("text", extra.Get<string>("text"));
                port.Send(message, to, PortName);
            }
        }

        static void Main(string[] args) => new App().Run(args);
    }
}
