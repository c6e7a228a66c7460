using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Fragments;

namespace ru.meldenix.customs.handbook.Views
{
    /// <summary>
    /// Spinner drawn as a text: it shows SpinnerText, and a tap opens the adapter's items in a
    /// drop-down dialog (CustomSpinnerDialogFragment) over it. A chosen item becomes the text, the
    /// dialog closes and ItemSelected is raised. Setting SpinnerText raises nothing.
    /// </summary>
    public class CustomSpinner : TextView
    {
        private const string DialogTag = "CustomSpinnerDialog";

        private CustomSpinnerDialogFragment _dialog;

        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;

        public CustomSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
            Focusable = true;
        }

        public IListAdapter Adapter { get; set; }

        /// <summary>
        /// How many dp the drop-down is wider than the spinner.
        /// </summary>
        public int DialogIncreaseDP { get; set; }

        public string SpinnerText
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>
        /// A tap goes to the click listener, if any; otherwise it opens the drop-down.
        /// </summary>
        public override bool PerformClick()
        {
            if (base.PerformClick())
                return true;
            ShowPopup();
            return true;
        }

        private void ShowPopup()
        {
            if (Adapter == null || (_dialog != null && _dialog.IsAdded))
                return;
            RemovePopup();
            _dialog = new CustomSpinnerDialogFragment(this) { Adapter = Adapter, IncreaseDP = DialogIncreaseDP };
            _dialog.ItemSelected += OnDialogItemSelected;
            _dialog.Show(OwnerActivity().SupportFragmentManager, DialogTag);
        }

        private FragmentActivity OwnerActivity()
        {
            for (var context = Context; context != null; context = (context as ContextWrapper)?.BaseContext)
            {
                if (context is FragmentActivity activity)
                    return activity;
            }
            throw new InvalidOperationException("CustomSpinner needs a FragmentActivity to show its drop-down");
        }

        private void OnDialogItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            SpinnerText = Adapter.GetItem(e.Position)?.ToString();
            RemovePopup();
            ItemSelected?.Invoke(this, e);
        }

        /// <summary>
        /// Closes the drop-down, if it is open.
        /// </summary>
        public void RemovePopup()
        {
            if (_dialog == null)
                return;
            _dialog.ItemSelected -= OnDialogItemSelected;
            if (_dialog.IsAdded)
                _dialog.DismissAllowingStateLoss();
            _dialog = null;
        }
    }
}
