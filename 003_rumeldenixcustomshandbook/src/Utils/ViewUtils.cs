/*
 * Helpers for view presentation and input. They cover alpha fades that switch visibility, a span
 * for marking search matches, a text watcher that reformats an EditText to a '#' mask, an input
 * filter that limits decimal digits, and a layout listener that reports when the soft keyboard
 * opens or closes. Every fade funnels into FadeIn(view, duration) or the three-argument FadeOut.
 * Both put the view on a hardware layer for the animation, and a listener class restores the layer
 * when the animation ends.
 */
using System;
using System.Linq;
using Android.Animation;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using ru.meldenix.customs.handbook.Common;
using Java.Lang;
using Console = System.Console;

namespace ru.meldenix.customs.handbook.Utils
{
    internal class ViewUtils
    {
        public static void Fade(bool fadeIn, View view, int duration)
        {
            if (fadeIn)
                FadeIn(view, duration);
            else FadeOut(view, duration);
        }

        /// <summary>
        /// Uses a default duration of 500 ms, as the one-argument FadeOut does.
        /// </summary>
        public static void FadeIn(View view)
        {
            FadeIn(view, 500);
        }

        public static void FadeIn(View view, int duration)
        {
            view.SetLayerType(LayerType.Hardware, null);

            // Alpha is not reset to 0 first, so a view that is already fully opaque simply becomes
            // visible without any fade.
            view.Animate()
                .Alpha(1.0f)
                .SetInterpolator(new DecelerateInterpolator()).SetDuration(duration)
                .SetListener(new FadeInListenerAdapter(view));
        }

        public static void FadeOut(View view)
        {
            FadeOut(view, 500);
        }

        public static void FadeOut(View view, int duration)
        {
            FadeOut(view, duration, new FadeOutRunnuble(view));
        }

        /// <summary>
        /// Lets the caller choose what happens after the fade; the two-argument overload passes a
        /// runnable that sets the view to Gone.
        /// </summary>
        public static void FadeOut(View view, long duration, IRunnable fadeOutRunnable)
        {
            view.SetLayerType(LayerType.Hardware, null);

            view.Animate()
                .Alpha(0f)
                .SetInterpolator(new DecelerateInterpolator()).SetDuration(duration)
                .SetListener(new FadeOutListenerAdapter(fadeOutRunnable, view));
        }

        /// <summary>
        /// Returns a new span on each read: an underline on API 16 and later, bold text before
        /// that. A fresh instance matters because setting the same span object on a Spannable again
        /// moves it instead of adding a second one.
        /// </summary>
        public static Java.Lang.Object SearchedDecorate
        {
            get
            {
                if ((int)Build.VERSION.SdkInt > 15)
                    return new global::Android.Text.Style.UnderlineSpan();
                else
                    return new global::Android.Text.Style.StyleSpan(TypefaceStyle.Bold);
            }
        }

        private class FadeInListenerAdapter : AnimatorListenerAdapter
        {
            private readonly View _view;
            public FadeInListenerAdapter(View view)
            {
                _view = view;
            }

            public override void OnAnimationEnd(Animator animator)
            {
                _view.SetLayerType(LayerType.None, null);
            }

            public override void OnAnimationStart(Animator animator)
            {
                // Visibility is set when the animation starts, so a Gone or Invisible view is
                // shown while its alpha rises.
                _view.Visibility = ViewStates.Visible;
            }
        }

        private class FadeOutRunnuble : Java.Lang.Object, IRunnable
        {
            private readonly View _view;

            public FadeOutRunnuble(View view)
            {
                _view = view;
            }

            public void Run()
            {
                _view.Visibility = ViewStates.Gone;
            }
        }

        private class FadeOutListenerAdapter : AnimatorListenerAdapter
        {
            private readonly IRunnable _fadeOutRunnable;
            private readonly View _view;

            public FadeOutListenerAdapter(IRunnable fadeOutRunnable, View view)
            {
                _view = view;
                _fadeOutRunnable = fadeOutRunnable;
            }

            public override void OnAnimationEnd(Animator animator)
            {
                // Runs the end action before the hardware layer is released.
                _fadeOutRunnable.Run();
                _view.SetLayerType(LayerType.None, null);
            }
        }

        /// <summary>
        /// Text watcher that rewrites the EditText to follow the mask: each '#' takes the next
        /// input character and every other mask character is inserted literally. BeforeTextChanged
        /// records the cursor and the kind of edit, and OnTextChanged rebuilds the text and places
        /// the cursor. Writing Text from OnTextChanged fires the watcher again, and _isUpdating
        /// absorbs that second pass.
        /// </summary>
        public class SimpleStringMask : Java.Lang.Object, global::Android.Text.ITextWatcher
        {
            private readonly EditText _editText;
            private readonly string _mask;
            /// <summary>
            /// Set just before the watcher writes Text, and cleared by the next OnTextChanged,
            /// which is the one that write causes.
            /// </summary>
            private bool _isUpdating;
            private bool _isAssigned;
            private string _beforeStr;
            private bool _backspacingFlag;
            /// <summary>
            /// Number of characters after the cursor before the edit; it is used to put the cursor
            /// back at the same distance from the end.
            /// </summary>
            private int _cursorComplement;

            public SimpleStringMask(EditText editText, string mask)
            {
                _editText = editText;
                _mask = mask;
            }

            public string Unmask(string s)
            {
                // Removes every mask literal and every '.', while keeping '#' and any character
                // that is not in the mask. With mask "##.##", the text "12.3" unmasks to "123".
                return new string(s.ToCharArray().Where(x => (!_mask.Contains(x) || x == '#') && x != '.').ToArray());
            }

            public void AfterTextChanged(global::Android.Text.IEditable s)
            {
                //Nothing !
            }

            public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
            {
                if (!_isUpdating)
                {
                    // An edit that removes more characters than it inserts counts as backspacing.
                    _backspacingFlag = count > after;

                    var str = s.ToString();
                    // Records whether the text was empty; for that case OnTextChanged skips the
                    // cursor correction.
                    _isAssigned = string.IsNullOrEmpty(str);
                    _beforeStr = s.ToString().Substring(0, _editText.SelectionStart);
                    _cursorComplement = s.ToString().Length - _editText.SelectionStart;
                }
            }

            public virtual void OnTextChanged(ICharSequence s, int start, int before, int count)
            {
                if (_isUpdating)
                {
                    _isUpdating = false;
                    return;
                }

                // Empty input leaves maskFilled empty, which clears the field.
                var str = Unmask(s.ToString());
                var maskFilled = string.Empty;
                var nextMaskIndex = 1;
                if (str != string.Empty)
                {

                    int numIndex = 0;
                    int compensation = 0;

                    // With mask "##.##", digits "123" build "1", "12", "12." and "12.3". The next
                    // '#' then indexes past the end, the exception breaks the loop, and "12.3"
                    // remains. Digits "12" give "12.", because the literal in front of the missing
                    // digit is still added.
                    foreach (var m in _mask.ToCharArray())
                    {
                        if (m != '#')
                        {
                            maskFilled += m;

                            // compensation counts literals at the cursor. When deleting, it counts
                            // any literal within the length of the text that was before the
                            // cursor. When typing, it counts a literal that ends just after the
                            // typed position, and nextMaskIndex moves that target on by one for
                            // each match.
                            if (_backspacingFlag && maskFilled.Length <= _beforeStr.Length ||
                                !_backspacingFlag && maskFilled.Length == _beforeStr.Length + nextMaskIndex)
                            {
                                compensation++;
                                nextMaskIndex++;
                            }

                            continue;
                        }

                        try
                        {
                            maskFilled += str[numIndex];

                            // While deleting, a digit placed before the old cursor discards the
                            // literals counted so far, so only literals after the last such digit
                            // shift the cursor.
                            if (_backspacingFlag && maskFilled.Length <= _beforeStr.Length)
                                compensation = 0;
                        }
                        catch
                        { break; }

                        numIndex++;
                    }

                    if (!_isAssigned)
                    {
                        // Length gap between the raw text and the rebuilt text, such as typed
                        // literals removed by Unmask or a literal appended after the last digit.
                        var lengthDiff = s.ToString().Length - maskFilled.Length;

                        if (_backspacingFlag)
                        {
                            _cursorComplement += compensation;

                            if (lengthDiff > 0)
                                _cursorComplement -= lengthDiff;
                        }
                        else
                        {
                            _cursorComplement -= compensation;

                            _cursorComplement -= lengthDiff;
                        }
                    }
                }

                _isUpdating = true;

                _editText.Text = maskFilled;
                // A complement outside the range puts the cursor at the end of the text.
                _editText.SetSelection(maskFilled.Length - ((_cursorComplement >= 0 && _cursorComplement <= maskFilled.Length) ? _cursorComplement : 0));
            }
        }

        /// <summary>
        /// Rejects any edit that would leave text other than up to digitsBeforeZero digits,
        /// optionally followed by '.' and up to digitsAfterZero digits.
        /// </summary>
        public class DecimalDigitsInputFilter : Java.Lang.Object, global::Android.Text.IInputFilter
        {
            private readonly System.Text.RegularExpressions.Regex _regex;

            public DecimalDigitsInputFilter(int digitsBeforeZero, int digitsAfterZero)
            {
                _regex = new System.Text.RegularExpressions.Regex(string.Format("^[0-9]{{0,{0}}}(\\.[0-9]{{0,{1}}})?$",
                                                                                    digitsBeforeZero, digitsAfterZero));
            }

            public ICharSequence FilterFormatted(ICharSequence source, int start, int end, global::Android.Text.ISpanned dest, int dstart, int dend)
            {
                string sourceText = source.ToString();
                string destText = dest.ToString();
                // The candidate text is dest with the range dstart to dend replaced by source's
                // start to end slice, so pastes and deletions are checked as a whole.
                string resultingTxt = destText.Substring(0, dstart) + sourceText.Substring(start, end - start) + destText.Substring(dend);

                // With limits 5 and 2, "123.45" and "." pass while "123.456" fails. Returning an
                // empty string drops the edit, and returning null keeps the source unchanged.
                if (_regex.IsMatch(resultingTxt) == false)
                    return new Java.Lang.String(string.Empty);

                return null;
            }
        }

        public class OnSoftKeyboardLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
        {
            private const int DefaultKeyboardDP = 100;

            // Lollipop includes button bar in the root. Add height of button bar (48dp) to maxDiff
            private static readonly int _estimatedKeyboardDP = DefaultKeyboardDP + ((int)Build.VERSION.SdkInt >= 21 ? 48 : 0);
            private readonly View _activityRootView;
            private readonly IOnSoftKeyboardVisibilityListener _listener;
            /// <summary>
            /// Reused on every layout pass instead of allocating a new Rect each time.
            /// </summary>
            private Rect r = new Rect();
            /// <summary>
            /// Starts as false, so a first layout with the keyboard closed reports nothing.
            /// </summary>
            private bool _wasOpened;

            public OnSoftKeyboardLayoutListener(View activityRootView, IOnSoftKeyboardVisibilityListener listener)
            {
                _activityRootView = activityRootView;
                _listener = listener;
            }

            /// <summary>Stops watching the root view that the listener was made for.</summary>
            public void Remove() => _activityRootView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

            public void OnGlobalLayout()
            {
                float estimatedKeyboardHeight = Tools.DpToPx(_estimatedKeyboardDP);
                _activityRootView.GetWindowVisibleDisplayFrame(r);

                // The keyboard counts as open when the visible frame is shorter than the root view
                // by at least the estimate in pixels, which is 148 dp on API 21 and later.
                bool isNowOpened = _activityRootView.RootView.Height - (r.Bottom - r.Top) >= estimatedKeyboardHeight;

                if (isNowOpened == _wasOpened)
                {
                    // Ignore false visibility changes, no need to propaghate this
                    return;
                }

                _wasOpened = isNowOpened;
                _listener.OnKeyboardVisibilityChanged(isNowOpened);
            }
        }

        /// <summary>
        /// Implemented by the host to receive keyboard state; it is called only when the open or
        /// closed state flips.
        /// </summary>
        public interface IOnSoftKeyboardVisibilityListener
        {
            void OnKeyboardVisibilityChanged(bool visible);
        }
    }
}
