using System;
using System.Windows;
using System.Windows.Threading;
using LanleVel.Controls.Transforms.Models;

namespace LanleVel.Controls.Transforms.Behaviors
{
    /// <summary>
    /// 图片变换行为
    /// </summary>
    public static class TransformBehavior
    {
        /// <summary>
        /// 缩放比例的附加属性，双向绑定到访问层的 Scale
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.RegisterAttached(
            "Scale",
            typeof(double),
            typeof(TransformBehavior),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 视图模式的附加属性，变为 Original 或 Fit 时把缩放比例恢复为 1
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.RegisterAttached(
            "ViewMode",
            typeof(ViewMode),
            typeof(TransformBehavior),
            new PropertyMetadata(ViewMode.Custom, OnViewModeChanged));

        /// <summary>
        /// 是否处于联动（锁定）状态
        /// </summary>
        public static bool Locked { get; set; }

        /// <summary>
        /// 获取缩放比例
        /// </summary>
        /// <param name="element">图片元素</param>
        /// <returns>缩放比例</returns>
        public static double GetScale(DependencyObject element)
        {
            return (double)element.GetValue(ScaleProperty);
        }

        /// <summary>
        /// 设置缩放比例
        /// </summary>
        /// <param name="element">图片元素</param>
        /// <param name="value">缩放比例</param>
        public static void SetScale(DependencyObject element, double value)
        {
            element.SetValue(ScaleProperty, value);
        }

        /// <summary>
        /// 获取视图模式
        /// </summary>
        /// <param name="element">图片元素</param>
        /// <returns>视图模式</returns>
        public static ViewMode GetViewMode(DependencyObject element)
        {
            return (ViewMode)element.GetValue(ViewModeProperty);
        }

        /// <summary>
        /// 设置视图模式
        /// </summary>
        /// <param name="element">图片元素</param>
        /// <param name="value">视图模式</param>
        public static void SetViewMode(DependencyObject element, ViewMode value)
        {
            element.SetValue(ViewModeProperty, value);
        }

        /// <summary>
        /// 视图模式变为 Original 或 Fit 时，把缩放比例恢复为 1
        /// </summary>
        /// <param name="element">图片元素</param>
        /// <param name="e">变更参数</param>
        private static void OnViewModeChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var viewMode = (ViewMode)e.NewValue;
            if (viewMode == ViewMode.Original || viewMode == ViewMode.Fit)
            {
                // The write waits until the other bindings of the same data context change, Scale
                // among them, are attached; else the Scale binding would put the old value back.
                element.Dispatcher.BeginInvoke(
                    new Action(() => element.SetCurrentValue(ScaleProperty, 1.0)),
                    DispatcherPriority.Loaded);
            }
        }
    }
}
