using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BriraVo.MenuSystem
{
    /// <summary>
    /// A full-screen overlay that clears, holds, then covers again; subclasses draw the content
    /// beneath it.
    /// </summary>
    public class FadeScreen
    {

        /// <summary>
        /// Must be set before any FadeScreen is built, because the constructor creates a texture on
        /// it.
        /// </summary>
        private static GraphicsDevice gd;

        public static void setGraphicsDevice(GraphicsDevice gd)
        {
            FadeScreen.gd = gd;
        }

        protected Texture2D blank;	// black screen to mask with

        public bool active;

        public int setHoldTime = 200;
        public int holdTime;
        public bool hold;

        public bool fadeDirection;
        protected float fadeRate = 0.01f;
        public float maskAmount; // transparecy level of mask

        public FadeScreen()
            : this(Color.Black)
        {

        }

        public FadeScreen(Color fadeColor)
        {
            this.maskAmount = 1;
            this.holdTime = this.setHoldTime;

            // A full 1280×720 texture in one color; it is tinted by the mask amount when drawn.
            this.blank = new Texture2D(gd, Main.screenWidth, Main.screenHeight, false, SurfaceFormat.Color);
            Color[] fillData = new Color[Main.screenWidth * Main.screenHeight]; //rectangle screen
            for (int x = 0; x < fillData.Length; x++)
                fillData[x] = fadeColor;

            this.blank.SetData(fillData);

            this.fadeDirection = true;
        }

        public void resetFade()
        {
            this.active = false;
            this.holdTime = this.setHoldTime;
            this.fadeDirection = true;
            this.maskAmount = 1;
        }

        public void updateFade()
        {

            if (this.active)
            {

                if (this.fadeDirection)
                {

                    // With a rate of 0.01 per update, a full fade takes 100 updates.
                    this.maskAmount -= this.fadeRate;

                    if (this.maskAmount <= 0.0f)
                    {
                        this.fadeDirection = false;
                        this.maskAmount = 0;
                    }
                }
                else if (this.hold || this.holdTime > 0) // hold is only supposed to be true if you are trying to bring up the fade screen
                {
                    // this is only if we want to omit the delay and immediately bring up the screen
                    if (this.hold)
                        this.holdTime = 0;

                    // this feature allows specific fade screens to hold for a certain duration before fading
                    if (this.holdTime > 0)
                        this.holdTime--;
                }
                else
                {

                    this.maskAmount += this.fadeRate;

                    // Uses >= because repeated float additions may not land exactly on 1.
                    if (this.maskAmount >= 1.0f)
                    { // greater than 1 because it will sometimes skip it from float error
                        this.fadeDirection = true;
                        this.maskAmount = 1.0f;
                        // The screen turns itself off once it is fully covered again.
                        this.active = false;
                    }

                }



            } // end of if(this.active)

        }

        public void DrawInverted(SpriteBatch batch)
        {
            if (active)
            {
                // Opposite of Draw: the overlay goes under the content and becomes opaque as the
                // mask drops.
                batch.Draw(blank, Vector2.Zero, Color.White * (1f - maskAmount));
                this.DrawScreen(batch);
            }
        }

        public void Draw(SpriteBatch batch)
        {
            if (active)
            {
                this.DrawScreen(batch);
                batch.Draw(blank, Vector2.Zero, Color.White * maskAmount);
            }
        }

        public virtual void DrawScreen(SpriteBatch batch)
        {

        }
    }
}
