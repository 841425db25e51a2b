using System.Windows.Controls;

namespace LanleVel.Controls.PictureCompare.Views
{
    /// <summary>
    /// 图片显示控件，DataContext 为 PictureViewerViewModel
    /// </summary>
    public partial class PictureViewer : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PictureViewer"/> class.
        /// </summary>
        public PictureViewer()
        {
            this.InitializeComponent();
        }
    }
}
