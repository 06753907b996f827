// Stand-in for the outside string cipher of the licence machinery (not served by any registry).
// It holds no cipher: nothing is encoded and nothing is decoded (both give an empty string).
namespace SysFramework
{
    public static class StringCipher
    {
        public static string Encrypt(string p_strPlainText, string p_strPassPhrase)
        {
            return string.Empty;
        }

        public static string Decrypt(string p_strCipherText, string p_strPassPhrase)
        {
            return string.Empty;
        }
    }
}
