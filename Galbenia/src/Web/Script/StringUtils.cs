using System.Security.Cryptography;
using System.Text;

namespace Galbenia.Web.Script
{
    public static class StringUtils
    {
        /// <summary>
        /// A stable hash of the text (hex MD5 of its UTF-8 bytes), the same in every process; it
        /// names an account's entries without showing its connection string.
        /// </summary>
        public static string GetHashCode(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    result.Append(b.ToString("x2"));
                }
                return result.ToString();
            }
        }
    }
}
