using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.Sprites.ParticleEffects
{
    /// <summary>
    /// A tossed coin that flips about its vertical axis as it flies, drawn at full strength.
    /// </summary>
    public class VictoryCoinParticle : Particle
    {
        private float flip, flipSpeed;

        public VictoryCoinParticle(Random random) : base(random)
        {
        }

        public override void spawn(Vector2 at, Vector2 minVelocity, Vector2 maxVelocity, float minLife, float maxLife)
        {
            base.spawn(at, minVelocity, maxVelocity, minLife, maxLife);
            flip = 0;
            flipSpeed = 0.2f + 0.3f * (float)random.NextDouble();
        }

        public override void update(float ticks, Vector2 acceleration, float spinRate, float growthRate)
        {
            base.update(ticks, acceleration, spinRate, growthRate);
            flip += flipSpeed * ticks;
        }

        /// <summary>
        /// The width follows the flip, narrowing to an edge and widening again.
        /// </summary>
        public override void Draw(SpriteBatch batch, Sprite sprite, Vector2 offset, Color tint)
        {
            batch.Draw(sprite.getTexture(), position + offset, sprite.getDrawRect(0), tint, rotation, sprite.center,
                new Vector2(Math.Abs((float)Math.Cos(flip)), 1) * scale, SpriteEffects.None, 0);
        }
    }
}
