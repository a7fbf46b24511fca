/*
 * Collects a project title and a list of image files, then builds the image and comment
 * dictionaries keyed by full file path and opens frmRMA with them. Add appends the chosen files
 * and skips any already listed. Next does nothing while the list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace itext_4._2._0
{
    /// <summary>
    /// 新建工程：输入工程名、选择红外图片，交给frmRMA生成报告
    /// </summary>
    public class frmCreateProject : Form
    {
        private readonly TextBox txtTitle = new TextBox { Name = "txtTitle", Width = 240 };
        private readonly ListBox lstFiles = new ListBox { Name = "lstFiles", Dock = DockStyle.Fill };

        public frmCreateProject()
        {
            Name = "frmCreateProject";
            Text = "Create project";
            Width = 460;
            Height = 360;
            Label lblTitle = new Label { Name = "lblTitle", Text = "Project", AutoSize = true };
            Button btnAdd = new Button { Name = "btnAdd", Text = "Add images", AutoSize = true };
            btnAdd.Click += btnAdd_Click;
            Button btnOK = new Button { Name = "btnOK", Text = "Next", AutoSize = true };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[] { lblTitle, txtTitle });
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            bar.Controls.AddRange(new Control[] { btnAdd, btnOK });
            // The Fill list is added before the docked panels. WinForms docks later-added controls
            // first, so the panels take their edges and the list fills the rest.
            Controls.Add(lstFiles);
            Controls.Add(top);
            Controls.Add(bar);
            MultiLanguage.getNames(this);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, Filter = "*.jpg|*.jpg|*.*|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // Contains skips duplicates, which keeps the file paths unique as keys for
                // images.Add and comments.Add in btnOK_Click.
                foreach (string file in dialog.FileNames)
                    if (!lstFiles.Items.Contains(file)) lstFiles.Items.Add(file);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstFiles.Items.Count == 0) return;
            Dictionary<string, RmaImage> images = new Dictionary<string, RmaImage>();
            Dictionary<string, string> comments = new Dictionary<string, string>();
            foreach (string file in lstFiles.Items)
            {
                // The path is both the dictionary key and IRImagePath. frmRMA relies on this when
                // it looks up comments by a list item's Value.
                images.Add(file, new RmaImage(file, ""));
                comments.Add(file, "");
            }
            // Any value other than 2 leaves each object's Show flags in charge of which
            // temperatures the report tables print.
            Templates.type = 1;
            Hashtable header = new Hashtable();
            header["Title"] = txtTitle.Text;
            // The font depends on the UI language: any zh culture gets SimSun, ko-KR gets gulim,
            // and everything else gets Arial. header carries only Title and Font, so frmRMA keeps
            // the other Templates values.
            header["Font"] = MultiLanguage.lang.StartsWith("zh") ? "SimSun" : MultiLanguage.lang == "ko-KR" ? "gulim" : "Arial";
            new frmRMA(images, comments, header).Show();
            Close();
        }
    }
}
