/*
 * Starts the WPF app only when SingleInstance reports it is the first instance under the name
 * "DormeZa". A later launch has its arguments passed to the running app, which brings its main
 * window to the front.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TorreVex;

namespace DormeZa
{
    /// <summary>
    /// 程序入口：单实例运行，再次启动时把已运行的主窗口调到前台
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        [STAThread]
        public static void Main()
        {
            // app is declared before the call so the lambda can capture it, and the lambda reads
            // app when it runs, after it is assigned below.
            App app = null;
            if (!SingleInstance.InitializeAsFirstInstance("DormeZa", a => app.Dispatcher.Invoke(() => app.SignalExternalCommandLineArgs(a))))
                return;
            app = new App();
            app.InitializeComponent();
            app.Run(new MainWindow());
        }

        /// <summary>
        /// The arguments are ignored, and the method returns false when the main window is not yet
        /// a MainWindow.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            MainWindow window = MainWindow as MainWindow;
            if (window == null)
                return false;
            window.BringToFront();
            return true;
        }
    }
}
