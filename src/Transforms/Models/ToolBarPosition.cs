namespace LanleVel.Controls.Transforms.Models
{
    /// <summary>
    /// 工具栏位置
    /// </summary>
    public enum ToolBarPosition
    {
        /// <summary>
        /// 顶部
        /// </summary>
        Top,

        /// <summary>
        /// 底部
        /// </summary>
        Bottom
    }
}
