using System;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace BriraVo.Util
{
    /// <summary>
    /// this class collects user input from all sources(keyboard, and gamepad)
    /// and patches them to use inside the game
    /// this also lets the button configuraitons be easily changed at any moment
    /// </summary>
    public class GameInput
    {
        //a more accurate measure of how to determite if the individual is pressing the thumbstick
        public const float thumbstickThreshold = 0.75f;
        /// <summary>
        /// A stick counts as pushed past this lower cut-off, for checks that only need a clear tilt
        /// rather than a full push.
        /// </summary>
        public const float thumbstickThresholdNonZero = 0.5f;
        /// <summary>
        /// Pixels of mouse drag that map to a full stick deflection: a 16 pixel drag right gives X
        /// = 0.5, and 32 or more gives 1.
        /// </summary>
        public const float mouseSize = 32.0f;
        //check if somethin has happened, cable for any input
        //array is here to keep track of the inputs from multiple users
        public Microsoft.Xna.Framework.Input.GamePadState[] currentGamePads;
        /// <summary>
        /// Indexed by player slot, same as currentGamePads; postUpdate copies one into the other
        /// slot by slot, so both arrays must be at least as long as playerIndecies.
        /// </summary>
        public Microsoft.Xna.Framework.Input.GamePadState[] previousGamePads;
        public Microsoft.Xna.Framework.Input.KeyboardState currentKeyboard;
        public Microsoft.Xna.Framework.Input.KeyboardState previousKeyboard;
        public Microsoft.Xna.Framework.Input.MouseState currentMouse;
        public Microsoft.Xna.Framework.Input.MouseState previousMouse;
        //these variabels detect the location of the left and right click
        public Vector2 mouseClickLeft;
        /// <summary>
        /// Updated only on the frame the button goes down, so mapKeysToPad measures a drag from the
        /// press point.
        /// </summary>
        public Vector2 mouseClickRight;

        //returns the values of the left trigger or right trigger
        public float getLeftTrigger(int pi)
        {
            // pi is a player slot from 0 to 3; a larger value throws because the pad arrays are
            // indexed directly.
            return currentGamePads[pi].Triggers.Left;
        }

        public float getRightTrigger(int pi)
        {
            return currentGamePads[pi].Triggers.Right;
        }


        public GameInput()
        {
            mouseClickLeft = Vector2.Zero;
            mouseClickRight = Vector2.Zero;
        }
        
        //this method is ran right before the update method to get the curret input 
        public void preUpdate()
        {
            currentKeyboard = Keyboard.GetState();
            // The keyboard and mouse must be read before any press check this frame, since every
            // edge test compares against the state saved by postUpdate.
            currentMouse = Mouse.GetState();
            //regulate the mouse input
            if (currentMouse.LeftButton == ButtonState.Pressed && previousMouse.LeftButton != ButtonState.Pressed)
            {
                // Stored once per press so later frames measure the drag from this point, not from
                // the last frame.
                mouseClickLeft.X = currentMouse.X;
                mouseClickLeft.Y = currentMouse.Y;
            }
            else if (currentMouse.LeftButton == ButtonState.Released && previousMouse.LeftButton == ButtonState.Pressed)
            {
                //the last mouse input is used to snap the mouse back to its default position
                Mouse.SetPosition((int)Main.screenCenter.X, (int)Main.screenCenter.Y);

            }
            if (currentMouse.RightButton == ButtonState.Pressed && previousMouse.RightButton != ButtonState.Pressed)
            {
                mouseClickRight.X = currentMouse.X;
                mouseClickRight.Y = currentMouse.Y;
            }


            //go through the array for the players
            for (int i = 0; i < playerIndecies.Length; i++)
            {
                //take current input from gamepads
                currentGamePads[i] = GamePad.GetState(playerIndecies[i]);
            }



        }

        //in here we save the same current obtained 
        public void postUpdate()
        {
            // Must run after all input checks for the frame; running it earlier makes every press
            // look held and no edge is ever seen.
            previousKeyboard = currentKeyboard;
            previousMouse = currentMouse;

            //go through the goods arrays and then save them
            for (int i = 0; i < currentGamePads.Length; i++)
            {
                previousGamePads[i] = currentGamePads[i];
            }
        }

        //the functions below determine if the player is pressing a certain key or not
        //these keys are mostly used for the menu system
        //there are function for singular players and for keyboads


        //menu system usage
        //this is for all players

        //down
        public bool isMenuDown()
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {

                // True if any of the Main.MAX_PLAYERS slots pressed down this frame, so any player
                // can drive the menu.
                if (isMenuDown(i)) return true;
            }
            return false;
        }
        public bool isMenuDown(int pi)
        {
            bool a = isButtonPress(pi, Buttons.DPadDown);
            // The stick counts as a menu step too, so pad and stick navigation behave the same.
            bool b = isAnalogPress(pi, Buttons.DPadDown);
            return a || b;
        }
        public bool isMenuUp()
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (isMenuUp(i)) return true;
            }
            return false;
        }
        public bool isMenuUp(int pi)
        {
            bool a = isButtonPress(pi, Buttons.DPadUp);
            bool b = isAnalogPress(pi, Buttons.DPadUp);
            return a || b;

        }
        public bool isMenuLeft()
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (isMenuLeft(i)) return true;
            }
            return false;
        }
        public bool isMenuLeft(int pi)
        {
            bool a = isButtonPress(pi, Buttons.DPadLeft);
            bool b = isAnalogPress(pi, Buttons.DPadLeft);
            return a || b;

        }
        public bool isMenuRight()
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (isMenuRight(i)) return true;
            }
            return false;
        }
        public bool isMenuRight(int pi)
        {
            bool a = isButtonPress(pi, Buttons.DPadRight);
            bool b = isAnalogPress(pi, Buttons.DPadRight);
            return a || b;

        }

        public bool isAnalogPress(Buttons dir)
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {

                if (isAnalogPress(i, dir)) return true;
            }
            return false;
        }

        //read the analog directions of the players
        public bool isAnalogPress(int pi, Buttons dir)
        {

            switch (dir)
            {
                case Buttons.DPadUp:
                    // Fires only on the frame the stick crosses 0.75; holding it past the
                    // threshold does not repeat the step, it must drop back to 0.75 or below
                    // first.
                    return this.currentGamePads[pi].ThumbSticks.Left.Y > thumbstickThreshold && this.previousGamePads[pi].ThumbSticks.Left.Y <= thumbstickThreshold;

                case Buttons.DPadDown:
                    return this.currentGamePads[pi].ThumbSticks.Left.Y < -thumbstickThreshold && this.previousGamePads[pi].ThumbSticks.Left.Y >= -thumbstickThreshold;

                case Buttons.DPadLeft:
                    return this.currentGamePads[pi].ThumbSticks.Left.X < -thumbstickThreshold && this.previousGamePads[pi].ThumbSticks.Left.X >= -thumbstickThreshold;

                case Buttons.DPadRight:
                    return this.currentGamePads[pi].ThumbSticks.Left.X > thumbstickThreshold && this.previousGamePads[pi].ThumbSticks.Left.X <= thumbstickThreshold;

            }
            // Any button that is not a d-pad direction has no stick equivalent and never counts.
            return false;

        }

        //this function reads the input for the button wether the button has been pressed at the current frame 
        //u will see the isDown verions of the functions from gamepads
        public bool isButtonPress(Buttons b)
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (isButtonPress(i, b)) return true;
            }
            return false;
        }
        //this allows us to ascertain if a certain players presses the button
        public bool isButtonPress(int playerIndex, Buttons b)
        {

            // An edge test: true only on the first frame the button is down, false while it stays
            // held.
            return this.currentGamePads[playerIndex].IsButtonDown(b) && !this.previousGamePads[playerIndex].IsButtonDown(b);

        }
        //this function works the same as isButtonPress but now it is detecting keys from the keyboard instead
        public bool isKeyPress(Keys k)
        {
            return this.currentKeyboard.IsKeyDown(k) && !this.previousKeyboard.IsKeyDown(k);
        }
        //check if any button has been pressed
        public bool isAnyButtonPress()
        {
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (isAnyButtonPress(i)) return true;
            }

            return false;
        }
        public bool isAnyButtonPress(int pi)
        {
            // A disconnected slot reports no presses even if its stored state says otherwise.
            if (!currentGamePads[pi].IsConnected) return false;


            if (currentGamePads[pi].IsButtonDown(Buttons.Back) &&
                !previousGamePads[pi].IsButtonDown(Buttons.Back))
                return true;
            if (currentGamePads[pi].IsButtonDown(Buttons.Start) &&
                !previousGamePads[pi].IsButtonDown(Buttons.Start))
                return true;
            if (currentGamePads[pi].IsButtonDown(Buttons.A) &&
                !previousGamePads[pi].IsButtonDown(Buttons.A))
                return true;
            if (currentGamePads[pi].IsButtonDown(Buttons.B) &&
                !previousGamePads[pi].IsButtonDown(Buttons.B))
                return true;
            if (currentGamePads[pi].IsButtonDown(Buttons.X) &&
               !previousGamePads[pi].IsButtonDown(Buttons.X))
                return true;
            // Only Back, Start, A, B, X and Y count; the d-pad, shoulders and sticks do not wake
            // this check.
            return (currentGamePads[pi].IsButtonDown(Buttons.Y) &&
               !previousGamePads[pi].IsButtonDown(Buttons.Y));

        }





        //this function allows us to map keys from keyboard to a gamepad so 
        //we can interact with the app accordingly
        public GamePadState mapKeysToPad(int index, bool inGame)
        {
            bool buttonA = this.currentKeyboard.IsKeyDown(Keys.Space);
            // Escape is B in both modes, and also Start in game or Back in menus, so one Escape
            // press can set two buttons at once.
            bool buttonB = this.currentKeyboard.IsKeyDown(Keys.Escape);
            bool buttonX = false;
            bool buttonY = false;

            bool leftShoulder = this.currentKeyboard.IsKeyDown(Keys.OemMinus);
            bool rightShoulder = this.currentKeyboard.IsKeyDown(Keys.OemPlus);

            bool start = inGame ? this.currentKeyboard.IsKeyDown(Keys.Escape) : this.currentKeyboard.IsKeyDown(Keys.Enter);
            // Back is never set in game, so Escape there acts as B plus Start.
            bool back = !inGame && (this.currentKeyboard.IsKeyDown(Keys.Back) || this.currentKeyboard.IsKeyDown(Keys.Escape));

            bool dPadleft = this.currentKeyboard.IsKeyDown(Keys.Left);
            bool dPadup = this.currentKeyboard.IsKeyDown(Keys.Up);
            bool dPadright = this.currentKeyboard.IsKeyDown(Keys.Right);
            bool dPaddown = this.currentKeyboard.IsKeyDown(Keys.Down);

            Buttons buttons = (Buttons)0;
            if (buttonA) buttons |= Buttons.A;
            if (buttonB) buttons |= Buttons.B;
            if (buttonX) buttons |= Buttons.X;
            if (buttonY) buttons |= Buttons.Y;

            if (start) buttons |= Buttons.Start;
            if (back) buttons |= Buttons.Back;
            if (leftShoulder) buttons |= Buttons.LeftShoulder;
            if (rightShoulder) buttons |= Buttons.RightShoulder;


            GamePadButtons gamePadButtons = new GamePadButtons(buttons);
            GamePadDPad padDpad = new GamePadDPad(dPadup ? ButtonState.Pressed : ButtonState.Released,
                dPaddown ? ButtonState.Pressed : ButtonState.Released,
                dPadleft ? ButtonState.Pressed : ButtonState.Released,
                dPadright ? ButtonState.Pressed : ButtonState.Released);


            // Both sticks stay at zero in menus, so the mouse only steers when inGame is true.
            Vector2 leftStick = Vector2.Zero;
            Vector2 rightStick = Vector2.Zero;
            if (inGame)
            {
                if (currentMouse.LeftButton == ButtonState.Pressed)
                {
                    leftStick.X = (currentMouse.X - mouseClickLeft.X) / mouseSize;
                    // Y is flipped because screen Y grows downward while stick Y grows upward;
                    // dragging 64 pixels up gives 2, which is then normalized to 1.
                    leftStick.Y = (mouseClickLeft.Y - currentMouse.Y) / mouseSize;
                    if (leftStick.LengthSquared() > 1.0f)
                    {
                        // Only drags longer than mouseSize are clamped to unit length, which keeps
                        // the result inside the range of a real stick.
                        leftStick.Normalize();
                    }
                }

                if (currentMouse.RightButton == ButtonState.Pressed)
                {
                    rightStick.X = (currentMouse.X - mouseClickRight.X) / mouseSize;
                    rightStick.Y = (mouseClickRight.Y - currentMouse.Y) / mouseSize;
                    if (rightStick.LengthSquared() > 1.0f)
                    {
                        rightStick.Normalize();
                    }
                }
            }

            // GamePadThumbSticks takes the left stick first, so the left mouse button drives the
            // left stick, the one the game reads, and the right button drives the right stick.
            GamePadThumbSticks gamePadThumbs = new GamePadThumbSticks(leftStick, rightStick);
            GamePadState newState = new GamePadState(gamePadThumbs,
                new GamePadTriggers(), gamePadButtons, padDpad);
            // Overwrites the real pad reading for this slot, so this must run after preUpdate and
            // before the checks that should see keyboard input.
            this.currentGamePads[index] = newState;
            return newState;
        }

        /// <summary>
        /// Slot i in the pad arrays is always the state of playerIndecies[i].
        /// </summary>
        public static PlayerIndex[] playerIndecies = { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };

    }
}
