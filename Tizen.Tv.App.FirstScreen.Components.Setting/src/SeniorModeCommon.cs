/*
 * Runs the senior-mode check through Avocd and, depending on its result, either returns false at
 * once or shows a gray-dimmed message box with a single OK button and returns true. The return
 * value tells the caller whether the notice was shown.
 */
using System.Collections.Generic;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.Speaker;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// SeniorModeCommon class
    /// </summary>
    public sealed class SeniorModeCommon
    {
        /// <summary>
        /// Show disable infomation
        /// </summary>
        /// <returns>bool</returns>
        public static bool ShowDisableInfomation()
        {
            // Check if need check
            using (new CheckDeadlock("AvocCheckSeniorMode"))
            {
                // Only the result value 1 skips the notice; any other value falls through to show
                // it. The check runs inside a CheckDeadlock scope that ends before any UI work
                // starts.
                if (Avocd.AvocCheckSeniorMode() == (LibavocEnum.AvocErrore)1)
                {
                    return false;
                }
            }

            List<Button> button = new List<Button>()
            {
                // OK
                new Button(ResourceSeniorMode.Text(ResourceSeniorMode.ETextType.Ok), null),
             };

            // Message
            string title = ResourceSeniorMode.Text(ResourceSeniorMode.ETextType.SeniorModeSetup);
            string message = ResourceSeniorMode.Text(ResourceSeniorMode.ETextType.FunctionNotAvailable);

            // create message box
            var messageBox = new MessageBox(title, message, button, 0, MessageBox.DimType.Gray);

            // show
            messageBox.Show();

            return true;
        }
    }
}
