/*
 * Builds and draws an end-of-level score table, centred on Main.screenCenter: one row per player
 * plus a final team row, five text columns, and a translucent panel behind them. The constructor
 * sizes every column to count+1 rows. addRowText fills a player row at a given order, and setSums
 * fills the last row. Draw then renders the panel, the header and the rows. All layout is
 * recomputed on each draw from count, the sprite heights and the small font's height, so panel,
 * bars and text line up for the same count.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using BriraVo.Sprites;
using BriraVo.Util;
using BriraVo.Sprites.Enemies;
using BriraVo.MenuSystem;
using BriraVo.MenuSystem.QuestSelection;

namespace BriraVo.Levels
{
    public class ScoreCard
    {
        //sprites
        static Sprite screen = ResourceManager.getInstance().getSprite("score_screen");
        /// <summary>
        /// drawHeader draws this twice at x offset 0 from the centre: once under the column headers
        /// and once between the player rows and the team row.
        /// </summary>
        static Sprite bar = ResourceManager.getInstance().getSprite("score_bar");
        /// <summary>
        /// Frame 0 marks a player who killed the baron and frame 1 a dead player, as chosen in
        /// addRowText.
        /// </summary>
        static Sprite icons = ResourceManager.getInstance().getSprite("score_icons");

        //data
        string[][] textColumn;
        /// <summary>
        /// charIndexes has one entry per player row. iconIndexes has one more so the team row can
        /// be tested too. In iconIndexes, -1 means no icon.
        /// </summary>
        int[] charIndexes, iconIndexes;
        int count;
        string trackName;

        //visual properties
        static float[] colWidths = { 80, 120, 150, 150, 150 };
        static string[] colHeaders = { "", "", "Wins", "Losses", "Total" };
        /// <summary>
        /// Sum of colWidths, which is 650 with the values above, computed in the constructor.
        /// Drawing starts at minus half of it so the table is centred.
        /// </summary>
        float colWidthSum;

        public ScoreCard(int count, string trackName)
        {
            this.colWidthSum = 0f;
            for (int i = 0; i < colWidths.Length; i++)
            {
                colWidthSum += colWidths[i];
            }
            this.trackName = trackName;
            this.count = count;
            // The five columns hold the player tag, character name, kill count, death count and
            // total count, each with count+1 rows. The extra last row is reserved for setSums.
            textColumn = new string[5][];
            for (int i = 0; i < textColumn.Length; i++)
            {
                textColumn[i] = new string[count + 1];
            }
            charIndexes = new int[count];
            iconIndexes = new int[count+1];
            // Presetting -1 leaves the team row icon-free, because setSums never touches
            // iconIndexes.
            for (int i = 0; i < iconIndexes.Length; i++) iconIndexes[i] = -1;
        }


        /// <summary>
        /// Returns 0 to 4 spaces, since Next(5) excludes 5, drawn from the shared generator, so the
        /// padding can differ on each call. It is prepended to every number cell.
        /// </summary>
        public String getRandomSpaces()
        {
            String spaces = "";
            int amount = Distributions.getRandomGenerator().Next(5);
            while (spaces.Length < amount) spaces += " ";
            return spaces;
        }
        /// <summary>
        /// Fills row order (0 to count-1 for players) from the character's stats. The baron kill is
        /// tested before death, so a player who killed the baron and then died still gets icon 0.
        /// </summary>
        public void addRowText(int order, BasePlayerCharacter guy)
        {
            textColumn[0][order] = "P"+(guy.playerIndex+1);
            textColumn[1][order] = BasePlayerCharacter.characterNames[guy.characterIndex];
            textColumn[2][order] = getRandomSpaces()+guy.getKillCount();
            textColumn[3][order] = getRandomSpaces()+guy.getDeathCount();
            textColumn[4][order] = getRandomSpaces()+guy.getTotalCount();
            charIndexes[order] = guy.characterIndex;
            if (guy.killedTheBaron())
            {
                iconIndexes[order] = 0;
            }
            else if (!guy.isAlive())
            {
                iconIndexes[order] = 1;
            }
            else
            {
                iconIndexes[order] = -1;
            }
        }
        /// <summary>
        /// Fills the reserved last row. The total column is kills minus deaths from the arguments,
        /// not a sum of player totals; for example, kills 12 and deaths 5 give 7.
        /// </summary>
        public void setSums(int kills, int deaths)
        {
            textColumn[0][textColumn[0].Length-1] = "";
            textColumn[1][textColumn[1].Length - 1] = "Team";
            textColumn[2][textColumn[2].Length - 1] = getRandomSpaces() + kills;
            textColumn[3][textColumn[3].Length - 1] = getRandomSpaces() + deaths;
            textColumn[4][textColumn[4].Length - 1] = getRandomSpaces() + (kills-deaths);
        }
        /// <summary>
        /// The panel goes down first, and the header and rows are drawn after it in the same batch.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            drawScreen(batch, Main.screenCenter);
            drawHeader(batch, Main.screenCenter);
            drawText(batch, Main.screenCenter);
        }
        private void drawHeader(SpriteBatch batch, Vector2 pos)
        {
            Vector2 offset = Vector2.Zero;
            // Starts at the same top edge as drawScreen, (count+4)/2 panel tiles above the centre.
            // The title is centred by shifting it left by half its width.
            offset.Y -= (count + 4) * screen.height / 2f;
            offset.X = -Main.allAccessFont.getStringWidth(trackName) / 2f;
            Main.allAccessFont.DrawString(batch, pos + offset, 0, trackName, SelectQuestMenu.selectQuestColorA);
            offset.Y += (screen.height + 32);
            offset.X = -colWidthSum / 2f;
            Vector2 textOffset = Vector2.Zero;
            for (int i = 0; i < colHeaders.Length; i++)
            {
                // Right-aligns each header within its column by pushing its left edge in by the
                // column width minus the text width.
                textOffset.X = colWidths[i] - Main.allAccessSmallFont.getStringWidth(colHeaders[i]);
                Main.allAccessSmallFont.DrawString(batch, pos + offset + textOffset, 0, colHeaders[i], Color.White);
                offset.X = offset.X + colWidths[i];
            }
            offset.X = 0;
            offset.Y += (Main.allAccessSmallFont.height + bar.height);
            bar.Draw(batch, pos + offset, 0);
            // The second bar sits count+0.5 small-font lines below the first, so the player rows
            // fall between the two bars.
            offset.Y += Main.allAccessSmallFont.height*(count+0.5f) + bar.height;
            bar.Draw(batch, pos + offset, 0);
        }
        private void drawText(SpriteBatch batch, Vector2 pos)
        {
            Vector2 offset = pos;
            Vector2 textOffset = Vector2.Zero;
            textOffset.X = -icons.width;
            Vector2 textOffset2 = Vector2.Zero;
            // Rows start (count+0.5)/2 panel tiles above the centre, plus 18 pixels. The loop
            // advances one font line before drawing each row, so the first row sits one line below
            // this point.
            float startingHeight = pos.Y - (count + 0.5f) * screen.height / 2f + 18;
            offset.X -= colWidthSum / 2f;
            offset.Y = startingHeight;
            for (int col = 0; col < textColumn.Length; col++)
            {
                offset.Y = startingHeight;
                for (int row = 0; row < textColumn[col].Length; row++)
                {
                    offset.Y += Main.allAccessSmallFont.height;
                    // The team row drops an extra 24 pixels to clear the second bar.
                    if (row == textColumn[col].Length - 1) offset.Y += 24;
                    // Icons belong only to the tag column and are shifted left by the icon width,
                    // so they sit just before the tag.
                    if (col==0 && iconIndexes[row] > -1)
                    {
                        icons.Draw(batch, offset+textOffset, iconIndexes[row]);
                    }
                    textOffset2.X = colWidths[col] - Main.allAccessSmallFont.getStringWidth(textColumn[col][row]);
                    // Columns 2 to 4 are right-aligned through textOffset2, while columns 0 and 1
                    // start at the column's left edge. Only player-row name cells are tinted by
                    // character colour, and the row check keeps charIndexes, which has no team
                    // entry, in range.
                    Main.allAccessSmallFont.DrawString(batch, offset + (col>1?textOffset2:Vector2.Zero), 0, textColumn[col][row], col == 1 && row<textColumn[col].Length-1? BasePlayerCharacter.characterColors[charIndexes[row]]:Color.White);
                }
                // Moves to the next column's left edge; offset.Y is reset at the top of each
                // column.
                offset.X = offset.X + colWidths[col];
            }
        }

        private void drawScreen(SpriteBatch batch, Vector2 pos)
        {
            Vector2 offset = Vector2.Zero;
            offset.Y -= (count + 4) * screen.height / 2f;
            screen.Draw(batch, pos + offset, 0, 0f, 1f, Color.Black*0.75f);
            // Draws count+6 tiles in total: a top cap, count+4 middle tiles and a bottom cap, each
            // one sprite height lower and tinted black at 75% opacity. For count 4, the top cap is
            // 4 heights above the centre and the bottom cap 5 heights below it.
            for (int i = 0; i < count+4; i++)
            {
                offset.Y += screen.height;
                screen.Draw(batch, pos + offset, 1, 0f, 1f, Color.Black * 0.75f);
            }
            offset.Y += screen.height;
            screen.Draw(batch, pos+offset, 2, 0f, 1f, Color.Black*0.75f);
        }
    }
}
