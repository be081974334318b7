using System;
using System.Runtime.CompilerServices;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// RadioButton group controls are for identify which radio button that are checked.  Only one radio button within a group can be checked.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    /// This will be deprecated after API7.
    /// Use Tizen.NUI.Components instead.
    /// @cond TIZEN_PRIVATE
    [Obsolete("Deprecated in API7. Use Tizen.NUI.Components instead")]
    public class RadioButtonGroup : SelectionGroup
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public RadioButtonGroup()
        {
        }

        /// <summary> Gets the RadioButton item by index. </summary>
        /// <param name="index">The index of the RadioButton in the group.</param>
        /// <returns>RadioButton object at the given index.</returns>
        /// <since_tizen> 3 </since_tizen>
        public RadioButton GetItemByIndex(int index)
        {
            // A negative index or one beyond the count throws; an item that is not a RadioButton
            // gives null.
            return this.itemGroup[index] as RadioButton;
        }

        /// <summary> Gets the RadioButton item by Id.  </summary>
        /// <param name="id">The Id of the RadioButton.</param>
        /// <returns>RadioButton object with the given Id key.</returns>
        /// <since_tizen> 3 </since_tizen>
        public RadioButton GetItemById(int id)
        {
            // The foreach casts each item, so a non-RadioButton member would throw
            // InvalidCastException. When ids repeat, the first match is returned.
            foreach (RadioButton radio in this.itemGroup)
            {
                if (radio.Id == id)
                {
                    return radio;
                }
            }

            return null;
        }

        /// <summary>
        /// This API should be used only for Tizen.TV.UIControls.XML2CS.Parser
        /// </summary>
        /// <remarks>
        /// Add a RadioButton object to the RadioButtonGroup.
        /// </remarks>
        /// <param name="radio">A reference to the RadioButton object.</param>
        /// <since_tizen> 3 </since_tizen>
        public void Add(RadioButton radio)
        {
            AddSelection(radio);
            // The back-reference is set after registration so the button can report its group
            // through ItemGroup.
            radio.ItemGroup = this;
        }

        /// <summary>
        /// This API should be used only for Tizen.TV.UIControls.XML2CS.Parser
        /// </summary>
        /// <remarks>
        /// Remove a RadioButton object from the buttongroup.
        /// </remarks>
        /// <param name="radio">A reference to the RadioButton object.</param>
        /// <since_tizen> 3 </since_tizen>
        public void Remove(RadioButton radio)
        {
            RemoveSelection(radio);
            radio.ItemGroup = null;
        }

        /// <summary>
        /// This API is an internal function to handle selection operation.
        /// </summary>
        /// <param name="selection">selection in the group which is selected.</param>
        protected override void SelectionHandler(Selection selection)
        {
            RadioButton radio = selection as RadioButton;
            // A selection from outside this group leaves every member unchanged.
            if (!itemGroup.Contains(radio))
            {
                TNLog.D("It is not in RadioButtonGroup");
                return;
            }

            foreach (RadioButton item in this.itemGroup)
            {
                if (item != radio)
                {
                    // Every other member is unchecked, so at most one button stays checked. The
                    // selected button keeps its own state, which OnSelected sets.
                    item.CheckState = false;
                }
            }
        }
    }
    /// @endcond


    /// <summary>
    /// The RadioButton class. It displays Radio buttons.
    /// The RadioButton class contains this structure:
    /// <code>
    ///      0~n) UnCheck ImageName
    ///      0~n) Check ImageName
    /// </code>
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    /// This will be deprecated after API7.
    /// Use Tizen.NUI.Components instead.
    /// @cond TIZEN_PRIVATE
    [Obsolete("Deprecated in API7. Use Tizen.NUI.Components instead")]
    public class RadioButton : Selection
    {
        private static RadioButton CreateInstance()
        {
            return new RadioButton();
        }

        static RadioButton()
        {
        }

        /// <summary>
        /// Creates an empty RadioButton object.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public RadioButton()
        {

        }

        /// <summary>
        /// Creates RadioButton with style.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="style">Style of RadioButton.</param>
        public RadioButton(string style) : base(style, typeof(RadioButton).Name)
        {
        }

        /// <summary>
        /// Creates RadioButton with attributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="attr">Attributes of RadioButton.</param>
        public RadioButton(RadioButton.Attributes attr = null) : base(attr, typeof(RadioButton).Name)
        {
        }

        /// <summary>
        /// Attributes for the RadioButton class.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class Attributes : Selection.Attributes
        {
            /// <summary>
            /// Creates an empty RadioButton attribute object.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Creates a RadioButton attributes object copied from the given attributes.
            /// </summary>
            /// <param name="attrs">RadioButton Attributes</param>
            /// <since_tizen> 3 </since_tizen>
            public Attributes(RadioButton.Attributes attrs) : base(attrs)
            {
            }

            /// <summary>
            /// Override Control.Attributes.This method is to clone RadioButton.Attributes to RadioButton.Attributes again.
            /// </summary>
            /// <returns>Base class Control.Attributes</returns>
            /// <since_tizen> 3 </since_tizen>
            public override Control.Attributes Clone()
            {
                return new RadioButton.Attributes(this);
            }
        }

        /// <summary>
        /// Get the RadioButtonGroup object that belongs to this radio button.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public RadioButtonGroup ItemGroup
        {
            get
            {
                return this.itemGroup as RadioButtonGroup;
            }

            internal set
            {
                this.itemGroup = value;
            }
        }

        /// <summary>
        /// This API is an internal function.
        /// </summary>
        protected override void OnSelected()
        {
            TNLog.D("ProcessSelect current check state = " + this.CheckState.ToString());
            // Selecting a button that is already checked does nothing, so a radio button cannot be
            // unchecked by selecting it again, and the click motion plays only on a real change.
            if (this.CheckState == false)
            {
                this.CheckState = true;

                PlayClickMotion();
            }
        }
    }
    /// @endcond
}
