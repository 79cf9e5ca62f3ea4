/*
 * Wraps calls from Unity into the Android Java runtime. A lazily created shared object caches the
 * UnityPlayer class and the current activity, and the static helpers use that activity to start a
 * share chooser, show alert dialogs and post a notification. Dialogs and the notification post are
 * run on the Android UI thread through runOnUiThread, while the share intent is started from the
 * calling thread. Button presses in a dialog come back into C# through the nested listener proxy,
 * which invokes a UnityAction.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RALNEDEX
{
    public class Android
    {
        /// <summary>
        /// Backing field for instance; it is public, so if other code sets it to null, the next
        /// access creates a new object with empty caches.
        /// </summary>
        public static Android android;

        /// <summary>
        /// Java proxy that implements DialogInterface.OnClickListener, so a C# delegate can be
        /// passed wherever an Android dialog expects a click listener.
        /// </summary>
        public class OnClickListener : AndroidJavaProxy
        {
            UnityAction callback;

            /// <summary>
            /// The base constructor names the Java interface this proxy stands in for; a null
            /// callback is accepted and makes the click do nothing.
            /// </summary>
            public OnClickListener(UnityAction callback) : base("android.content.DialogInterface$OnClickListener")
            {
                this.callback = callback;
            }

            /// <summary>
            /// Invoked from the Java side by method name, so the name and parameters must match the
            /// Java interface; the dialog and button arguments are ignored, which is why each
            /// button needs its own listener.
            /// </summary>
            public void onClick(AndroidJavaObject obj, int value)
            {
                if (callback != null)
                    callback();
            }
        }

        AndroidJavaClass _unity;
        AndroidJavaObject _currentActivity;

        public Android()
        {
        }

        public static Android instance
        {
            get
            {
                if (android == null)
                {
                    android = new Android();
                }

                return android;
            }
        }

        /// <summary>
        /// Resolves the UnityPlayer Java class on first use and keeps the handle on the shared
        /// instance for later reads.
        /// </summary>
        public static AndroidJavaClass unity
        {
            get
            {
                if (instance._unity == null)
                {
                    instance._unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                }
                return instance._unity;
            }
        }

        /// <summary>
        /// Reads UnityPlayer's static currentActivity field on first use and caches it, so the
        /// helpers below all reuse the same activity object.
        /// </summary>
        public static AndroidJavaObject currentActivity
        {
            get
            {
                if (instance._currentActivity == null)
                {
                    instance._currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                }
                return instance._currentActivity;
            }
        }

        /// <summary>
        /// Builds an ACTION_SEND intent with a plain-text subject and body, wraps it in a system
        /// chooser with a title and starts it from the activity so the user picks the target app;
        /// the Intent returned by each setter call is discarded because the calls modify the same
        /// intent object.
        /// </summary>
        public static void Share()
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Offroad Game. Techno Demo");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Offroad Game для твоего Android. Рекомендую! https://apps.example");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Поделиться");
            currentActivity.Call("startActivity", chooser);
        }

        /// <summary>
        /// Shows a cancelable dialog with one button, built inside runOnUiThread because Android
        /// dialogs are created and shown on the UI thread; the neutral button has a localized label
        /// and a null listener, so pressing it only closes the dialog.
        /// </summary>
        public static void Alert(string title, string message)
        {
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject alertDialogBuilder = new AndroidJavaObject("android.app.AlertDialog$Builder", currentActivity);

                alertDialogBuilder
                        .Call<AndroidJavaObject>("setMessage", message)
                        .Call<AndroidJavaObject>("setTitle", title)
                        .Call<AndroidJavaObject>("setCancelable", true)
                        .Call<AndroidJavaObject>("setNeutralButton", GameManager.instance.language.Get("@ok"), null)
                        .Call<AndroidJavaObject>("create")
                        .Call("show");
            }));
        }

        /// <summary>
        /// Same flow as Alert, but with localized yes and no buttons, each wired to its own
        /// OnClickListener; either callback may be null, and the callbacks are invoked from the
        /// Java side.
        /// </summary>
        public static void AlertYesNo(string title, string message, UnityAction positiveCallback, UnityAction negativeCallback)
        {
            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject alertDialogBuilder = new AndroidJavaObject("android.app.AlertDialog$Builder", currentActivity);

                alertDialogBuilder
                        .Call<AndroidJavaObject>("setMessage", message)
                        .Call<AndroidJavaObject>("setTitle", title)
                        .Call<AndroidJavaObject>("setCancelable", true)
                        .Call<AndroidJavaObject>("setPositiveButton", GameManager.instance.language.Get("@yes"), new OnClickListener(positiveCallback))
                        .Call<AndroidJavaObject>("setNegativeButton", GameManager.instance.language.Get("@no"), new OnClickListener(negativeCallback))
                        .Call<AndroidJavaObject>("create")
                        .Call("show");
            }));
        }

        /// <summary>
        /// Builds a support-library notification with a fixed title and text and posts it on the UI
        /// thread with id 1; because the id never changes, each call replaces the previous
        /// notification instead of adding another.
        /// </summary>
        public static void Notification()
        {
            AndroidJavaClass notificationBuilderClass = new AndroidJavaClass("android.support.v4.app.NotificationCompat$Builder");
            AndroidJavaClass NotificationManagerClass = new AndroidJavaClass("android.app.NotificationManager");
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
            AndroidJavaClass pendingIntentClass = new AndroidJavaClass("android.app.PendingIntent");

            AndroidJavaObject notificationBuilderObject = new AndroidJavaObject("android.support.v4.app.NotificationCompat$Builder", currentActivity);

            AndroidJavaObject intentObject = currentActivity.Call<AndroidJavaObject>("getIntent");

            // Gets the NotificationManager system service by the Context.NOTIFICATION_SERVICE
            // name.
            AndroidJavaObject notificationManagerObject = currentActivity.Call<AndroidJavaObject>("getSystemService", contextClass.GetStatic<string>("NOTIFICATION_SERVICE"));

            notificationBuilderObject
                .Call<AndroidJavaObject>("setContentTitle", "Content title")
                .Call<AndroidJavaObject>("setContentText", "Content text");

            currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                notificationManagerObject.Call("notify", 1, notificationBuilderObject.Call<AndroidJavaObject>("build"));
            }));
        }
    }
}
