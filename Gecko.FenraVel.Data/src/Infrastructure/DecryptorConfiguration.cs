/*
 * Holds the salt that Decryptor passes to its key derivation.
 */
namespace Gecko.FenraVel.Data.Infrastructure{
    internal static class DecryptorConfiguration {
        public static byte[] CryptoSalt = { 0, 0, 0, 0, 0, 0, 0, 0 };
    }
}
