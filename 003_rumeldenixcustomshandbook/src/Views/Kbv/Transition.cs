using Android.Graphics;
using Android.Views.Animations;

namespace ru.meldenix.customs.handbook.Views.Kbv
{
    /// <summary>
    /// One pan-and-zoom step of a KenBurnsView: the part of the picture shown moves from the
    /// source rectangle to the destination rectangle over the duration.
    /// </summary>
    public class Transition
    {
        public Transition(RectF sourceRect, RectF destinationRect, long duration, IInterpolator interpolator)
        {
            SourceRect = sourceRect;
            DestinationRect = destinationRect;
            Duration = duration;
            Interpolator = interpolator;
        }

        public RectF SourceRect { get; }

        public RectF DestinationRect { get; }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public long Duration { get; }

        public IInterpolator Interpolator { get; }
    }
}
