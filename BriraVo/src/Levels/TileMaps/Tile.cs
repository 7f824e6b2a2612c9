/*
 * Keeps a tile's walkability and a short list of animation groups copied from a tile set's sprite.
 * animate steps a frame counter through the chosen group, either looping or playing once and
 * stopping back on its first frame.
 */
using BriraVo.Sprites;

namespace BriraVo.Levels.TileMaps {
    public class Tile {
        private AnimationGroup[] groups;
        private int internalGroupIndex, internalFrameIndex;
        public bool animateLoop, animateOnce;
        public int hitCount; // only used when we desire a tile to morph
        public bool walkable;
        public Tile ( TileSet set, int groupIndex, bool walkable ) : this(set, new []{groupIndex}, walkable) {
        }

        public Tile ( TileSet set, int[] groupIndex, bool walkable ) {
            this.walkable = walkable;
            hitCount = 0;
            internalFrameIndex = 0;
            internalGroupIndex = 0;
            groups = new AnimationGroup [ groupIndex.Length ];
            for ( int i = 0 ; i < groupIndex.Length ; i++ ) {
                // Copies each AnimationGroup struct out of the set's sprite, so every entry of
                // groupIndex must be a valid index there.
                groups [ i ] = set.sprite.groups [ groupIndex [ i ] ];
            }
        }

        public int getGroupIndex ( ) {
            return groups [ internalGroupIndex ].index;
        }

        public void animate ( ) {
            if ( animateLoop || animateOnce ) {
                internalFrameIndex++;
                if ( internalFrameIndex >= groups [ internalGroupIndex ].frames.Length ) {
                    internalFrameIndex = 0;
                    // A one-shot play ends here, with the counter back at frame 0.
                    if ( animateOnce ) {
                        animateOnce = false;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes this tile's own groups array, not the tile set's groups, and leaves the frame
        /// counter as it is.
        /// </summary>
        public void setAnimationGroup ( int groupIndex ) {
            internalGroupIndex = groupIndex;
        }

        public int getFrameIndex ( ) {
            return groups [ internalGroupIndex ].frames [ internalFrameIndex ];
        }
    }
}
