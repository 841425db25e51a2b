/*
 * Decides whether a path names a supported picture from its extension alone, without opening the
 * file.
 */
using System.IO;
using LanleVel.Controls.PictureCompare.Consts;

namespace LanleVel.Controls.PictureCompare.Helpers.FileFormatHelpers
{
    /// <summary>
    /// 文件类型判断
    /// </summary>
    public static class FileTypeHelper
    {
        /// <summary>
        /// 判断文件是否为支持的图片格式
        /// </summary>
        /// <param name="path">文件地址</param>
        /// <returns>扩展名（去掉点并转为大写）在 FormatKey.SUPPORTPICTUREFORMATS 中时为 true</returns>
        public static bool CheckImage(string path)
        {
            // The dot is dropped and the case is ignored, so "b.JPEG" is checked as "JPEG".
            var extension = Path.GetExtension(path).TrimStart('.').ToUpperInvariant();
            return FormatKey.SUPPORTPICTUREFORMATS.Contains(extension);
        }
    }
}
