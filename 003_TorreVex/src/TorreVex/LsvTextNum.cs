using System.Windows;
using System.Windows.Media;

namespace TorreVex
{
    /// <summary>
    /// 数据列表中的发射率单元格：显示所在行(ListViewData)的Emis，修改后写回该行再触发numChange
    /// </summary>
    public class LsvTextNum : TextNum
    {
        private dataPage page;

        public LsvTextNum()
        {
            MaxNum = 1f;
            MinNum = 0.01f;
            Size = 0.01f;
            DataContextChanged += (s, e) =>
            {
                ListViewData row = DataContext as ListViewData;
                float emis;
                if (row != null && float.TryParse(row.Emis, out emis))
                    Num = emis;
            };
            numChange += () =>
            {
                ListViewData row = DataContext as ListViewData;
                if (row != null)
                    row.Emis = Num.ToString();
            };
            // The XAML compiler connects no event in a template for a type of this assembly, so the
            // cell joins the data page's handlers itself once it stands in the page.
            Loaded += (s, e) =>
            {
                DependencyObject parent = this;
                while (page == null && parent != null)
                {
                    parent = VisualTreeHelper.GetParent(parent);
                    page = parent as dataPage;
                    if (page != null)
                    {
                        numChange += page.TextNum1_numChange_1;
                        PreviewMouseLeftButtonDown += page.TextNum1_PreviewMouseLeftButtonDown;
                    }
                }
            };
        }
    }
}
