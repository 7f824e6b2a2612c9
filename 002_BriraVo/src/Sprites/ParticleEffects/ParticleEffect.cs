using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace BriraVo.Sprites.ParticleEffects
{
    public class Particle
    {
    }
    public class ParticleEffect
    {
        public Vector2 position;
        public bool autoEmit;
        public Particle[] particles;
        public ParticleEffect(string textureName, bool autoEmit, int maxParticles, Vector2 position, Vector2 acceleration, float change, Vector2 minVelocity, Vector2 maxVelocity, float minLife, float maxLife)
            : this(textureName, autoEmit, maxParticles, position, acceleration, change, minVelocity, maxVelocity, minLife, maxLife, 0, Color.White) { }
        public ParticleEffect(string textureName, bool autoEmit, int maxParticles, Vector2 position, Vector2 acceleration, float change, Vector2 minVelocity, Vector2 maxVelocity, float minLife, float maxLife, float change2, Color tint)
        {
            particles = new Particle[maxParticles];
        }
        public void emit() { }
        public void emit(int count, Vector2 at) { }
        public bool update(float elapsedTime) { return false; }
        public void kill() { }
        public void Draw(SpriteBatch batch) { }
        public void Draw(SpriteBatch batch, Camera cam) { }
        public void Draw(SpriteBatch batch, Camera cam, float arenaPosition) { }
        public void DrawRelative(SpriteBatch batch, Camera cam, Vector2 pos) { }
    }
}
