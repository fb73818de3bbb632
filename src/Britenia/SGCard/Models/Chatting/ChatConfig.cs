/*
 * Holds a pattern string and its replacement in public fields, which the two read-only properties
 * return unchanged.
 */
namespace Britenia.SGCard.Models.Chatting
{
    public class ChatConfig
    {
        public string pattern;
        public string replacement;

        public string Pattern
        {
            get
            {
                return pattern;
            }
        }

        public string Replacement
        {
            get
            {
                return replacement;
            }
        }
    }
}
