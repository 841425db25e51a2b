/*
 * Holds the interface strings for a picture compare view: layout buttons for one, two, three, four
 * and six screens, the window title, and the save, rotate, zoom, open, fit, 1:1 and linkage
 * buttons. It tells bound listeners when any of them changes. Each property setter stores the new
 * string in its backing field and then calls RaisePropertyChanged with the property's own name, so
 * a view bound to these properties redraws its labels when code assigns new text. Derived view
 * models inherit both the strings and the notification helper.
 */
using System.ComponentModel;

namespace LanleVel.Controls.PictureCompare.ViewModels
{
    /// <summary>
    /// 访问层的基类：属性变更通知与界面文字
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性变更时触发
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The oneScreenText
        /// </summary>
        private string oneScreenText;

        /// <summary>
        /// 一分屏按钮文字
        /// </summary>
        public string OneScreenText
        {
            // Every backing field starts as null, so each getter returns null until some code
            // assigns the text; nothing here supplies a default label.
            get
            {
                return this.oneScreenText;
            }

            // The field is written before the event fires, so a handler that reads OneScreenText
            // back during notification sees the new value; reversing the two steps would hand
            // listeners the old text.
            set
            {
                this.oneScreenText = value;
                // The name passed must match the property name exactly; a listener that filters on
                // the name ignores an event whose string differs, and renaming the property
                // without changing this literal leaves the label stuck.
                this.RaisePropertyChanged("OneScreenText");
            }
        }

        /// <summary>
        /// The twoScreenText
        /// </summary>
        private string twoScreenText;

        /// <summary>
        /// 二分屏按钮文字
        /// </summary>
        public string TwoScreenText
        {
            get
            {
                return this.twoScreenText;
            }

            set
            {
                // No equality check guards the assignment, so setting the same text again still
                // raises an event.
                this.twoScreenText = value;
                this.RaisePropertyChanged("TwoScreenText");
            }
        }

        /// <summary>
        /// The threeScreenText
        /// </summary>
        private string threeScreenText;

        /// <summary>
        /// 三分屏按钮文字
        /// </summary>
        public string ThreeScreenText
        {
            get
            {
                return this.threeScreenText;
            }

            set
            {
                this.threeScreenText = value;
                this.RaisePropertyChanged("ThreeScreenText");
            }
        }

        /// <summary>
        /// The fourScreenText
        /// </summary>
        private string fourScreenText;

        /// <summary>
        /// 四分屏按钮文字
        /// </summary>
        public string FourScreenText
        {
            get
            {
                return this.fourScreenText;
            }

            set
            {
                this.fourScreenText = value;
                this.RaisePropertyChanged("FourScreenText");
            }
        }

        /// <summary>
        /// The sixScreenText
        /// </summary>
        private string sixScreenText;

        /// <summary>
        /// 六分屏按钮文字
        /// </summary>
        public string SixScreenText
        {
            get
            {
                return this.sixScreenText;
            }

            set
            {
                this.sixScreenText = value;
                // Each layout text raises its own event, so replacing all five layout labels at
                // once produces five separate notifications, one per property.
                this.RaisePropertyChanged("SixScreenText");
            }
        }

        /// <summary>
        /// The title
        /// </summary>
        private string title;

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                // Title follows the same store-then-notify pattern as the button texts, so the
                // window caption refreshes through the same event as the buttons.
                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// The saveText
        /// </summary>
        private string saveText;

        /// <summary>
        /// 保存按钮文字
        /// </summary>
        public string SaveText
        {
            get
            {
                return this.saveText;
            }

            set
            {
                this.saveText = value;
                this.RaisePropertyChanged("SaveText");
            }
        }

        /// <summary>
        /// The turnRightText
        /// </summary>
        private string turnRightText;

        /// <summary>
        /// 右旋按钮文字
        /// </summary>
        public string TurnRightText
        {
            get
            {
                return this.turnRightText;
            }

            set
            {
                this.turnRightText = value;
                this.RaisePropertyChanged("TurnRightText");
            }
        }

        /// <summary>
        /// The turnLeftText
        /// </summary>
        private string turnLeftText;

        /// <summary>
        /// 左旋按钮文字
        /// </summary>
        public string TurnLeftText
        {
            get
            {
                return this.turnLeftText;
            }

            set
            {
                this.turnLeftText = value;
                this.RaisePropertyChanged("TurnLeftText");
            }
        }

        /// <summary>
        /// The zoomOutText
        /// </summary>
        private string zoomOutText;

        /// <summary>
        /// 放大按钮文字
        /// </summary>
        public string ZoomOutText
        {
            get
            {
                return this.zoomOutText;
            }

            set
            {
                this.zoomOutText = value;
                this.RaisePropertyChanged("ZoomOutText");
            }
        }

        /// <summary>
        /// The zoomInText
        /// </summary>
        private string zoomInText;

        /// <summary>
        /// 缩小按钮文字
        /// </summary>
        public string ZoomInText
        {
            get
            {
                return this.zoomInText;
            }

            set
            {
                this.zoomInText = value;
                this.RaisePropertyChanged("ZoomInText");
            }
        }

        /// <summary>
        /// The openFileText
        /// </summary>
        private string openFileText;

        /// <summary>
        /// 打开按钮文字
        /// </summary>
        public string OpenFileText
        {
            get
            {
                return this.openFileText;
            }

            set
            {
                this.openFileText = value;
                this.RaisePropertyChanged("OpenFileText");
            }
        }

        /// <summary>
        /// The fitScreenText
        /// </summary>
        private string fitScreenText;

        /// <summary>
        /// 适应屏幕按钮文字
        /// </summary>
        public string FitScreenText
        {
            get
            {
                return this.fitScreenText;
            }

            set
            {
                this.fitScreenText = value;
                this.RaisePropertyChanged("FitScreenText");
            }
        }

        /// <summary>
        /// 1:1 显示按钮文字
        /// </summary>
        private string originDisplayText;

        /// <summary>
        /// Gets or sets the 1:1 显示按钮文字.
        /// </summary>
        public string OriginDisplayText
        {
            get
            {
                return this.originDisplayText;
            }

            set
            {
                // As with the other properties, the literal below repeats the property name, so a
                // rename must change both places.
                this.originDisplayText = value;
                this.RaisePropertyChanged("OriginDisplayText");
            }
        }

        /// <summary>
        /// The linkageText
        /// </summary>
        private string linkageText;

        /// <summary>
        /// 联动按钮文字
        /// </summary>
        public string LinkageText
        {
            get
            {
                return this.linkageText;
            }

            set
            {
                // LinkageText and UnlockText are independent strings, and each one notifies only
                // under its own name, so a view showing one of them is not refreshed when the
                // other changes.
                this.linkageText = value;
                this.RaisePropertyChanged("LinkageText");
            }
        }

        /// <summary>
        /// The unlockText
        /// </summary>
        private string unlockText;

        /// <summary>
        /// 不联动按钮文字
        /// </summary>
        public string UnlockText
        {
            get
            {
                return this.unlockText;
            }

            set
            {
                this.unlockText = value;
                this.RaisePropertyChanged("UnlockText");
            }
        }

        /// <summary>
        /// 通知属性已变更
        /// </summary>
        /// <param name="propertyName">属性名</param>
        public void RaisePropertyChanged(string propertyName)
        {
            // Copying the event delegate into a local before testing it means a subscriber removed
            // on another thread between the test and the call cannot leave a null delegate to be
            // invoked.
            var handler = this.PropertyChanged;
            // With no subscribers the delegate is null, so the method then does nothing rather
            // than throwing.
            if (handler != null)
            {
                // The sender is this instance, so handlers attached to a derived view model
                // receive the derived object, and every handler on the multicast delegate runs in
                // subscription order with the same argument object.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
