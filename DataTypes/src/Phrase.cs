/*
 * Holds a text with its timing string and speaker number, set through the public fields or the
 * three-argument constructor.
 */
namespace DataTypes
{
    public class Phrase
    {
        public string text;
        public string timing;
        public int speaker;

        /// <summary>
        /// Leaves text and timing null and speaker zero.
        /// </summary>
        public Phrase()
        {
        }

        public Phrase(string text, string timing, int speaker)
        {
            this.text = text;
            this.timing = timing;
            this.speaker = speaker;
        }
    }
}
