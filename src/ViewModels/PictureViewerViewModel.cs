/*
 * Holds one comparison slot: the file it shows, the decoded image, its rotation, scale, view mode
 * and toolbar placement, and commands that change these or load another picture. Each load follows
 * the same path. A picture is copied to a ".jpg" file in the temp folder, and ReloadFile reads the
 * copy's size, decodes it through Converter into Source, and sets IsEnable from the main window's
 * lock state. The previous and next commands find the neighbouring images in the folder of
 * TooltipFilePath, so that property must hold the original full path. The slot reads
 * MainWindowViewModel.Instance when a non-empty file loads, so the main view model must exist
 * first.
 */
using LanleVel.Controls.PictureCompare.Commands;
using LanleVel.Controls.PictureCompare.Helpers;
using LanleVel.Controls.PictureCompare.Helpers.FileFormatHelpers;
using LanleVel.Controls.Transforms.Behaviors;
using LanleVel.Controls.Transforms.Models;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace LanleVel.Controls.PictureCompare.ViewModels
{
    /// <summary>
    /// PictureViewerViewModel
    /// </summary>
    public class PictureViewerViewModel : BaseViewModel
    {
        /// <summary>
        /// The EnableFunction
        /// 用于做是否可以使用控件的判断
        /// </summary>
        private Func<object, bool> EnableFunction;

        /// <summary>
        /// PictureViewerViewModel 的构造函数（带位置）
        /// </summary>
        /// <param name="position">ToolBar的位置</param>
        /// <param name="file">初始化文件名</param>
        public PictureViewerViewModel(ToolBarPosition position, string file)
        {
            // 初始化资源
            // 设置资源为空
            this.Source = null;

            // The toolbar position is set before loading so that its setter has already set
            // TopVisibility and BottomVisibility.
            this.ToolBarPosition = position;

            // 如果文件不为空
            this.ReloadFile(file);

            // 先进来如果不是最佳适应（CurrentAngle不一样）
            this.ViewMode = ViewMode.Custom;
            // Passing through Custom makes ViewMode really change, so Original is applied even if
            // it was the previous value.
            this.ViewMode = ViewMode.Original;

            // This is more than a check: when filePath is empty it also sets IsEnable to false. A
            // slot with no file therefore disables itself whenever its commands ask.
            this.EnableFunction = (args) =>
            {
                if (string.IsNullOrEmpty(this.filePath))
                {
                    this.IsEnable = false;
                }

                return this.IsEnable;
            };

            // 初始化命令
            this.InitializedCommands();
        }

        /// <summary>
        /// PictureViewerViewModel 的构造函数 【转发到主构造函数】
        /// </summary>
        /// <param name="position">ToolBar的位置</param>
        public PictureViewerViewModel(ToolBarPosition position) : this(position, string.Empty)
        {
            return;
        }

        /// <summary>
        /// Gets the memorystream.
        /// </summary>
        public MemoryStream MemoryStream { get; private set; }

        #region 属性定义

        /// <summary>
        /// Gets or sets the files.
        /// </summary>
        /// <value>The files.</value>
        public List<string> Files { get; set; }

        /// <summary>
        /// 是否允许使用
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// Holds the path of the loaded temp copy, not of the user's file. EnableFunction tests it
        /// for emptiness.
        /// </summary>
        private string filePath;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.filePath;
            }

            set
            {
                this.filePath = value;
                this.RaisePropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// This is null before any load, and again after Converter fails.
        /// </summary>
        private ImageSource source;
        /// <summary>
        /// The picture source.
        /// </summary>
        public ImageSource Source
        {
            get
            {
                return this.source;
            }

            set
            {
                this.source = value;
                this.RaisePropertyChanged("Source");
            }
        }

        /// <summary>
        /// The tooltipFilePath
        /// </summary>
        private string tooltipFilePath;
        /// <summary>
        /// Gets or sets the tooltip file path.
        /// </summary>
        /// <value>The tooltip file path.</value>
        public string TooltipFilePath
        {
            // Holds the original full path of the picture shown. LastPictureCommand and
            // NextPictureCommand take its folder and look for it in that folder's list.
            get
            {
                return this.tooltipFilePath;
            }

            set
            {
                this.tooltipFilePath = value;
                this.RaisePropertyChanged("TooltipFilePath");
            }
        }


        /// <summary>
        /// The screenfilepath
        /// </summary>
        private string screenFilePath;
        /// <summary>
        /// Gets or sets the screen file path.
        /// </summary>
        /// <value>The screen file path.</value>
        public string ScreenFilePath
        {
            get
            {
                return this.screenFilePath;
            }

            set
            {
                this.screenFilePath = value;
                // Long paths are cut to the part from the last backslash on, then to 15
                // characters, and get a "..." prefix. For example,
                // "C:\Users\x\Pictures\holiday\photo01.jpg" (39 characters) becomes "\photo01.jpg"
                // and then "...\photo01.jpg". A path longer than 30 characters that has no
                // backslash makes Substring(-1) throw.
                if (this.screenFilePath.Length > 30)
                {
                    this.screenFilePath = this.screenFilePath.Substring(this.screenFilePath.LastIndexOf("\\"));
                    if (this.screenFilePath.Length > 30)
                    {
                        this.screenFilePath = this.screenFilePath.Substring(0, 15) + "...";
                    }

                    this.screenFilePath = "..." + this.screenFilePath;
                }

                this.RaisePropertyChanged("ScreenFilePath");
            }
        }

        private int rotateAngle;
       /// <summary>
       /// 旋转角度
       /// </summary>
        public int RotateAngle
        {
            get
            {
                // Changed in steps of 90 with no wrap, so two Right turns give 180 and a further
                // Left gives 90. Locking the main window resets it to 0.
                return rotateAngle;
            }

            set
            {
                rotateAngle = value;
                this.RaisePropertyChanged("RotateAngle");
            }

        }

        /// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>The width.</value>
		public double OriginalWidth
        {
            get
            {
                // The backing fields start at 1. A load replaces this with the size
                // PictureSizeHelper reports, which is 0 if the file could not be read.
                return originalWidth;
            }
            set
            {
                originalWidth = value;
                this.RaisePropertyChanged("OriginalWidth");
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public double OriginalHeight
        {
            get
            {
                return originalHeight;
            }

            set
            {
                originalHeight = value;
                this.RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// 最小缩放
        /// </summary>
        private double minScale;

        /// <summary>
        /// Gets or sets the min scale.
        /// </summary>
        /// <value>The min scale.</value>
        public double MinScale
        {
            get
            {
                // No change notification is raised. The value starts at 0 and is the lower bound
                // the Scale setter clamps to.
                return minScale;
            }

            set
            {
                minScale = value;
            }
        }

        /// <summary>
        /// 缩放
        /// </summary>
        private double scale;

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>The scale.</value>
        public double Scale
        {
            get
            {
                return scale;
            }

            set
            {
                // Values are clamped to the range from MinScale to 2, and a value equal to
                // MinScale is stored as MinScale. For example, with MinScale 0, a Scale of 1.95
                // plus 0.1 is stored as 2, and 0.05 minus 0.1 is stored as 0.
                if (value <= MinScale)
                {
                    scale = this.MinScale;
                }
                else if (value > 2)
                {
                    scale = 2;
                }
                else
                {
                    scale = value;
                }

                this.RaisePropertyChanged("Scale");
            }
        }

        private ViewMode viewMode;        
        /// <summary>
        /// 手动控制视图样式
        /// </summary>
        public ViewMode ViewMode
        {
            get
            {
                return viewMode;
            }

            set
            {
                // The setter raises the notification even when the value has not changed. The
                // Custom and Original sequence used elsewhere makes the value itself change as
                // well.
                viewMode = value;
                this.RaisePropertyChanged("ViewMode");
            }

        }

        private Visibility originalVisibility;

        /// <summary>
        /// 原始Visibility
        /// </summary>
        public Visibility OriginalVisibility
        {
            // SwitchViewModeCommand always sets OriginalVisibility and OptimalVisibility to
            // opposite values. This field starts at the enum default, Visible.
            get { return originalVisibility; }
            set
            {
                originalVisibility = value;
                this.RaisePropertyChanged("OriginalVisibility");
            }
        }

        /// <summary>
        /// 中间按钮Visibility
        /// </summary>
        private Visibility middleButtonVisibility = Visibility.Visible;

        /// <summary>
        /// Gets or sets the middle button visibility.
        /// </summary>
        /// <value>The middle button visibility.</value>
        public Visibility MiddleButtonVisibility
        {
            get
            {
                // Starts Visible and is collapsed by NewFileMethod, which runs when a file is
                // opened or the previous picture is shown.
                return middleButtonVisibility;
            }

            set
            {
                middleButtonVisibility = value;
                this.RaisePropertyChanged("MiddleButtonVisibility");
            }
        }

        private Visibility optimalVisibility = Visibility.Collapsed;

        /// <summary>
        /// 最佳Visibility
        /// </summary>
        public Visibility OptimalVisibility
        {
            get { return optimalVisibility; }
            set
            {
                optimalVisibility = value;
                this.RaisePropertyChanged("OptimalVisibility");
            }
        }

        private Visibility topVisibility = Visibility.Collapsed;
        /// <summary>
        /// Gets the top visibility.
        /// </summary>
        /// <value>The top visibility.</value>
        public Visibility TopVisibility
        {
            get
            {
                // The setter is private: only the ToolBarPosition setter changes it, together with
                // BottomVisibility.
                return topVisibility;
            }

            private set
            {
                this.topVisibility = value;
                this.RaisePropertyChanged("TopVisibility");
            }
        }

        /// <summary>
        /// The bottomVisibility
        /// </summary>
        private Visibility bottomVisibility = Visibility.Visible;
        /// <summary>
        /// Gets the bottom visibility.
        /// </summary>
        /// <value>The bottom visibility.</value>
        public Visibility BottomVisibility
        {
            get
            {
                return bottomVisibility;
            }

            private set
            {
                bottomVisibility = value;
                this.RaisePropertyChanged("BottomVisibility");
            }
        }

        /// <summary>
        /// The toolbar position
        /// </summary>
        private ToolBarPosition toolBarPosition;

        /// <summary>
        /// Gets or sets the tool bar position.
        /// </summary>
        /// <value>The tool bar position.</value>
        public ToolBarPosition ToolBarPosition
        {
            get
            {
                return this.toolBarPosition;
            }

            set
            {
                this.toolBarPosition = value;
                // Top and Bottom each show one toolbar and hide the other. Any other value is
                // stored but leaves both visibilities as they were.
                switch (value)
                {
                    case ToolBarPosition.Top:
                        this.TopVisibility = Visibility.Visible;
                        this.BottomVisibility = Visibility.Collapsed;
                        break;
                    case ToolBarPosition.Bottom:
                        this.TopVisibility = Visibility.Collapsed;
                        this.BottomVisibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }

                this.RaisePropertyChanged("ToolBarPosition");
            }
        }

        /// <summary>
        /// Gets or sets the rotate command.
        /// </summary>
        /// <value>The rotate command.</value>
        public ICommand RotateCommand { get; set; }

        /// <summary>
        /// Gets or sets the zoom command.
        /// </summary>
        /// <value>The zoom command.</value>
        public ICommand ZoomCommand { get; set; }

        /// <summary>
        /// Gets or sets the switch view mode command.
        /// </summary>
        /// <value>The switch view mode command.</value>
        public ICommand SwitchViewModeCommand { get; set; }

        /// <summary>
        /// Gets or sets the new file command.
        /// </summary>
        /// <value>The new file command.</value>
        public ICommand NewFileCommand { get; set; }

        /// <summary>
        /// Gets or sets the last picture command.
        /// </summary>
        /// <value>The last picture command.</value>
        public ICommand LastPictureCommand { get; set; }

        /// <summary>
        /// Gets or sets the next picture command.
        /// </summary>
        /// <value>The next picture command.</value>
        public ICommand NextPictureCommand { get; set; }

        /// <summary>
        /// The originalWidth
        /// </summary>
        private double originalWidth = 1;
        /// <summary>
        /// The originalHeight
        /// </summary>
        private double originalHeight = 1;
        #endregion

        #region 方法定义

        /// <summary>
        /// Initializeds the commands.
        /// </summary>
        private void InitializedCommands()
        {
            #region 旋转
            this.RotateCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                var direction = args.ToString();

                // Only the exact strings "Left" and "Right" turn the picture. Any other argument
                // is ignored.
                switch (direction)
                {
                    case "Left":
                        this.RotateAngle -= 90;
                        break;
                    case "Right":
                        this.RotateAngle += 90;
                        break;
                    default:
                        break;
                }
            }, this.EnableFunction);
            #endregion

            #region 放大缩小
            this.ZoomCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                var direction = args.ToString();

                // 切换图片的放大缩小状态
                switch (direction)
                {
                    // Each step is 0.1 before clamping. The Scale setter keeps the result between
                    // MinScale and 2.
                    case "+":
                        this.Scale += 0.1;
                        break;
                    case "-":
                        this.Scale -= 0.1;
                        break;
                    default:
                        break;
                }
            }, this.EnableFunction);

            // 切换到最佳模式
            this.SwitchViewModeCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                // Going through ToString means the argument can be either a ViewMode name string
                // or a ViewMode value, as the main window passes. An unknown name throws
                // ArgumentException.
                var viewMode = (ViewMode)Enum.Parse(typeof(ViewMode), args.ToString());

                switch (viewMode)
                {
                    case ViewMode.Fit:
                        this.ViewMode = ViewMode.Fit;
                        this.OriginalVisibility = Visibility.Collapsed;
                        this.OptimalVisibility = Visibility.Visible;

                        break;
                    case ViewMode.Original:
                        this.ViewMode = ViewMode.Original;
                        this.OriginalVisibility = Visibility.Visible;
                        this.OptimalVisibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            }, this.EnableFunction);
            #endregion

            #region 上一张、下一张、打开一张新文件

            // No enable function is passed with this command, unlike the other commands of this
            // slot.
            this.NewFileCommand = new BaseCommand(args =>
            {
                var openFileDialog1 = new OpenFileDialog();
                // Only the file types in the dialog filter are offered, but the copy is still
                // named ".jpg" whatever its real type.
                openFileDialog1.Filter = "*Picture(*.bmp, *.png,*.jpg)|*.bmp;*.jpg;*.png";
                if (openFileDialog1.ShowDialog() != true)
                {
                    return;
                }

                if (File.Exists(openFileDialog1.FileName))
                {
                    var suffix = ".jpg";
                    // 为进行绑定
                    var temp = Guid.NewGuid().ToString().ToUpper();
                    var tempFilePath = Path.GetTempPath() + temp + suffix;
                    // No overwrite flag is passed, so this copy throws if the temp name already
                    // exists. The GUID name makes that unlikely.
                    File.Copy(openFileDialog1.FileName, tempFilePath);

                    this.ScreenFilePath = openFileDialog1.FileName;
                    this.TooltipFilePath = openFileDialog1.FileName;
                    this.NewFileMethod(tempFilePath);
                }
            }, null);

            // 打开一张上一张图
            this.LastPictureCommand = new BaseCommand(args =>
            {
                // The image list is rebuilt from the folder on every call, so files added or
                // removed since the last call are included.
                this.Files = new List<string>();
                this.Files.Clear();
                // The folder is TooltipFilePath up to and including its last backslash, so
                // TooltipFilePath must be a full path. Neighbours follow the order
                // Directory.EnumerateFiles returns, which need not be sorted. Matching compares
                // whole strings, case-sensitively.
                var name = TooltipFilePath.Substring(0, TooltipFilePath.LastIndexOf("\\") + 1);
                var filespath = Directory.EnumerateFiles(name, @"*.*");
                foreach (var item in filespath)
                {
                    if (FileTypeHelper.CheckImage(item))
                    {
                        this.Files.Add(item);
                    }
                }
                // The scan starts at 1, so when the current picture is the first in the list
                // nothing is loaded.
                for (int j = 1; j < this.Files.Count; j++)
                {
                    if (this.Files[j].Equals(TooltipFilePath) && j - 1 >= 0)
                    {
                        var suffix = ".jpg";
                        // 为进行绑定
                        var temp = Guid.NewGuid().ToString().ToUpper();
                        var tempFilePath = Path.GetTempPath() + temp + suffix;
                        File.Copy(Files[j - 1], tempFilePath, true);
                        TooltipFilePath = this.Files[j - 1];
                        ScreenFilePath = this.Files[j - 1];
                        // NewFileMethod also collapses MiddleButtonVisibility, which the next
                        // picture path does not do.
                        this.NewFileMethod(tempFilePath);
                    }
                }
                return;

            }, EnableFunction);

            // 打开一张下一张图
            this.NextPictureCommand = new BaseCommand((args) =>
            {
                this.Files = new List<string>();
                this.Files.Clear();
                var name = TooltipFilePath.Substring(0, TooltipFilePath.LastIndexOf("\\") + 1);
                var filespath = Directory.EnumerateFiles(name, @"*.*");
                foreach (var item in filespath)
                {
                    if (FileTypeHelper.CheckImage(item))
                    {
                        Files.Add(item);
                    }
                }
                // When the current picture is the last in the list, or is not found, nothing
                // happens.
                for (int j = 0; j < Files.Count; j++)
                {
                    if (Files[j].Equals(TooltipFilePath) && j + 1 < Files.Count)
                    {
                        var suffix = ".jpg";
                        // 为进行绑定
                        var temp = Guid.NewGuid().ToString().ToUpper();
                        string tempFilePath = Path.GetTempPath() + temp + suffix;
                        File.Copy(Files[j + 1], tempFilePath, true);
                        ScreenFilePath = Files[j + 1];
                        TooltipFilePath = Files[j + 1];
                        ReloadFile(tempFilePath);
                        ViewMode = ViewMode.Custom;
                        ViewMode = ViewMode.Original;
                        // Returning here stops the scan, so TooltipFilePath, which now holds the
                        // next file, is not matched again in the same call.
                        return;
                    }
                 }
           }, EnableFunction);
            #endregion
        }

        private int NewFileMethod(string newFilePath)
        {
            // FilePath is set here only when a file was already loaded. For a non-empty file,
            // ReloadFile sets it anyway. The int result is always 0.
            if (string.IsNullOrEmpty(this.FilePath) == false)
            {
                this.FilePath = newFilePath;
            }
            this.ReloadFile(newFilePath);

            this.ViewMode = ViewMode.Custom;
            this.ViewMode = ViewMode.Original;
            // The middle button is hidden once a file has been loaded through this method.
            this.MiddleButtonVisibility = Visibility.Collapsed;
            return 0;
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="filePath">文件地址</param>
        private void ReloadFile(string filePath)
        {
            // 判断文件格式是否存在
            if (string.IsNullOrEmpty(filePath))
            {
                // With a null or empty path, the slot keeps its current state. This is how every
                // new slot starts.
                return;
            }

            // 判断文件是否为空，如果文件为空，那么就不能使用
            FileInfo fi = new FileInfo(filePath);
            // FileInfo.Length throws FileNotFoundException for a missing file. A zero-length file
            // returns here and leaves the previous picture in place.
            if (fi.Length == 0)
            {
                return;
            }

            // FilePath is set before decoding, so EnableFunction sees a file even if Converter
            // later fails and Source becomes null.
            this.FilePath = filePath;

            // 仅仅获得图片的大小－Path
            var size = PictureSizeHelper.GetPictureSize(filePath);
            // 获得图像源
            this.RaiseSource(filePath);
            // 获得原始大小

            this.OriginalWidth = size.Width;
            this.OriginalHeight = size.Height;



            // A picture loaded while the main window is locked stays disabled, like the other
            // locked slots. This line requires MainWindowViewModel.Instance to be set.
            if (MainWindowViewModel.Instance.IsLock)
            {
                this.IsEnable = false;
            }
            else
            {
                this.IsEnable = true;
            }

            // While locked, every slot, not only this one, goes through Custom back to Original,
            // so all slots are shown in the same view mode again.
            if (TransformBehavior.Locked == true)
            {
                foreach (var item in MainWindowViewModel.Instance.PictureCollection)
                {
                    item.ViewMode = ViewMode.Custom;
                    item.ViewMode = ViewMode.Original;
                }
            }
        }

        /// <summary>
        /// 进行图像源的抛出
        /// </summary>
        /// <param name="filePath">文件地址</param>
        public void RaiseSource(string filePath)
        {
            // Source is null whenever Converter fails.
            this.Source = Converter(filePath);
        }
        #endregion

        /// <summary>
        /// 转换成Source
        /// </summary>
        /// <param name="filePath">文件地址</param>
        /// <returns>图片Source</returns>
        public BitmapImage Converter(string filePath)
        {
            // Any failure, whether opening, reading or decoding, returns null instead of throwing.
            try
            {
                // The file is opened for reading only and shared, so a read-only file, or one
                // another process holds open, is still read.
                using (FileStream file = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (BinaryReader reader = new BinaryReader(file))
                    {
                        FileInfo fi = new FileInfo(filePath);

                        // The whole file is read into memory. The file stream is closed when the
                        // using blocks end, so the image does not depend on the file afterwards.
                        Byte[] bytes = reader.ReadBytes((int)fi.Length);
                        // The stream is kept on the slot so that MainWindowViewModel.Dispose can
                        // release it. Each call replaces the stored reference.
                        this.MemoryStream = new MemoryStream(bytes);
                        BitmapImage b = new BitmapImage();
                        b.BeginInit();
                        b.StreamSource = this.MemoryStream;
                        b.EndInit();
                        // Freezing makes the image read-only and usable from threads other than
                        // the one that created it.
                        b.Freeze();
                        return b;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
