/*
 * Stores a layout direction for a control and tells subscribers when it changes. The UIDirection
 * setter resolves Inherit by walking up the ancestors to the first ControlBase with a concrete
 * direction, falling back to the system direction. It then raises its own event and pushes the
 * resolved direction down the tree. Traverse recurses through Views and Layers but notifies only
 * ControlBase descendants that are still set to Inherit. Handlers live in a private delegate
 * filled by the event accessors and invoked through OnUIDirectionChange.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.Security;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// ControlBase class. Abstract base class to create your own controls
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public class ControlBase : View
    {
        private UIDirection direction;

        private EventHandler<DirectionChangedEventArgs> UIDirectionChagnedHandler;

        /// <summary>
        /// Constructor for ControlBase class
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public ControlBase()
        {
            SecurityUtil.CheckPlatFormPrivileges();
            
            // A new control starts at Inherit, so it follows its nearest concrete ControlBase
            // ancestor, or the system direction, until a value is assigned.
            direction = UIDirection.Inherit;
        }

        /// <summary>
        /// Event holding direction changed event data.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public class DirectionChangedEventArgs : EventArgs
        {
            private UIDirection parent;
            private UIDirection own;

            /// <summary>
            /// DirectionChangedEventArgs constructor
            /// </summary>
            /// <since_tizen> 5 </since_tizen>
            public DirectionChangedEventArgs(UIDirection parentUIDirection, UIDirection ownUIDirection)
            {
                parent = parentUIDirection;
                own = ownUIDirection;
            }

            /// <summary>
            /// The direction from parent.
            /// </summary>
            public UIDirection ParentUIDirection
            {
                get
                {
                    return parent;
                }
            }

            /// <summary>
            /// The own direction.
            /// </summary>
            public UIDirection OwnUIDirection
            {
                get
                {
                    return own;
                }
            }
        }

        /// <summary>
        /// Set or gets a UIDirection
        /// </summary>
        /// <code>
        /// // Create ControlBase
        /// ControlBase sControlBase = new ControlBase();
        /// sControlBase.UIDirection = UIDirection.RTL;
        /// </code> 
        /// <since_tizen> 5 </since_tizen>
        public UIDirection UIDirection
        {
            get
            {
                return direction;
            }
            set
            {
                // Assigning the current value again does nothing: no event is raised and no
                // children are visited.
                if (value != direction)
                {
                    direction = value;
                    UIDirection newDirection = direction;
                    // Only Inherit needs a lookup. For example, a child of a plain View inside a
                    // ControlBase set to RTL resolves to RTL, because plain Views are skipped.
                    if (direction == UIDirection.Inherit)
                    {
                        for (View p = Parent; p != null; p = p.Parent)
                        {
                            if (p is ControlBase)
                            {
                                ControlBase c = p as ControlBase;
                                if (c.UIDirection != UIDirection.Inherit)
                                {
                                    newDirection = c.UIDirection;
                                    break;
                                }
                            }
                        }

                        // No ControlBase ancestor had a concrete direction, or there is no parent
                        // at all.
                        if (newDirection == UIDirection.Inherit)
                        {
                            newDirection = SystemProperty.Instance.UIDirection;
                        }
                    }
                    // ParentUIDirection carries the resolved direction, while OwnUIDirection
                    // carries the raw assigned value, which may still be Inherit.
                    OnUIDirectionChange(this, new DirectionChangedEventArgs(newDirection, direction));
                    for (int i = 0; i < ChildCount; i++)
                    {
                        // Children get the resolved direction, never Inherit, so inheriting
                        // descendants learn the effective value.
                        Traverse(GetChildAt((uint)i), newDirection);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the direction is changed.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public event EventHandler<DirectionChangedEventArgs> UIDirectionChangedEvent
        {
            add
            {
               UIDirectionChagnedHandler += value;
            }
            remove
            {
               UIDirectionChagnedHandler -= value;
            }
        }

        private void Traverse(Animatable obj, UIDirection parentDirection)
        {
            if (obj == null)
            {
                return;
            }
            else if (obj is View)
            {
                ControlBase visit = obj as ControlBase;
                if (visit != null)
                {
                    // A descendant with its own concrete direction is neither notified nor
                    // descended into, so its subtree keeps its own setting.
                    if (visit.UIDirection == UIDirection.Inherit)
                    {
                        visit.OnUIDirectionChange(visit, new DirectionChangedEventArgs(parentDirection, visit.UIDirection));
                        for (int i = 0; i < visit.ChildCount; i++)
                        {
                            Traverse(visit.GetChildAt((uint)i), parentDirection);
                        }
                    }
                }
                else
                {
                    // A View that is not a ControlBase passes the direction through unchanged, so
                    // ControlBase controls nested below it are still reached.
                    View view = obj as View;

                    for (int i = 0; i < view.ChildCount; i++)
                    {
                        Traverse(view.GetChildAt((uint)i), parentDirection);
                    }
                }
            }
            else if (obj is Layer)
            {
                // Layer children are walked the same way as View children.
                Layer visit = obj as Layer;
                for (int i = 0; i < visit.ChildCount; i++)
                {
                    Traverse(visit.GetChildAt((uint)i), parentDirection);
                }
            }
        }

        internal void OnUIDirectionChange(object sender, DirectionChangedEventArgs e)
        {
            // With no subscribers, the call does nothing.
            if (UIDirectionChagnedHandler != null)
            {
                UIDirectionChagnedHandler(sender, e);
            }
        }
    }
}
