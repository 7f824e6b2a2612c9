/*
 * Swaps the particles of a coin particle effect for coin particles, each with its own random
 * generator.
 */
using System;
using BriraVo.Sprites.ParticleEffects;
using BriraVo.Sprites;

using Microsoft.Xna.Framework;

namespace BriraVo.Levels
{
    public class VictoryCoinEffect : ParticleEffect
    {
        public VictoryCoinEffect()
            : base("fx_coins", false, 360, Vector2.Zero, new Vector2(0, 2), 0,
            new Vector2(-7, -5), new Vector2(7, -15), 100, 140)
        {
            // Sized from the array the base constructor built; the local name shadows the field,
            // hence this.particles.
            VictoryCoinParticle[] particles = new VictoryCoinParticle[this.particles.Length];
            for (int i = 0; i < particles.Length; i++)
            {
                // Seeding with the index gives each particle a distinct but repeatable sequence.
                particles[i] = new VictoryCoinParticle(new Random(i));
            }
            this.particles = particles;
        }
    }
}
