using System.Collections.Generic;

namespace LanleVel.Controls.PictureCompare.Consts
{
    /// <summary>
    /// 文件声明
    /// </summary>
    public class FormatKey
    {       
        /// <summary>
        /// 支持文件格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTTEXTFORMATS = new HashSet<string>() { "TXT" };

        /// <summary>
        /// 支持图片格式是
        /// </summary>
        public static readonly ICollection<string> SUPPORTPICTUREFORMATS = new HashSet<string>() { "BMP", "PNG", "JPG", "JPEG", "TIF" };

        /// <summary>
        /// The supportvideoformats
        /// </summary>
        public static readonly ICollection<string> SUPPORTVIDEOFORMATS = new HashSet<string>() { "WMV", "MP4" };

        /// <summary>
        /// The supportwordformats
        /// </summary>
        public static readonly ICollection<string> SUPPORTWORDFORMATS = new HashSet<string>() { "DOC", "DOCX" };

        /// <summary>
        /// The supportexcelformats
        /// </summary>
        public static readonly ICollection<string> SUPPORTEXCELFORMATS = new HashSet<string>() { "XLS", "CSV" };

        /// <summary>
        /// The supportpptformats
        /// </summary>
        public static readonly ICollection<string> SUPPORTPPTFORMATS = new HashSet<string>() { "PPT" };

        /// <summary>
        /// The supportpdfformats
        /// </summary>
        public static readonly ICollection<string> SUPPORTPDFFORMATS = new HashSet<string>() { "PDF" };
    }
}
