/*
 * Holds a guidance string and, through its own PropertyChanged subscription made in the
 * constructor, forwards every property change to the delegate registered with BindCmd, passing it
 * the stored footModel field.
 */
using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    class EditModeViewModel : ModelBase
    {
        public string Guidence
        {
            set
            {
                guidence = value;
                SetProperty<string>(ref guidence, value);
            }
            get
            {
                return guidence;
            }
        }

        private FootModel footModel = null;
        private string guidence = "";

        public EditModeViewModel()
        {
            Logger.E("FootViewModel");
            PropertyChanged += ChangeContent;
        }

        public delegate void UpdateInforAera(FootModel footModel);
        private UpdateInforAera cb;

        /// <summary>
        /// Replaces any earlier delegate; ChangeContent calls whatever is stored here, so binding
        /// must happen before a property changes.
        /// </summary>
        public void BindCmd(UpdateInforAera cb)
        {
            this.cb = cb;
        }
        public void ChangeContent(object sender, PropertyChangedEventArgs arg)
        {
            Logger.E("Footview model ChangeContent");
            cb(footModel);
        }
    }

}
