/*
 * Defines the empty-state component of the search layer, registered under "s/search.layer.empty".
 * Its only element is an EmptyElement, which the constructor also makes current. Alloc is the
 * delegate Factory hands to the version manager.
 */
using System;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    /// <summary>
    /// Search Component
    /// </summary>
    public sealed class CompSearchEmpty : Component
    {
        // CLASS_ID definition
        public static readonly string CLASS_ID = "s/search.layer.empty";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"> Parent component </param>
        /// <param name="instanceId">this component's id. format. (class) + (0 - N) ex) s/Search + 0 </param>
        public CompSearchEmpty(Component parent, String instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // With a single element, index 0 is the only valid current element.
            Elements = new[] { (Element)new EmptyElement(this) };
            this.CurrentElement = Elements[0];
        }

        /// <summary>
        /// Only logs when the collector finalizes the instance and frees nothing.
        /// </summary>
        ~CompSearchEmpty() {
            FSLogger.Debug($"CompSearchEmpty Destructor");
        }

        /// <summary>
        /// Component Alloc function
        /// </summary>
        /// <param name="parent">Parent Component</param>
        /// <param name="instanceId">own instance id</param>
        public static Component Alloc(Component parent, String instanceId) => new CompSearchEmpty(parent, instanceId);
    }
}
