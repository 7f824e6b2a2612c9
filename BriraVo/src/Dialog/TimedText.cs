using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites.Fonts;

namespace BriraVo.Dialog
{
    /// <summary>
    /// A line of text revealed character by character, each taking as long as its timing digit.
    /// </summary>
    public class TimedText
    {
        /// <summary>
        /// Seconds per timing digit: "2" shows a character after 0.05 seconds, "8" after 0.2.
        /// </summary>
        public const float secondsPerDigit = 0.025f;

        private string text;
        private string timing;
        public int speaker;

        private int shownCount;
        private float timer;

        public TimedText(string text, string timing, int speaker)
        {
            this.text = text;
            this.timing = timing;
            this.speaker = speaker;
        }

        public TimedText(DataTypes.Phrase phrase) : this(phrase.text, phrase.timing, phrase.speaker) { }

        public string getText()
        {
            return text;
        }

        public void update(float elapsedTime)
        {
            timer += elapsedTime;
            while (shownCount < text.Length && timer >= (timing[shownCount] - '0') * secondsPerDigit)
            {
                timer -= (timing[shownCount] - '0') * secondsPerDigit;
                shownCount++;
            }
        }

        public bool isCompleted()
        {
            return shownCount >= text.Length;
        }

        public void complete()
        {
            shownCount = text.Length;
        }

        public void reset()
        {
            shownCount = 0;
            timer = 0;
        }

        public void Draw(SpriteBatch batch, SpriteFontBase font, Vector2 position, int wrapWidth, Color color)
        {
            // The rest of the word being revealed is measured now, so it wraps before it grows.
            int wordEnd = shownCount;
            while (wordEnd < text.Length && text[wordEnd] != ' ' && text[wordEnd] != '-' && text[wordEnd] != '\n')
            {
                wordEnd++;
            }
            font.DrawShadowString(batch, position, wrapWidth, text.Substring(0, shownCount), color, text.Substring(shownCount, wordEnd - shownCount));
        }
    }
}
