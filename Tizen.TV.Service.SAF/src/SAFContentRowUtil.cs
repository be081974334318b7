/*
 * Holds helpers for content rows. The helpers tear down a view or animation and clear the caller's
 * variable, or replay one animation toward a new value. The file also holds fixed row sizes, a
 * font name and title colours. It also finds a shared resource folder, looked up once and kept for
 * later calls.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
namespace Tizen.TV.Service.SAF
{
    internal class SAFContentRowUtil
    {
        /// <summary>
        /// Passing by ref lets the caller's field be set to null, so a second call on the same
        /// field does nothing.
        /// </summary>
        public static void DisposeAndErase<T>(ref T view) where T : View
        {
            // The test goes through BaseHandle, using its equality operator instead of a plain C#
            // reference check.
            if ((BaseHandle)view != (BaseHandle)null)
            {
                //To prevent 'Invalid usage of destroyed' assert in MOBILE level.
                //'Invalid usage' assert comes from original sources of libui.
                view.Hide();
                // The view is detached from its parent before Dispose, so the parent no longer
                // holds a disposed child.
                Container parent = view.GetParent();
                if (parent != null)
                    parent.Remove((View)view);
                view.Dispose();
                view = default(T);
            }
        }

        /// <summary>
        /// The animation is stopped and its animators cleared before it is disposed, and the
        /// caller's variable is reset through ref.
        /// </summary>
        public static void DisposeAndEraseAni<T>(ref T animation) where T : Animation
        {
            if ((BaseHandle)animation != (BaseHandle)null)
            {
                animation.Stop();
                animation.Reset();
                animation.Clear();
                animation.Dispose();
                animation = default(T);
            }
        }

        /// <summary>
        /// Stop and Clear drop the previous animators, so after Play only this one property change
        /// runs, from startTime to endTime.
        /// </summary>
        public static void RestartAnimation(Animation ani, View target, string property, object destination, int startTime, int endTime)
        {
            // If either handle is null, nothing happens and any running animation continues.
            if ((BaseHandle)ani != (BaseHandle)null && (BaseHandle)target != (BaseHandle)null)
            {
                ani.Stop();
                ani.Clear();
                ani.AnimateTo(target, property, destination, startTime, endTime, null);
                ani.Play();
            }
        }
    }

    /// <summary>
    /// The colours are static fields that any code can reassign, and a new value is seen by every
    /// user.
    /// </summary>
    internal class SAFContentRowOSD
    {
        /* =========================================== VARIABLE =========================================== */
        /// <summary>
        /// SHOW_ALL_WIDTH_AWAY
        /// </summary>
        public const int SHOW_ALL_WIDTH_AWAY = 81;

        /// <summary>
        /// SHOW_ALL_WIDTH_CLOSE
        /// </summary>
        public const int SHOW_ALL_WIDTH_CLOSE = 81;

        /// <summary>
        /// TITLE_HEIGHT
        /// </summary>
        public const int TITLE_HEIGHT = 44;

        /// <summary>
        /// TITLE_HEIGHT_ENLARGE
        /// </summary>
        public const int TITLE_HEIGHT_ENLARGE = 55;

        /// <summary>
        /// TITLE_MARGIN_BOTTOM
        /// </summary>
        public const int TITLE_MARGIN_BOTTOM = 4;

        /// <summary>
        /// SCROLL_BAR_WIDTH
        /// </summary>
        public const int SCROLL_BAR_WIDTH = 1758;

        /// <summary>
        /// SCROLL_BAR_HEIGHT
        /// </summary>
        public const int SCROLL_BAR_HEIGHT = 3;
        /* =========================================== PUBLIC VARIABLE ================================ */

        /// <summary>
        /// FONT_FAMILY
        /// </summary>
        public const string FONT_FAMILY = "QuavilorOneUI_600";

        /// <summary>
        /// R_BLACKTEXT_TITLE2_COLOR
        /// </summary>
        public static Color R_BLACKTEXT_TITLE2_COLOR = new Color(0.149f, 0.149f, 0.149f, 1.0f);

        /// <summary>
        /// R_WHITETEXT_TITLE2_COLOR
        /// </summary>
        public static Color R_WHITETEXT_TITLE2_COLOR = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    internal class ResourcePath
    {
        /// <summary>
        /// The first call fills the static cache and every later call returns it unchanged. The
        /// first package's path is kept only if a "content" folder sits directly inside it;
        /// otherwise the second package's path is used.
        /// </summary>
        public static string GetPath()
        {
            if (_path == null)
            {
                var app = new Tizen.Applications.ApplicationInfo("com.quavilor.tv.safLaunchBridge");
                if (app != null)
                {
                    _path = app.SharedResourcePath;
                    // The folder name is appended with no separator, so the check relies on the
                    // shared path ending in one.
                    if (!global::System.IO.Directory.Exists(_path + "content"))
                    {
                        app = new Tizen.Applications.ApplicationInfo("com.quavilor.tv.UniversalBrowse");
                        if (app != null)
                        {
                            _path = app.SharedResourcePath;
                        }
                    }
                    SAFLogger.Log("_path is " + _path);
                    return _path;
                }
                else
                    return "";
            }
            else
            {
                return _path;
            }
        }

        private static string _path = null;
    }
}
