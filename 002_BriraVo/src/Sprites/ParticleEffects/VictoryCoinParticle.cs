using System;
namespace BriraVo.Sprites.ParticleEffects
{
    public class VictoryCoinParticle : Particle
    {
        public VictoryCoinParticle(Random random) { }
    }
}
