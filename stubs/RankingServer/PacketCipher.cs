// Stands in for the game server's side of the packet encoding: every request body and every answer is
// Base64 of DES-CBC/PKCS7 bytes of UTF-8 text, key "CHANGEME", IV 01 02 03 04 05 06 07 08 (the protocol's DES).
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public static class PacketCipher
	{
		static readonly byte[] key = Encoding.UTF8.GetBytes("CHANGEME");
		static readonly byte[] iv = { 1, 2, 3, 4, 5, 6, 7, 8 };

		public static string Encrypt(string text)
		{
			using (var des = System.Security.Cryptography.DES.Create())
			{
				des.Key = key;
				byte[] plain = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(des.EncryptCbc(plain, iv, PaddingMode.PKCS7));
			}
		}

		public static string Decrypt(string base64)
		{
			using (var des = System.Security.Cryptography.DES.Create())
			{
				des.Key = key;
				return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromBase64String(base64), iv, PaddingMode.PKCS7));
			}
		}
	}
}
