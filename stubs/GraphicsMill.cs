/*
 * Stand-in for Aurigma.GraphicsMill, which no registry serves: a bitmap over System.Drawing that
 * loads from a stream or a GDI+ bitmap, saves with the JPEG (with its quality), BMP, GIF, PNG or
 * TIFF encoder, and a Resize transform that scales it in place.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Aurigma.GraphicsMill
{
	public class Bitmap : IDisposable
	{
		internal System.Drawing.Bitmap m_Bitmap;

		public Bitmap(Stream stream)
		{
			using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
				m_Bitmap = new System.Drawing.Bitmap(image);
		}

		public Bitmap(System.Drawing.Bitmap bitmap)
		{
			m_Bitmap = new System.Drawing.Bitmap(bitmap);
		}

		public int Width
		{
			get { return m_Bitmap.Width; }
		}

		public int Height
		{
			get { return m_Bitmap.Height; }
		}

		public void Save(Stream stream, Codecs.IEncoderOptions options)
		{
			ImageFormat format = options.Format;
			ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == format.Guid);
			Codecs.JpegEncoderOptions jpeg = options as Codecs.JpegEncoderOptions;
			if (jpeg != null && codec != null)
			{
				EncoderParameters parameters = new EncoderParameters(1);
				parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)jpeg.Quality);
				m_Bitmap.Save(stream, codec, parameters);
			}
			else
				m_Bitmap.Save(stream, format);
		}

		public System.Drawing.Bitmap ToGdiplusBitmap()
		{
			return new System.Drawing.Bitmap(m_Bitmap);
		}

		public void Dispose()
		{
			m_Bitmap.Dispose();
		}
	}
}

namespace Aurigma.GraphicsMill.Codecs
{
	public interface IEncoderOptions
	{
		System.Drawing.Imaging.ImageFormat Format { get; }
	}

	public class JpegEncoderOptions : IEncoderOptions
	{
		public int Quality = 75;
		public System.Drawing.Imaging.ImageFormat Format { get { return System.Drawing.Imaging.ImageFormat.Jpeg; } }
	}

	public class BmpEncoderOptions : IEncoderOptions
	{
		public System.Drawing.Imaging.ImageFormat Format { get { return System.Drawing.Imaging.ImageFormat.Bmp; } }
	}

	public class GifEncoderOptions : IEncoderOptions
	{
		public System.Drawing.Imaging.ImageFormat Format { get { return System.Drawing.Imaging.ImageFormat.Gif; } }
	}

	public class PngEncoderOptions : IEncoderOptions
	{
		public System.Drawing.Imaging.ImageFormat Format { get { return System.Drawing.Imaging.ImageFormat.Png; } }
	}

	public class TiffEncoderOptions : IEncoderOptions
	{
		public System.Drawing.Imaging.ImageFormat Format { get { return System.Drawing.Imaging.ImageFormat.Tiff; } }
	}
}

namespace Aurigma.GraphicsMill.Transforms
{
	public enum InterpolationMode { Bilinear }

	public abstract class BitmapTransform
	{
		public abstract void ApplyTransform(Bitmap bitmap);
	}

	public class Resize : BitmapTransform
	{
		private int m_iWidth;
		private int m_iHeight;

		/// <summary>
		/// The mode argument is ignored: ApplyTransform always scales bilinearly, whereas Graphics
		/// Mill scales with the interpolation mode it is given.
		/// </summary>
		public Resize(int width, int height, InterpolationMode mode)
		{
			m_iWidth = width;
			m_iHeight = height;
		}

		public override void ApplyTransform(Bitmap bitmap)
		{
			System.Drawing.Bitmap resized = new System.Drawing.Bitmap(m_iWidth, m_iHeight);
			using (Graphics g = Graphics.FromImage(resized))
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
				g.DrawImage(bitmap.m_Bitmap, 0, 0, m_iWidth, m_iHeight);
			}
			bitmap.m_Bitmap.Dispose();
			bitmap.m_Bitmap = resized;
		}
	}
}
