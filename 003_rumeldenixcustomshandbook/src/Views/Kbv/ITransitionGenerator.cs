/*
 * Produces the next Transition from the drawable's bounds and the viewport.
 */
using Android.Graphics;

namespace ru.meldenix.customs.handbook.Views.Kbv
{
  public interface ITransitionGenerator
  { 
    Transition GenerateNextTransition(RectF drawableBounds, RectF viewport);
  }
}
