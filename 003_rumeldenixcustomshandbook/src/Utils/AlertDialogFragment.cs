/*
 * Shows a non-cancelable alert whose title, button labels, message and listener come from static
 * fields rather than from fragment arguments. Callers fill those fields with CreateBundle and then
 * show a new fragment. OnCreateDialog reads the fields every time it builds the dialog, so a
 * recreated fragment shows whatever they hold at that moment.
 */
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using ru.meldenix.customs.handbook.Common;
using R = ru.meldenix.customs.handbook.Resource;

namespace ru.meldenix.customs.handbook.Utils
{
    internal class AlertDialogFragment : DialogFragment
    {
        public static class AlertDialogBundle
        {
            /// <summary>
            /// Shared by every instance, so a later CreateBundle replaces the content and listener
            /// of any dialog that is rebuilt afterwards.
            /// </summary>
            public static AlterDialogYesNoListener Listener;
            public static int TitleId;
            public static int PositiveId;
            public static int NegativeId;
            public static string Message;

            public static void CreateBundle(AlterDialogYesNoListener listener, int titleId, int positiveId, int negativeId, string message)
            {
                Listener = listener;
                TitleId = titleId;
                PositiveId = positiveId;
                NegativeId = negativeId;
                Message = message;
            }

            /// <summary>
            /// Nulls only the message and the listener; the title and button ids keep their last
            /// values until the next CreateBundle.
            /// </summary>
            public static void ClearBundle()
            {
                Message = null;
                Listener = null;
            }
        }

        public interface AlterDialogYesNoListener
        {
            void onYes();
            void onNo();
        }

        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The builder uses the globally tracked current activity rather than the fragment's
            // own host.
            var alert = new global::Android.App.AlertDialog.Builder((Context)ApplicationCommon.Globals.CurrentActivity, Tools.AlertDialogColorTheme());

            alert.SetTitle(AlertDialogBundle.TitleId);
            alert.SetIconAttribute(global::Android.Resource.Attribute.AlertDialogIcon);
            alert.SetMessage(AlertDialogBundle.Message);
            // A button id of zero leaves that button out of the dialog.
            if (AlertDialogBundle.PositiveId != 0)
            {
                alert.SetPositiveButton(AlertDialogBundle.PositiveId, delegate
                {
                    // The listener is read when the button is pressed, not when the dialog is
                    // built, so the call goes to whatever listener the bundle holds at click time.
                    AlertDialogBundle.Listener.onYes();
                });
            }
            if (AlertDialogBundle.NegativeId != 0)
            {
                alert.SetNegativeButton(AlertDialogBundle.NegativeId, delegate
                {
                    AlertDialogBundle.Listener.onNo();
                });
            }

            // Both the builder and the fragment are made non-cancelable, so back presses and
            // outside taps do not close the dialog.
            alert.SetCancelable(false);
            Cancelable = false;
            return alert.Create();
        }
    }
}
