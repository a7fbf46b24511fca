/*
 * A modal dialog for entering or editing a single-line text comment: the text passed in is
 * pre-filled, and Include returns the edited text in Comment with DialogResult.OK, while Cancel
 * closes and leaves Comment unchanged.
 */
using System;
using System.Windows.Forms;

namespace itext_4._2._0
{
    public partial class frmComment : Form
    {
        #region     贴图的添加注释窗口
        public frmComment()
        {
            InitializeComponent();
        }

        public string Comment;
        public frmComment(string comment)
        {
            InitializeComponent();
            this.Comment = comment;
        }
        #endregion

        #region      Button的点击事件
        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnInclude_Click(object sender, EventArgs e)
        {
            this.Comment = txtComment.Text;
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        private void frmComment_Load(object sender, EventArgs e)
        {
            MultiLanguage.getNames(this);
            // This runs on Load, so a Comment set after construction but before the dialog is
            // shown is still displayed.
            this.txtComment.Text = Comment;
        }

    }
}
