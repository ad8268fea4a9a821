/*
 * Placeholder text for captions and labels shown before their real text exists: a given number of
 * characters split into a given number of lorem-ipsum words.
 */
namespace Extensions.System.String
{
    public static class StringExtensions
    {
        private const string Letters = "loremipsumdolorsitametconsecteturadipiscingelitseddoeiusmod";

        /// <summary>
        /// Texto de relleno de exactamente length caracteres, en words palabras separadas por un
        /// espacio (las mas largas primero), con la primera letra en mayuscula. Placeholder(24, 4)
        /// da "Loremi psumd olors itame". Si no caben tantas palabras se usan las que quepan.
        /// </summary>
        public static string Placeholder(int length, int words = 1)
        {
            if (length <= 0)
            {
                return string.Empty;
            }
            words = global::System.Math.Max(1, global::System.Math.Min(words, (length + 1) / 2));

            int letters = length - (words - 1);
            var text = new global::System.Text.StringBuilder(length);
            int next = 0;
            for (int w = 0; w < words; w++)
            {
                if (w > 0)
                {
                    text.Append(' ');
                }
                int wordLength = letters / words + (w < letters % words ? 1 : 0);
                for (int i = 0; i < wordLength; i++)
                {
                    text.Append(Letters[next % Letters.Length]);
                    next++;
                }
            }
            text[0] = char.ToUpperInvariant(text[0]);
            return text.ToString();
        }
    }
}
