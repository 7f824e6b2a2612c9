/*
 * Runs the screen where each controller joins, moves a cursor across the character portraits,
 * locks in a character, and starts the game once every joined cursor is locked. Per-controller
 * state lives in parallel arrays indexed by controller: whether it has joined, which portrait it
 * points at, and whether it has locked in. Each portrait records which controller confirmed it, so
 * two players cannot confirm the same one. update handles all input and, on start, writes the
 * chosen characters into Main and its HUD, while DrawScreen only reads this state. reset returns
 * everything to its initial state and runs from the constructor and when going back to the title
 * screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BriraVo.Dialog;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Sprites.Players;
using BriraVo.Util;

namespace BriraVo.MenuSystem.CharacterSelection
{
    /// <summary>
    /// The CharacterSelectionScreen is is the menu that
    /// displays your choice of main characters and updates
    /// the values in GameInfo.
    /// </summary>
    public class CharacterSelectionScreen : FadeScreen
    {
        /// <summary>
        /// The run of spaces leaves room for the A button sprite, which is drawn at
        /// readyMessageButtonPosition relative to the message origin.
        /// </summary>
        private const string readyMessage = "Press     to Begin Your Quest";
        private static Vector2 readyMessageButtonPosition = new Vector2(135, 20);
        private const float readyMessageScale = 0.75f;
        /// <summary>
        /// Static, but assigned in the constructor from the font width so the scaled message is
        /// centred horizontally at y 600. Every new instance overwrites it.
        /// </summary>
        private static Vector2 readyMessagePosition;
        private const int portraitWidth = 240;
        /// <summary>
        /// Portraits of the player characters that may be selected
        /// </summary>
        protected SelectionPortrait[] selectionPortraits;
        /// <summary>
        /// Shows which character(s) each player has currently selected
        /// </summary>
        protected Sprite selectCursors;
        protected Sprite buttonA;
        /// <summary>
        /// Values correspond to player number, the bound character index
        /// </summary>
        protected int[] cursorIndex;
        /// <summary>
        /// Values correspond to player number, true if the player has selected his/her character
        /// </summary>
        protected bool[] cursorEnabled;
        /// <summary>
        /// Values correspond to player number, true if the player cursor is locked in on a character
        /// </summary>
        protected bool[] cursorFrozen;
        /// <summary>
        /// Frame counter for the ready message. Its value modulo 50 sets the alpha, so the message
        /// fades in over 50 updates and then drops back to invisible.
        /// </summary>
        private int readyMessageBlink;
        protected int cursorOffset;
        /// <summary>
        /// Scratch buffer that DrawScreen uses to count the enabled cursors on each portrait. It is
        /// sized by MAX_PLAYERS because there is one portrait per player slot.
        /// </summary>
        private int[] cursorCountPerPortrait = new int[Main.MAX_PLAYERS];
        protected int cursorPosition;
        protected Vector2 position;
        /// <summary>
        /// True while at least one joined, connected controller still has an unlocked cursor. It is
        /// recomputed on each update and read by readyToGo.
        /// </summary>
        private bool stillWaiting;
        /// <summary>
        /// Per-controller cheat state, in three arrays: the index of the next expected button, the
        /// number of updates since the last accepted press, and the chosen weapon step, which stays
        /// -1 until a weapon is chosen.
        /// </summary>
        private int[] cheatStep;
        private int[] cheatTimer;
        private int[] cheatWeaponIndex;
        /// <summary>
        /// Each cheat input must arrive within this many updates of the previous one, or the
        /// sequence restarts.
        /// </summary>
        private static float maxCheatTime = 50;
        /// <summary>
        /// Sixteen presses of X and Y, entered while holding both triggers on a locked-in cursor,
        /// unlock weapon choice.
        /// </summary>
        private static Buttons[] cheatButtons = {
            Buttons.X, Buttons.Y, Buttons.Y, Buttons.X, Buttons.Y, Buttons.X, Buttons.X, Buttons.Y,
            Buttons.Y, Buttons.X, Buttons.X, Buttons.Y, Buttons.X, Buttons.Y, Buttons.Y, Buttons.X
        };
        private SpriteFontBase font;

        /// <summary>
        /// Called on the first character select screen appearance to auto select
        /// a character if a controller is present.
        /// </summary>
        public void enableInitialPlayer(int playerIndex)
        {
            // Out-of-range indices, including -1 for no controller, are ignored.
            if (playerIndex > -1 && playerIndex < Main.MAX_PLAYERS)
                cursorEnabled[playerIndex] = true;
        }

        /// <summary>
        /// Creates a new instance of a CharacterSelectionScreen
        /// </summary>
        /// <param name="gd">the graphics device</param>
        public CharacterSelectionScreen (GraphicsDevice gd, SpriteFontBase font)
            : base ()
        {
            // hold stays true while the screen accepts input. update sets it false when the game
            // starts, and after that the screen only waits for the fade to finish.
            hold = true;

            this.font = font;

            readyMessagePosition = new Vector2((Main.screenWidth - (font.getStringWidth(readyMessage) * readyMessageScale)) / 2f, 600);

            holdTime = 0;
            setHoldTime = 0;
            active = true;

            position = new Vector2(160, 200);

            selectionPortraits = new SelectionPortrait [Main.MAX_PLAYERS];

            selectCursors = ResourceManager.getInstance().getSprite("player_cursors");
            buttonA = ResourceManager.getInstance().getSprite("button_a");

            cursorIndex = new int [Main.MAX_PLAYERS];
            cursorEnabled = new bool [Main.MAX_PLAYERS];
            cursorFrozen = new bool [Main.MAX_PLAYERS];

            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                selectionPortraits [i] = new SelectionPortrait (i, font);
            }
            cursorOffset = selectionPortraits [0].width / selectCursors.columns;

            cheatStep = new int[Main.MAX_PLAYERS];
            cheatTimer = new int[Main.MAX_PLAYERS];
            cheatWeaponIndex = new int[Main.MAX_PLAYERS];

            // reset is called last because it writes to every per-player array and portrait, so
            // all of them must exist first.
            reset ();
        }

        /// <summary>
        /// Resets the state of the character selection screen to the original state,
        /// allowing selection of characters and initial waiting.
        /// </summary>
        public void reset ()
        {
            // Each controller starts unjoined and unlocked, with its cursor on the portrait
            // matching its own index, so the cursors begin one per portrait.
            stillWaiting = true;
            hold = true;

            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                cursorEnabled [i] = false;
                cursorFrozen [i] = false;

                cursorIndex [i] = i;            
                selectionPortraits [i].reset ();

                resetCheat(i);
            }
        }

        /// <summary>
        /// Returns the controller index to the associated player character
        /// </summary>
        /// <param name="playerIndex">controller index</param>
        /// <returns>associated character index</returns>
        public int getCharacter (int playerIndex)
        {
            // There is no bounds check, so the index must be 0 to MAX_PLAYERS-1. The value is the
            // portrait the cursor points at, whether or not it is locked in.
            return cursorIndex [playerIndex];
        }

        /// <summary>
        /// Go back to the previous screen, resetting the state of this screen.
        /// </summary>
        /// <param name="main">reference to Main</param>
        protected void goBack (Main main)
        {
            // Clears this screen's selections before deactivating it, so a later visit starts
            // fresh, and reopens the title menu at its first entry.
            SoundManager.getInstance().playSoundEffect("tick_menu_back");
            main.track.reset ();
            reset ();
            active = false;
            main.titleScreen.active = true;
            main.titleScreen.menuActive = true;
            main.titleScreen.menuIndex = 0;
        }

        /// <summary>
        /// returns the number of enabled controllers
        /// </summary>
        private int getActivePlayerCount()
        {
            int count = 0;
            for (int i = 0; i < cursorEnabled.Length; i++)
            {
                if (cursorEnabled[i]) count++;
            }
            return count;
        }

        /// <summary>
        /// Resets the temporary character spawning cheat
        /// </summary>
        private void resetCheat(int controllerIndex)
        {
            cheatStep[controllerIndex] = 0;
            cheatTimer[controllerIndex] = 0;
            cheatWeaponIndex[controllerIndex] = -1;
        }

        /// <summary>
        /// Updates the player cursors and selection states
        /// </summary>
        /// <param name="main">reference to Main</param>
        /// <param name="input">game input</param>
        /// <param name="characters">character list</param>
        public void update (Main main, GameInput input, BasePlayerCharacter[] characters)
        {
            // After the game has started, input is ignored. The only remaining work is saving the
            // recent quest once the fade reaches its fully masked end.
            if (!hold) 
            {
                if (fadeDirection && maskAmount == 1f)
                {
                    main.saveRecentQuest();
                }
                return;
            }

            readyMessageBlink++;
            // Wrapping keeps the counter far from int overflow.
            if (readyMessageBlink > 100000) readyMessageBlink = 0;

            // Cheat handling applies only to locked-in cursors. While both triggers are held and
            // presses keep arriving within maxCheatTime updates, each correct button advances the
            // sequence and any other button restarts it. After all sixteen steps, each Y press
            // advances the weapon choice and plays the cheat sound with a value from 0 to 1, taken
            // from the choice modulo 14. Releasing a trigger then gives that weapon to the
            // selected character and clears the cheat. Example: three Y presses after the sequence
            // leave cheatWeaponIndex at 2, so weapon 2 is added.
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                cheatTimer[i]++;
                if (cursorFrozen[i])
                {
                    if (input.getLeftTrigger(i) > 0.01f && input.getRightTrigger(i) > 0.01f)
                    {
                        if (cheatTimer[i] < maxCheatTime)
                        {
                            if (cheatStep[i] < cheatButtons.Length && input.isButtonPress(i, cheatButtons[cheatStep[i] % cheatButtons.Length]))
                            {
                                cheatStep[i]++;
                                cheatTimer[i] = 0;
                            }
                            else if (cheatStep[i] < cheatButtons.Length && input.isAnyButtonPress(i))
                            {
                                resetCheat(i);
                            }
                            else if (input.isButtonPress(i, Buttons.Y))
                            {
                                cheatWeaponIndex[i]++;
                                SoundManager.getInstance().playCheatSound((float)(cheatWeaponIndex[i] % 14) / 13.0f);
                                cheatTimer[i] = 0;
                            }
                            else if (input.isAnyButtonPress(i))
                            {
                                resetCheat(i);
                            }
                        }
                        else
                        {
                            resetCheat(i);
                        }
                    }
                    else if (cheatWeaponIndex[i] >= 0)
                    {
                        characters[cursorIndex[i]].addWeapon(cheatWeaponIndex[i] % 14);
                        SoundManager.getInstance().playSoundEffect("draw_weapon");
                        resetCheat(i);
                    }
                }
            }

            // The back button is checked per controller. With nobody joined, it leaves the screen.
            // Otherwise it unlocks a locked cursor, or it removes a joined but unlocked player and
            // sends that cursor back to its own index. A controller that has not joined does
            // nothing while others have.
            for (int p = 0; p < Main.MAX_PLAYERS; p++)
            {
                if (input.isButtonPress(p, BaseMenu.MENU_BACK))
                {
                    if (getActivePlayerCount() < 1)
                    {
                        goBack(main);
                    }
                    else if (cursorFrozen[p])
                    {
                        cursorFrozen[p] = false;
                        SoundManager.getInstance().playSoundEffect("tick_menu_back");
                        selectionPortraits[cursorIndex[p]].reset();
                    }
                    else if (cursorEnabled[p])
                    {
                        cursorFrozen[p] = false;
                        cursorEnabled[p] = false;
                        // The portrait is cleared only when it records this controller, so a
                        // portrait another player confirmed stays intact under this cursor.
                        if (selectionPortraits[cursorIndex[p]].getPlayerIndex() == p)
                        {
                            selectionPortraits[cursorIndex[p]].reset();
                        }
                        cursorIndex[p] = p;
                    }
                }
            }

            // Highlight flags are rebuilt from scratch on each update, so a portrait loses its
            // highlight as soon as no joined cursor rests on it.
            for (int i = 0; i < selectionPortraits.Length; i++)
            {
                selectionPortraits[i].isCursorOver = false;
            }

            for (int i = 0; i < cursorIndex.Length; i++)
            {
                if (cursorEnabled[i])
                    selectionPortraits[cursorIndex[i]].isCursorOver = true;
            }

            for (int i = 0; i < selectionPortraits.Length; i++)
            {
                selectionPortraits[i].animate();
            }

		    // stillWaiting becomes true again if any connected, joined controller is still
		    // unlocked, and that cursor is moved in this update. Locked controllers are counted,
		    // and if any of them presses start or select, the screen is marked for launch.
		    stillWaiting = false;
            bool menuSelected = false;
            int frozenCount = 0;
            for(int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (input.currentGamePads[i].IsConnected && !cursorFrozen[i] && cursorEnabled[i])
                {
                    updateIndex(i, input);
                    stillWaiting = true;
                }
                if(cursorFrozen[i])
                {
                    frozenCount++;
                    if (input.isButtonPress(i, Buttons.Start) || input.isButtonPress(i, BaseMenu.MENU_SELECT))
                    {
                        menuSelected = true;
                    }
                }
            }

            // The game starts only when nobody is still choosing and at least one cursor is
            // locked. Each locked controller's character is flagged as in use, bound to that
            // controller, and shown in that controller's HUD box.
            if (!stillWaiting && frozenCount > 0)
            {
                // frozen characters are reported to Main to get set up for next screen
                if (menuSelected)
                {
                    hold = false;
                    int curCharIndex;
                    int contX;
                    for (contX = 0; contX < Main.MAX_PLAYERS; contX++)
                    {
                        if (cursorFrozen[contX])
                        {
                            curCharIndex = this.getCharacter(contX);
                            main.characters[curCharIndex].inUse = true;
                            main.characters[curCharIndex].playerIndex = contX;
                            main.hud.boxes[contX].selectCharacterByIndex(curCharIndex);
                        }
                    }
                }
            }

            // Joining happens after the selection logic, so the press that joins a controller does
            // not also move or lock its cursor in the same update.
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (input.isButtonPress(i, Buttons.Start) || input.isButtonPress(i, BaseMenu.MENU_SELECT))
                {
                    cursorEnabled[i] = true;
                }
            }
        }

        /// <summary>
        /// returns true if at least one character is selected, regardless of number of enabled controllers
        /// </summary>
        public bool isAtLeastOneCharSelected()
        {
            int count = 0;
            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                if (cursorFrozen[i]) count++;
            }
            return count > 0;
        }

        /// <summary>
        /// Updates the selected character based on controller input
        /// </summary>
        /// <param name="i">controller index</param>
        /// <param name="input">game input</param>
        protected void updateIndex (int i, GameInput input)
        {
            // Cursors move one portrait per detected press and stop at the ends instead of
            // wrapping. Several cursors may rest on the same portrait.
            if (cursorIndex [i] > 0)
            {
                if (input.isMenuLeft (i))
                {
                    cursorIndex [i]--;
                    SoundManager.getInstance().playSoundEffect("tick_menu");
                }
            }

            if (cursorIndex [i] < Main.MAX_PLAYERS - 1)
            {
                if (input.isMenuRight (i))
                {
                    cursorIndex [i]++;
                    SoundManager.getInstance().playSoundEffect("tick_menu");
                }
            }

            // Confirming a portrait that another controller has already confirmed plays an error
            // sound and leaves this cursor unlocked.
            if (input.isButtonPress (i, BaseMenu.MENU_SELECT))
            {
                if (selectionPortraits[cursorIndex[i]].isSelectionConfirmed())
                {
                    SoundManager.getInstance().playSoundEffect("select_character_error");
                    return;
                }
                cursorFrozen[i] = true;
                selectionPortraits[cursorIndex[i]].confirmSelection(i);
            }
        }

        /// <summary>
        /// True only while input is still accepted, no joined controller is still choosing, and at
        /// least one cursor is locked. It decides whether the start prompt is drawn.
        /// </summary>
        protected bool readyToGo()
        {
            return hold && !stillWaiting && isAtLeastOneCharSelected();
        }

        /// <summary>
        /// Draws the char selection portraits and the indicators of which players
        /// are selecting them.
        /// </summary>
        /// <param name="batch">SpriteBatch</param>
        public override void DrawScreen (SpriteBatch batch)
        {
            // Portraits are drawn first so the cursors appear on top of them.
            for (int i = 0; i < selectionPortraits.Length; i++)
            {
                selectionPortraits [i].Draw (batch, position);
            }
            // Counts the joined cursors on each portrait so they can be laid out side by side.
            for (int i = 0; i < cursorCountPerPortrait.Length; i++)
            {
                cursorCountPerPortrait[i] = 0;
            }
            for (int t = 0; t < cursorCountPerPortrait.Length; t++)
            {
                if (cursorEnabled[t])
                {
                    cursorCountPerPortrait[cursorIndex[t]]++;
                }
            }

            Sprite cursor;
            float xPos;
            for (int i = 0; i < selectionPortraits.Length; i++)
            {
                int c = 0;
                for (int p = 0; p < cursorIndex.Length; p++)
                {
                    if (cursorIndex[p] == i && cursorEnabled[p])
                    {
                        // Cursors that share a portrait are placed in a row centred on the
                        // portrait's x. With two cursors of width 40, the first sits at offset -40
                        // and the second at 0.
                        xPos = -(cursorCountPerPortrait[i]) * selectCursors.width / 2f + selectCursors.width * c;
                        cursor = selectCursors;
                        // The frame is set just before each draw, so every cursor shows the image
                        // for its own controller.
                        cursor.localFrameIndex = p;
                        // Locked cursors take the color of the character at this portrait, and
                        // unlocked ones are gray.
                        cursor.DrawAtPosition(batch, new Vector2(PORTRAIT_VISUAL_CENTERS[i] + xPos, position.Y - selectCursors.height),
                            cursorFrozen[p] ? BasePlayerCharacter.characterColors[i] : Color.Gray);
                        c++;
                    }
                }
            }

            if (readyToGo())
            {
                // The button icon and the text share the blinking alpha computed from
                // readyMessageBlink.
                buttonA.Draw(batch, readyMessagePosition + readyMessageButtonPosition, 0,
                    0f, 1.0f, Color.White * ((float)(readyMessageBlink % 50) / 50f));
                font.DrawString(batch, readyMessagePosition, 0, readyMessage, Color.White * ((float)(readyMessageBlink % 50) / 50f), readyMessageScale);
            }
        }

        /// <summary>
        /// Visual x-positions for characters' selectable portraits.
        /// </summary>
        public static float[] PORTRAIT_VISUAL_CENTERS = { 265, 530, 740, 980 };
    }
}
