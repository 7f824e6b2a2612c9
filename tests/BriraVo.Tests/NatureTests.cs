using System.Collections.Generic;
using BriraVo.Levels.Arenas;
using BriraVo.Levels.TileMaps;
using Xunit;

namespace BriraVo.Tests
{
    public class NatureTests
    {
        /// <summary>
        /// Builds the quest as Main does, lists the frames of every map in its first arena, and resets
        /// the track so its enemies go back to the pools.
        /// </summary>
        private static List<int> firstArenaFrames(Main main, string questName)
        {
            main.loadTrack(questName);
            Assert.IsType<NatureArena>(main.track.arenas[0]);
            List<int> frames = new List<int>();
            foreach (TileMap map in main.track.arenas[0].maps)
            {
                foreach (Tile tile in map.map)
                {
                    frames.Add(tile.getFrameIndex());
                }
            }
            main.track.reset();
            Assert.Same(main.track.arenas[0], Levels.Track.getCurrentArena());
            return frames;
        }

        [Fact]
        public void QuestNameBuildsTheSameNatureMap()
        {
            GameHost.Run(main =>
            {
                List<int> first = firstArenaFrames(main, "Mossy Glade");
                Assert.Equal(first, firstArenaFrames(main, "Mossy Glade"));
                Assert.NotEqual(first, firstArenaFrames(main, "Thorn Hollow"));
            });
        }
    }
}
