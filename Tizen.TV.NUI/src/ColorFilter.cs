using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A base class to provide color effect.
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public sealed class ColorFilter
    {
        private PropertyMap imageMap;
        private Dictionary<string, Color> shaderUniformsList = new Dictionary<string, Color>();
        private readonly string uniformName = "userColor";
        private bool isDirty = false;
        private Mode modeType = Mode.Multiply;

        /// <summary>
        /// ColorFilter constructor
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public ColorFilter()
        {
            SecurityUtil.CheckPlatFormPrivileges();
        }

        /// <summary>
        /// Color mode to be applied
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public enum Mode
        {
            /// <summary>
            /// Image color will be the result of multiplying image and colorfilter colors
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            Multiply
        }

        /// <summary>
        /// Builds the map lazily. The first call always creates it, and later calls rebuild only
        /// after SetColor has marked it dirty; otherwise the same map instance is returned.
        /// </summary>
        internal PropertyMap Build()
        {
            if (imageMap != null)
            {
                if (isDirty)
                {
                    BuildMap();
                    isDirty = false;
                }
            }
            else
            {
                BuildMap();
                isDirty = false;
            }

            return imageMap;
        }

        /// <summary>
        /// Sets the color filter's color.
        /// </summary>
        /// <param name="targetColor">New filter color</param>
        /// <param name="mode">The mode.</param>
        /// <exception cref="System.ArgumentException">The user parameters are invalid.</exception>
        /// <since_tizen> 5 </since_tizen>
        public void SetColor(Color targetColor, Mode mode = Mode.Multiply)
        {
            if (targetColor == null)
            {
                throw new ArgumentException("The user parameters are invalid.");
            }

            modeType = mode;

            // Only one uniform key is ever stored, so each call overwrites the color instead of
            // adding an entry.
            if (shaderUniformsList.ContainsKey(uniformName))
            {
                shaderUniformsList[uniformName] = targetColor;
            }
            else
            {
                shaderUniformsList.Add(uniformName, targetColor);
            }

            // The color itself is not put into the map; setting the flag makes the next Build
            // recreate the shader map for the current mode.
            isDirty = true;
        }

        /// <summary>
        /// The shader map depends only on the mode; the color reaches the shader separately through
        /// GetUniformsList.
        /// </summary>
        private void BuildMap()
        {
            var map = Interop.Shader.CreateColorFilterShaderMap(modeType);
            var shaderMap = new PropertyMap(map, true);
            imageMap = new PropertyMap();
            imageMap.Add("shader", new PropertyValue(shaderMap));
        }

        internal IDictionary<string, Color> GetUniformsList()
        {
            return shaderUniformsList;
        }
    }
}
