/*
 * Checks Utility.GetThumbnail and the MIME helpers using images drawn in memory. DrawImage encodes
 * a solid red image of the given size in the chosen format and returns its bytes. Each thumbnail
 * is decoded again so its size, format and pixels can be checked.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Encore.Exception;
using Encore.Utilities;
using Xunit;

namespace Encore.Utilities.Tests
{
    public class ThumbnailTests
    {
        private static byte[] DrawImage(int width, int height, ImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                graphics.Clear(Color.Red);
                bitmap.Save(stream, format);
                // The bytes are copied out before the stream is disposed.
                return stream.ToArray();
            }
        }

        [Fact]
        public void PngBecomesAPngThumbnailOfTheAskedSizeWithTheSourceCentred()
        {
            byte[] photo = DrawImage(200, 100, ImageFormat.Png);

            // A 200x100 source in a 100x100 box scales to 100x50, which leaves 25-pixel bands
            // above and below filled with the blue background.
            byte[] thumbnail = Utility.GetThumbnail(100, 100, photo, Color.Blue);

            Assert.Equal("image/png", Utility.GetImageMimeType(thumbnail));
            using (Bitmap result = new Bitmap(new MemoryStream(thumbnail)))
            {
                Assert.Equal(new Size(100, 100), result.Size);
                // Row 5 lies in the top band, row 50 in the scaled source, and row 95 in the
                // bottom band.
                Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(50, 5).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), result.GetPixel(50, 50).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(50, 95).ToArgb());
            }
        }

        [Fact]
        public void JpegBecomesAJpegThumbnail()
        {
            byte[] photo = DrawImage(64, 48, ImageFormat.Jpeg);
            // libgdiplus writes no density unit into the JFIF header, which it then reads as 0 dpi.
            photo[13] = 1;
            photo[15] = 72;
            photo[17] = 72;

            // 64x48 and 32x24 share a 4:3 ratio, so no bands are added and the output stays JPEG.
            byte[] thumbnail = Utility.GetThumbnail(32, 24, photo);

            Assert.Equal("image/jpeg", Utility.GetImageMimeType(thumbnail));
            using (Bitmap result = new Bitmap(new MemoryStream(thumbnail)))
            {
                Assert.Equal(new Size(32, 24), result.Size);
            }
        }

        [Fact]
        public void BytesThatAreNoImageThrowEncoreNetException()
        {
            // Four arbitrary bytes are not an image; the decoder's failure is wrapped with the
            // original kept as InnerException, and null input raises the same library exception.
            EncoreNetException error = Assert.Throws<EncoreNetException>(() => Utility.GetThumbnail(10, 10, new byte[] { 1, 2, 3, 4 }));
            Assert.NotNull(error.InnerException);
            Assert.Throws<EncoreNetException>(() => Utility.GetThumbnail(10, 10, null));
        }

        [Fact]
        public void MimeTypesAreKnownByLeadingBytesAndCheckedExactly()
        {
            Assert.Equal("image/gif", Utility.GetImageMimeType(new byte[] { 0x47, 0x49, 0x46, 0x38 }));
            // Two leading bytes are too few to be recognised, so the generic binary type is
            // returned.
            Assert.Equal("application/octet-stream", Utility.GetImageMimeType(new byte[] { 0x89, 0x50 }));
            Assert.True(Utility.CheckImageMimeType("image/x-png"));
            // The alias image/x-png is accepted, but matching is case-sensitive, so the uppercase
            // form fails.
            Assert.False(Utility.CheckImageMimeType("IMAGE/PNG"));
        }
    }
}
