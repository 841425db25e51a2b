using System;
using System.Linq;
using System.Windows;
using LanleVel.Controls.PictureCompare.Views;

namespace LanleVel.Controls.PictureCompare.Example
{
    /// <summary>
    /// Opens the picture-compare window: <c>&lt;language&gt; &lt;picture&gt;...</c>.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Takes a language and picture paths from the arguments and runs the window.
        /// </summary>
        /// <param name="args">The language ("zh-cn" or any other for English), then the pictures.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            var language = args.Length > 0 ? args[0] : null;
            var files = args.Skip(1).ToList();
            var application = new Application();
            application.Run(new MainWindow(files, language));
        }
    }
}
