/*
 * Hashes UTF-8 text with SHA-256 or SHA-512 and returns the digest as uppercase hexadecimal, two
 * characters per byte.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MiteNia.Common.Cryptography
{
    public class Hash
    {
        public static String GenerateSHA256String(String inputString)
        {

            SHA256 sha256 = SHA256.Create();
            var b = Encoding.UTF8.GetBytes(inputString);
            byte[] hash = sha256.ComputeHash(b);
            return GetStringFromHash(hash);
        }

        /// <summary>
        /// The salt is appended to the input before encoding, so ("ab","c") and ("a","bc") give the
        /// same digest.
        /// </summary>
        public static String GenerateSHA256String(String inputString, string salt)
        {

            SHA256 sha256 = SHA256.Create();
            var b = Encoding.UTF8.GetBytes(inputString + salt);
            byte[] hash = sha256.ComputeHash(b);
            return GetStringFromHash(hash);
        }

        public static String GenerateSHA512String(String inputString)
        {
            SHA512 sha512 = SHA512.Create();
            var b = Encoding.UTF8.GetBytes(inputString);
            byte[] hash = sha512.ComputeHash(b);
            return GetStringFromHash(hash);
        }



        /// <summary>
        /// Output is twice the digest length: 64 characters for SHA-256 and 128 for SHA-512.
        /// </summary>
        private static string GetStringFromHash(byte[] hash)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                result.Append(hash[i].ToString("X2"));
            }
            return result.ToString();
        }

    }
}
