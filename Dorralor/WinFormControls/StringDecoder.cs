/*
 * Recovers text by undoing a character shift that changes with each position.
 */
namespace Dorralor.WinFormControls
{
    internal class StringDecoder
    {
        public static string Decode(string encoded)
        {
            char[] chars = encoded.ToCharArray();
            int offset = 510;
            for (int i = 0; i < chars.Length; i++)
            {
                // Shifts are 510, 2299, 4088…; the char cast wraps results modulo 65536.
                chars[i] = (char)(chars[i] - offset);
                offset += 1789;
            }
            return new string(chars);
        }
    }
}
