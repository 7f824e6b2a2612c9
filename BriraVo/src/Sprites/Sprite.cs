/*
 * Base class for a sheet of equal cells loaded from the Images content folder. The sheet is split
 * into rows by columns frames, and a frame index maps to a cell row by row. The Draw overloads
 * funnel into a SpriteBatch call that uses center as the origin, so by default a position marks
 * the middle of the cell. The constructor also splits the frames into AnimationGroups from a list
 * of start indices.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BriraVo.Sprites
{
    public class Sprite
    {
        public string name;
        protected Texture2D texture;
        protected Rectangle drawRect;
        public AnimationGroup[] groups;

        public int width;
        public int height;
        public int columns;
        public int rows;

        public int localFrameIndex;
        public Vector2 center;

        public Sprite(string textureName) : this(textureName, 1, 1, null)
        {
        }

        public Sprite(string textureName, int rows, int columns) : this(textureName, rows, columns, null)
        {

        }

        public Sprite(string textureName, int rows, int columns, int[] startingCoordinates)
        {
            name = textureName;
            this.rows = rows;
            this.columns = columns;

            // Main.cm must be ready before any sprite is built. Cell size uses integer division,
            // so if the sheet is not a multiple of columns by rows, the leftover pixels are never
            // drawn.
            texture = Main.cm.Load<Texture2D>(@"Images\" + textureName);

            width = texture.Width/columns;
            height = texture.Height/rows;

            center = new Vector2(width / 2, height / 2);

            drawRect = new Rectangle(0, 0, width, height);
            localFrameIndex = 0;

            // Without explicit starts every frame is its own group, e.g. rows 2 and columns 3 give
            // starts 0 to 5.
            if (startingCoordinates == null)
            {
                startingCoordinates = new int[rows*columns];
                for (int i = 0; i < startingCoordinates.Length; i++)
                {
                    startingCoordinates[i] = i;
                }
            }

            groups = new AnimationGroup[startingCoordinates.Length];

            // Each group gets its start and the next group's start, or rows*columns for the last;
            // SelectionPortrait's starts {0, 1, 3} on four frames give the pairs 0-1, 1-3 and 3-4.
            for (int i = 0; i < groups.Length; i++)
            {
                groups[i] = new AnimationGroup(i, startingCoordinates[i], 
                    i + 1 < startingCoordinates.Length ? startingCoordinates[i + 1] : (rows*columns));
            }
        }

        public void DrawAtPosition(SpriteBatch batch, Vector2 position)
        {
            DrawAtPosition(batch, position, localFrameIndex);
        }

        public void DrawAtPosition(SpriteBatch batch, Vector2 position, Color color)
        {
            Draw(batch, position, localFrameIndex, 0.0f, 1.0f, color);
        }

        public void DrawAtPosition(SpriteBatch batch, Vector2 position, Color color, int frameIndex, float rotation, float scale)
        {
            Draw(batch, position, frameIndex, rotation, scale, color);
        }

        public void DrawAtPosition(SpriteBatch batch, Vector2 position, Color color, int frameIndex)
        {
            Draw(batch, position, frameIndex, 0.0f, 1.0f, color);
        }

        public void DrawAtPosition(SpriteBatch batch, Vector2 position, int frameIndex)
        {
            Draw(batch, position, frameIndex);
        }

        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex)
        {
            Draw(batch, position, frameIndex, 0.0f);
        }

        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex, float rotation)
        {
            Draw(batch, position, frameIndex, rotation, 1.0f);
        }

        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex, float rotation, float scale)
        {
            Draw(batch, position, frameIndex, rotation, scale, Color.White);
        }

        /// <summary>
        /// Sets the shared drawRect to the frame's cell and returns it; Rectangle is a struct, so
        /// the caller gets a copy, but the next draw overwrites the field.
        /// </summary>
        public Rectangle getDrawRect(int frameIndex)
        {
            drawRect.X = frameIndex % columns * width;
            drawRect.Y = frameIndex / columns * height;
            return drawRect;
        }

        public Texture2D getTexture()
        {
            return texture;
        }

        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex, float rotation, float scale, Color color)
        {
            // Row-major cell lookup: with 4 columns, frame 6 lands at column 2, row 1.
            drawRect.X = frameIndex % columns * width;
            drawRect.Y = frameIndex / columns * height;

            Draw(batch, position, frameIndex, rotation, scale, color, drawRect);
        }

        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex, float rotation, float scale, Color color, Vector2 additionalOffset)
        {
            drawRect.X = frameIndex % columns * width;
            drawRect.Y = frameIndex / columns * height;

            Draw(batch, position, frameIndex, rotation, scale, color, drawRect, additionalOffset);
        }

        /// <summary>
        /// The drawRect parameter hides the field, so a caller may pass any source rectangle.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex, float rotation, float scale, Color color, Rectangle drawRect)
        {
            batch.Draw(texture, position, drawRect, color, rotation, center, scale, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// additionalOffset is added to the origin, which moves the drawn image the opposite way.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 position, int frameIndex, float rotation, float scale, Color color, Rectangle drawRect, Vector2 additionalOffset)
        {
            batch.Draw(texture, position, drawRect, color, rotation, center + additionalOffset, scale, SpriteEffects.None, 0.0f);
        }
    }
}
