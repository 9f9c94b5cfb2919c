/*
 * Builds URL query strings from hash objects and does symmetric AES string encryption with a key
 * and IV fixed in the class, so text encrypted here decrypts only with the same constants.
 * Encryption yields Base64 text; decryption reverses it and hands back its own input when anything
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Security.Cryptography;
using System.IO;


using Galbenia.Web;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
	public class AESCommon
	{
		/// <summary>
		/// The same 16-byte IV is used for every call, so equal plaintexts always give equal
		/// ciphertexts.
		/// </summary>
		private static readonly byte[] AES_IV = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF, 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

		// our encryption key. Must be 32 characters long for AES-256
		private const string SECRET_KEY = "YOUR_AES_KEY_32_CHARACTERS_HERE!";

		/// <summary>
		/// 将Hash对象转为URL参数
		/// </summary>
		/// <param name="data">Hash对象</param>
		/// <returns>转换后的URL参数</returns>
		public static string HashObjectToUrlParam(IHashObject data)
		{
			//将Hash对象转化为Url字符串&&Url编码
			List<String> list = new List<string>();
            // Keys are written as-is and only values are URL-encoded, e.g. name with value "a b"
            // gives name=a+b; a null value throws on ToString.
            foreach (string key in data.Keys)
				list.Add(String.Format("{0}={1}", key, System.Web.HttpUtility.UrlEncode(data[key].ToString())));

			return String.Join("&", list);
		}

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static String EncryptByAES(String input)
		{
			// Substring throws if the key text is shorter than 32 characters; 32 single-byte
			// characters give the 32-byte key that AES-256 needs.
			byte[] key = Encoding.UTF8.GetBytes(SECRET_KEY.Substring(0, 32));

			using (AesCryptoServiceProvider Aes = new AesCryptoServiceProvider())
			{
				Aes.Key = key;
				Aes.IV = AES_IV;

				ICryptoTransform encrypt = Aes.CreateEncryptor(Aes.Key, Aes.IV);

				using (MemoryStream memory = new MemoryStream())
				{
					using (CryptoStream crypto = new CryptoStream(memory, encrypt, CryptoStreamMode.Write))
					{
						// Disposing the writer closes the CryptoStream, which flushes the final
						// padded block; only then does memory hold the full ciphertext, and
						// ToArray still works on the closed MemoryStream.
						using (StreamWriter writer = new StreamWriter(crypto))
						{
							writer.Write(input);
						}

						byte[] blockBytes = memory.ToArray();

						return Convert.ToBase64String(blockBytes);
					}
				}
			}
		}

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static String DecryptByAES(String input)
		{
			// Any failure, such as invalid Base64, a wrong key or bad padding, is swallowed and
			// the input is returned unchanged, so callers cannot tell plaintext from a failed
			// decryption.
			try
			{
				byte[] block = Convert.FromBase64String(input);

				byte[] key = Encoding.UTF8.GetBytes(SECRET_KEY.Substring(0, 32));

				using (AesCryptoServiceProvider Aes = new AesCryptoServiceProvider())
				{
					Aes.Key = key;
					Aes.IV = AES_IV;

					ICryptoTransform decrypt = Aes.CreateDecryptor(Aes.Key, Aes.IV);

					using (MemoryStream memory = new MemoryStream(block))
					{
						using (CryptoStream crypto = new CryptoStream(memory, decrypt, CryptoStreamMode.Read))
						{
							using (StreamReader reader = new StreamReader(crypto))
							{
								return reader.ReadToEnd();
							}
						}
					}
				}
			}
			catch
			{
				return input;
			}
		}
	}
}
