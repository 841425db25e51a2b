/*
 * Builds the state of the main comparison window: six picture slots, a row and column layout,
 * localized texts, and commands that act on all slots at once. The constructor sets the static
 * Instance first, because slots read Instance.IsLock while they load. It then copies up to six
 * given files to the temp folder and loads each copy into its slot, and finally sizes the grid
 * from the file count and places each visible slot's toolbar. Locking sets the static
 * TransformBehavior.Locked, resets and disables every slot, and turns on the window-wide rotate,
 * zoom and view mode commands, which forward to each slot's own command. Dispose releases the
 * memory streams the slots hold.
 */
using LanleVel.Controls.PictureCompare.Commands;
using LanleVel.Controls.PictureCompare.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows;
using System.IO;
using LanleVel.Controls.PictureCompare.Helpers;
using LanleVel.Controls.Transforms.Behaviors;
using LanleVel.Controls.Transforms.Models;
using LanleVel.Controls.PictureCompare.Properties;

namespace LanleVel.Controls.PictureCompare.ViewModels
{
    /// <summary>
    /// MainWindowViewModel 主页面的访问层
    /// </summary>
    public class MainWindowViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// Passed as the enable function of the window-wide rotate, zoom and view mode commands. It
        /// returns IsLock, so those commands are meant to act only while the slots are locked
        /// together.
        /// </summary>
        private Func<object, bool> MainWindowEnableFunction;
        #region 属性
        /// <summary>
        /// 图片显示控件集合
        /// </summary>
        private ObservableCollection<PictureViewerViewModel> pictureCollection = new ObservableCollection<PictureViewerViewModel>();
        public ObservableCollection<PictureViewerViewModel> PictureCollection
        {
            get { return pictureCollection; }
            set
            {
                pictureCollection = value;
                RaisePropertyChanged("PictureCollection");
            }
        }

        private bool isLock;
        /// <summary>
        /// Besides storing the flag, the setter writes the static TransformBehavior.Locked. The
        /// slots' ReloadFile reads both IsLock (through Instance) and TransformBehavior.Locked, so
        /// the two are kept equal by setting them here together.
        /// </summary>
        public bool IsLock
        {
            get
            {
                return isLock;
            }

            set
            {
                isLock = value;
                TransformBehavior.Locked = value;
                RaisePropertyChanged("IsLock");
            }
        }

        /// <summary>
        /// 是否显示UnLock
        /// </summary>
        private Visibility unLockVisibility = Visibility.Collapsed;

        /// <summary>
        /// UnLock 可用性
        /// </summary>
        public Visibility UnLockVisibility
        {
            // LockCommand always sets UnLockVisibility and IsLockVisibility to opposite values.
            // UnLockVisibility starts Collapsed.
            get { return unLockVisibility; }
            set
            {
                unLockVisibility = value;
                RaisePropertyChanged("UnLockVisibility");
            }
        }

        /// <summary>
        /// 判断是否可以lock
        /// </summary>
        private Visibility isLockVisibility;
        /// <summary>
        /// 可不可以lock
        /// </summary>
        public Visibility IsLockVisibility
        {
            // The backing field has no initializer, so it starts at the enum default,
            // Visibility.Visible. Before the first lock, the lock button shows and the unlock
            // button is hidden.
            get
            {
                return isLockVisibility;
            }

            set
            {
                isLockVisibility = value;
                RaisePropertyChanged("IsLockVisibility");
            }
        }

        /// <summary>
        /// 行数
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Gets or sets the row count.
        /// </summary>
        /// <value>The row count.</value>
        public int RowCount
        {
            // Written only by UpdateRowCount, together with ColumnCount. Their product is the
            // number of slots the grid shows.
            get
            {
                return rowCount;
            }

            set
            {
                rowCount = value;
                RaisePropertyChanged("RowCount");
            }
        }

        /// <summary>
        /// 列数
        /// </summary>
        private int columnCount;

        /// <summary>
        /// Gets or sets the column count.
        /// </summary>
        /// <value>The column count.</value>
        public int ColumnCount
        {
            get
            {
                return columnCount;
            }

            set
            {
                columnCount = value;
                RaisePropertyChanged("ColumnCount");
            }
        }

        /// <summary>
        /// 旋转
        /// </summary>
        private int mainWindowRotateAngle = 90;
        /// <summary>
        /// Gets or sets the main window rotate angle.
        /// </summary>
        /// <value>The main window rotate angle.</value>
        public int MainWindowRotateAngle
        {
            // Starts at 90 and moves by 90 for each Left or Right rotation of the main window,
            // with no wrap. For example, 90 becomes 0 after one Left and -90 after two.
            get
            {
                return mainWindowRotateAngle;
            }

            set
            {
                mainWindowRotateAngle = value;
                RaisePropertyChanged("MainWindowRotateAngle");
            }
        }

        /// <summary>
        /// The mainWindowOriginalVisibility
        /// </summary>
        private Visibility mainWindowOriginalVisibility = Visibility.Visible;
        /// <summary>
        /// Gets or sets the main window original visibility.
        /// </summary>
        /// <value>The main window original visibility.</value>
        public Visibility MainWindowOriginalVisibility
        {
            // MainWindowSwitchViewModeCommand sets this and MainWindowOptimalVisibility to
            // opposite values: Fit shows the optimal button and Original shows the original
            // button.
            get
            {
                return mainWindowOriginalVisibility;
            }

            set
            {
                mainWindowOriginalVisibility = value;
                RaisePropertyChanged("MainWindowOriginalVisibility");
            }
        }

        /// <summary>
        /// The mainWindowOptimalVisibility
        /// </summary>
        private Visibility mainWindowOptimalVisibility = Visibility.Collapsed;
        /// <summary>
        /// Gets or sets the main window optimal visibility.
        /// </summary>
        /// <value>The main window optimal visibility.</value>
        public Visibility MainWindowOptimalVisibility
        {
            get
            {
                return mainWindowOptimalVisibility;
            }

            set
            {
                mainWindowOptimalVisibility = value;
                RaisePropertyChanged("MainWindowOptimalVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the switch screen command.
        /// </summary>
        /// <value>The switch screen command.</value>
        public ICommand SwitchScreenCommand { get; set; }

        /// <summary>
        /// Gets or sets the lock command.
        /// </summary>
        /// <value>The lock command.</value>
        public ICommand LockCommand { get; set; }

        /// <summary>
        /// Gets or sets the main window rotate command.
        /// </summary>
        /// <value>The main window rotate command.</value>
        public ICommand MainWindowRotateCommand { get; set; }

        /// <summary>
        /// Gets or sets the main window zoom command.
        /// </summary>
        /// <value>The main window zoom command.</value>
        public ICommand MainWindowZoomCommand { get; set; }

        /// <summary>
        /// Gets or sets the main window switch view mode command.
        /// </summary>
        /// <value>The main window switch view mode command.</value>
        public ICommand MainWindowSwitchViewModeCommand { get; set; }

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static MainWindowViewModel Instance { get; set; }

        /// <summary>
        /// The tempcollection
        /// </summary>
        private ICollection<PictureViewerViewModel> tempCollection = new List<PictureViewerViewModel>();

        /// <summary>
        /// Gets or sets the temp collection.
        /// </summary>
        /// <value>The temp collection.</value>
        public ICollection<PictureViewerViewModel> TempCollection
        {
            get
            {
                return tempCollection;
            }

            set
            {
                tempCollection = value;
            }
        }

        /// <summary>
        /// The paths of the temp copies, one for each loaded file
        /// </summary>
        public List<string> TEMP = new List<string>();

        /// <summary>
        /// The totalcount
        /// </summary>
        private int totalCount;

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>The total count.</value>
        public int TotalCount
        {
            // The constructor sets this to the full number of paths passed in, even when there are
            // more than the six that get loaded.
            get
            {
                return totalCount;
            }

            set
            {
                totalCount = value;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel"/> class.
        /// </summary>
        /// <param name="files">Gets or sets the files.</param>
        /// <param name="language">Gets or sets the language.</param>
        public MainWindowViewModel(List<string> files, string language = null)
        {
            // 加载实例
            Instance = this;

            // Any non-null language other than exactly "zh-cn" selects the English texts. A null
            // language leaves every text property unset.
            if (language != null)
            {
                this.RegisterLanguage(language);
            }

            // A null list is treated as empty. TotalCount is then 0 and the grid becomes 1 by 1.
            if (files == null)
            {
                files = new List<string>();
            }
            TotalCount = files.Count;

            // 进行图片控件的绑定，默认为6张图
            for (int i = 0; i < 6; i++)
            {
                // Every window always has exactly six slots, created with a Top toolbar and no
                // file. With an empty path, the slot constructor's ReloadFile returns at once, so
                // these slots start with no image.
                this.PictureCollection.Add(new PictureViewerViewModel(ToolBarPosition.Top, string.Empty));
            }

            // 进行图片导入
            TEMP.Clear();
            // PictureCollection[i] is indexed by the file's position, so only the first six paths
            // are loaded. FileInfo.Length throws FileNotFoundException for a path that does not
            // exist.
            for (int i = 0; i < files.Count && i < this.PictureCollection.Count; i++)
            {
                FileInfo fi = new FileInfo(files[i]);
                // A zero-length file still adds an empty TEMP entry. This keeps TEMP[i] aligned
                // with files[i], and the slot stays without a picture.
                if (fi.Length == 0)
                {
                    TEMP.Add(string.Empty);
                }
                else
                {
                    // The copy always gets a ".jpg" name, whatever the source format. The GUID
                    // keeps copies from colliding, and overwrite is true in case the name already
                    // exists.
                    var temp = Guid.NewGuid().ToString().ToUpper() + ".jpg";
                    var tempFilePath = Path.Combine(Path.GetTempPath(), temp);
                    File.Copy(files[i], tempFilePath, true);
                    TEMP.Add(tempFilePath);
                    // The slot loads the temp copy, while the original path is kept only for
                    // display and for folder navigation.
                    this.PictureCollection[i].FilePath = this.TEMP[i];
                    // The ScreenFilePath setter shortens the path. TooltipFilePath keeps the full
                    // path, which the previous and next picture commands use to find the folder.
                    this.PictureCollection[i].ScreenFilePath = files[i];
                    this.PictureCollection[i].TooltipFilePath = files[i];
                    this.PictureCollection[i].IsEnable = true;
                    // RaiseSource decodes the image into Source. GetPictureSize then reads the
                    // width and height from the same copy; if that read fails, the size is 0 by 0.
                    this.PictureCollection[i].RaiseSource(this.PictureCollection[i].FilePath);
                    var size = PictureSizeHelper.GetPictureSize(this.PictureCollection[i].FilePath);
                    this.PictureCollection[i].OriginalHeight = size.Height;
                    this.PictureCollection[i].OriginalWidth = size.Width;
                }

            }

            if (language != null)
            {
                // The loop runs over all six slots, not only the loaded ones, so empty slots get
                // translated toolbar texts too.
                for (int i = 0; i < 6; i++)
                {
                    if (language == "zh-cn")
                    {
                        this.PictureCollection[i].TurnRightText = "右旋90度";
                        this.PictureCollection[i].TurnLeftText = "左旋90度";
                        this.PictureCollection[i].ZoomOutText = "放大";
                        this.PictureCollection[i].ZoomInText = "缩小";
                        this.PictureCollection[i].OpenFileText = "打开";
                        this.PictureCollection[i].FitScreenText = "适应屏幕";
                        this.PictureCollection[i].OriginDisplayText = "1:1 显示";
                    }
                    else
                    {
                        this.PictureCollection[i].TurnRightText = "Rotate Right 90 Degree";
                        this.PictureCollection[i].TurnLeftText = "Rotate Left 90 Degree";
                        this.PictureCollection[i].ZoomOutText = "Zoom +";
                        this.PictureCollection[i].ZoomInText = "Zoom -";
                        this.PictureCollection[i].OpenFileText = "Open";
                        this.PictureCollection[i].FitScreenText = "Fit Screen";
                        this.PictureCollection[i].OriginDisplayText = "1:1 Display";
                    }
                }
            }

            // The grid comes from the file count, and only the slots it shows get a toolbar
            // position. For example, 5 files give a 2 by 3 grid, so totalCount is 6: slots 0 to 2
            // get Top and slots 3 to 5 get Bottom. With 0 files the grid is 1 by 1, so only slot 0
            // is set (to Bottom), and the other slots keep the Top given at creation.
            int totalCount = this.UpdateRowCount(files.Count);
            for (int i = 0; i < totalCount; i++)
            {
                this.PictureCollection[i].ToolBarPosition = this.ExtractPosition(totalCount, i);
            }

            // 绑定命令
            InitializedCommands();
        }

        /// <summary>
        /// 加载语言选项
        /// </summary>
        /// <param name="language">选择语言</param>
        private void RegisterLanguage(string language)
        {
            // Only the exact lowercase string "zh-cn" selects Chinese. For example, "zh-CN" or
            // "en" both get the English texts.
            if (language == "zh-cn")
            {
                this.OneScreenText = "一分屏";
                this.TwoScreenText = "二分屏";
                this.ThreeScreenText = "三分屏";
                this.FourScreenText = "四分屏";
                this.SixScreenText = "六分屏";
                this.Title = "图片对比";
                this.SaveText = "保存";
                this.TurnRightText = "右旋90度";
                this.TurnLeftText = "左旋90度";
                this.ZoomOutText = "放大";
                this.ZoomInText = "缩小";
                this.OpenFileText = "打开";
                this.FitScreenText = "适应屏幕";
                this.OriginDisplayText = "1:1 显示";
                this.LinkageText = "联动";
                this.UnlockText = "不联动";
            }
            else
            {
                this.OneScreenText = "One Image";
                this.TwoScreenText = "Two Images";
                this.ThreeScreenText = "Three Images";
                this.FourScreenText = "Four Images";
                this.SixScreenText = "Six Images";
                this.Title = "Compare";
                this.SaveText = "Save";
                this.TurnRightText = "Rotate Right 90 Degree";
                this.TurnLeftText = "Rotate Left 90 Degree";
                this.ZoomOutText = "Zoom +";
                this.ZoomInText = "Zoom -";
                this.OpenFileText = "Open";
                this.FitScreenText = "Fit Screen";
                this.OriginDisplayText = "1:1 Display";
                this.LinkageText = "Lock";
                this.UnlockText = "Unlock";
            }
        }

        /// <summary>
        /// Initializeds the commands.
        /// </summary>
        private void InitializedCommands()
        {
            #region 切换图片显示方式
            // The argument is parsed as an int, so a non-numeric argument throws FormatException.
            // No enable function is passed with this command. Only the first num slots get a
            // position. For example, 5 gives a 2 by 3 grid, but ExtractPosition(5, i) falls to its
            // default case, so slots 0 to 4 all get Bottom and slot 5 keeps its old position. Any
            // num above six indexes past the six slots and throws.
            this.SwitchScreenCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                int num = int.Parse(args.ToString());
                this.UpdateRowCount(num);
                for (int i = 0; i < num; i++)
                {
                    this.PictureCollection[i].ToolBarPosition = ExtractPosition(num, i);
                }

            }, null);

            #endregion

            #region 联动
            this.MainWindowEnableFunction = (args) =>
            {
                return IsLock;
            };

            this.LockCommand = new BaseCommand((args) =>
            {
                // The argument must be non-null, because ToString is called on it directly. Only
                // the exact strings "Lock" and "UnLock" do anything.
                switch (args.ToString())
                {
                    case "Lock":
                        this.UnLockVisibility = Visibility.Visible;
                        this.IsLockVisibility = Visibility.Collapsed;
                        // IsLock is set before the slots are reset. When a slot's ViewMode is
                        // switched below, any code that reads TransformBehavior.Locked therefore
                        // already sees the locked state.
                        this.IsLock = true;

                        foreach (var item in this.PictureCollection)
                        {
                            if (item.RotateAngle != 0)
                            {
                                item.RotateAngle = 0;
                            }
                            // Passing through Custom makes ViewMode really change, so Original is
                            // applied again even when it was already set.
                            item.ViewMode = ViewMode.Custom;
                            item.ViewMode = ViewMode.Original;
                            // While disabled, each slot's EnableFunction returns false, so its own
                            // toolbar commands are turned off while the window-wide commands drive
                            // it.
                            item.IsEnable = false;
                        }
                        break;
                    case "UnLock":
                        this.IsLockVisibility = Visibility.Visible;
                        this.UnLockVisibility = Visibility.Collapsed;
                        foreach (var item in this.PictureCollection)
                        {
                            // Every slot is marked enabled here, empty ones included. An empty
                            // slot's EnableFunction sets IsEnable back to false the next time it
                            // is asked.
                            item.IsEnable = true;
                        }
                        this.IsLock = false;
                        break;
                    default:
                        break;
                }

            }, null);
            #endregion

            #region 主控件的旋转、缩放
            // Each slot's RotateCommand gets the same direction string. The window's own angle
            // then follows: Left subtracts 90, Right adds 90, and any other string leaves it
            // unchanged.
            this.MainWindowRotateCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                var direction = args.ToString();

                foreach (var item in this.PictureCollection)
                {
                    item.RotateCommand.Execute(direction);
                }

                switch (direction)
                {
                    case "Left":
                        this.MainWindowRotateAngle -= 90;
                        break;
                    case "Right":
                        this.MainWindowRotateAngle += 90;
                        break;
                    default:
                        break;
                }
            }, this.MainWindowEnableFunction);

            // Zoom adds no state of its own. Each slot's ZoomCommand gets "+" or "-" and changes
            // that slot's Scale by 0.1.
            this.MainWindowZoomCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                var direction = args.ToString();

                foreach (var item in this.PictureCollection)
                {
                    item.ZoomCommand.Execute(direction);
                }
            }, this.MainWindowEnableFunction);

            this.MainWindowSwitchViewModeCommand = new BaseCommand((args) =>
            {
                if (args == null)
                {
                    return;
                }

                // Enum.Parse throws ArgumentException for a name that is not a ViewMode member.
                // The parsed value goes to each slot, which turns it back into a string and parses
                // it again.
                var viewMode = (ViewMode)Enum.Parse(typeof(ViewMode), args.ToString());

                foreach (var item in this.PictureCollection)
                {
                    item.SwitchViewModeCommand.Execute(viewMode);
                }

                switch (viewMode)
                {
                    case ViewMode.Fit:
                        this.MainWindowOriginalVisibility = Visibility.Collapsed;
                        this.MainWindowOptimalVisibility = Visibility.Visible;
                        break;
                    case ViewMode.Original:
                        this.MainWindowOriginalVisibility = Visibility.Visible;
                        this.MainWindowOptimalVisibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }
            }, this.MainWindowEnableFunction);

            #endregion
        }

        /// <summary>
        /// Extracts the position.
        /// </summary>
        /// <param name="totalCount">数量</param>
        /// <param name="currentIndex">索引</param>
        /// <returns>ToolBarPosition.</returns>
        private ToolBarPosition ExtractPosition(int totalCount, int currentIndex)
        {
            // 处理提取值，当是两行的时候，取第一行的位置为Top，第二行位置位Buttom
            switch (totalCount)
            {
                // Counts of 1 to 3 form a single row, so the toolbar sits at the bottom.
                case 1:
                case 2:
                case 3:
                    return ToolBarPosition.Bottom;
                // In a 2 by 2 grid, indices 0 and 1 form the top row and get Top, and indices 2
                // and 3 get Bottom.
                case 4:
                    if (currentIndex > 1)
                    {
                        return ToolBarPosition.Bottom;
                    }
                    else
                    {
                        return ToolBarPosition.Top;
                    }

                // In a 2 by 3 grid, indices 0 to 2 get Top and indices 3 to 5 get Bottom. A count
                // of 5 is not matched here and falls to the default.
                case 6:
                    if (currentIndex > 2)
                    {
                        return ToolBarPosition.Bottom;
                    }
                    else
                    {
                        return ToolBarPosition.Top;
                    }

                default:
                    return ToolBarPosition.Bottom;
            }
        }

        /// <summary>
        /// Updates the row count.
        /// </summary>
        /// <param name="count">数量</param>
        /// <returns>System.Int32.</returns>
        private int UpdateRowCount(int count)
        {
            // The return value is the number of visible slots: 1, 2, 3, 4 or 6. For example, 0 and
            // 1 both give 1 by 1, 5 gives 2 by 3, and any count above 6 or below 0 also gives 2 by
            // 3.
            switch (count)
            {
                case 1:
                case 0:
                    this.RowCount = 1;
                    this.ColumnCount = 1;
                    break;
                case 2:
                    this.RowCount = 1;
                    this.ColumnCount = 2;
                    break;
                case 3:
                    this.RowCount = 1;
                    this.ColumnCount = 3;
                    break;
                case 4:
                    this.RowCount = 2;
                    this.ColumnCount = 2;
                    break;
                case 5:
                case 6:
                    this.RowCount = 2;
                    this.ColumnCount = 3;
                    break;
                default:
                    this.RowCount = 2;
                    this.ColumnCount = 3;
                    break;
            }

            return this.RowCount * this.ColumnCount;
        }

        public void Dispose()
        {
            // Each slot keeps the MemoryStream behind its last decoded image, and this releases
            // it. Slots that never loaded an image have none.
            foreach (var item in this.PictureCollection)
            {
                if (item.MemoryStream != null)
                {
                    item.MemoryStream.Dispose();
                }
            }
        }
    }
}
