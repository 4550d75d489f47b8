/*
 * Converts one image file to another format while resizing it, using four command-line values:
 * input path, output path, width and height. Main checks the input extension against a fixed list,
 * loads the image, draws it stretched onto a new bitmap of the chosen size, and saves it in the
 * format GetFormat picks from the output extension. Failures are reported by message box, console
 * line, or both.
 */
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

			string [] commandLineArgs = Environment.GetCommandLineArgs();
			if ( commandLineArgs.Length < 5 ) 
			{
				MessageBox.Show("Not enough arguments");
				return;
			}

			// GetCommandLineArgs puts the program path at element 0, so five elements are needed
			// for the four values, and offset 1 skips that path.
			int offset = 0;
			if ( commandLineArgs.Length > 4 )
				offset ++;
			
			// A value of -1 keeps that source dimension: for an 800x600 input, width -1 and height
			// 300 give 800x300. Non-numeric text makes Convert.ToInt32 throw.
			xSize = Convert.ToInt32(commandLineArgs[2 + offset]);
			ySize = Convert.ToInt32(commandLineArgs[3 + offset]);
			
			string inputFile = commandLineArgs[0 + offset];
			string outputFile = commandLineArgs[1 + offset];

			//main bitmap conversion
			bool supported = false;
			string extension = Path.GetExtension(inputFile);
			if(string.IsNullOrEmpty(extension))
			{
				MessageBox.Show("This file has no extension", inputFile);
				return;
			}

			// Lowercasing lets ".PNG" or ".Jpg" match the lowercase entries below.
			extension = extension.ToLower();
			supported = extension.CompareTo(".jpg") == 0;
			if (!supported)
				supported = extension.CompareTo(".bmp") == 0;
			if (!supported)
				supported = extension.CompareTo(".gif") == 0;
			if (!supported)
				supported = extension.CompareTo(".jpeg") == 0;
			if (!supported)
				supported = extension.CompareTo(".png") == 0;
			if (!supported)
				supported = extension.CompareTo(".tiff") == 0;
			if (!supported)
				supported = extension.CompareTo(".emf") == 0;
			if (!supported)
				supported = extension.CompareTo(".icon") == 0;
			if (!supported)
				supported = extension.CompareTo(".exif") == 0;
			if (!supported)
				supported = extension.CompareTo(".ico") == 0;

			if (supported)
			{
				Console.WriteLine("Converting  " + Path.GetFileName(inputFile) + " to " + Path.GetFileName(outputFile));
			
				// The check above looks only at the file name, so content Bitmap cannot read
				// throws here.
				Bitmap bitmap = new Bitmap(inputFile);
				int newWidth = bitmap.Width;
				int newHeight = bitmap.Height;
			
				if ( xSize != -1 )
					newWidth = xSize;

				if ( ySize != -1 )
					newHeight = ySize;

				//resize the image
				Bitmap newSizeBitmap = new Bitmap(newWidth, newHeight);
				Graphics gr = Graphics.FromImage(newSizeBitmap);
				// The source is stretched to fill newWidth by newHeight, so the aspect ratio
				// changes unless both sizes keep it.
				gr.DrawImage(bitmap, 0, 0, newWidth, newHeight);

				// GetFormat maps only ".jpeg" to Jpeg, so a ".jpg" output name, in any case, is renamed first.
				if ( Path.GetExtension(outputFile).ToLower().CompareTo(".jpg") == 0 )
					outputFile = Path.ChangeExtension(outputFile, ".jpeg");

				ImageFormat format = GetFormat(outputFile);
				// GetFormat has already shown a message box for a missing or unlisted output
				// extension, so only the console line is added here.
				if (format == null)
				{
					Console.WriteLine("Conversion Failed!");
					return;
				}
				// Saves to the possibly renamed path, so "out.jpg" is written as "out.jpeg".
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
		private static ImageFormat GetFormat(string fileName)
		{
			string extension = Path.GetExtension(fileName);
			if(string.IsNullOrEmpty(extension))
			{
				MessageBox.Show("This file has no extension", fileName);
				return null;
			}
			extension = extension.ToLower();
			if(extension.CompareTo(".bmp") == 0)
			{
				return ImageFormat.Bmp;
			}
			if(extension.CompareTo(".gif") == 0)
			{
				return ImageFormat.Gif;
			}
			if(extension.CompareTo(".jpeg") == 0)
			{
				return ImageFormat.Jpeg;
			}
			if(extension.CompareTo(".png") == 0)
			{
				return ImageFormat.Png;
			}
			if(extension.CompareTo(".tiff") == 0)
			{
				return ImageFormat.Tiff;
			}
			if(extension.CompareTo(".emf") == 0)
			{
				return ImageFormat.Emf;
			}
			if(extension.CompareTo(".icon") == 0)
			{
				return ImageFormat.Icon;
			}
			if(extension.CompareTo(".exif") == 0)
			{
				return ImageFormat.Exif;
			}
			if(extension.CompareTo(".ico") == 0)
			{
				return ImageFormat.Icon;
			}
			// Reached for any extension not matched above, such as ".jpg" or ".webp".
			MessageBox.Show("This file format is not supported", fileName);
			return null;
		}
	}
}
