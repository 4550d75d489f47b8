using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Bitmap_Conversion
{
	class ImageConverter
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			int xSize = -1, ySize = -1;

			// GetCommandLineArgs puts the program path at index 0, so it yields one entry more
			// than the args parameter.
			string [] temp = Environment.GetCommandLineArgs();
			if ( temp.Length < 5 ) 
			{
				MessageBox.Show("Not enough arguments");
				return;
			}

			int offset = 0;
			// With more than four entries the program path is skipped, and input, output, width
			// and height come from indexes 1 to 4. For example, "tool a.png b.bmp 64 32" gives a
			// width of 64 and a height of 32.
			if ( temp.Length > 4 )
				offset ++;
			
			xSize = Convert.ToInt32(temp[2 + offset]);
			ySize = Convert.ToInt32(temp[3 + offset]);
			
			string inputFile = temp[0 + offset];
			string outputFile = temp[1 + offset];
			inputFile.ToLower();

			//main bitmap conversion
			bool flag = false;
			string extension = Path.GetExtension(inputFile);
			if(string.IsNullOrEmpty(extension))
			{
				MessageBox.Show("This file has no extension", inputFile);
				return;
			}

			extension = extension.ToLower();
			// Only these input extensions are accepted. The check ignores case because the
			// extension was lowered above.
			flag = extension.CompareTo(".jpg") == 0;
			if (!flag)
				flag = extension.CompareTo(".bmp") == 0;
			if (!flag)
				flag = extension.CompareTo(".gif") == 0;
			if (!flag)
				flag = extension.CompareTo(".jpeg") == 0;
			if (!flag)
				flag = extension.CompareTo(".png") == 0;
			if (!flag)
				flag = extension.CompareTo(".tiff") == 0;
			if (!flag)
				flag = extension.CompareTo(".emf") == 0;
			if (!flag)
				flag = extension.CompareTo(".icon") == 0;
			if (!flag)
				flag = extension.CompareTo(".exif") == 0;
			if (!flag)
				flag = extension.CompareTo(".ico") == 0;

			if (flag)
			{
				string outputExtension = Path.GetExtension(outputFile);
			
				Console.WriteLine("Converting  " + Path.GetFileName(inputFile) + " to " + Path.GetFileName(outputFile));
			
				Bitmap bitmap = new Bitmap(inputFile);
				int xoff = bitmap.Width;
				int yoff = bitmap.Height;
			
				// A size of -1 keeps the matching dimension of the source picture.
				if ( xSize != -1 )
					xoff = xSize;

				if ( ySize != -1 )
					yoff = ySize;

				//resize the image
				Bitmap newSizeBitmap = new Bitmap(xoff, yoff);
				Graphics gr = Graphics.FromImage(newSizeBitmap);
				gr.DrawImage(bitmap, 0, 0, xoff, yoff);

				// GetFormat maps only ".jpeg" to Jpeg, so a ".jpg" output name, in any case, is renamed first.
				if ( Path.GetExtension(outputFile).ToLower().CompareTo(".jpg") == 0 )
					outputFile = Path.ChangeExtension(outputFile, ".jpeg");

				ImageFormat format = GetFormat(outputFile);
				if (format == null)
				{
					Console.WriteLine("Conversion Failed!");
					return;
				}
				newSizeBitmap.Save(outputFile, format);
				Console.WriteLine("Conversion COMPLETED Successfully");
			}
			else
			{
				MessageBox.Show("This file format is not supported", inputFile);
				Console.WriteLine("Conversion Failed!");
			}
		}
	
		/// <summary>
		/// Maps an extension, ignoring case, to an ImageFormat. Both ".icon" and ".ico" give Icon,
		/// and a missing or unlisted extension is told in a message box and returns null.
		/// </summary>
		private static ImageFormat GetFormat(string imageType)
		{
			string text = Path.GetExtension(imageType);
			if(string.IsNullOrEmpty(text))
			{
				MessageBox.Show("This file has no extension", imageType);
				return null;
			}
			text = text.ToLower();
			if(text.CompareTo(".bmp") == 0)
			{
				return ImageFormat.Bmp;
			}
			if(text.CompareTo(".gif") == 0)
			{
				return ImageFormat.Gif;
			}
			if(text.CompareTo(".jpeg") == 0)
			{
				return ImageFormat.Jpeg;
			}
			if(text.CompareTo(".png") == 0)
			{
				return ImageFormat.Png;
			}
			if(text.CompareTo(".tiff") == 0)
			{
				return ImageFormat.Tiff;
			}
			if(text.CompareTo(".emf") == 0)
			{
				return ImageFormat.Emf;
			}
			if(text.CompareTo(".icon") == 0)
			{
				return ImageFormat.Icon;
			}
			if(text.CompareTo(".exif") == 0)
			{
				return ImageFormat.Exif;
			}
			if(text.CompareTo(".ico") == 0)
			{
				return ImageFormat.Icon;
			}
			MessageBox.Show("This file format is not supported", imageType);
			return null;
		}
	}
}
