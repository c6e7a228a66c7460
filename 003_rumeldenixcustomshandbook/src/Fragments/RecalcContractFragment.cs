/*
 * A fragment with no view that links the hosting activity to a RecalcContractViewModel held by the
 * base class. Each time a view would be created, it returns none, passes the activity to the model
 * as its callback and tells the activity it is ready. Recalculate forwards to the model.
 * IsRecalculate survives recreation through the bundle. The model's OnDestroy runs only when the
 * activity is finishing.
 */
using System;

using Android.OS;
using Android.Views;

using ru.meldenix.customs.handbook.Common;
using ru.meldenix.customs.handbook.ViewModels;

using AndroidX.Fragment.App;

namespace ru.meldenix.customs.handbook.Fragments
{
    public class RecalcContractFragment : RetainedFragment
    {
        const string RecalculateKey = "RecalculateKey";

        public bool IsRecalculate { get; set; }

        IOnRecalcCallBack _recalcCallBack;
        /// <summary>
        /// The cast throws InvalidCastException if the hosting activity does not implement
        /// IOnRecalcCallBack.
        /// </summary>
        IOnRecalcCallBack RecalcCallBack => (IOnRecalcCallBack)Activity;
        /// <summary>
        /// The base class's view model cast to this fragment's type; ViewModelType names that type.
        /// </summary>
        RecalcContractViewModel _recalcModel => (RecalcContractViewModel)_commonViewModel;
        protected override Type ViewModelType => typeof(RecalcContractViewModel);


        //--------------------------------------------------------------------------------------------
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // The current value is the default, so a bundle without the key leaves the flag
                // unchanged.
                IsRecalculate = savedInstanceState.GetBoolean(RecalculateKey, IsRecalculate);
            }
        }

        //--------------------------------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Read again on every view creation, so after the activity is recreated the model
            // calls the new activity, not the old one.
            _recalcCallBack = RecalcCallBack;
            _recalcModel.RecalcCallBack = _recalcCallBack;

            _recalcCallBack.OnRecalcReady();

            // No UI; the fragment only holds state and forwards calls.
            return null;
        }

        //--------------------------------------------------------------------------------------------
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean(RecalculateKey, IsRecalculate);
        }

        //--------------------------------------------------------------------------------------------
        public void Recalculate() => _recalcModel.Recalculate();

        //--------------------------------------------------------------------------------------------
        public override void OnDestroy()
        {
            // Only a finishing activity tears the model down; during a configuration change the
            // model is kept.
            if (Activity.IsFinishing)
            {
                _recalcModel.OnDestroy();
            }

            base.OnDestroy();
        }


        //--------------------------------------------------------------------------------------------
        public interface IOnRecalcCallBack
        {
            /// <summary>
            /// Called from OnCreateView once the callback has been handed to the view model.
            /// </summary>
            void OnRecalcReady();
            void OnRecalculated();
        }
    }
}
