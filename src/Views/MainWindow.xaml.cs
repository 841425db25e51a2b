using System.Collections.Generic;
using System.Windows;
using LanleVel.Controls.PictureCompare.ViewModels;

namespace LanleVel.Controls.PictureCompare.Views
{
    /// <summary>
    /// 图片对比窗口
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        /// <param name="files">要对比的图片地址</param>
        /// <param name="language">界面语言，"zh-cn" 为中文，其他为英文</param>
        public MainWindow(List<string> files, string language = null)
        {
            this.InitializeComponent();
            var viewModel = new MainWindowViewModel(files, language);
            this.DataContext = viewModel;
            this.Closed += (sender, e) => viewModel.Dispose();
        }
    }
}
