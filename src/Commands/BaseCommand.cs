using System;
using System.Windows.Input;

namespace LanleVel.Controls.PictureCompare.Commands
{
    /// <summary>
    /// 通用命令，执行委托并按条件判断是否可用
    /// </summary>
    public class BaseCommand : ICommand
    {
        /// <summary>
        /// 执行的动作
        /// </summary>
        private readonly Action<object> execute;

        /// <summary>
        /// 是否可用的判断，为空时总是可用
        /// </summary>
        private readonly Func<object, bool> canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommand"/> class.
        /// </summary>
        /// <param name="execute">执行的动作</param>
        /// <param name="canExecute">是否可用的判断，为空时总是可用</param>
        public BaseCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// 可用状态可能改变时触发，经由 CommandManager.RequerySuggested
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }

            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// 判断命令是否可用
        /// </summary>
        /// <param name="parameter">命令参数</param>
        /// <returns>没有判断时为 true，否则为判断的结果</returns>
        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(parameter);
        }

        /// <summary>
        /// 执行命令，不再询问 CanExecute
        /// </summary>
        /// <param name="parameter">命令参数</param>
        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
    }
}
