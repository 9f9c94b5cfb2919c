// Stand-in for FJCore (FluxJpeg.Core), the JPEG encoder that the client names: an image of colour
// planes and an encoder that writes it as a JPEG of the given quality. The encoding itself is done
// by System.Drawing (libgdiplus under Mono).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace FluxJpeg.Core
{
	public enum ColorSpace { Gray, YCbCr, RGB }

	public struct ColorModel
	{
		public ColorSpace colorspace;
	}

	/// <summary>
	/// Colour planes indexed [band][x, y]: one band for Gray, three (R, G, B) for RGB.
	/// </summary>
	public class Image
	{
		public Image(ColorModel cm, byte[][,] raster)
		{
			ColorModel = cm;
			Raster = raster;
		}

		public ColorModel ColorModel { get; private set; }

		public byte[][,] Raster { get; private set; }

		public int Width
		{
			get { return Raster[0].GetLength(0); }
		}

		public int Height
		{
			get { return Raster[0].GetLength(1); }
		}
	}
}

namespace FluxJpeg.Core.Encoder
{
	public class JpegEncoder
	{
		private readonly Image image;

		private readonly int quality;

		private readonly Stream output;

		public JpegEncoder(Image image, int quality, Stream outStream)
		{
			this.image = image;
			this.quality = Math.Max(0, Math.Min(100, quality));
			output = outStream;
		}

		/// <summary>
		/// Writes the image to the stream as a baseline JPEG; an empty image writes nothing.
		/// </summary>
		public void Encode()
		{
			if (image.Width == 0 || image.Height == 0) return;

			bool gray = image.Raster.Length < 3;

			using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
			{
				for (int y = 0; y < image.Height; y++)
				{
					for (int x = 0; x < image.Width; x++)
					{
						byte r = image.Raster[0][x, y];

						bitmap.SetPixel(x, y, gray ? Color.FromArgb(r, r, r) : Color.FromArgb(r, image.Raster[1][x, y], image.Raster[2][x, y]));
					}
				}

				ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);

				using (EncoderParameters parameters = new EncoderParameters(1))
				{
					parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);

					bitmap.Save(output, codec, parameters);
				}
			}
		}
	}
}
