/*
 * Bitmap font drawn from a sprite sheet of 24 columns by 20 rows, where each character from code
 * 32 up has five consecutive cells starting at (code - 32) * 5. DrawString walks the text and
 * picks a copy by the character's position. It cuts a rectangle as wide as the glyph's entry in
 * widthValues and centred in its cell, then advances a cursor by that width times the draw scale,
 * wrapping lines as it goes. getStringLineCount repeats the same walk without drawing, and
 * getStringWidth measures with the same widths. preloadWidths can rebuild the width table from the
 * texture's pixels.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BriraVo.Sprites.Fonts
{
    public abstract class SpriteFontBase : Sprite
    {
        protected const int ASCII_OFFSET = 32;

        /// <summary>
        /// One group start per character code 32 to 127, one every fifth cell; the static
        /// constructor fills it before any font is built.
        /// </summary>
        protected static int[] startingCoordinates;
        protected static int NUMBER_OF_DUPLICATES = 5;
        /// <summary>
        /// Space, hyphen and newline are the points where a word may end and wrapping may begin.
        /// </summary>
        protected static char[] LINE_BREAKERS = new char[] { ' ', '-', '\n' };

        static SpriteFontBase()
        {
            startingCoordinates = new int[95 + 1];
            for (int i = 0; i < startingCoordinates.Length; i++)
            {
                startingCoordinates[i] = i * NUMBER_OF_DUPLICATES;
            }
        }

        /// <summary>
        /// Pixel width of each glyph, indexed by character code minus 32; it is an instance field,
        /// so the scaling in the constructor changes only this font's copy.
        /// </summary>
        protected int[] widthValues = new int[] { 20, 12, 16, 60, 30, 50, 48, 10, 18, 14, 36, 38, 14, 28, 12, 44, 46, 30, 40, 38, 48, 42, 42, 42, 
                                                    30, 30, 12, 12, 40, 34, 30, 28, 56, 42, 28, 36, 30, 32, 30, 40, 42, 10, 30, 32, 32, 48, 36, 38, 30, 
                                                    40, 28, 28, 38, 34, 38, 52, 42, 36, 36, 20, 40, 26, 38, 58, 16, 30, 26, 30, 28, 28, 30, 30, 28, 14, 
                                                    32, 26, 16, 46, 32, 26, 24, 32, 26, 22, 26, 34, 32, 50, 34, 32, 32, 24, 10, 22, 34, 56 };

        /// <summary>
        /// Static scratch position shared by every font for the shadow pass.
        /// </summary>
        protected static Vector2 offsetPosition = new Vector2();

        /// <summary>
        /// Current draw colour, switched by the highlight toggles during DrawString.
        /// </summary>
        private Color selectedColor;

        public SpriteFontBase(GraphicsDevice device, string textureName, float scale): base(textureName, 24, 20, startingCoordinates)
        {
            // Widths are rounded down after scaling, e.g. 20 at 0.75 becomes 15 and 38 becomes 28.
            if (scale != 1.0f)
            {
                for (int i = 0; i < widthValues.Length; i++)
                {
					widthValues[i] = (int)(widthValues[i] * scale);
                }
            }
        }

        public int getStringLineCount(string text, int wrapAtLength)
        {
            return getStringLineCount(text, wrapAtLength, 1.0f);
        }

        /// <summary>
        /// Mirrors the layout walk of DrawString without drawing so the two agree on where lines
        /// break. Null or empty text gives 0 lines, and a wrap width below 1 means no wrapping.
        /// </summary>
        public int getStringLineCount(string text, int wrapAtLength, float scale)
        {
            if (text == null)
            {
                return 0;
            }
            if (text.Equals(""))
            {
                return 0;
            }
            Vector2 cursor = Vector2.Zero;
            Vector2 position = Vector2.Zero;
            // Starts at one because non-empty text has at least one line; each newline or wrap
            // adds one.
            int runningLines = 1;
            if (wrapAtLength < 1)
            {
                wrapAtLength = Int32.MaxValue;
            }
            int index;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\n')
                {
                    cursor.X = position.X;
                    cursor.Y += height * scale;
                    runningLines++;
                    continue;
                }
                // Control characters and anything past 127 are shown as a space, so an unknown
                // character still takes up room instead of indexing outside the table.
                if (c < ' ' || c > 127)
                {
                    c = ' ';
                }
                // i % NUMBER_OF_DUPLICATES picks one of the five copies of the glyph by its position in the string,
                // so repeated letters cycle through their variants.
                index = (c - ASCII_OFFSET) * NUMBER_OF_DUPLICATES + i % NUMBER_OF_DUPLICATES;
                drawRect.Width = widthValues[c - ASCII_OFFSET];
                drawRect.X = index % columns * width + (width - drawRect.Width) / 2;
                drawRect.Y = index / columns * height;
                cursor.X += drawRect.Width * scale;
                // Breaks after the glyph that reaches the wrap width, e.g. with wrap 100 and the
                // cursor moving from 90 to 104, a new line starts and that glyph stays on the old
                // line.
                if (cursor.X - position.X >= wrapAtLength)
                {
                    cursor.X = position.X;
                    cursor.Y += height * scale;
                    runningLines++;
                }
                else if (isLineBreakChar(c))
                {
                    // Looks ahead from a space or hyphen: if the next word would not fit, the line
                    // breaks here so the word starts on the next line. Example: wrap 100, cursor
                    // at 60 after the space and a next word 50 wide give 110, so a new line
                    // starts.
                    int nextIndex = nextLineBreakIndex(text, i);
                    if (nextIndex < 0)
                    {
                        nextIndex = text.Length;
                    }
                    // The breaking character is already in cursor, so the measured slice starts after
                    // it and is scaled like the cursor.
                    int nextWidth = (int)(getStringWidth(text.Substring(i + 1, nextIndex - i - 1)) * scale);
                    if (cursor.X + nextWidth - position.X >= wrapAtLength)
                    {
                        cursor.X = position.X;
                        cursor.Y += height * scale;
                        runningLines++;
                    }
                }
            }
            return runningLines;
        }

        /// <summary>
        /// Characters the table lacks are measured as a space, as DrawString draws them.
        /// </summary>
        public int getStringWidth(string text)
        {
            int stringWidth = 0;
            if (text == null)
            {
                return stringWidth;
            }

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c < ' ' || c > 127)
                {
                    c = ' ';
                }
                // Sums the table widths without a draw scale; callers multiply by their scale, as
                // the wrap checks do.
                stringWidth += widthValues[c - ASCII_OFFSET];
            }

            return stringWidth;
        }

        public void DrawShadowString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color)
        {
            DrawShadowString(batch, position, wrapAtLength, text, color, 1.0f);
        }

        public void DrawShadowString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, float scale)
        {
            // The shadow is the same text in 75 percent black, drawn 2 pixels down and right
            // before the coloured text, so the coloured text lands on top.
            int shadowOffset = 2;
            offsetPosition.X = position.X + shadowOffset;
            offsetPosition.Y = position.Y + shadowOffset;
            DrawString(batch, offsetPosition, wrapAtLength, text, Color.Black * 0.75f, scale);
            DrawString(batch, position, wrapAtLength, text, color, scale);
        }

        public void DrawString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color)
        {
            DrawString(batch, position, wrapAtLength, text, color, 1.0f);
        }

        public void DrawString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, int[] hlIndeces, Color hlColor)
        {
            DrawString(batch, position, wrapAtLength, text, color, hlIndeces, hlColor, 1.0f, "");
        }

        public void DrawString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, string endOfLastWord)
        {
            DrawString(batch, position, wrapAtLength, text, color, 1.0f, endOfLastWord);
        }

        public void DrawShadowString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, string endOfLastWord)
        {
            // This variant offsets the shadow by 3 pixels instead of 2 and always draws at scale
            // 1.
            int shadowOffset = 3;
            offsetPosition.X = position.X + shadowOffset;
            offsetPosition.Y = position.Y + shadowOffset;
            DrawString(batch, offsetPosition, wrapAtLength, text, Color.Black * 0.75f, 1.0f, endOfLastWord);
            DrawString(batch, position, wrapAtLength, text, color, 1.0f, endOfLastWord);
        }

        public void DrawString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, float scale)
        {
            DrawString(batch, position, wrapAtLength, text, color, scale, "");
        }

        public void DrawString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, float scale, string endOfLastWord)
        {
            DrawString(batch, position, wrapAtLength, text, color, null, Color.White, scale, endOfLastWord);
        }

        public void DrawString(SpriteBatch batch, Vector2 position, int wrapAtLength, string text, Color color, int[] toggleHighlightIndeces, Color highlightColor, float scale, string endOfLastWord)
        {
            if (text == null)
            {
                return;
            }

            int j = 0;
            // Reset on every call so a highlight left on by the previous string does not carry
            // over.
            selectedColor = color;
            if (wrapAtLength < 1)
            {
                wrapAtLength = Int32.MaxValue;
            }
            // endOfLastWord is appended only for measuring, so the look-ahead counts text a caller
            // draws right after this string; e.g. a trailing "!" after "hello world" widens the
            // last word. It is never drawn here.
            string endString = text + endOfLastWord;
            int index;
            Vector2 cursor = position;
            for (int i = 0; i < text.Length; i++)
            {
                // toggleHighlightIndeces lists character positions in ascending order where the
                // colour flips: even entries switch to highlightColor, odd ones back to color.
                // Example {2, 5}: characters 2 to 4 are highlighted. Only the next entry is
                // compared, so positions out of order or past the text are never reached.
                if (toggleHighlightIndeces != null && j < toggleHighlightIndeces.Length && i == toggleHighlightIndeces[j])
                {
                    selectedColor = (j % 2 == 0) ? highlightColor : color;
                    j++;
                }

                char c = text[i];
                if (c == '\n')
                {
                    // A newline returns to the starting X, not to zero, so wrapped blocks keep
                    // their left edge.
                    cursor.X = position.X;
                    cursor.Y += height * scale;
                    continue;
                }
                if (c < ' ' || c > 127)
                {
                    c = ' ';
                }
                // Example: 'A' (65) at position 7 uses cell (65 - 32) * 5 + 7 % 5 = 167, which is
                // column 23, row 6 of the 24-column sheet.
                index = (c - ASCII_OFFSET) * NUMBER_OF_DUPLICATES + i % NUMBER_OF_DUPLICATES;
                drawRect.Width = widthValues[c - ASCII_OFFSET];
                // The rectangle is trimmed to the glyph width and centred in its cell: with cell
                // width w, a glyph 20 wide starts (w - 20) / 2 pixels into the cell.
                drawRect.X = index % columns * width + (width - drawRect.Width) / 2;
                drawRect.Y = index / columns * height;
                // The origin is zero, so cursor is the glyph's top-left corner, and scale enlarges
                // the trimmed rectangle.
                batch.Draw(texture, cursor, drawRect, selectedColor, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
                cursor.X += drawRect.Width * scale;
                if (cursor.X - position.X >= wrapAtLength)
                {
                    cursor.X = position.X;
                    cursor.Y += height * scale;
                }
                else if (isLineBreakChar(c))
                {
                    // Same look-ahead as getStringLineCount, but over endString so trailing text
                    // counts.
                    int nextIndex = nextLineBreakIndex(endString, i);
                    if (nextIndex < 0)
                    {
                        nextIndex = endString.Length;
                    }
                    int nextWidth = (int)(getStringWidth(endString.Substring(i + 1, nextIndex - i - 1)) * scale);
                    if (cursor.X + nextWidth - position.X >= wrapAtLength)
                    {
                        cursor.X = position.X;
                        cursor.Y += height * scale;
                    }
                }
            }
        }

        protected bool isLineBreakChar(char c)
        {
            for (int i = 0; i < LINE_BREAKERS.Length; i++)
            {
                if (c == LINE_BREAKERS[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the position of the first space, hyphen or newline after charIndex, or -1 if there is
        /// none.
        /// </summary>
        protected int nextLineBreakIndex(string str, int charIndex)
        {
            int index;
            // str.Length + 1 can never be a match, so it marks that nothing was found; the nearest
            // of the three breakers wins. Example: in "ab-cd ef" from index 0, the hyphen at 2
            // beats the space at 5.
            int lowestIndex = str.Length + 1;
            for (int i = 0; i < LINE_BREAKERS.Length; i++)
            {
                index = str.IndexOf(LINE_BREAKERS[i], charIndex + 1);
                if (index >= 0 && index < lowestIndex)
                {
                    lowestIndex = index;
                }
            }
            if (lowestIndex != str.Length + 1)
            {
                return lowestIndex;
            }
            return -1;
        }

        /// <summary>
        /// Writes the texture to a PNG file at filename, replacing any existing file.
        /// </summary>
        public static void Texture2Image(Texture2D texture, string filename)
        {
            using (System.IO.Stream stream = System.IO.File.Create(filename))
            {
                texture.SaveAsPng(stream, texture.Width, texture.Height);
            }
        }

        /// <summary>
        /// Rebuilds widthValues from the texture's pixels and returns them as a brace list such as
        /// "{a, b, ...}", in the form of the table literal. It walks the sheet in bands one cell
        /// tall and, within a band, in steps of five cells, writing one width per step in order.
        /// </summary>
        protected string preloadWidths(Texture2D fontTexture)
        {
            Color[] dataArray = new Color[fontTexture.Width * fontTexture.Height];
            fontTexture.GetData<Color>(dataArray);
            int i = 0;
            int j = 0;
            while (j < fontTexture.Height)
            {
                for (int k = 0; k < fontTexture.Width; k += width * NUMBER_OF_DUPLICATES)
                {
                    int widestLeft = 0;
                    int resultWidth = 0;
                    int widestRight = 0;
                    for (int l = 0; l < NUMBER_OF_DUPLICATES; l++)
                    {
                        // Each copy is scanned outward from its cell's middle column. The widest
                        // reach left or right over all five copies, doubled, becomes a width
                        // symmetric about the centre, matching how DrawString centres the glyph.
                        int x = k + l * width + width / 2;
                        int maxLeft = 0;
                        int maxRight = 0;
                        for (int m = 0; m < width / 2; m++)
                        {
                            bool exitLeft = false;
                            bool exitRight = false;
                            // A column counts as inked when any pixel in it is not transparent;
                            // the inner loop stops early once both sides are found.
                            for (int n = 0; n < height && (!exitLeft || !exitRight); n++)
                            {
                                int index = x - m;
                                int pixelY = j + n;
                                if (!dataArray[index + pixelY * fontTexture.Width].Equals(Color.Transparent))
                                {
                                    exitLeft = true;
                                }
                                index = x + m;
                                if (!dataArray[index + pixelY * fontTexture.Width].Equals(Color.Transparent))
                                {
                                    exitRight = true;
                                }
                            }
                            // Because m grows outward, these end up holding the farthest inked
                            // column on each side.
                            if (exitLeft)
                            {
                                maxLeft = m;
                            }
                            if (exitRight)
                            {
                                maxRight = m;
                            }
                        }
                        if (maxLeft > widestLeft)
                        {
                            widestLeft = maxLeft;
                        }
                        if (maxRight > widestRight)
                        {
                            widestRight = maxRight;
                        }
                    }
                    // E.g. widest reaches of 9 on the left and 11 on the right give a width of 22.
                    resultWidth = Math.Max(widestLeft, widestRight) * 2;
                    widthValues[i++] = resultWidth;
                }
                j += height;
            }
            string res = "{";
            for (int i2 = 0; i2 < widthValues.Length; i2++)
            {
                res += widthValues[i2] + (((i2 < widthValues.Length - 1) ? ", " : ""));
            }
            res += "}";
            return res;
        }
    }
}
