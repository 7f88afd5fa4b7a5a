/*
 * Converts strings to and from Base64, using UTF-8 bytes in both directions so that non-ASCII text
 * round-trips.
 */
namespace MiteNia.Paie.Service.Helpers
{
    using System;
    using System.Text;

    internal static class Base64Encoder
    {
        public static string Encode(string plainText)
        {
            var plainTextAsBytes = Encoding.UTF8.GetBytes(plainText);

            return Convert.ToBase64String(plainTextAsBytes);
        }

        public static string Decode(string base64EncodedData)
        {
            // Convert.FromBase64String throws FormatException when the input is not valid Base64.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);

            return Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }
}
