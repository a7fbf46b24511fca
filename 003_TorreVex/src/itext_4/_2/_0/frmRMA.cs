/*
 * Shows the project's images, lets the user edit each image's comment and choose one of six report
 * formats, then generates the report on a background thread. The chosen file path goes into the
 * static Templates.Savepath and the progress window into the static pro. The report code reads
 * both from the worker thread, so both are set before the thread starts. frmProgress turns a count
 * of processed images into a bar position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace itext_4._2._0
{
    /// <summary>
    /// 工程报告窗口：列出图片、编辑各图注释，选择格式后在线程中生成RTF/PDF报告
    /// </summary>
    public class frmRMA : Form
    {
        /// <summary>
        /// 报告生成时的进度窗口
        /// </summary>
        public static frmProgress pro;

        /// <summary>
        /// Index order matters: 0 to 2 are RTF and 3 to 5 are PDF. btnCreate_Click and CreateReport
        /// both rely on that split.
        /// </summary>
        private static readonly string[] formats = { "RTF fast", "RTF standard", "RTF image", "PDF fast", "PDF standard", "PDF image" };
        private readonly Dictionary<string, RmaImage> images;
        private readonly Dictionary<string, string> comments;
        private readonly ListBox lstImages = new ListBox { Name = "lstImages", Dock = DockStyle.Fill, DisplayMember = "Text" };
        private readonly ComboBox cboFormat = new ComboBox { Name = "cboFormat", DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };

        public frmRMA(Dictionary<string, RmaImage> images, Dictionary<string, string> comments, Hashtable header)
        {
            this.images = images;
            this.comments = comments;
            Name = "frmRMA";
            Text = "Report";
            Width = 460;
            Height = 360;
            // A missing key yields null and keeps the current Templates value. Templates is
            // static, so values from an earlier project stay unless they are overwritten.
            Templates.CompanyName = (string)header["ComName"] ?? Templates.CompanyName;
            Templates.CompanyTel = (string)header["ComTel"] ?? Templates.CompanyTel;
            Templates.CompanyEMial = (string)header["ComEmail"] ?? Templates.CompanyEMial;
            Templates.CompanyCity = (string)header["ComCity"] ?? Templates.CompanyCity;
            Templates.CompanyAddress = (string)header["ComAddress"] ?? Templates.CompanyAddress;
            Templates.CompanyOperator = (string)header["ComOperator"] ?? Templates.CompanyOperator;
            Templates.CusName = (string)header["CusName"] ?? Templates.CusName;
            Templates.CusCity = (string)header["CusCity"] ?? Templates.CusCity;
            Templates.CusAddress = (string)header["CusAddress"] ?? Templates.CusAddress;
            Templates.CusEMial = (string)header["CusEmail"] ?? Templates.CusEMial;
            Templates.CusFax = (string)header["CusFax"] ?? Templates.CusFax;
            Templates.CusTel = (string)header["CusTel"] ?? Templates.CusTel;
            Templates.Manufacturer = (string)header["Manufacturer"] ?? Templates.Manufacturer;
            Templates.Model = (string)header["Model"] ?? Templates.Model;
            Templates.SerialNum = (string)header["SerialNum"] ?? Templates.SerialNum;
            Templates.ProjectName = (string)header["Title"] ?? Templates.ProjectName;
            Templates.fontName = (string)header["Font"] ?? Templates.fontName;

            // Each item shows only the file name and keeps the full path as Value, the key used
            // for comments. Backslashes become the platform separator so GetFileName also splits
            // Windows-style paths.
            foreach (RmaImage image in images.Values)
                lstImages.Items.Add(new ListBoxItem(Path.GetFileName(image.IRImagePath.Replace('\\', Path.DirectorySeparatorChar)), image.IRImagePath));
            cboFormat.Items.AddRange(formats);
            cboFormat.SelectedIndex = 0;
            Button btnComment = new Button { Name = "btnComment", Text = "Comment", AutoSize = true };
            btnComment.Click += btnComment_Click;
            Button btnCreate = new Button { Name = "btnCreate", Text = "Create", AutoSize = true };
            btnCreate.Click += btnCreate_Click;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            bar.Controls.AddRange(new Control[] { btnComment, cboFormat, btnCreate });
            // The list is added before the Bottom panel, so the panel is docked first and the list
            // fills the space left.
            Controls.Add(lstImages);
            Controls.Add(bar);
            MultiLanguage.getNames(this);
        }

        private void btnComment_Click(object sender, EventArgs e)
        {
            ListBoxItem item = lstImages.SelectedItem as ListBoxItem;
            if (item == null) return;
            string comment;
            // An image with no entry leaves comment null, and the dialog opens with that value.
            // The dictionary changes only when the dialog returns OK.
            comments.TryGetValue(item.Value, out comment);
            using (frmComment form = new frmComment(comment))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    comments[item.Value] = form.Comment;
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            bool pdf = cboFormat.SelectedIndex >= 3;
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = pdf ? "*.pdf|*.pdf" : "*.rtf|*.rtf" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                Templates.Savepath = dialog.FileName;
            }
            pro = new frmProgress();
            // One step per image out of 100. Four images give 25; 150 images give 0, raised to 1;
            // an empty set gives 100.
            pro.progressBar1.Step = Math.Max(1, 100 / Math.Max(1, images.Count));
            pro.Show(this);
            // The index is read on the UI thread before the worker starts, so the worker never
            // touches the combo box.
            int format = cboFormat.SelectedIndex;
            // IsBackground lets the process exit without waiting for generation. The form's own
            // dictionaries are passed, not copies.
            Thread thread = new Thread(o => CreateReport(format, (Threadparma)o)) { IsBackground = true };
            thread.Start(new Threadparma { tempDic = images, comment = comments });
        }

        private static void CreateReport(int format, Threadparma parma)
        {
            RTFheard report = new RTFheard();
            switch (format)
            {
                case 0: report.CreateRTF(parma.tempDic, parma.comment); break;
                case 1: report.CreateRTF2(parma.tempDic, parma.comment); break;
                case 2: report.CreateRTF3(parma.tempDic, parma.comment); break;
                case 3: report.CreatePDF(parma.tempDic, parma.comment); break;
                case 4: report.CreatePDF2(parma.tempDic, parma.comment); break;
                // Index 5, and any other value, falls through to the image PDF.
                default: report.CreatePDF3(parma.tempDic, parma.comment); break;
            }
        }
    }

    /// <summary>
    /// 报告生成进度窗口
    /// </summary>
    public class frmProgress : Form
    {
        public ProgressBar progressBar1 = new ProgressBar { Dock = DockStyle.Top, Maximum = 100 };
        public Label label = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public frmProgress()
        {
            Text = "Report";
            Width = 360;
            Height = 110;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // The label is added first and the bar last, so the bar docks to the top and the label
            // fills the space below it.
            Controls.Add(label);
            Controls.Add(progressBar1);
        }

        /// <summary>
        /// 前进一步(一张图片)
        /// </summary>
        public void hz()
        {
            progressBar1.PerformStep();
        }

        public void Increment(int value)
        {
            progressBar1.Increment(value);
        }

        private int number;
        /// <summary>
        /// 已处理的图片数
        /// </summary>
        public int nNumber
        {
            get { return number; }
            // The bar position is the count times Step, capped at Maximum. With Step 33 for three
            // images, 3 gives 99, and 4 would give 132, capped at 100.
            set { number = value; progressBar1.Value = Math.Min(progressBar1.Maximum, value * progressBar1.Step); }
        }

        public string Msg
        {
            get { return label.Text; }
            set { label.Text = value; }
        }
    }
}
