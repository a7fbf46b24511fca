/*
 * Holds one file path for the image browser; ToString returns the path for display.
 */
namespace DormeZa
{
    /// <summary>
    /// 图片浏览中的一个文件
    /// </summary>
    public class ImageFile
    {
        public ImageFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public override string ToString()
        {
            return Path;
        }
    }
}
