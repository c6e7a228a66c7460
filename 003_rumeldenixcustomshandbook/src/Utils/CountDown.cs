/*
 * Wraps Android's CountDownTimer so callers subscribe to events instead of subclassing: each tick
 * raises Tick with the milliseconds left, and the end raises Finish.
 */
using Android.OS;

namespace ru.meldenix.customs.handbook.Utils
{
    /// <summary>A count-down timer whose ticks and finish are events.</summary>
    public class CountDown : CountDownTimer
    {
        public delegate void TickEvent(long millisUntilFinished);
        public delegate void FinishEvent();

        public event TickEvent Tick;
        public event FinishEvent Finish;

        public CountDown(long millisInFuture, long countDownInterval) : base(millisInFuture, countDownInterval)
        {
        }

        /// <summary>
        /// With no subscriber, the tick does nothing.
        /// </summary>
        public override void OnTick(long millisUntilFinished) => Tick?.Invoke(millisUntilFinished);

        public override void OnFinish() => Finish?.Invoke();
    }
}
