namespace BrariMex {

    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Encrypts save text under a pass phrase with AES-GCM. The key is derived from the phrase by
    /// PBKDF2 with a random salt; the salt, the nonce and the authentication tag travel with the
    /// cypher text, all as one Base64 string. Decrypting with another phrase, or text that was
    /// changed, throws a CryptographicException instead of returning anything.
    /// </summary>
    public static class StringCypher {

        private const int SALT_SIZE = 16;
        private const int NONCE_SIZE = 12;
        private const int TAG_SIZE = 16;
        private const int KEY_SIZE = 32;
        private const int ITERATIONS = 100000;

        /// <summary>
        /// Layout of the result before Base64: salt | nonce | tag | cypher text. A fresh salt and
        /// nonce are drawn each call, so the same text never encrypts the same way twice.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
            byte[] salt = RandomNumberGenerator.GetBytes(SALT_SIZE);
            byte[] nonce = RandomNumberGenerator.GetBytes(NONCE_SIZE);
            byte[] tag = new byte[TAG_SIZE];
            byte[] cypherBytes = new byte[plainBytes.Length];

            using (AesGcm aes = new AesGcm(DeriveKey(passPhrase, salt), TAG_SIZE))
            {
                aes.Encrypt(nonce, plainBytes, cypherBytes, tag);
            }

            byte[] output = new byte[SALT_SIZE + NONCE_SIZE + TAG_SIZE + cypherBytes.Length];
            Buffer.BlockCopy(salt, 0, output, 0, SALT_SIZE);
            Buffer.BlockCopy(nonce, 0, output, SALT_SIZE, NONCE_SIZE);
            Buffer.BlockCopy(tag, 0, output, SALT_SIZE + NONCE_SIZE, TAG_SIZE);
            Buffer.BlockCopy(cypherBytes, 0, output, SALT_SIZE + NONCE_SIZE + TAG_SIZE, cypherBytes.Length);

            return Convert.ToBase64String(output);
        }

        /// <summary>
        /// Throws a CryptographicException when the phrase is wrong or the text is not a whole
        /// cypher text, and a FormatException when it is not Base64.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] input = Convert.FromBase64String(cipherText);
            int headerSize = SALT_SIZE + NONCE_SIZE + TAG_SIZE;
            if (input.Length < headerSize)
            {
                throw new CryptographicException("The cypher text is too short.");
            }

            byte[] salt = new byte[SALT_SIZE];
            byte[] nonce = new byte[NONCE_SIZE];
            byte[] tag = new byte[TAG_SIZE];
            byte[] cypherBytes = new byte[input.Length - headerSize];
            Buffer.BlockCopy(input, 0, salt, 0, SALT_SIZE);
            Buffer.BlockCopy(input, SALT_SIZE, nonce, 0, NONCE_SIZE);
            Buffer.BlockCopy(input, SALT_SIZE + NONCE_SIZE, tag, 0, TAG_SIZE);
            Buffer.BlockCopy(input, headerSize, cypherBytes, 0, cypherBytes.Length);

            byte[] plainBytes = new byte[cypherBytes.Length];
            using (AesGcm aes = new AesGcm(DeriveKey(passPhrase, salt), TAG_SIZE))
            {
                aes.Decrypt(nonce, cypherBytes, tag, plainBytes);
            }

            return Encoding.UTF8.GetString(plainBytes);
        }

        private static byte[] DeriveKey(string passPhrase, byte[] salt)
        {
            return Rfc2898DeriveBytes.Pbkdf2(passPhrase, salt, ITERATIONS, HashAlgorithmName.SHA256, KEY_SIZE);
        }
    }
}
