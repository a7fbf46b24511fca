/*
 * Watches WMI for creation and deletion of Win32_USBControllerDevice instances, checked at the
 * given interval, and calls the supplied handlers. AddUSBEventWatcher starts one watcher for each
 * non-null handler. RemoveUSBEventWatcher stops and disposes both watchers and clears them.
 * WhoUSBControllerDevice reads the controller and device paths out of an event.
 */
using System;
using System.Management;

namespace DormeZa
{
    /// <summary>
    /// 通过WMI监听USB设备的插入与拔出
    /// </summary>
    public class USBMonitor
    {
        private ManagementEventWatcher insertWatcher;
        private ManagementEventWatcher removeWatcher;

        public bool AddUSBEventWatcher(EventArrivedEventHandler usbInsertHandler, EventArrivedEventHandler usbRemoveHandler, TimeSpan withinInterval)
        {
            try
            {
                ManagementScope scope = new ManagementScope("root\\CIMV2");
                scope.Options.EnablePrivileges = true;
                insertWatcher = Watch(scope, "__InstanceCreationEvent", withinInterval, usbInsertHandler);
                removeWatcher = Watch(scope, "__InstanceDeletionEvent", withinInterval, usbRemoveHandler);
                return true;
            }
            catch (Exception)
            {
                // If setup throws, any watcher already started is stopped and disposed before
                // false is returned, so no half-built state remains.
                RemoveUSBEventWatcher();
                return false;
            }
        }

        private static ManagementEventWatcher Watch(ManagementScope scope, string eventClass, TimeSpan within, EventArrivedEventHandler handler)
        {
            // A null handler means no watcher for that event; the field stays null and
            // RemoveUSBEventWatcher skips it.
            if (handler == null)
                return null;
            // With a 1 s interval this is the WQL query SELECT * FROM __InstanceCreationEvent
            // WITHIN 1 WHERE TargetInstance isa 'Win32_USBControllerDevice'.
            WqlEventQuery query = new WqlEventQuery(eventClass, within, "TargetInstance isa 'Win32_USBControllerDevice'");
            ManagementEventWatcher watcher = new ManagementEventWatcher(scope, query);
            watcher.EventArrived += handler;
            // Once started, events arrive asynchronously, so the handlers run on a WMI thread, not
            // the UI thread.
            watcher.Start();
            return watcher;
        }

        public void RemoveUSBEventWatcher()
        {
            foreach (ManagementEventWatcher watcher in new[] { insertWatcher, removeWatcher })
            {
                if (watcher != null)
                {
                    watcher.Stop();
                    watcher.Dispose();
                }
            }
            // Clearing the fields makes a second call do nothing.
            insertWatcher = removeWatcher = null;
        }

        /// <summary>
        /// 事件中的USB控制器设备(Antecedent、Dependent)
        /// </summary>
        public static USBControllerDevice[] WhoUSBControllerDevice(EventArrivedEventArgs e)
        {
            ManagementBaseObject instance = e.NewEvent["TargetInstance"] as ManagementBaseObject;
            // Returns an empty array rather than null when the event carries no matching instance.
            if (instance == null || instance.ClassPath.ClassName != "Win32_USBControllerDevice")
                return new USBControllerDevice[0];
            // Antecedent and Dependent are the WMI object paths of the USB controller and of the
            // attached device.
            return new[] { new USBControllerDevice { Antecedent = instance["Antecedent"] as string, Dependent = instance["Dependent"] as string } };
        }
    }
}
