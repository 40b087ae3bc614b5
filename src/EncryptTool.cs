/*
 * Encrypts strings to uppercase hex text with DES and decrypts them back, using a key and IV both
 * cut from one 16-character constant, and produces MD5 digests as lowercase hex. Encrypt writes
 * the text plus a line terminator through a CryptoStream into memory and hex-encodes the resulting
 * bytes. Decrypt reverses each step and removes that terminator, so output from Encrypt is the
 * input Decrypt expects.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using UnityEngine;

public static class EncryptTool{
	/// <summary>
	/// The first eight characters become the DES key and the next eight the IV; DES needs exactly 8
	/// bytes for each, so this constant must stay at least 16 ASCII characters long.
	/// </summary>
	private const string _desKey="CHANGEMEchangeme";
	private static byte[] EncryptKey{
		get{
			return Encoding.ASCII.GetBytes(_desKey.Substring(0, 8));
		}
	}
	private static byte[] EncryptIV {
		get {
			return Encoding.ASCII.GetBytes(_desKey.Substring(8, 8));
		}
	}

	/// <summary>
	/// Encrypt data using DES encryption algorithm.
	/// </summary>
	/// <param name="PlainText"> 명문 </param>
	/// <returns> 암호화된 자료</returns>
	public static string Encrypt(string PlainText)
	{
		DESCryptoServiceProvider _cryptoserviceprovider = new DESCryptoServiceProvider();
		try
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				CryptoStream cryptoStream = new CryptoStream(memoryStream, _cryptoserviceprovider.CreateEncryptor(EncryptKey,EncryptIV),CryptoStreamMode.Write);

				StreamWriter streamWriter = new StreamWriter(cryptoStream,Encoding.UTF8);
				// WriteLine appends a line terminator after the text, which Decrypt later trims
				// off.
				streamWriter.WriteLine(PlainText);
				// Closing the writer flushes the cipher, so the padded final block is in
				// memoryStream before ToArray, which still returns the bytes after the stream is
				// closed.
				streamWriter.Close();
				cryptoStream.Close();

				byte[] memorybytearray = memoryStream.ToArray();
				memoryStream.Close();

				StringBuilder strbuilder = new StringBuilder();
				foreach (byte data in memorybytearray)
				{
					// Each byte becomes two uppercase hex digits, so 10 becomes "0A", and the hex
					// string is twice as long as the padded ciphertext.
					strbuilder.AppendFormat("{0:X2}", data);
				}
				return strbuilder.ToString();
			}
		}
		catch (IOException e)
		{
			throw e;
		}
	}

	/// <summary>
	/// Decrypt data using the DES decryption algorithm.
	/// </summary>
	/// <param name="CypherText"> 암호화된 자료 </param>
	/// <returns> 해독된 명문</returns>
	public static string Decrypt(string CypherText)
	{
		// Parses the hex two characters at a time, so "0A" becomes 10; an odd trailing character
		// is dropped by the integer halving.
		byte[] memorybytearray = new byte[CypherText.Length / 2];
		for (int i = 0; i < CypherText.Length / 2; i++)
		{
			int val = Convert.ToInt32(CypherText.Substring(i * 2, 2), 16);
			memorybytearray[i] = (byte)val;
		}
		DESCryptoServiceProvider _cryptoserviceprovider = new DESCryptoServiceProvider();
		try
		{
			using (MemoryStream _memorystream = new MemoryStream(memorybytearray))
			{
				CryptoStream _cryptostream = new CryptoStream(_memorystream, _cryptoserviceprovider.CreateDecryptor(EncryptKey, EncryptIV), CryptoStreamMode.Read);

				StreamReader _streamreader = new StreamReader(_cryptostream,Encoding.UTF8);
				string PlainText = _streamreader.ReadToEnd();
				// Removes the terminator added by Encrypt's WriteLine.
				PlainText = PlainText.Substring(0, PlainText.Length - Environment.NewLine.Length);
				_streamreader.Close();
				_cryptostream.Close();
				_memorystream.Close();

				return PlainText;
			}
		}
		catch (IOException e)
		{
			throw e;
		}
	}
	/// <summary>
	/// Hash a string with the md5 algorithm.
	/// </summary>
	/// <param name="input"> 명문</param>
	/// <returns> 해시 문자열</returns>
	public static string Md5Encrypt(string input){
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				// "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 digest becomes
				// a 32-character string.
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString().ToLower();
		}
	}

}
