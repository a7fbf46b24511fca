/*
 * Localizes WinForms forms from a fixed table. getNames finds the position of lang in langs, then
 * sets the text of the form and of every nested control that has an entry in texts, taking that
 * position from the entry's array. Keys are the form name alone for the window caption, or the
 * form name, a dot and the control name. Controls without an entry keep their designer text.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace itext_4._2._0
{
    /// <summary>
    /// 报告部分的多语言：当前语言与WinForms窗体文字
    /// </summary>
    public static class MultiLanguage
    {
        /// <summary>
        /// 当前语言(en-US, zh-CN, zh-TW, de, ko-KR, ru-RU, es)
        /// </summary>
        public static string lang = "en-US";

        /// <summary>
        /// Order defines the column index into every array in texts.
        /// </summary>
        private static readonly string[] langs = { "en-US", "zh-CN", "zh-TW", "de", "ko-KR", "ru-RU", "es" };

        // 窗体名.控件名 → 各语言文字，顺序同langs
        private static readonly Dictionary<string, string[]> texts = new Dictionary<string, string[]>
        {
            { "frmComment", new[] { "Comment", "注释", "註解", "Kommentar", "주석", "Комментарий", "Comentario" } },
            { "frmComment.btnInclude", new[] { "Include", "确定", "確定", "Übernehmen", "확인", "Принять", "Incluir" } },
            { "frmComment.btnCancle", new[] { "Cancel", "取消", "取消", "Abbrechen", "취소", "Отмена", "Cancelar" } },
            { "frmRMA", new[] { "Report", "报告", "報告", "Bericht", "보고서", "Отчёт", "Informe" } },
            { "frmRMA.btnComment", new[] { "Comment", "注释", "註解", "Kommentar", "주석", "Комментарий", "Comentario" } },
            { "frmRMA.btnCreate", new[] { "Create", "生成", "產生", "Erstellen", "생성", "Создать", "Crear" } },
            { "frmCreateProject", new[] { "Create project", "新建工程", "新建專案", "Projekt erstellen", "프로젝트 만들기", "Создать проект", "Crear proyecto" } },
            { "frmCreateProject.lblTitle", new[] { "Project", "工程", "專案", "Projekt", "프로젝트", "Проект", "Proyecto" } },
            { "frmCreateProject.btnAdd", new[] { "Add images", "添加图片", "新增圖片", "Bilder hinzufügen", "이미지 추가", "Добавить снимки", "Añadir imágenes" } },
            { "frmCreateProject.btnOK", new[] { "Next", "下一步", "下一步", "Weiter", "다음", "Далее", "Siguiente" } },
        };

        /// <summary>
        /// 按当前语言设置窗体及其控件的文字
        /// </summary>
        public static void getNames(Form form)
        {
            int index = System.Array.IndexOf(langs, lang);
            // A lang value not found in langs leaves the form unchanged instead of indexing with
            // -1.
            if (index < 0) return;
            SetText(form, form.Name, index);
            SetControls(form.Controls, form.Name, index);
        }

        private static void SetControls(Control.ControlCollection controls, string formName, int index)
        {
            foreach (Control control in controls)
            {
                // The key joins the form name with the control's own name, not its container's, so
                // a button inside a panel on frmRMA is still looked up as frmRMA.btnCreate.
                SetText(control, formName + "." + control.Name, index);
                // Recursion reaches controls inside panels and group boxes at any depth.
                SetControls(control.Controls, formName, index);
            }
        }

        private static void SetText(Control control, string key, int index)
        {
            string[] text;
            // Example: lang "de" gives index 3, so frmRMA.btnCreate becomes Erstellen.
            if (texts.TryGetValue(key, out text))
                control.Text = text[index];
        }
    }
}
