/*
 * Holds the data for a message box: title, contents, buttons, the index of the button focused
 * first, an optional image and a dim style. Show passes the box to the active backend from
 * BPI.GetInstance, which reads the data back through the accessor methods. Show therefore needs
 * BPI.AllocInstance to have run first.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Presentation
{
    public class MessageBox
    {
        public enum DimType
        {
            Transparent,
            Gray,
            Dim
        }

        public class Button
        {
            public delegate void ButtonSelectHandler();

            private string text;
            private ButtonSelectHandler handler = null;

            public Button(string text, ButtonSelectHandler handler = null)
            {
                this.text = text;
                // A null handler leaves the field null, so Handler() returns null for a button
                // with no action; a non-null handler is wrapped in a new delegate over the same
                // invocation list.
                if (handler != null)
                {
                    this.handler = new ButtonSelectHandler(handler);
                }
            }

            public string Text() { return text; }
            public ButtonSelectHandler Handler() { return handler; }
        }

        public MessageBox(string title, string contents, List<Button> listButtons, int focusButtonIndex = 0, DimType dim = DimType.Gray)
        {
            this.title = title;
            this.contents = contents;
            // The caller's list is kept rather than copied, so later changes to it appear in the
            // box, and passing null makes ListButtons() return null.
            this.listButtons = listButtons;
            this.focusButtonIndex = focusButtonIndex;
            this.dim = dim;
        }

        public string Title() { return title; }
        public string Contents() { return contents; }
        public List<Button> ListButtons() { return listButtons; }
        public int FocusButtonIndex() { return focusButtonIndex; }
        public string Image() { return imagePath; }
        public DimType GetDimType() { return dim; }


        public void SetImage(string imagePath)
        {
            this.imagePath = imagePath;
        }

        public void Show()
        {            
            BPI.GetInstance().ShowMessageBox(this);
        }

        private string title;
        private string contents;
        private string imagePath = null;
        private List<Button> listButtons = new List<Button>();
        private int focusButtonIndex = 0;
        private DimType dim;
    }
}
