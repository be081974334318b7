/*
 * Effects are attached to and detached from a view through the effect's renderer. ApplyEffect
 * removes the effect's current renderer, if it has one, and then adds a freshly built one;
 * RemoveEffect only removes. A VideoCanvasView is refused with an exception. A FlattenView gets
 * its renderer from Build() with no arguments, while any other view gets it from Build(view).
 */
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public static class TVView
    {
        public static void ApplyEffect(this View view, Effect effect)
        {
            // This is checked first, so a VideoCanvasView throws even when the effect is null.
            if (view is VideoCanvasView)
            {
                throw new Exception("VideoCanvasView Doesn't Support Effect");
            }

            if (view is FlattenView)
            {
                FlattenView flattenView = view as FlattenView;
                // Removing the existing renderer first means a repeated ApplyEffect does not leave
                // the old renderer alongside the new one.
                if (effect?.GetRenderer() != null)
                {
                    flattenView?.RemoveRenderer(effect.GetRenderer());
                }

                flattenView?.AddRenderer(effect?.Build());
            }
            else
            {
                if (effect?.GetRenderer() != null)
                {
                    view?.RemoveRenderer(effect.GetRenderer());
                }

                view?.AddRenderer(effect?.Build(view));
            }
        }

        public static void RemoveEffect(this View view, Effect effect)
        {
            if (view is VideoCanvasView)
            {
                throw new Exception("VideoCanvasView Doesn't Support Effect");
            }

            if (view is FlattenView)
            {
                FlattenView flattenView = view as FlattenView;
                if (effect?.GetRenderer() != null)
                {
                    flattenView?.RemoveRenderer(effect.GetRenderer());
                }
            }
            else
            {
                if (effect?.GetRenderer() != null)
                {
                    view?.RemoveRenderer(effect.GetRenderer());
                }
            }
        }
    }
}
