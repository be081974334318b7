/*
 * Holds the footer's counters and its current FootModel, which are fed by the EventMediator
 * messages subscribed in the constructor. Whenever a property change is raised, the FootModel is
 * handed to a callback installed through BindCmd. Count and type messages write the backing fields
 * directly, while a SetFootviewModel message stores the model and goes through SetProperty.
 */
using MyContents.Common;

using Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    class FootViewModel:ModelBase
    {
        public FootViewModel()
        {
            Logger.E("FootViewModel");
            // Each handler casts its payload, so a message that carries another type throws
            // InvalidCastException inside the handler.
            EventMediator.On("SetFootviewModel", setValue);
            EventMediator.On("UsbDeviceCountChange", onUsbDeviceChange);
            EventMediator.On("ContentCountChange", onContentCountChange);
            EventMediator.On("FilterChange", onContentTypeChange);
            // ChangeContent calls cb without a null check, so BindCmd must run before any property
            // change is raised.
            PropertyChanged += ChangeContent;
        }
        private void onContentTypeChange(object o) { 
            Logger.E("[FootViewModel] onContentTypeChange  type:"+(int)o);
            // This writes the field, not the ContentType property, so this message does not lead
            // to a change notification.
            contentType = (int)o;
        }
        private void onContentCountChange(object o)
        {
            Logger.E("[FootViewModel] onContentCountChange  count:" + (int)o);
            ContentCount = (int)o;
        }

        private void onUsbDeviceChange(object o)
        {
            Logger.E("[FootViewModel] onUsbDeviceChange ");
            usbDeviceCount = (int)o;
        }
        private void setValue(object o)
        {
            Logger.E("[FootViewModel]  setValue ");
            FootModel footModle = (FootModel)o;
            footModel = footModle;
            SetProperty<FootModel>(ref footModel, footModle, "footModel");
        }

        public delegate void UpdateInforAera(FootModel footModel);

        private FootModel footModel;

        private UpdateInforAera cb;


        public int UsbDeviceCount
        {
            set
            {
                usbDeviceCount = value;
            }
            get
            {
                return usbDeviceCount;
            }
        }


        public int ContentCount
        {
            set
            {
                contentCount = value;
            }
            get
            {
                return contentCount;
            }
        }
        public int ContentType
        {
            set
            {
                contentType = value;
            }

            get
            {
                return contentType;
            }
        }

        private int usbDeviceCount = 0;
        private int contentCount = 0;
        private int contentType= 0;
        
        public void UpdateValue(FootModel value)
        {
            // No notification is raised here; the new model is passed on only at the next
            // ChangeContent call.
            footModel = value;
        }

        public void BindCmd(UpdateInforAera cb)
        {
            this.cb = cb;
        }
        public void ChangeContent(object sender,PropertyChangedEventArgs arg)
        {
            Logger.E("[FootViewModel] ChangeContent");
            cb(footModel);
        }
    }
}
