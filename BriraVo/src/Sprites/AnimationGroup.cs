/*
 * Holds an animation as a run of consecutive sheet frames, from start up to but not including end,
 * with its fps and 1/fps per frame. Start 4 and end 8 at the default 12 fps give frames {4, 5, 6,
 * 7} and about 0.083 per frame.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace BriraVo.Sprites {
    public struct AnimationGroup {
        public int index;
        public int[] frames;
        public float fps;
        public float singleFrameTime;
        public AnimationGroup ( int index, int start, int end )
            : this ( index , start , end , 12f ) {
        }

        public AnimationGroup ( int index, int start, int end, float fps ) {
            this.index = index;
            frames = new int [ end - start ];
            int i = 0;
            for ( int j = start ; j < end ; j++ ) {
                frames [ i++ ] = j;
            }
            this.fps = fps;
            this.singleFrameTime = 1f / fps;
        }
    }
}
