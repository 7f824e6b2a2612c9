/*
 * Manages a row of player info boxes, one per player slot, created together and all sharing the
 * same character array and Main. lower() or raise() sets a pending slide, which update advances
 * one step per box on alternate calls until a box reports reaching its end. Each update also ticks
 * every box's spark effect and input handling, and Draw renders every box in array order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BriraVo.Sprites;
using BriraVo.Util;

namespace BriraVo.HUD
{
    public class HeadsUpDisplay
    {
        public PlayerInfoBox[] boxes;
        protected bool lowerIndicator;
        protected bool raiseIndicator;

        public HeadsUpDisplay(BasePlayerCharacter[] guys, Main m)
        {
            this.boxes = new PlayerInfoBox[Main.MAX_PLAYERS];
            for (int i = 0; i < this.boxes.Length; i++)
            {
                this.boxes[i] = new PlayerInfoBox(i, guys, m);
            }
        }

        public bool isLoweringOrRaising() { return this.lowerIndicator || this.raiseIndicator; }
        /// <summary>
        /// Only box 0 is checked, so this assumes every box slides in step.
        /// </summary>
        public bool isAtASpecificInstantInBeingLowered() { return boxes[0].dropDownOffset.Y == -33; }
        public void lower()
        {
            this.lowerIndicator = true;
            this.raiseIndicator = false;
        }
        public void raise()
        {
            this.raiseIndicator = true;
            this.lowerIndicator = false;
        }
        /// <summary>
        /// Flips on every update, so each box slides one pixel per two updates.
        /// </summary>
        bool everyOtherTime = false;
        public void update(GameInput input, float elapsedTime)
        {
            everyOtherTime = !everyOtherTime;
            for (int box = 0; box < this.boxes.Length; box++)
            {
                if (everyOtherTime)
                {
                    // The flag clears as soon as any box reaches its end, so boxes later in the
                    // array skip that pass's step.
                    if (raiseIndicator && boxes[box].raise())
                    {
                        raiseIndicator = false;
                    }
                    if (lowerIndicator && boxes[box].lower())
                    {
                        lowerIndicator = false;
                    }
                }
                // Sparks and input run every update, even on passes that skip sliding.
                this.boxes[box].powerSparks.update(elapsedTime);
                this.boxes[box].update(input);
            }
        }

        public void Draw(SpriteBatch batch)
        {
            for (int box = 0; box < this.boxes.Length; box++)
            {
                this.boxes[box].Draw(batch);
            }
        }

        /// <summary>
        /// Also restarts the alternation so the next slide begins on the following update.
        /// </summary>
        public void reset()
        {
            everyOtherTime = false;
            for (int i = 0; i < this.boxes.Length; i++)
            {
                this.boxes[i].reset();
            }
            this.raiseIndicator = false;
            this.lowerIndicator = false;
        
        }
    }
}
