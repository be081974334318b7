using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A check box: a box with an optional text that is checked and unchecked in turn each time it
    /// is selected (Return, or a touch).
    /// </summary>
    public class CheckBox : Selection
    {
        private static CheckBox CreateInstance()
        {
            return new CheckBox();
        }

        /// <summary>
        /// Creates a check box without attributes; they are given later through Update.
        /// </summary>
        public CheckBox()
        {
        }

        /// <summary>
        /// Creates a check box with the attributes of a style (C_Checkbox_White, C_Checkbox_WhiteText,
        /// C_Checkbox_WhiteTextMultiline).
        /// </summary>
        public CheckBox(string style) : base(style, typeof(CheckBox).Name)
        {
        }

        /// <summary>
        /// Creates a check box with the given attributes.
        /// </summary>
        public CheckBox(CheckBox.Attributes attr = null) : base(attr, typeof(CheckBox).Name)
        {
        }

        /// <summary>
        /// The attributes of a check box; they are those of every selection control.
        /// </summary>
        public class Attributes : Selection.Attributes
        {
            public Attributes() : base()
            {
            }

            public Attributes(CheckBox.Attributes attrs) : base(attrs)
            {
            }

            public override Control.Attributes Clone()
            {
                return new CheckBox.Attributes(this);
            }
        }

        /// <summary>
        /// Selecting the box turns its check state over and plays the click motion.
        /// </summary>
        protected override void OnSelected()
        {
            TNLog.D("ProcessSelect current check state = " + this.CheckState.ToString());
            this.CheckState = !this.CheckState;

            PlayClickMotion();
        }
    }
}
