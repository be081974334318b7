/*
 * A ModelBase view model whose update and change-notification methods have empty bodies; the
 * constructor only writes a log entry.
 */
using Tizen.TV.Service.SAF;

namespace org.tizen.mycontents
{
    class MainViewModel : ModelBase
    {
        public MainViewModel()
        {
            Logger.E("FootViewModel");
        }
        public void UpdateValue(FootModel value)
        {
        }
        public void ChangeContent(object sender, PropertyChangedEventArgs arg)
        {
        }
        public void Update()
        {            
        }
    }

}
