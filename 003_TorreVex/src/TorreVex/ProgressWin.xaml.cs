/*
 * Window with no logic of its own beyond loading its XAML layout.
 */
using System.Windows;

namespace TorreVex
{
    /// <summary>
    /// 批量打开图片时的进度窗口
    /// </summary>
    public partial class ProgressWin : Window
    {
        public ProgressWin()
        {
            InitializeComponent();
        }
    }
}
