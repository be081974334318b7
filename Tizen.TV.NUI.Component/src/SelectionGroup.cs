using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A group of selection controls (radio buttons, check boxes). The group keeps its members in
    /// the order they were added and hears when one of them becomes checked; a subclass decides
    /// in SelectionHandler what that means for the others.
    /// </summary>
    public class SelectionGroup
    {
        /// <summary>
        /// The members, in the order they were added.
        /// </summary>
        protected List<Selection> itemGroup = new List<Selection>();

        /// <summary>
        /// The number of members.
        /// </summary>
        public int Count
        {
            get
            {
                return itemGroup.Count;
            }
        }

        /// <summary>
        /// The member's place in the group; -1 for a control that is not in it.
        /// </summary>
        public int GetIndex(Selection selection)
        {
            return itemGroup.IndexOf(selection);
        }

        /// <summary>
        /// Adds a member once; a null or already added control is ignored.
        /// </summary>
        protected void AddSelection(Selection selection)
        {
            if (selection == null || itemGroup.Contains(selection))
            {
                return;
            }

            itemGroup.Add(selection);
            selection.StateChangeEvent += OnSelectionStateChanged;
        }

        /// <summary>
        /// Removes a member; a control that is not in the group is ignored.
        /// </summary>
        protected void RemoveSelection(Selection selection)
        {
            if (selection == null || !itemGroup.Remove(selection))
            {
                return;
            }

            selection.StateChangeEvent -= OnSelectionStateChanged;
        }

        /// <summary>
        /// Called when a member has become checked.
        /// </summary>
        protected virtual void SelectionHandler(Selection selection)
        {
        }

        private void OnSelectionStateChanged(object sender, Selection.StateChangeEventArgs e)
        {
            // Only a change to checked concerns the group; unchecking a member changes no other.
            if (e.EventType == Selection.SelectionEventType.CheckChanged && e.CheckState)
            {
                SelectionHandler(sender as Selection);
            }
        }
    }
}
