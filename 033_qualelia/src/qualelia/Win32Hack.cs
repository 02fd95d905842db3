/*
 * Uses reflection on the Windows Forms assembly to reach its internal HandleCollector and, on the
 * first HDC handle reported, raises that handle type's threshold to Int32.MaxValue and then
 * unhooks itself. Init must run before the first HDC is added, because the threshold is only
 * changed from inside the HandleAdded event. Every type and field is looked up by its internal
 * name; GetType throws if a type name is not found.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

#pragma warning disable 1591

namespace qualelia
{
    public class Win32Hack
    {
        static FieldInfo handleTypesField;
        static FieldInfo thresholdField;
        static FieldInfo typenameField;

        public static void Init()
        {
            Assembly asmb = typeof(System.Windows.Forms.Form).Assembly;
            Type handleCollType = asmb.GetType("System.HandleCollector+HandleType", true);
            Type hf = asmb.GetType("System.HandleCollector", true);

            handleTypesField = hf.GetField("handleTypes", BindingFlags.NonPublic | BindingFlags.Static);
            thresholdField = handleCollType.GetField("threshHold", BindingFlags.NonPublic | BindingFlags.Instance);
            typenameField = handleCollType.GetField("name", BindingFlags.NonPublic | BindingFlags.Instance);

            Type addt = asmb.GetType("System.HandleChangeEventHandler", true);
            // Binding by method name lets the private static CollectorHandleAdded be attached to
            // the internal delegate type.
            Delegate dlg = System.Delegate.CreateDelegate(addt, typeof(Win32Hack), "CollectorHandleAdded");
            EventInfo hc = hf.GetEvent("HandleAdded", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // The event's add accessor is not public, so it is fetched with nonPublic true and
            // invoked through reflection.
            MethodInfo mi = hc.GetAddMethod(true);
            mi.Invoke(null, new object[] { dlg });
        }

        static void CollectorHandleAdded(string type, IntPtr handle, int value)
        {
            // Notifications for other handle types are ignored.
            if (type == "HDC")
            {
                // The lock on the type object serialises concurrent HDC notifications.
                lock (typeof(Win32Hack))
                {
                    Array ht = (Array)handleTypesField.GetValue(null);
                    string htName;
                    for (int i = 0; i < ht.Length; i++)
                    {
                        htName = (string)typenameField.GetValue(ht.GetValue(i));
                        // Only the entry whose name field is HDC is changed; other handle types
                        // keep their thresholds.
                        if (htName == "HDC")
                        {
                            thresholdField.SetValue(ht.GetValue(i), Int32.MaxValue);
                            // Remove hook
                            Assembly asmb = typeof(System.Windows.Forms.Form).Assembly;
                            Type addt = asmb.GetType("System.HandleChangeEventHandler", true);
                            Type hf = asmb.GetType("System.HandleCollector", true);
                            // A new delegate to the same static method compares equal to the one
                            // added in Init, so the remove accessor detaches it and later handles
                            // no longer reach this method.
                            Delegate dlg = System.Delegate.CreateDelegate(addt, typeof(Win32Hack),
                                "CollectorHandleAdded");
                            EventInfo hc = hf.GetEvent("HandleAdded", BindingFlags.Static | BindingFlags.Public
                                | BindingFlags.NonPublic);
                            MethodInfo mi = hc.GetRemoveMethod(true);
                            mi.Invoke(null, new object[] { dlg });
                            return;
                        }
                    }
                }
            }
        }

        
    }
}
