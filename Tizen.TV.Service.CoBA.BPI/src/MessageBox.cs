/*
 * Describes a message box with a title, contents, buttons, an optional image and a dim type, and
 * shows it by handing itself to the current BPIBase's ShowMessageBox. Each Button pairs its text
 * with an optional select handler. Apart from the image, every field is fixed by the constructor
 * and read through a getter method.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class MessageBox
    {
        public class Button
        {
            string text;
            public delegate void ButtonSelectHandler();

            private ButtonSelectHandler handler = null;

            public Button(string text, ButtonSelectHandler handler = null)
            {
                this.text = text;
                // Handler() returns null when no handler was given.
                if (handler != null)
                {
                    this.handler = new ButtonSelectHandler(handler);
                }
            }

            public string Text()
            {
                return text;
            }

            public ButtonSelectHandler Handler()
            {
                return handler;
            }

        }
        private string title;
        private string contents;
        private DimType dim;
        private string imagePath = null;

        private List<Button> listButtons = new List<Button>();
        private int focusButtonIndex = 0;

        public MessageBox(string title, string contents, List<Button> listButtons, int focusButtonIndex = 0, DimType dim = DimType.Gray)
        {
            this.title = title;
            this.contents = contents;
            // Replaces the empty list from the field initializer, so a null argument makes
            // ListButtons return null.
            this.listButtons = listButtons;
            // Not checked against the number of buttons; the default of 0 names the first button.
            this.focusButtonIndex = focusButtonIndex;
            this.dim = dim;
        }


        public string Title()
        {
            return title;
        }

        public string Contents()
        {
            return contents;
        }

        public List<Button> ListButtons()
        {
            return listButtons;
        }

        public int FocusButtonIndex()
        {
            return focusButtonIndex;
        }

        public string Image()
        {
            return imagePath;
        }

        public DimType GetDimType()
        {
            return dim;
        }

        public void SetImage(string imagePath)
        {
            this.imagePath = imagePath;
        }


        public void Show()
        {
            // BPIFactory.AllocInstance must have run first, because GetInstance returns null until
            // then.
            BPIFactory.GetInstance().ShowMessageBox(this);
        }
    }
}
