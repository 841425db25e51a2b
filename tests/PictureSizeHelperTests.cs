using System;
using System.Drawing;
using System.IO;
using LanleVel.Controls.PictureCompare.Helpers;
using Xunit;

namespace LanleVel.Controls.PictureCompare.Tests
{
    /// <summary>
    /// Tests of PictureSizeHelper.GetPictureSize.
    /// </summary>
    public class PictureSizeHelperTests
    {
        /// <summary>
        /// A picture answers its size, and asking again for the last path answers the stored size
        /// without opening the file, which is gone by then.
        /// </summary>
        [Fact]
        public void ReadsThePictureSizeAndRemembersTheLastPath()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            using (var bitmap = new Bitmap(7, 3))
            {
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }

            var size = PictureSizeHelper.GetPictureSize(path);
            File.Delete(path);
            var again = PictureSizeHelper.GetPictureSize(path);

            Assert.Equal(new System.Windows.Size(7, 3), size);
            Assert.Equal(new System.Windows.Size(7, 3), again);
        }

        /// <summary>
        /// An empty path answers 1x1, and a file that is not a picture answers 0x0.
        /// </summary>
        [Fact]
        public void AnswersOneByOneForNoPathAndZeroForAFileThatIsNoPicture()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            File.WriteAllText(path, "not a picture");
            try
            {
                Assert.Equal(new System.Windows.Size(1, 1), PictureSizeHelper.GetPictureSize(string.Empty));
                Assert.Equal(new System.Windows.Size(0, 0), PictureSizeHelper.GetPictureSize(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
