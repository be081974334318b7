/*
 * Configures NUI views by reflection, reading and writing layout members such as Layout,
 * LayoutingRequired and the width and height specifications by name rather than through compiled
 * accessors. GetDummyLayout builds a LinearLayout by type name from the NUI assembly and sets its
 * alignment and orientation from cached enum values; SetLayout attaches the result to a view.
 * Every public helper returns quietly on a null view and catches all exceptions, passing messages
 * to TNLog.E, so no caller ever sees a throw. The getters return -1 whenever the value cannot be
 * read.
 */
using System.Reflection;

namespace Tizen.TV.NUI
{
    internal static class LayoutUtil
    {
        /// <summary>
        /// The assembly that holds Tizen.NUI.Animation; LinearLayout is created by name from this
        /// same assembly.
        /// </summary>
        private static Assembly assembly = Assembly.GetAssembly(typeof(Tizen.NUI.Animation));
        /// <summary>
        /// These four fields cache enum values read from LinearLayout's nested types. They start
        /// null, are filled on the first successful GetDummyLayout call and are then shared by all
        /// later calls.
        /// </summary>
        private static object horizontal = null;
        private static object vertical = null;
        private static object top = null;
        private static object centerhorizontal = null;

        /// <summary>
        /// Picks which alignment and orientation GetDummyLayout writes onto the new layout; DEFAULT
        /// matches no switch case, so the layout keeps the values it was created with.
        /// </summary>
        public enum LayoutType
        {
            DEFAULT,
            ALIGN_TOP_N_ORIENTATION_VERTICAL,
            ALIGN_TOP_N_ORIENTATOIN_HORIZONATL,
            ALIGN_CENTERHORIZONTAL_ORIENTATION_VERTICAL,
            ALIGN_CENTERHORIZONTAL_ORIENTATION_HORIZONTAL,
            ALIGN_TOP
        }

        /// <summary>
        /// Returns a new LinearLayout object configured for the given type, or null if any
        /// reflection step throws. Each call creates a fresh instance, so two views never share one
        /// layout.
        /// </summary>
        private static object GetDummyLayout(LayoutType type)
        {
            object result = null;
            try
            {
                // CreateInstance returns null when the type name is not found. The GetType call
                // that follows then throws, and the catch turns the result into null.
                result = assembly.CreateInstance("Tizen.NUI.LinearLayout");

                // The Orientation and Alignment enum members are static fields, so GetValue
                // ignores the instance argument. The null checks mean each lookup runs only until
                // it first succeeds.
                if (horizontal == null)
                {
                    horizontal = result.GetType().GetNestedType("Orientation", BindingFlags.Public | BindingFlags.NonPublic).GetField("Horizontal").GetValue(result);
                }
                if (vertical == null)
                {
                    vertical = result.GetType().GetNestedType("Orientation", BindingFlags.Public | BindingFlags.NonPublic).GetField("Vertical").GetValue(result);
                }

                if (top == null)
                {
                    top = result.GetType().GetNestedType("Alignment", BindingFlags.Public | BindingFlags.NonPublic).GetField("Top").GetValue(result);
                }

                if (centerhorizontal == null)
                {
                    centerhorizontal = result.GetType().GetNestedType("Alignment", BindingFlags.Public | BindingFlags.NonPublic).GetField("CenterHorizontal").GetValue(result);
                }

                // Both properties must be found before anything is written. If either is missing,
                // the layout is still returned, but with its default settings.
                PropertyInfo orientationProperty = result.GetType().GetProperty("LinearOrientation", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                PropertyInfo alignmentProperty = result.GetType().GetProperty("LinearAlignment", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                if (orientationProperty != null && alignmentProperty != null)
                {
                    // For example, ALIGN_CENTERHORIZONTAL_ORIENTATION_VERTICAL writes the cached
                    // CenterHorizontal alignment and Vertical orientation.
                    switch (type)
                    {
                        case LayoutType.ALIGN_TOP_N_ORIENTATION_VERTICAL:
                            alignmentProperty.SetValue(result, top);	
                            orientationProperty.SetValue(result, vertical);
                            break;
                        case LayoutType.ALIGN_TOP_N_ORIENTATOIN_HORIZONATL:
                            alignmentProperty.SetValue(result, top);	
                            orientationProperty.SetValue(result, horizontal);
                            break;
                        case LayoutType.ALIGN_CENTERHORIZONTAL_ORIENTATION_VERTICAL:
                            alignmentProperty.SetValue(result, centerhorizontal);	
                            orientationProperty.SetValue(result, vertical);
                            break;
                        case LayoutType.ALIGN_CENTERHORIZONTAL_ORIENTATION_HORIZONTAL:
                            alignmentProperty.SetValue(result, centerhorizontal);	
                            orientationProperty.SetValue(result, horizontal);
                            break;
                        // Only the alignment is set here, so orientation stays at the layout's
                        // default.
                        case LayoutType.ALIGN_TOP:
                            alignmentProperty.SetValue(result, top);	
                            break;
                    }
                }
                else
                {
                    TNLog.E("orientation : " + orientationProperty + ", alignment : " + alignmentProperty);
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
                // Any failure, including a missing nested type or field, discards the partly built
                // object so that callers get null.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Replaces the view's Layout with a fresh layout of the requested type. Callers choose the
        /// arrangement through LayoutType instead of naming LinearLayout directly.
        /// </summary>
        public static void SetLayout(Tizen.NUI.BaseComponents.View view, LayoutType type)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                // The lookup matches both public and non-public instance properties named Layout
                // on the view's runtime type.
                PropertyInfo po = view.GetType().GetProperty("Layout", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                if (po != null)
                {
                    object o = GetDummyLayout(type);
                    po.SetValue(view, GetDummyLayout(type));
                    return;
                }
                else
                {
                    TNLog.E("SetLayout po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Reads the view's current layout and invokes its RequestLayout method by reflection.
        /// Nothing happens beyond the TNLog.E call if the view has no layout.
        /// </summary>
        public static void RequestLayout(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                // This lookup matches only non-public instance properties, so a view type that
                // exposes Layout publicly takes the "po is null" branch.
                PropertyInfo layoutProperty = view.GetType().GetProperty("Layout", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (layoutProperty != null)
                {
                    // The null-conditional means a view whose Layout is null yields a null
                    // MethodInfo instead of throwing.
                    MethodInfo mi = layoutProperty.GetValue(view)?.GetType().GetMethod("RequestLayout", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                    if (mi != null)
                    {
                        TNLog.E(mi.ToString());
                        // The Layout property is read a second time, and that value becomes the
                        // target of the invoke.
                        mi.Invoke(layoutProperty.GetValue(view), null);
                        return;
                    }
                    else
                    {
                        TNLog.E("RequestLayout mi is null");
                    }
                }
                else
                {
                    TNLog.E("RequestLayout po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes the boolean flag to the view's non-public LayoutingRequired property. A missing
        /// property or a failed set only reaches TNLog.E.
        /// </summary>
        public static void SetLayoutingRequired(Tizen.NUI.BaseComponents.View view, bool flag)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutingRequired", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, flag);
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutingRequired po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes the integer straight to the non-public LayoutHeightSpecificationFixed property;
        /// the value is passed through without any range check.
        /// </summary>
        public static void SetLayoutHeightSpecificationFixed(Tizen.NUI.BaseComponents.View view, int value)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecificationFixed", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, value);
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutHeightSpecificationFixed po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Reads LayoutHeightSpecificationFixed and converts it to int by parsing its string form.
        /// </summary>
        public static int GetLayoutHeightSpecificationFixed(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return -1;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecificationFixed", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    // For example, a stored value of 120 becomes "120" and parses back to 120. A
                    // null value or text that is not an integer throws, and the catch then leads
                    // to -1.
                    return int.Parse(po.GetValue(view).ToString());
                }
                else
                {
                    TNLog.E("GetLayoutHeightSpecificationFixed po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
            // -1 is returned for a null view, a missing property and any exception alike, so
            // callers cannot tell these cases from a stored -1.
            return -1;
        }

        /// <summary>
        /// Works like the height setter above, but on LayoutWidthSpecificationFixed.
        /// </summary>
        public static void SetLayoutWidthSpecificationFixed(Tizen.NUI.BaseComponents.View view, int value)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecificationFixed", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, value);
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutWidthSpecificationFixed po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Works like the height getter: it parses the value's string form and returns -1 on a null
        /// view, a missing property or any exception.
        /// </summary>
        public static int GetLayoutWidthSpecificationFixed(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return -1;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecificationFixed", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    return int.Parse(po.GetValue(view).ToString());
                }
                else
                {
                    TNLog.E("GetLayoutWidthSpecificationFixed po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
            return -1;
        }

        /// <summary>
        /// Writes -2 to the non-public LayoutHeightSpecification property; -2 is the value this
        /// helper uses for wrap content.
        /// </summary>
        public static void SetLayoutHeightSpecificationAsWrapConent(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecification", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, -2);
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutHeightSpecificationAsWrapConent po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes -1 to LayoutHeightSpecification; -1 is the value this helper uses for match
        /// parent.
        /// </summary>
        public static void SetLayoutHeightSpecificationAsMatchParent(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecification", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, -1);
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutHeightSpecificationAsMatchParent po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes -2 to LayoutWidthSpecification, the same value the height helper uses, and then
        /// passes a confirmation message to TNLog.E.
        /// </summary>
        public static void SetLayoutWidthSpecificationAsWrapContent(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecification", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, -2);
                    TNLog.E("SetLayoutWidthSpecification : WrapContent");
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutWidthSpecificationAsWrapContent po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes -1 to LayoutWidthSpecification, the width counterpart of the match-parent height
        /// helper.
        /// </summary>
        public static void SetLayoutWidthSpecificationAsMatchParent(Tizen.NUI.BaseComponents.View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecification", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic);

                if (po != null)
                {
                    po.SetValue(view, -1);
                    TNLog.E("SetLayoutWidthSpecification : MatchParent");
                    return;
                }
                else
                {
                    TNLog.E("SetLayoutWidthSpecificationAsMatchParent po is null");
                }
            }
            catch (global::System.Exception e)
            {
                TNLog.E(e.Message);
            }
        }
    }
}
