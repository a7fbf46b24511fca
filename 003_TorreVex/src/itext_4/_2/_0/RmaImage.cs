/*
 * Holds one report image entry: the infrared and visible picture paths, plus description and
 * comment text that start empty rather than null.
 */
namespace itext_4._2._0
{
    /// <summary>
    /// 报告中的一张图片：红外图片路径、可见光图片路径、描述与注释
    /// </summary>
    public class RmaImage
    {
        public RmaImage(string irImagePath, string visibleImagePath)
        {
            IRImagePath = irImagePath;
            VisibleImagePath = visibleImagePath;
            Description = "";
            Comment = "";
        }

        public string IRImagePath { get; set; }

        public string VisibleImagePath { get; set; }

        public string Description { get; set; }

        public string Comment { get; set; }
    }
}
