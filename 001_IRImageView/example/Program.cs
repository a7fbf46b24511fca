/*
 * Builds a window with an IRPictureBoxLibrary filling it under a toolbar. The toolbar holds a
 * draw-mode list and a Save button. The program opens the image named by the first command-line
 * argument. The list and the view's DrawMode stay in step both ways, and open or save failures
 * show in the title.
 */
using System;
using System.Windows.Forms;
using IRImageView;

namespace IRViewExample
{
    /// <summary>
    /// 示例：用IRPictureBoxLibrary打开命令行指定的红外图片，选择画图模式，并用SaveImage保存
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "IRViewExample", Width = 700, Height = 560 };
            IRPictureBoxLibrary view = new IRPictureBoxLibrary { Dock = DockStyle.Fill };
            ComboBox modes = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(IRObjType)) };
            modes.SelectedIndexChanged += (s, e) => view.DrawMode = (IRObjType)modes.SelectedItem;
            // Posted with BeginInvoke so the list is read back only after the view has finished
            // handling the release, by which time it may have changed DrawMode itself.
            view.MouseUp += (s, e) => form.BeginInvoke((Action)(() => modes.SelectedItem = view.DrawMode));
            Button save = new Button { Text = "Save" };
            save.Click += (s, e) => form.Text = view.SaveImage() ? "Saved" : "Save failed";
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[] { modes, save });
            // The view is added before the bar so the bar docks at the top first and the filling
            // view takes only the space left below it.
            form.Controls.Add(view);
            form.Controls.Add(bar);
            // Opening waits for Shown so the view is on screen; with no argument nothing is opened
            // and the title stays unchanged.
            form.Shown += (s, e) =>
            {
                if (args.Length > 0 && !view.OpenImage(args[0]))
                    form.Text = "Cannot open " + args[0];
            };
            Application.Run(form);
        }
    }
}
