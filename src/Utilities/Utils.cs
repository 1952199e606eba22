/*
 * Static helpers for temporary image files. EncodeWithString shrinks an uploaded image to at most
 * 60 wide and writes it to a file as Base64 text, and GetBinaryData reads such a file back into
 * bytes. DeleteTempFiles removes the files whose names start with a given prefix.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Telerik.Libraries.Data;
using Telerik.Cms.Engine;
using Telerik.Web.Data;
using System.IO;
using Telerik.Testimonials.Configuration;
using System.Security.Cryptography;

namespace Telerik.Testimonials.Utilities
{
    public static class Utils
    {
		public static void EncodeWithString(Stream inFile, string contentType, string outputFileName)
		{
			// Resizes the image first and then closes the input stream here, so the caller cannot
			// reuse that stream afterwards.
			byte[] inputData = TestimonialsManager.AutoResizeImage(60, contentType, inFile);
			inFile.Close();

			string encodedData = string.Empty;
			try
			{
				encodedData = Convert.ToBase64String(inputData, 0, inputData.Length);
			}
			catch (System.ArgumentNullException ex)
			{
				throw ex;
			}
			try
			{
				// File.CreateText overwrites any existing file of the same name.
				StreamWriter outFile = File.CreateText(outputFileName);
				outFile.Write(encodedData);
				outFile.Close();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		public static byte[] GetBinaryData(string inputFileName)
		{
			// Read the encoded file back out...
			StreamReader inFile;
			string encodedString = string.Empty;
			char[] c;
			try
			{
				inFile = File.OpenText(inputFileName);
				// Sizes the char buffer by the file's byte length; for the ASCII Base64 text that
				// EncodeWithString writes, the byte count equals the character count.
				c = new char[inFile.BaseStream.Length];
				inFile.Read(c, 0, (int)inFile.BaseStream.Length);
				inFile.Close();
				encodedString = new string(c);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			byte[] decodedData = null;
			try
			{
				decodedData = Convert.FromBase64String(encodedString);
			}
			catch (ArgumentNullException ex)
			{
				throw ex;
			}
			catch (FormatException ex)
			{
				throw ex;
			}
			return decodedData;
		}
				
		public static void DeleteTempFiles(string path, string searchPattern)
		{
			DirectoryInfo dir = new DirectoryInfo(path);
			// Appends "*", so searchPattern acts as a file-name prefix; the first file that fails
			// to delete stops the loop and its exception propagates to the caller.
			FileInfo[] files = dir.GetFiles(searchPattern + "*");
			foreach (FileInfo file in files)
			{
				try
				{
					file.Delete();
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
		}
    }
}
