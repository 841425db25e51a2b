namespace LanleVel.Controls.Transforms.Behaviors
{
    /// <summary>
    /// 图片变换行为
    /// </summary>
    public static class TransformBehavior
    {
        /// <summary>
        /// 是否处于联动（锁定）状态
        /// </summary>
        public static bool Locked { get; set; }
    }
}
