// Replacement for the Basic4ppc dzImage library (ImageClass): flips, rotation, copy and negative on System.Drawing.
// The pixels are moved through LockBits: libgdiplus's RotateFlip leaves a drawn bitmap unchanged.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace dzImage
{
	public class ImageClass
	{
		// Mirrors about the vertical axis: left and right change places.
		public Bitmap FlipVertical(Bitmap image) { return Moved(image, image.Width, image.Height, (x, y) => new Point(image.Width - 1 - x, y)); }

		// Mirrors about the horizontal axis: top and bottom change places.
		public Bitmap FlipHorizontal(Bitmap image) { return Moved(image, image.Width, image.Height, (x, y) => new Point(x, image.Height - 1 - y)); }

		// Rotates clockwise by a multiple of 90 degrees.
		public Bitmap RotateImage(Bitmap image, int degrees)
		{
			Bitmap result = new Bitmap(image);
			for (int i = ((degrees / 90) % 4 + 4) % 4; i > 0; i--)
			{
				Bitmap turned = result;
				result = Moved(turned, turned.Height, turned.Width, (x, y) => new Point(y, turned.Height - 1 - x));
			}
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
			int[] pixels = Pixels(image);
			for (int i = 0; i < pixels.Length; i++) pixels[i] ^= 0x00FFFFFF;
			Store(image, pixels);
			return image;
		}

		// A w x h image whose pixel (x, y) is the image's pixel at from(x, y).
		static Bitmap Moved(Bitmap image, int w, int h, Func<int, int, Point> from)
		{
			int[] source = Pixels(image), result = new int[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Point p = from(x, y);
					result[y * w + x] = source[p.Y * image.Width + p.X];
				}
			Bitmap moved = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			Store(moved, result);
			return moved;
		}

		static int[] Pixels(Bitmap image)
		{
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] pixels = new int[image.Width * image.Height];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			image.UnlockBits(data);
			return pixels;
		}

		static void Store(Bitmap image, int[] pixels)
		{
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			image.UnlockBits(data);
		}
	}
}
