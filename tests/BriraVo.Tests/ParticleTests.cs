using BriraVo.Items;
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
                ItemBlob item = new ItemBlob(0, 0);
                new ItemCrack(3, 5, 0, item, 1).releaseItem(Vector2.UnitX, 0);
                for (int t = 0; t < 600 && item.growing; t++)
                {
                    item.update(1 / 60f, 0);
                }
                item.pickUp();
                item.update(1 / 60f, 0);
                Assert.True(item.collected && item.inUse);
                int ticks = 1;
                for (; ticks < 600 && item.inUse; ticks++)
                {
                    item.update(1 / 60f, 0);
                }
                Assert.False(item.inUse);
                Assert.InRange(ticks, 5, 18);
            });
        }
    }
}
