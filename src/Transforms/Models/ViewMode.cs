namespace LanleVel.Controls.Transforms.Models
{
    /// <summary>
    /// 图片视图模式
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// 手动缩放
        /// </summary>
        Custom,

        /// <summary>
        /// 原始大小
        /// </summary>
        Original,

        /// <summary>
        /// 适应屏幕
        /// </summary>
        Fit
    }
}
