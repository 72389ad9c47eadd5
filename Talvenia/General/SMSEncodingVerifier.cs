namespace Talvenia.General
{
    /// <summary>
    /// Measures a text message in GSM 03.38 characters: one for each character of the GSM default
    /// alphabet, two for each character of its extension table (sent as escape + character) and two
    /// for any other (accented or non-Latin) character.
    /// </summary>
    public class SMSEncodingVerifier
    {
        private const string DefaultAlphabet =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";
        private const string ExtensionTable = "\f^{}\\[~]|€";

        private static readonly SMSEncodingVerifier verifier = new SMSEncodingVerifier();

        private SMSEncodingVerifier()
        {
        }

        public static SMSEncodingVerifier GetVerifier
        {
            get { return verifier; }
        }

        public int GetLength(string message)
        {
            int length = 0;
            foreach (char c in message)
            {
                length += DefaultAlphabet.IndexOf(c) >= 0 ? 1 : 2;
            }
            return length;
        }
    }
}
