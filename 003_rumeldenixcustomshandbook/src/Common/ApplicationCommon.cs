using System;
using Android.App;
using Android.Runtime;
using ru.meldenix.customs.handbook.DataBase;
using ru.meldenix.customs.handbook.Update;

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// The app's Application: it holds the global state, reads the options, starts the job API
    /// and the database preprocessing before the first activity is shown.
    /// </summary>
    [Application]
    public class ApplicationCommon : Application
    {
        public static GlobalObjs Globals { get; private set; }

        public DBInitializer DbInitializer { get; set; }

        public ApplicationCommon(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            Globals = new GlobalObjs(this);
            RegisterActivityLifecycleCallbacks(Globals);
            Options.Read();
            UpdateCommon.InitializeJobApi(this);
            new DBInitializer().Preprocessing();
        }
    }
}
