/*
 * Stores a program's media components as an array of lists with one slot per
 * ProgramData.ComponentType, from Video (0) to SuperImpose (3); Max (4) sets the array size. A
 * slot stays null until it is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// ProgramComponentData provides Media component information of an event or a program.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public class ProgramComponentData
    {
        public enum Tag
        {
            STLItem = 0,
            Component = 1
        }

        /// <summary>
        /// Gets or sets component list.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [Tag(Tag.Component)]
        private List<Component>[] _comp = new List<Component>[(int)ProgramData.ComponentType.Max];

        public List<Component>[] comp
        {
            get { return _comp; }
            // Copies list references into the existing array, so the lists stay shared with the
            // caller; an array longer than 4 throws.
            set
            {
                if (_comp == null) _comp = new List<Component>[(int)ProgramData.ComponentType.Max];
                value.CopyTo(_comp, 0);
            }
        }

        /// <summary>
        /// Deep copy: each non-null slot becomes a new list of cloned Components, and null slots
        /// stay null.
        /// </summary>
        public object Clone()
        {
            var res = new ProgramComponentData();
            for (int i = 0; i < (int)ProgramData.ComponentType.Max; i++)
            {
                if (this.comp[i] != null)
                {
                    res.comp[i] = this.comp[i].Select(item => (Component)item.Clone()).ToList();
                }
            }
            return res;
        }
    }
}
