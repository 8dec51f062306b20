namespace ValteNex.Security.Cryptography
{
    /// <summary>
    /// Interface for string encryption and decryption
    /// </summary>
    public interface IStringCrypt
    {
        /// <summary>
        /// Gets or sets the key used for encryption and decryption
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Encrypts the string given as parameter
        /// </summary>
        /// <param name="source">
        /// The source string
        /// </param>
        /// <returns>
        /// The encrypted string
        /// </returns>
        string Encrypt(string source);

        /// <summary>
        /// Decrypts the string given as parameter
        /// </summary>
        /// <param name="source">
        /// The source string
        /// </param>
        /// <returns>
        /// The decrypted string
        /// </returns>
        string Decrypt(string source);
    }
}
