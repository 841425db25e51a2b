using LanleVel.Controls.PictureCompare.Helpers.FileFormatHelpers;
using Xunit;

namespace LanleVel.Controls.PictureCompare.Tests
{
    /// <summary>
    /// Tests of FileTypeHelper.CheckImage.
    /// </summary>
    public class FileTypeHelperTests
    {
        /// <summary>
        /// Picture extensions are taken in either case; a text file, a format outside the set and
        /// a name with no extension are not.
        /// </summary>
        /// <param name="path">The file name.</param>
        /// <param name="expected">Whether it is a picture.</param>
        [Theory]
        [InlineData(@"C:\pictures\a.png", true)]
        [InlineData(@"C:\pictures\b.JPEG", true)]
        [InlineData(@"C:\pictures\c.txt", false)]
        [InlineData(@"C:\pictures\d.gif", false)]
        [InlineData(@"C:\pictures\README", false)]
        public void TakesPictureExtensionsOnly(string path, bool expected)
        {
            Assert.Equal(expected, FileTypeHelper.CheckImage(path));
        }
    }
}
