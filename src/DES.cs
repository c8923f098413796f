/*
 * Encrypts and decrypts strings with DES in CBC mode with PKCS7 padding, and carries the
 * ciphertext as Base64 text. One pair of overloads takes an explicit key. The other pair uses the
 * shared static key set through Key. All four methods use the shared static IV, so both sides must
 * agree on key and IV. Every method catches any exception and returns its input unchanged.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public class DES
{//加密通道
    /// <summary>
    /// Default key for the one-argument overloads. Its UTF-8 bytes must total exactly 8, the DES
    /// key size; otherwise building the transform throws and the caller gets its input back.
    /// </summary>
    static string secret_key = "CHANGEME"; 
    public DES()
    {
    }
    
    /// <summary>
    /// 此向量是 DES 算法的初始化向量
    /// </summary>
    public static byte[] rgbIV = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

    /// <summary>
    /// Write-only. A new value affects every later one-argument EncryptDES and DecryptDES call in
    /// the process. Text encrypted under the old key then usually fails the padding check, and
    /// DecryptDES hands back the Base64 input.
    /// </summary>
    public static string Key
    {
        set { secret_key = value; }
    }

    /// <summary>
    /// DES加密字符串
    /// </summary>
    /// <param name="encryptString">待加密的字符串</param>
    /// <param name="encryptKey">加密密钥，要求为8位</param>
    /// <returns>加密成功返回加密后的字符串，失败返回源串</returns>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        try
        {
            // The UTF-8 byte length is what counts here. Eight ASCII characters give 8 bytes, but
            // a non-ASCII character takes two or more bytes and pushes the key into the catch
            // block.
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey);
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            dCSP.Mode = System.Security.Cryptography.CipherMode.CBC;
            dCSP.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; without it the trailing bytes never
            // reach mStream. PKCS7 always adds 1 to 8 bytes, so 5 input bytes become 8 (12 Base64
            // characters) and 8 bytes become 16 (24 characters).
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            // On failure the caller gets the plaintext back, and the return type alone does not
            // show that encryption failed.
            return encryptString;
        }
    }

    /// <summary>
    /// DES加密字符串
    /// </summary>
    /// <param name="encryptString">待加密的字符串</param>
    /// <returns>加密成功返回加密后的字符串，失败返回源串</returns>
    public static string EncryptDES(string encryptString)
    {
        try
        {
            // Same pipeline as the two-argument overload, but keyed by secret_key, so the output
            // depends on the last value written through Key.
            byte[] rgbKey = Encoding.UTF8.GetBytes(secret_key);
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            dCSP.Mode = System.Security.Cryptography.CipherMode.CBC;
            dCSP.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }
    /// <summary>
    /// DES解密字符串
    /// </summary>
    /// <param name="decryptString">待解密的字符串</param>
    /// <param name="decryptKey">解密密钥,要求为8位,和加密密钥相同</param>
    /// <returns>解密成功返回解密后的字符串，失败返源串</returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey);
            // Input that is not valid Base64, such as plain JSON text, throws here and is returned
            // as is. Unencrypted text therefore passes through this method unchanged.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            DCSP.Mode = System.Security.Cryptography.CipherMode.CBC;
            DCSP.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // The PKCS7 padding of the final block is checked here, so a wrong key or IV usually
            // throws at this point.
            cStream.FlushFinalBlock();
            // Decodes as UTF-8, matching the encoding EncryptDES applies to its plaintext.
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }
    /// <summary>
    /// DES解密字符串
    /// </summary>
    /// <param name="decryptString">待解密的字符串</param>
    /// <returns>解密成功返回解密后的字符串，失败返源串</returns>
    public static string DecryptDES(string decryptString)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(secret_key);
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            DCSP.Mode = System.Security.Cryptography.CipherMode.CBC;
            DCSP.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }
}
