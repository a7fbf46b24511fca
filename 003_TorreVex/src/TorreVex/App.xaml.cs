/*
 * Runs the application as a single instance: a later launch hands its arguments to the running
 * one. The running instance opens each path in the main window and brings it forward. Before the
 * main window is created, the saved language and skin are applied by swapping the matching merged
 * resource dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace TorreVex
{
    /// <summary>
    /// 程序入口：单实例运行，后启动的实例把图片路径交给已运行的主窗口
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        [STAThread]
        public static void Main(string[] args)
        {
            App app = null;
            // The callback reads app when it runs, after app is assigned below; if this is not the
            // first instance, Main returns without creating a window.
            if (!SingleInstance.InitializeAsFirstInstance("TorreVex", a => app.Dispatcher.Invoke(() => app.SignalExternalCommandLineArgs(a))))
                return;
            app = new App();
            app.InitializeComponent();
            xmlConfig config = new xmlConfig();
            // Language and skin come from configuration and are applied before the window is
            // created, so its resources resolve against them.
            UpdateCulture(config.ReadConfig("Language"));
            UpdataSkin(Convert.ToInt32(config.ReadConfig("Skin")));
            app.Run(args.Length > 0 ? new MainWindow(args) : new MainWindow());
        }

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            MainWindow window = MainWindow as MainWindow;
            // Returns false while no main window exists, and the arguments are not opened.
            if (window == null) return false;
            foreach (string path in args)
                window.MainWindow_addPic(path);
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Activate();
            return true;
        }

        /// <summary>
        /// 切换界面语言
        /// </summary>
        public static void UpdateCulture(string culture)
        {
            itext_4._2._0.MultiLanguage.lang = culture;
            SwapDictionary("Lang/", "Lang/" + culture + ".xaml");
        }

        /// <summary>
        /// 切换皮肤：0 灰，1 蓝，2 深蓝
        /// </summary>
        public static void UpdataSkin(int skin)
        {
            SwapDictionary("Skin/", "Skin/Skin" + skin + ".xaml");
        }

        private static void SwapDictionary(string folder, string source)
        {
            IList<ResourceDictionary> merged = Current.Resources.MergedDictionaries;
            // Finds the dictionary loaded from the same folder and replaces it at its index,
            // keeping its place in merge order and so its precedence. For example, Skin/Skin1.xaml
            // replaces Skin/Skin0.xaml.
            ResourceDictionary old = merged.FirstOrDefault(d => d.Source != null && d.Source.OriginalString.StartsWith(folder));
            ResourceDictionary dictionary = new ResourceDictionary { Source = new Uri(source, UriKind.Relative) };
            if (old != null) merged[merged.IndexOf(old)] = dictionary;
            else merged.Add(dictionary);
        }
    }
}
