using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;
namespace BriraVo.Dialog
{
    public class Conversation
    {
        public bool completed = true;
        public Conversation(int seed, bool initial, bool[] enemyTypes, bool finalArena) { }
        public void activate(bool[] characterUsage) { }
        public bool isActive() { return false; }
        public void update(float elapsedTime, bool[] characterUsage, BasePlayerCharacter[] players, GameInput input) { }
        public void Draw(SpriteBatch batch, SpriteFontBase font) { }
    }
}
