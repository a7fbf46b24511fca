namespace TorreVex
{
    /// <summary>
    /// 数据列表中的发射率单元格：显示所在行(ListViewData)的Emis，修改后写回该行再触发numChange
    /// </summary>
    public class LsvTextNum : TextNum
    {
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
        }
    }
}
