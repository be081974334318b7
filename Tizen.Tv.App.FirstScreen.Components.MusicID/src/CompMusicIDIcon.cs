/*
 * Registers a MusicIDIconViewFactory with BPI.GetInstance() when the component runs and
 * unregisters it on exit. On selection it asks the ShazamDataManager singleton to start a music
 * detection. The component holds a single MusicIDIconElement, which is also its current element
 * from construction on. Selection goes on to base handling only if DetectMusic accepts the
 * request; then, unless Valsalin.ShowPopup returns true, it refreshes everything and reports the
 * select through KPIManager.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.MusicID
{
    public sealed class CompMusicIDIcon : Component
    {
        /// <summary>
        /// Passed to the base constructor as this component's class identifier; Alloc creates
        /// instances under this identifier.
        /// </summary>
        public static readonly string CLASS_ID = "s/musicid.layer.musicidicon";

        // MusicIDIcon ViewFactory
        public MusicIDIconViewFactory viewFactory = null;

        public CompMusicIDIcon(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Logger.Error("[MusicID] CompMusicIDIcon");
            /* *** Componentt ***
             * Elements
             * - MusicIDIconElement
             */

            Elements = new Element[1];
            // The element is given this component as its owner.
            Elements[0] = new MusicIDIconElement(this);
            CurrentElement = Elements[0];
        }

        // Destructor
        ~CompMusicIDIcon()
        {
        }

        public override void OnExit()
        {
            // Releases the factory registered in Run and clears the field, so a later Run
            // registers a fresh factory.
            BPI.GetInstance().UnregisterViewFactory(viewFactory);
            viewFactory = null;
            base.OnExit();
        }

        /// <summary>
        /// Alloc Instance of the MusicIDIcon.
        /// MCF call this function.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            Logger.Error("[MusicID] CompIcon::Alloc");
            return new CompMusicIDIcon(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            Logger.Error("[MusicID] CompIcon::Run");
            // Each Run creates a new factory; the registration result is only logged and does not
            // change what happens next.
            viewFactory = new MusicIDIconViewFactory();
            bool retVal = BPI.GetInstance().RegisterViewFactory(viewFactory);
            Logger.Error("[MusicID] RegisterViewFactory return = " + retVal.ToString());

            base.Run(syncCount);
        }

        /// <summary>
        /// Auto run to when focused or long click.
        /// In SideMenu, you should call by AutoRun first.
        /// </summary>
        /// <param name="element"></param>
        public override void OnSelected(Element element)
        {
            Logger.Error("[MusicID] CompIcon::OnSelected]");

            // DetectMusic returns false while a detection or last-result fetch is still pending,
            // so a repeated selection in that time does nothing, not even base handling.
            if(ShazamDataManager.Instance.DetectMusic() == true)
            {
                Logger.Error("Now update all to update title.");
                base.OnSelected(element);

                // When ShowPopup returns true, UpdateAll and the KPI select report are both
                // skipped.
                if (Valsalin.ShowPopup() == true)
                {
                    Logger.Error("[MusicID] CompIcon::Valsalin.ShowPopup()");
                }
                else
                {
                    base.UpdateAll();
                    KPIManager.SendSelect(this);

                }
            }
        }
    }
}
