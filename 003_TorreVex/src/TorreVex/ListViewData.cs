/*
 * Holds one row of measurement data for a bound list view. Text fields start as empty strings,
 * numbers at zero and the drawn shape at null. Setting Name or any of the temperature, emissivity
 * or humidity strings calls notifyPropertyChanged with that property's name, so bound cells
 * refresh. Index, Type and IrDrawObj are set silently.
 */
using System.ComponentModel;


namespace TorreVex
{
    public class ListViewData : INotifyPropertyChanged
    {
        /// <summary>
        /// Empty strings rather than null, so bound text starts blank.
        /// </summary>
        private string name = "";
        /// <summary>
        /// Index and Type raise no notification when set, so a view already showing the row won't
        /// see later changes.
        /// </summary>
        private int index = 0;
        private int type = 0;
        private string avgTemp = "";
        private string refTemp = "";
        private string maxTemp = "";
        private string minTemp = "";
        private string emis = "";
        private string hum = "";
        /// <summary>
        /// Typed as object, so it can hold any drawn shape; its setter raises no notification.
        /// </summary>
        private object irDrawObj = null;

        /// <summary>
        /// Stays null until something subscribes, such as a WPF binding.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get { return this.name; } set { this.name = value; notifyPropertyChanged("Name"); } }
        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get { return this.index; } set { this.index = value; } }
        /// <summary>
        /// 类型
        /// </summary>
        public int Type { get { return this.type; } set { this.type = value; } }
        /// <summary>
        /// 指标值
        /// </summary>
        public string AvgTemp { get { return this.avgTemp; } set { this.avgTemp = value; notifyPropertyChanged("AvgTemp"); } }
        /// <summary>
        /// 参考温度
        /// </summary>
        public string RefTemp { get { return this.refTemp; } set { this.refTemp = value; notifyPropertyChanged("RefTemp"); } }
        /// <summary>
        /// 最大值
        /// </summary>
        public string MaxTemp { get { return this.maxTemp; } set { this.maxTemp = value; notifyPropertyChanged("MaxTemp"); } }
        /// <summary>
        /// 最小值
        /// </summary>
        public string MinTemp { get { return this.minTemp; } set { this.minTemp = value; notifyPropertyChanged("MinTemp"); } }
        /// <summary>
        /// 辐射率
        /// </summary>
        public string Emis { get { return this.emis; } set { this.emis = value; notifyPropertyChanged("Emis"); } }
        /// <summary>
        /// 湿度
        /// </summary>
        public string Hum { get { return this.hum; } set { this.hum = value; notifyPropertyChanged("Hum"); } }
        /// <summary>
        /// 手绘
        /// </summary>
        public object IrDrawObj { get { return this.irDrawObj; } set { this.irDrawObj = value; } }

        /// <summary>
        /// Public, so callers can raise a change for any name, even one with no matching property.
        /// </summary>
        public void notifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and calling it would throw
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }


}
