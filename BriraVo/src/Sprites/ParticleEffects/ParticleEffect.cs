using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Util;

namespace BriraVo.Sprites.ParticleEffects
{
    /// <summary>
    /// A fixed pool of particles sharing one texture, acceleration and tint. Units are per tick
    /// (60 a second); update converts the elapsed seconds. autoEmit is only read by the owner,
    /// which calls emit() itself.
    /// </summary>
    public class ParticleEffect
    {
        private const float TICKS_PER_SECOND = 60;

        public Vector2 position;
        public bool autoEmit;
        public Particle[] particles;

        private Sprite sprite;
        private Vector2 acceleration;
        private float spinRate, growthRate;
        private Vector2 minVelocity, maxVelocity;
        private float minLife, maxLife;
        private Color tint;

        public ParticleEffect(string textureName, bool autoEmit, int maxParticles, Vector2 position, Vector2 acceleration, float spinRate, Vector2 minVelocity, Vector2 maxVelocity, float minLife, float maxLife)
            : this(textureName, autoEmit, maxParticles, position, acceleration, spinRate, minVelocity, maxVelocity, minLife, maxLife, 0, Color.White) { }

        /// <summary>
        /// spinRate turns each particle and growthRate grows it, both per tick.
        /// </summary>
        public ParticleEffect(string textureName, bool autoEmit, int maxParticles, Vector2 position, Vector2 acceleration, float spinRate, Vector2 minVelocity, Vector2 maxVelocity, float minLife, float maxLife, float growthRate, Color tint)
        {
            sprite = ResourceManager.getInstance().getSprite(textureName);
            this.autoEmit = autoEmit;
            this.position = position;
            this.acceleration = acceleration;
            this.spinRate = spinRate;
            this.growthRate = growthRate;
            this.minVelocity = minVelocity;
            this.maxVelocity = maxVelocity;
            this.minLife = minLife;
            this.maxLife = maxLife;
            this.tint = tint;
            particles = new Particle[maxParticles];
            for (int i = 0; i < maxParticles; i++)
            {
                particles[i] = new Particle();
            }
        }

        public void emit()
        {
            emit(1, position);
        }

        /// <summary>
        /// Spawns up to count particles at a point; with every particle alive the rest are dropped.
        /// </summary>
        public void emit(int count, Vector2 at)
        {
            for (int i = 0; i < particles.Length && count > 0; i++)
            {
                if (particles[i].life <= 0)
                {
                    particles[i].spawn(at, minVelocity, maxVelocity, minLife, maxLife);
                    count--;
                }
            }
        }

        /// <summary>
        /// Returns false once no particle is left alive.
        /// </summary>
        public bool update(float elapsedTime)
        {
            float ticks = elapsedTime * TICKS_PER_SECOND;
            bool alive = false;
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].life > 0)
                {
                    particles[i].update(ticks, acceleration, spinRate, growthRate);
                    alive |= particles[i].life > 0;
                }
            }
            return alive;
        }

        public void kill()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].life = 0;
            }
        }

        /// <summary>
        /// Screen space.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            Draw(batch, Vector2.Zero);
        }

        /// <summary>
        /// World space, shifted by the camera.
        /// </summary>
        public void Draw(SpriteBatch batch, Camera cam)
        {
            Draw(batch, -cam.getPos());
        }

        /// <summary>
        /// Map coordinates of an arena, placed as TileMap places its tiles.
        /// </summary>
        public void Draw(SpriteBatch batch, Camera cam, float arenaPosition)
        {
            Draw(batch, new Vector2(arenaPosition, 0) - cam.getPos());
        }

        /// <summary>
        /// Particles emitted relative to a moving owner, drawn around its world position.
        /// </summary>
        public void DrawRelative(SpriteBatch batch, Camera cam, Vector2 pos)
        {
            Draw(batch, pos - cam.getPos());
        }

        private void Draw(SpriteBatch batch, Vector2 offset)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].life > 0)
                {
                    particles[i].Draw(batch, sprite, offset, tint);
                }
            }
        }
    }
}
