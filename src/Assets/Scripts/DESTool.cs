/*
 * Decrypts Base64 DES text into a UTF-8 string. The first eight ASCII characters of the key serve
 * as both the key and the CBC initialization vector, and a key shorter than eight characters makes
 * Substring throw.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class DESTool
{
    /// <summary>
    /// 解密PHP端DES加密的字符串（Base64，密钥和向量都取密钥的前8位）
    /// </summary>
    /// <param name="Text">加密后的字符串</param>
    /// <param name="Key">密钥</param>
    /// <returns>解密后的字符串</returns>
    public static string DESUNCodePHP(string Text, string Key)
    {
        byte[] KeyBytes = Encoding.ASCII.GetBytes(Key.Substring(0, 8));
        using (DES des = DES.Create())
        {
            des.Key = KeyBytes;
            byte[] Data = Convert.FromBase64String(Text.Trim());
            return Encoding.UTF8.GetString(des.DecryptCbc(Data, KeyBytes));
        }
    }
}
