// Replacement for the Basic4ppc dzImage library (ImageClass): flips, rotation, copy and negative on System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace dzImage
{
	public class ImageClass
	{
		// Mirrors about the vertical axis: left and right change places.
		public Bitmap FlipVertical(Bitmap image) { return Turned(image, RotateFlipType.RotateNoneFlipX); }

		// Mirrors about the horizontal axis: top and bottom change places.
		public Bitmap FlipHorizontal(Bitmap image) { return Turned(image, RotateFlipType.RotateNoneFlipY); }

		// Rotates clockwise by a multiple of 90 degrees.
		public Bitmap RotateImage(Bitmap image, int degrees)
		{
			Bitmap result = new Bitmap(image);
			for (int i = ((degrees / 90) % 4 + 4) % 4; i > 0; i--) result.RotateFlip(RotateFlipType.Rotate90FlipNone);
			return result;
		}

		// The w x h part of the image at (x, y); what lies outside the image stays empty.
		public Bitmap CopyImage(Bitmap image, int x, int y, int w, int h)
		{
			Bitmap part = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(part))
				g.DrawImage(image, new Rectangle(0, 0, w, h), new Rectangle(x, y, w, h), GraphicsUnit.Pixel);
			return part;
		}

		// Inverts the colours of the image in place and returns it.
		public static Bitmap InvertImage(Bitmap image)
		{
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			int[] pixels = new int[data.Stride / 4 * image.Height];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			for (int i = 0; i < pixels.Length; i++) pixels[i] ^= 0x00FFFFFF;
			Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			image.UnlockBits(data);
			return image;
		}

		static Bitmap Turned(Bitmap image, RotateFlipType how)
		{
			Bitmap result = new Bitmap(image);
			result.RotateFlip(how);
			return result;
		}
	}
}
