/*
 * Shows a small copy-and-paste popup for an EditText, placed near an anchor view. The constructor
 * sizes it to its content within the window, enables copy only when the editor has text and paste
 * only when the clipboard holds plain text, then selects all of the editor's text. Show drops the
 * popup down, then moves its window using the popup view found by GetPopupView. OnClick copies the
 * text, or pastes digits trimmed to a maximum length, and then dismisses the popup. Touches
 * outside the popup also dismiss it.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using ru.meldenix.customs.handbook.Utils;

namespace ru.meldenix.customs.handbook.Dialogs
{
    public class CustomCopyPasteMenuPopup : CompatPopupWindow, View.IOnClickListener
    {
        private readonly Android.App.Activity _owner;
        private readonly View _anchorView;
        private readonly EditText _editor;
        private readonly int _maxLength;
        private ClipboardManager _clipboard;

        public CustomCopyPasteMenuPopup(global::Android.Content.Context context, View anchorView,
            EditText editor, int maxLength) : base(context, null, Android.Resource.Attribute.PopupMenuStyle)
        {
            _owner = (global::Android.App.Activity) context;
            _anchorView = anchorView;
            _editor = editor;
            _maxLength = maxLength;
            View contentView = ((LayoutInflater) context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.CustomCopyPasteMenuPopup, null);
            contentView.Measure(View.MeasureSpec.MakeMeasureSpec(ViewGroup.LayoutParams.WrapContent, MeasureSpecMode.Unspecified),
                View.MeasureSpec.MakeMeasureSpec(ViewGroup.LayoutParams.WrapContent, MeasureSpecMode.Unspecified));
            ContentView = contentView;
            Rect padding = GetDrawablePadding(Background);
            Point windowSize = Tools.GetWindowSize();
            // The size is the measured content plus the background padding, capped by the window.
            // The height cap also leaves out the status bar.
            Width = Math.Min(windowSize.X, contentView.MeasuredWidth + padding.Left + padding.Right);
            Height = Math.Min(windowSize.Y - GetStatusBarHeight(), contentView.MeasuredHeight + padding.Top + padding.Bottom);
            OutsideTouchable = true;
            Focusable = true;
            SetTouchInterceptor(new CopyPastePopupTouchListener(this));
            _clipboard = (global::Android.Content.ClipboardManager) _owner.GetSystemService(Context.ClipboardService);
            View copyButton = contentView.FindViewById(Resource.Id.button_copy);
            // Disabled buttons get no listener, so OnClick only sees enabled ones.
            if (string.IsNullOrEmpty(_editor.Text))
                copyButton.Enabled = false;
            else
                copyButton.SetOnClickListener(this);
            View pasteButton = contentView.FindViewById(Resource.Id.button_paste);
            if (!_clipboard.HasPrimaryClip || !_clipboard.PrimaryClipDescription.HasMimeType("text/plain"))
                pasteButton.Enabled = false;
            else
                pasteButton.SetOnClickListener(this);
            _editor.SelectAll();
        }

        public void Show()
        {
            ShowAsDropDown(_anchorView, 0, 0);
            Rect anchorRect = new Rect();
            Rect editorRect = new Rect();
            _anchorView.GetGlobalVisibleRect(anchorRect);
            _editor.GetGlobalVisibleRect(editorRect);
            View popup_view = GetPopupView("mPopupView", "view/View") ?? GetPopupView("mDecorView", "widget/PopupWindow$PopupDecorView");
            if (popup_view != null)
            {
                WindowManagerLayoutParams layoutParams = (WindowManagerLayoutParams) popup_view.LayoutParameters;
                int statusBarHeight = GetStatusBarHeight();
                int screenHeight = Tools.GetWindowSize().Y;
                // These coordinates are relative to the editor. The popup's right edge is aligned
                // with the anchor's: with anchor right 700, editor left 100 and width 300, X is
                // 300.
                layoutParams.X = anchorRect.Right - editorRect.Left - Width;
                // The anchor top is capped at max(screenHeight - anchorHeight, statusBarHeight),
                // then lifted by the popup height. With top 500, screen 1900, anchor 100, status
                // 60, editor top 400 and height 150, Y is 500 - 400 - 150 = -50.
                layoutParams.Y = Math.Min(anchorRect.Top, Math.Max(screenHeight - anchorRect.Height(), statusBarHeight)) - editorRect.Top - Height;
                layoutParams.Gravity = GravityFlags.Top | GravityFlags.Left;
                _owner.WindowManager.UpdateViewLayout(popup_view, layoutParams);
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.button_copy)
                _clipboard.PrimaryClip = ClipData.NewPlainText(((object) _editor).ToString(), _editor.Text);
            else if (v.Id == Resource.Id.button_paste)
            {
                // Only the first clip item is used. An empty text is ignored, and the popup still
                // closes.
                var item = _clipboard.PrimaryClip.GetItemAt(0);
                if (!string.IsNullOrEmpty(item.Text))
                {
                    // "0101 21 000" becomes "010121000". With _maxLength 6, the editor then gets
                    // "010121".
                    string newText = item.Text.Replace(" ", string.Empty);
                    if (CommonUtil.IsNumber(newText))
                    {
                        _editor.Text = CommonUtil.Substring(newText, 0, _maxLength);
                        _editor.SetSelection(_editor.Text.TrimEnd().Length);
                    }
                    else
                        Tools.ShowToast(_owner, "Буфер обмена не содержит код ТНВЭД", 2);
                }
            }
            // The popup is dismissed after either button.
            Dismiss();
        }

        private class CopyPastePopupTouchListener : Java.Lang.Object, View.IOnTouchListener
        {
            private readonly PopupWindow _owner;

            public CopyPastePopupTouchListener(PopupWindow owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Outside touches dismiss the popup and are consumed. Every other touch returns false
            /// so it is handled as usual.
            /// </summary>
            public bool OnTouch(View v, MotionEvent e)
            {
                if (e.Action == MotionEventActions.Outside)
                {
                    _owner.Dismiss();
                    return true;
                }
                return false;
            }
        }
    }
}
