/*
 * Lets an item out of a crack in a real quest, lets it grow, picks it up, and checks that its
 * collection effect ends and frees the item within a bounded number of 1/60 s frames.
 */
using System.Linq;
using BriraVo.Items;
using BriraVo.Levels;
using BriraVo.Sprites.Items;
using Microsoft.Xna.Framework;
using Xunit;

namespace BriraVo.Tests
{
    public class ParticleTests
    {
        [Fact]
        public void PickedUpItemSplattersThenIsFreed()
        {
            GameHost.Run(main =>
            {
                GameHost.RunFramesUntil(main, () => Main.saveData != null);
                main.loadTrack("Sprites of the forest");
                // Take the first arena that has at least one crack.
                Arena arena = main.track.arenas.First(a => a.maps.Any(m => m.cracks != null && m.cracks.Length > 0));
                ItemCrack crack = arena.maps.Where(m => m.cracks != null).SelectMany(m => m.cracks).First();
                ItemBlob item = crack.item;
                crack.releaseItem(Vector2.UnitX, arena.arenaPosition);
                // At most 600 frames, ten seconds at 1/60 s, for growing to end.
                for (int t = 0; t < 600 && item.growing; t++)
                {
                    item.update(1 / 60f, arena.arenaPosition);
                }
                item.pickUp();
                item.update(1 / 60f, arena.arenaPosition);
                Assert.True(item.collected && item.inUse);
                // Count starts at 1 because one update after pickUp has already run. The 600 bound
                // stops an item that is never freed from hanging the test.
                int ticks = 1;
                for (; ticks < 600 && item.inUse; ticks++)
                {
                    item.update(1 / 60f, arena.arenaPosition);
                }
                Assert.False(item.inUse);
                Assert.InRange(ticks, 5, 18);
                main.track.reset();
            });
        }
    }
}
