using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Util;

namespace BriraVo.Sprites.ParticleEffects
{
    /// <summary>
    /// One reusable particle. Velocities are in pixels per tick and lives in ticks, at 60 ticks a
    /// second; a particle with no life left is free for the next emit.
    /// </summary>
    public class Particle
    {
        public float life;
        protected float startLife;
        protected Vector2 position;
        protected Vector2 velocity;
        protected float rotation;
        protected float scale;
        protected Random random;

        public Particle() : this(Distributions.getRandomGenerator())
        {
        }

        public Particle(Random random)
        {
            this.random = random;
        }

        /// <summary>
        /// Velocity and life are drawn evenly between their lower and upper values.
        /// </summary>
        public virtual void spawn(Vector2 at, Vector2 minVelocity, Vector2 maxVelocity, float minLife, float maxLife)
        {
            position = at;
            velocity.X = MathHelper.Lerp(minVelocity.X, maxVelocity.X, (float)random.NextDouble());
            velocity.Y = MathHelper.Lerp(minVelocity.Y, maxVelocity.Y, (float)random.NextDouble());
            life = startLife = MathHelper.Lerp(minLife, maxLife, (float)random.NextDouble());
            rotation = 0;
            scale = 1;
        }

        /// <summary>
        /// Advances by a number of ticks: spinRate turns the particle, growthRate grows it.
        /// </summary>
        public virtual void update(float ticks, Vector2 acceleration, float spinRate, float growthRate)
        {
            velocity += acceleration * ticks;
            position += velocity * ticks;
            rotation += spinRate * ticks;
            scale += growthRate * ticks;
            life -= ticks;
        }

        /// <summary>
        /// Fades out as its life runs down.
        /// </summary>
        public virtual void Draw(SpriteBatch batch, Sprite sprite, Vector2 offset, Color tint)
        {
            sprite.Draw(batch, position + offset, 0, rotation, scale, tint * (life / startLife));
        }
    }
}
