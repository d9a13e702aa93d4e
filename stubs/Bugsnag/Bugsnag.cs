// Stand-in for Bugsnag (the pre-4.0 bugsnag-unity notifier, global class Bugsnag): breadcrumbs are kept and
// logged; a notified (handled) exception is logged as a warning with the breadcrumbs left before it, as the
// report would carry them. The log is Unity's (UnityEngine.Debug).
using System;
using System.Collections.Generic;

public static class Bugsnag
{
    private static readonly Queue<string> breadcrumbs = new Queue<string>();

    public static void LeaveBreadcrumb(string message)
    {
        breadcrumbs.Enqueue(DateTime.UtcNow.ToString("HH:mm:ss") + " " + message);
        if (breadcrumbs.Count > 20) breadcrumbs.Dequeue();
        UnityEngine.Debug.Log("[Bugsnag] breadcrumb: " + message);
    }

    /// <summary>
    /// Only logs; the real notifier sends the report.
    /// </summary>
    public static void Notify(Exception exception)
    {
        UnityEngine.Debug.LogWarning("[Bugsnag] notify: " + exception + (breadcrumbs.Count > 0 ? "\n breadcrumbs:\n  " + string.Join("\n  ", breadcrumbs) : ""));
    }
}
