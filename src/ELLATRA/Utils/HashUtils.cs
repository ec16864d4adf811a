/*
 * Computes the SHA-256 of a string's UTF-8 bytes, returned either raw or as uppercase hex with two
 * characters per byte. The hex form is therefore always 64 characters long.
 */
using System.Security.Cryptography;
using System.Text;

namespace ELLATRA.Utils
{
    public static class HashUtils
    {
        public static byte[] GetHash(string inputString)
        {
            using HashAlgorithm algoritmo = SHA256.Create();
            return algoritmo.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();

            foreach (byte b in GetHash(inputString))
            {
                sb.Append(b.ToString("X2")); //per formattare i Byte in esadecimale
            }

            return sb.ToString();
        }
    }
}
