using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class CloudSave_Utils
{
    const string randomChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// AES with the key of CloudSave_Config, as Base64. With randomIV a fresh IV is put before the
    /// cipher text, so the same text never reads the same twice; otherwise the config's IV is used.
    /// </summary>
    public static string AES_encrypt(string text, bool randomIV = false)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(CloudSave_Config.aesKey);
            if (randomIV)
                aes.GenerateIV();
            else
                aes.IV = Encoding.UTF8.GetBytes(CloudSave_Config.aesIV);
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            if (randomIV)
            {
                byte[] withIV = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(withIV, 0);
                cipher.CopyTo(withIV, aes.IV.Length);
                cipher = withIV;
            }
            return Convert.ToBase64String(cipher);
        }
    }

    public static string GenRandomString(int length)
    {
        StringBuilder sb = new StringBuilder(length);
        for (int i = 0; i < length; i++)
            sb.Append(randomChars[UnityEngine.Random.Range(0, randomChars.Length)]);
        return sb.ToString();
    }

    /// <summary>
    /// iOS lets an app reach only https addresses, so http is raised to https there.
    /// </summary>
    public static string GetUrlWithSecureProtocol(string url)
    {
        if (Platform.iOS && url.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            return "https://" + url.Substring(7);
        return url;
    }

    /// <summary>
    /// A WebGL page may fetch only from its own server, so there other addresses go through the
    /// cloud save server, which fetches them.
    /// </summary>
    public static string GetWebGLUrlProxy(string url)
    {
        if (Application.platform != RuntimePlatform.WebGLPlayer)
            return url;
        return CloudSave_Config.URLtoServer + "?proxy=" + Uri.EscapeDataString(url);
    }

    /// <summary>
    /// Reads the text between &lt;tag&gt; and &lt;/tag&gt;; false when either is missing.
    /// </summary>
    public static bool GetValueInsideTag(string text, string tag, out string value)
    {
        value = string.Empty;
        int start = text.IndexOf("<" + tag + ">", StringComparison.Ordinal);
        if (start < 0)
            return false;
        start += tag.Length + 2;
        int end = text.IndexOf("</" + tag + ">", start, StringComparison.Ordinal);
        if (end < 0)
            return false;
        value = text.Substring(start, end - start);
        return true;
    }
}
