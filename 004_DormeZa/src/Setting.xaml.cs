/*
 * A settings dialog that reads and writes values by key through xmlConfig. Loading fills the text
 * boxes and the picture type, and Browse picks a folder. Save checks that all four sampling fields
 * are integers and that the rate is positive, then writes every value and closes with DialogResult
 * true.
 */
using System;
using System.Windows;
using TorreVex;

namespace DormeZa
{
    /// <summary>
    /// 设置：图片保存路径、采样间隔与时长、热像图类型
    /// </summary>
    public partial class Setting : Window
    {
        private readonly xmlConfig config = new xmlConfig();

        public Setting()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtImageSavePath.Text = config.ReadConfig("ImageSavePath");
            txtRateMin.Text = config.ReadConfig("SamplingRateMin");
            txtRateSec.Text = config.ReadConfig("SamplingRateSec");
            txtTimeH.Text = config.ReadConfig("SamplingTimeH");
            txtTimeMin.Text = config.ReadConfig("SamplingTimeMin");
            int type;
            // A missing or non-numeric value leaves type at 0, which selects the first item.
            int.TryParse(config.ReadConfig("IRPicType"), out type);
            cboIRPicType.SelectedIndex = type;
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The folder picker starts at the current path.
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = txtImageSavePath.Text })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    txtImageSavePath.Text = dialog.SelectedPath;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            int rateMin, rateSec, timeH, timeMin;
            // The rate in seconds must be positive: 0 min 5 s passes and 0 min 0 s fails. A
            // negative field passes if the total is positive, as 1 min -30 s gives 30 s. Sampling
            // time is only checked to be an integer.
            if (!int.TryParse(txtRateMin.Text, out rateMin) || !int.TryParse(txtRateSec.Text, out rateSec)
                || !int.TryParse(txtTimeH.Text, out timeH) || !int.TryParse(txtTimeMin.Text, out timeMin)
                || rateMin * 60 + rateSec <= 0)
            {
                MessageBox.Show("Please enter whole numbers, and a sampling rate above zero.");
                return;
            }
            // Nothing is written unless every check passed.
            config.WriteConfig("ImageSavePath", txtImageSavePath.Text);
            config.WriteConfig("SamplingRateMin", rateMin.ToString());
            config.WriteConfig("SamplingRateSec", rateSec.ToString());
            config.WriteConfig("SamplingTimeH", timeH.ToString());
            config.WriteConfig("SamplingTimeMin", timeMin.ToString());
            // SelectedIndex is -1 when nothing is selected, and Math.Max stores 0 in that case.
            config.WriteConfig("IRPicType", Math.Max(0, cboIRPicType.SelectedIndex).ToString());
            // Setting DialogResult closes the window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
