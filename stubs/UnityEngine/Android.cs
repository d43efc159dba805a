// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): a small in-process model of the
// few Java classes the game's scripts reach (Intent, Uri, the player activity, its package manager, Debug,
// System). Any other class, field or method throws an Exception that names it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal const string PackageName = "com.standin.player"; // the stand-in player's own package
        const string Intent = "android.content.Intent", Uri = "android.net.Uri", Player = "com.unity3d.player.UnityPlayer",
            Activity = "com.unity3d.player.UnityPlayerActivity", Manager = "android.content.pm.PackageManager",
            Info = "android.content.pm.PackageInfo", Debug = "android.os.Debug", Chooser = "android.intent.action.CHOOSER";

        readonly string cls;     // the Java class name
        readonly bool isClass;   // true for an AndroidJavaClass (static members), false for an instance
        readonly Dictionary<string, object> fields = new Dictionary<string, object>(); // Java fields (static for a class)
        readonly Dictionary<string, object> extras = new Dictionary<string, object>(); // an intent's extras, in order
        string action, type, uri; // an intent's action and MIME type; a Uri's text

        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            // Only an Intent with no arguments can be built in this stub; Unity constructs any
            // Java class with matching arguments.
            if (className != Intent || args.Length > 0) throw Missing("constructor " + className);
        }

        private protected AndroidJavaObject(string className, bool asClass)
        {
            cls = className;
            isClass = asClass;
            if (!asClass) return;
            switch (className)
            {
                case Intent:
                    fields["ACTION_SEND"] = "android.intent.action.SEND";
                    foreach (var x in new[] { "STREAM", "SUBJECT", "TITLE", "TEXT" }) fields["EXTRA_" + x] = "android.intent.extra." + x;
                    break;
                case Player: fields["currentActivity"] = new AndroidJavaObject(Activity, false); break;
                case Uri: case Debug: case "java.lang.System": break;
                default: throw Missing("class " + className);
            }
        }

        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args, false);
        public void Call(string methodName, params object[] args) => Invoke(methodName, args, false);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(methodName, args, true);
        public T Get<T>(string fieldName) => (T)Field(fieldName, false);
        public T GetStatic<T>(string fieldName) => (T)Field(fieldName, true);

        public override string ToString() => uri ?? cls;

        object Field(string name, bool asStatic) =>
            asStatic == isClass && fields.TryGetValue(name, out var v) ? v : throw Missing("field " + cls + "." + name);

        object Invoke(string method, object[] a, bool asStatic) => (asStatic == isClass ? isClass : (bool?)null, cls, method) switch
        {
            (false, Intent, "setAction") => Set(() => action = (string)a[0]),
            (false, Intent, "setType") => Set(() => type = (string)a[0]),
            (false, Intent, "putExtra") => Set(() => extras[(string)a[0]] = a[1]),
            (true, Intent, "createChooser") => new AndroidJavaObject(Intent, false)
            {
                action = Chooser, extras = { ["android.intent.extra.INTENT"] = a[0], ["android.intent.extra.TITLE"] = a[1] }
            },
            (true, Uri, "parse") => new AndroidJavaObject(Uri, false) { uri = (string)a[0] },
            (false, Activity, "startActivity") => Start((AndroidJavaObject)a[0]),
            (false, Activity, "getPackageName") => PackageName,
            (false, Activity, "getPackageManager") => new AndroidJavaObject(Manager, false),
            (false, Manager, "getPackageInfo") => PackageInfo((string)a[0]),
            (true, Debug, "getNativeHeapSize") => Environment.WorkingSet,
            (true, Debug, "getNativeHeapAllocatedSize") => GC.GetTotalMemory(false),
            _ => throw Missing((asStatic ? "static method " : "method ") + cls + "." + method),
        };

        AndroidJavaObject Set(Action change) { change(); return this; }

        // Records the started activity; a chooser shows the intent it wraps.
        static object Start(AndroidJavaObject intent)
        {
            // Starting an activity only writes the intent to the log here, unwrapping a chooser
            // first; on Android it launches the activity or shows the chooser.
            if (intent.action == Chooser) intent = (AndroidJavaObject)intent.extras["android.intent.extra.INTENT"];
            StandIn.Write("activity: " + intent.Describe());
            return null;
        }

        string Describe() => $"{action} type={type} extras={{{string.Join(", ", extras.Select(e => e.Key + "=" + e.Value))}}}";

        static AndroidJavaObject PackageInfo(string name)
        {
            // A missing package throws a plain Exception in this stub, where Unity raises an
            // AndroidJavaException for Java's NameNotFoundException.
            if (name != PackageName && !StandIn.InstalledPackages.Contains(name))
                throw new Exception("android.content.pm.PackageManager$NameNotFoundException: " + name);
            return new AndroidJavaObject(Info, false) { fields = { ["versionCode"] = 1, ["versionName"] = "1.0" } };
        }

        static Exception Missing(string what) => new Exception("Android stand-in has no " + what);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
