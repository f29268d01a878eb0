/*
 * Hashes a string with MD5 over its UTF-16 little-endian bytes and returns the 16-byte digest as
 * uppercase hex pairs separated by hyphens, 47 characters in all.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for RCHasher.
	/// </summary>
	public class RCHasher
	{
		public RCHasher()
		{
		}
		public string GetHash(string sHashThis)
		{
			return Md5HashString(sHashThis);
		}

		private string Md5HashString(string sHashThis)
		{
			
			byte[] HashValue, MessageBytes = ConvertStringToByteArray(sHashThis);
			
			string strHex;
					
			MD5 md5 = new MD5CryptoServiceProvider();
		 
			HashValue = md5.ComputeHash(MessageBytes);

			strHex = BitConverter.ToString(HashValue);

			return strHex;
		}
		private static byte[] ConvertStringToByteArray(string s)
		{
			// Each UTF-16 unit becomes two bytes: "ab" becomes 61 00 62 00, so the hash differs
			// from one taken over ASCII or UTF-8 bytes.
			return (new UnicodeEncoding()).GetBytes(s);
		}
	}
}
