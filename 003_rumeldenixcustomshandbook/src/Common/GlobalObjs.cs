/*
 * Keeps the state the whole app shares. Registered as the application's activity lifecycle
 * callbacks, it counts the activities that exist and tracks the current one. It owns DataBaseMain
 * behind a lock: OpenDataBase swaps in a new instance, and every database accessor throws
 * DbFaultException until one has been opened. The splash progress and lock are shared between the
 * splash screen and the work that waits on it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.OS;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Models;
using ru.meldenix.customs.handbook.SQLite;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The state shared by the whole app: the open databases, the splash progress, the current
    /// activity and the count of live activities.
    /// </summary>
    public class GlobalObjs : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        #region Nested types

        public class SplashProgressState
        {
            public ProgressMode Progress { get; set; }
            public string ProgressMessage { get; set; }
            public int ProgressPercentage { get; set; }
            public bool Showed { get; set; }
        }

        /// <summary>
        /// The lock that the splash screen releases once its permission prompts are answered.
        /// </summary>
        public class SplashLockEvent : IDisposable
        {
            /// <summary>
            /// It starts unset, so WaitOne blocks until Set is called; once set, it stays set and
            /// every later wait returns at once.
            /// </summary>
            private readonly ManualResetEvent _event = new ManualResetEvent(false);

            public bool IsDisposed { get; private set; }

            public bool WaitOne() => _event.WaitOne();

            /// <summary>
            /// Returns false when the timeout runs out before Set.
            /// </summary>
            public bool WaitOne(int millisecondsTimeout) => _event.WaitOne(millisecondsTimeout);

            public void Set() => _event.Set();

            /// <summary>
            /// After Dispose, the wait and set calls throw ObjectDisposedException; IsDisposed lets
            /// a caller check first.
            /// </summary>
            public void Dispose()
            {
                IsDisposed = true;
                _event.Dispose();
            }
        }

        #endregion

        private readonly Application _application;
        private readonly object _dbLock = new object();
        private DataBaseMain _dataBase;
        /// <summary>
        /// It is changed only through Interlocked, in the created and destroyed callbacks.
        /// </summary>
        private int _activityCount;

        public GlobalObjs(Application application)
        {
            _application = application;
        }

        #region Properties

        public SplashProgressState SplashState { get; } = new SplashProgressState();

        public SplashLockEvent SplashLock { get; } = new SplashLockEvent();

        public GlossaryReceiver GlossaryReceiver { get; } = new GlossaryReceiver();

        public Activity CurrentActivity { get; private set; }

        public int ActivityCount => _activityCount;

        /// <summary>
        /// Each read asks the package manager again.
        /// </summary>
        public string VersionName => _application.PackageManager.GetPackageInfo(_application.PackageName, 0).VersionName;

        public int VersionCode => _application.PackageManager.GetPackageInfo(_application.PackageName, 0).VersionCode;

        /// <summary>
        /// Tells only whether OpenDataBase has run; reading it does not throw, unlike the accessors
        /// below.
        /// </summary>
        public bool DataBaseIsOpen
        {
            get { lock (_dbLock) return _dataBase != null; }
        }

        public SQLiteConnection NsiData => DataBase.NsiData;

        public SQLiteConnection UserData => DataBase.UserData;

        public List<CustomsModesQualifierModel> CustomsModesQualifier => DataBase.CustomsModesQualifier;

        public List<MeasureUnitsQualifierModel> MeasureUnitsQualifier => DataBase.MeasureUnitsQualifier;

        public List<WorldCountriesSimplifiedModel> WorldCountriesQualifier => DataBase.WorldCountriesQualifier;

        /// <summary>
        /// The lock guards only the reading of the reference: the returned object is used after the
        /// lock is released.
        /// </summary>
        private DataBaseMain DataBase
        {
            get
            {
                lock (_dbLock)
                    return _dataBase ?? throw new DbFaultException("База данных не открыта!");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens both databases, closing those that were open before.
        /// </summary>
        public void OpenDataBase()
        {
            // The new instance is built outside the lock. If building it throws, the old databases
            // stay open and in place.
            var dataBase = new DataBaseMain();
            lock (_dbLock)
            {
                // The old connections are closed before the new instance replaces them, so the app
                // never has two pairs of connections open at once.
                _dataBase?.NsiData.Close();
                _dataBase?.UserData.Close();
                _dataBase = dataBase;
            }
        }

        public void UserDataReleaseSavePoint(string savePoint)
        {
            // Throws DbFaultException when no database is open, because UserData goes through
            // DataBase.
            UserData.Release(savePoint);
        }

        #endregion

        #region Application.IActivityLifecycleCallbacks

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // The count rises on create and falls on destroy, so it counts the activities that
            // exist, visible or not.
            Interlocked.Increment(ref _activityCount);
            // An activity is current from its OnCreate on: MainActivity shows the power-saver
            // prompt there.
            CurrentActivity = activity;
            // The splash shows the database deploy that the application started.
            if (activity is IDbDeployListener listener && ((ApplicationCommon)_application).DbInitializer is DBInitializer initializer)
                initializer.DbDeployListener = listener;
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            // Resuming makes an activity current again, for example when the user returns to it
            // from a child screen.
            CurrentActivity = activity;
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
            Interlocked.Decrement(ref _activityCount);
            // Only the current activity is cleared, so destroying one in the background leaves the
            // resumed one current.
            if (CurrentActivity == activity)
                CurrentActivity = null;
        }

        #endregion
    }
}
