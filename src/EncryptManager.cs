/*
 * Encrypts and decrypts byte arrays with Rijndael in ECB mode with PKCS7 padding under one static
 * key. It also computes SHA-256 checksums as upper-case hex without dashes. EncryptFile chains
 * these steps: it reads the whole input file, encrypts it, writes the result and then hashes the
 * written file.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using System;
using System.Text;

public class EncryptManager {

	private static string data = "12345678901234567890123456789012"; //32 bytes

	public static string EncryptFile(string fileIn, string fileOut) {
		FileStream fs = new FileStream(fileIn, FileMode.Open);
		BinaryReader br = new BinaryReader(fs);
		// The whole file is read into memory at once, and the Int32 cast means lengths beyond
		// about 2 GB do not fit.
		byte[] fileBytes =br.ReadBytes((Int32)br.BaseStream.Length);

		fileBytes = encryptData(fileBytes);

		br.Close();

		FileStream fsOut = new FileStream(fileOut, FileMode.Create);
		BinaryWriter bw = new BinaryWriter(fsOut);

		bw.Write(fileBytes);

		bw.Close();

		// The checksum covers the encrypted output, not the source file.
		return GetChecksum (fileOut);
	}

	public static string GetChecksum(string fileIn) {
		using (FileStream fs = new FileStream (fileIn, FileMode.Open)) {
			using (var sha = new SHA256Managed ()) {
				byte[] hash = sha.ComputeHash (fs);
				// For example, bytes 0x0A,0xFF format as "0A-FF" and then "0AFF".
				return BitConverter.ToString (hash).Replace ("-", String.Empty);
			}
		}
	}

	public static string GetChecksum(byte[] file) {
		using (var sha = new SHA256Managed ()) {
			byte[] hash = sha.ComputeHash (file);
			return BitConverter.ToString (hash).Replace ("-", String.Empty);
		}
	}

	public static byte[] encryptData(byte[] toEncryptArray ) {

		byte[] keyArray = UTF8Encoding.UTF8.GetBytes(data);
		//System Security Cryptography required for RijndaelManaged class

		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		//padding mode(if any extra byte added)

		rDel.Padding = PaddingMode.PKCS7;

		ICryptoTransform cTransform = rDel.CreateEncryptor();
		// PKCS7 always adds padding, so a 16-byte input becomes 32 bytes and an empty one becomes
		// 16.
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return resultArray;
		
	}

	
	public static byte[] decryptData(byte[] toEncryptArray) {
		
		byte[] keyArray = Encoding.UTF8.GetBytes (data);
		//System Security Cryptography required for RijndaelManaged class
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		//padding mode(if any extra byte added)
		rDel.Padding = PaddingMode.PKCS7;
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		// The input must be whole blocks with valid PKCS7 padding made under the same key, or
		// TransformFinalBlock throws.
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

		return resultArray;
	}


}
