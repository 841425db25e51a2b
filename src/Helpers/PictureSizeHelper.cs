using System.IO;
using System.Windows;

namespace LanleVel.Controls.PictureCompare.Helpers
{
    /// <summary>
    /// Class PictureSizeHelper.
    /// </summary>
    public static class PictureSizeHelper
    {
        /// <summary>
        /// The _path
        /// </summary>
        public static string _path = string.Empty;
        /// <summary>
        /// The _width
        /// </summary>
        public static int _width = 0;
        /// <summary>
        /// The _height
        /// </summary>
        public static int _height = 0;

        /// <summary>
        /// 获取图片大小,根据string(Path)获取的图片大小
        /// </summary>
        /// <param name="path">图片地址</param>
        /// <returns>图片大小</returns>
        public static Size GetPictureSize(string path)
        {
            // A null or empty path yields 1x1, while a path that cannot be opened or decoded
            // yields 0x0, because width and height stay 0 when the read throws.
            if (string.IsNullOrEmpty(path))
            {
                return new Size(1, 1);
            }

            int height = 0;
            int width = 0;
            try
            {
                // 如果当前地址与缓存地址不同，需要重新进行计算
                if (_path != path)
                {
                    // Only the last path read in full is remembered. Asking again for the same path
                    // returns the stored width and height without opening the file.
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    using (System.Drawing.Image bitmap = System.Drawing.Image.FromStream(fs))
                    {
                        width = bitmap.Width;
                        height = bitmap.Height;
                        _width = width;
                        _height = height;
                        _path = path;
                     }
                }
                else
                {
                    width = _width;
                    height = _height;
                }
            }
            catch
            {
            }

            return new Size(width, height);
        }
    }
}
