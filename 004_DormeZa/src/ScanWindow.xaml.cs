/*
 * Lets the user find and pick a meter. Showing the window starts a scan, and scan results arrive
 * through AddDevice, possibly from other threads. Connect or a double-click sends the connect
 * sequence for the selected device through mainWindow.comMgr. Serial writes and their pauses run
 * on background tasks so the window stays responsive. Close only hides the window, so one instance
 * is reused and each time it is shown again it scans again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace DormeZa
{
    /// <summary>
    /// ScanWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ScanWindow : Window
    {

        public List<LinkSlave> listSlave = new List<LinkSlave>();
        public delegate void AddDeviceDelegate(LinkSlave linkSlave);
        private Storyboard myStoryboard = new Storyboard();




        public MainWindow mainWindow;



        public ScanWindow(MainWindow window)
        {
            InitializeComponent();
            AddStoryboard(btn_Scan);
            // A new scan starts every time the window becomes visible, so callers only need to
            // show it.
            this.IsVisibleChanged += ScanForm_IsVisibleChanged;
            mainWindow = window;
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void ScanForm_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue && (bool)e.NewValue)
            {
                btn_Scan_Click(null, new RoutedEventArgs());
            }
        }
        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void Btn_Connect_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceList.SelectedItem != null)
            {
                LinkSlave slave = (LinkSlave)DeviceList.SelectedItem;
                // Runs off the UI thread because of the one-second pauses. It cancels scanning,
                // sends the link command built for the chosen slave, then sends BTWriteChar(0).
                // The window hides at once without waiting for these writes, and nothing is sent
                // while comMgr is null.
                Task.Factory.StartNew(() =>
                {
                    if (mainWindow.comMgr != null)
                    {
                        string cmdEstablish = CMDBT.BTEstablish(slave);


                        mainWindow.comMgr.WriteData(CMDBT.BTScanCancel);
                        Thread.Sleep(1000);
                        mainWindow.comMgr.WriteData(cmdEstablish);
                        Thread.Sleep(1000);
                        mainWindow.comMgr.WriteData(CMDBT.BTWriteChar(0));


                    }
                });
                this.Visibility = Visibility.Hidden;
            }
        }




        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        /// <summary>
        /// Turns the RotateTransform on btn_Scan from 0 to 360 degrees every two seconds, repeating
        /// until stopStoryboard is called.
        /// </summary>
        public void AddStoryboard(UIElement uiElement)
        {
            DoubleAnimation DA = new DoubleAnimation(0, 360, new Duration(new TimeSpan(0, 0, 2)));
            myStoryboard.Children.Add(DA);
            Storyboard.SetTarget(DA, btn_Scan);
            Storyboard.SetTargetProperty(DA, new PropertyPath("RenderTransform.Angle"));
            myStoryboard.RepeatBehavior = RepeatBehavior.Forever;
        }
        public void stopStoryboard()
        {
            myStoryboard.Stop();
        }
        public void StartStorboard()
        {
            myStoryboard.Begin();
        }

        private void DeviceList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DeviceList.SelectedIndex != -1)
            {
                Btn_Connect_Click(null, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Clears the list so only devices reported by this scan appear. Any running scan is
        /// cancelled one second before the new scan command is sent.
        /// </summary>
        private void btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            StartStorboard();
            DeviceList.Items.Clear();
            Task.Factory.StartNew(() =>
                {
                    if (mainWindow.comMgr != null)
                    {
                        mainWindow.comMgr.WriteData(CMDBT.BTScanCancel);
                        Thread.Sleep(1000);
                        mainWindow.comMgr.WriteData(CMDBT.BTScan);
                    }
                });
        }


        /// <summary>
        /// A call from another thread is passed to the UI thread with a synchronous Invoke, because
        /// DeviceList may only be changed there. A device whose addrBDA matches one already listed
        /// is skipped, so a meter that is reported again shows only once.
        /// </summary>
        public void AddDevice(LinkSlave linkSlave)
        {
            bool flag = true;
            if (!DeviceList.CheckAccess())
            {
                DeviceList.Dispatcher.Invoke(new AddDeviceDelegate(AddDevice), linkSlave);
                return;
            }
            foreach (LinkSlave info in DeviceList.Items)
            {
                if (info.addrBDA == linkSlave.addrBDA)
                    flag = false;
            }
            if (flag)
            {
                DeviceList.Items.Add(linkSlave);
            }
        }
    }
}
