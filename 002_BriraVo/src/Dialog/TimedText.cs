using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites.Fonts;
namespace BriraVo.Dialog
{
    public class TimedText
    {
        public TimedText(string text, string timing, int speaker) { }
        public TimedText(DataTypes.Phrase phrase) : this(phrase.text, phrase.timing, phrase.speaker) { }
        public string getText() { return ""; }
        public void update(float elapsedTime) { }
        public bool isCompleted() { return true; }
        public void complete() { }
        public void reset() { }
        public void Draw(SpriteBatch batch, SpriteFontBase font, Vector2 position, int wrapWidth, Color color) { }
    }
}
