// Stand-in for Unity Analytics (UnityEngine.Analytics): sends nothing, writes each event on a line.
using System;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Records custom events.
    /// </summary>
    public static class Analytics
    {
        //-------------------------------------------------------------
        public static void CustomEvent (string customEventName)
        {
            Console.WriteLine("Analytics " + customEventName);
        }
    }
}
