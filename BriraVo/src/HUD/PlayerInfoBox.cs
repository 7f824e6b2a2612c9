using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BriraVo.Sprites;
using BriraVo.Util;
using BriraVo.Sprites.ParticleEffects;

namespace BriraVo.HUD
{
    public class PlayerInfoBox
    {
        #region Constants
        public const int maxHealthBarCount = 4;
        public static Color[] powerBarColors = { new Color(100, 100, 150), new Color(175, 175, 200), new Color(224, 255, 255) };
        #endregion

        #region Graphics Members
        public ParticleEffect powerSparks;

        /// <summary>
        /// The weapon icon sprite
        /// </summary>
        public Sprite weaponIcons;

        /// <summary>
        /// The sprite to use for the continue token (2 frames, indicating playable and discard)
        /// </summary>
        public Sprite continueToken;

        public Sprite gameOver;
        public bool isContinue;

        /// <summary>
        /// Represents the player that this is information for
        /// </summary>
        public int playerIndex;

        /// <summary>
        /// represent the character that this box is displaying information for
        /// this is set to -1 if it is selecting a character
        /// </summary>
        public int characterIndex;

        /// <summary>
        /// The drawn representation of the characters that can be selected
        /// </summary>
        public Sprite characters;

        /// <summary>
        /// The sprite that is used to represen this player's information
        /// </summary>
        public Sprite infoBox;

        /// <summary>
        /// The sprite to draw to the lower center of the hud box if this box is open for the player to join
        /// </summary>
        public Sprite pressStart;

        public Sprite pressStartContinue;
        int continueTimer = 0;

        /// <summary>
        /// The sprite to use when drawing the health bars
        /// </summary>
        public Sprite healthBar;

        /// <summary>
        /// The sprite to use when representing the power level
        /// </summary>
        public Sprite powerBar;

        /// <summary>
        /// The sprite for the ring around the weapon that is currently selected
        /// </summary>
        public Sprite weaponSelectionRing;

        /// <summary>
        /// The player number to draw
        /// </summary>
        public Sprite playerNumbers;
        #endregion

        #region Status flags
        /// <summary>
        /// Determines if this box is currently accepting input to select which character should be
        /// represented
        /// </summary>
        public bool currentlySelecting;

        /// <summary>
        /// Determines if this box is currently playing
        /// </summary>
        public bool currentlyPlaying;
        #endregion

        #region Position Members
        public Vector2 basePosition;

        /// <summary>
        /// The current y-position of this box, 
        /// This "box" is dropped down so only the continue amount is visible - it will slide up to
        /// its dropped down state when it becomes a part of the game
        /// When it slides up its y-value is set to 0, resting just above the top of the screen
        /// </summary>
        public Vector2 dropDownOffset;

        /// <summary>
        /// The position of the continue token
        /// </summary>
        public Vector2 continueTokenPos;

        /// <summary>
        /// the position of the character image drawn to the screen (top left corner)
        /// </summary>
        public Vector2 characterPosition;

        /// <summary>
        /// the position of the health bar (upper left corner)
        /// </summary>
        public Vector2 healthPosition;

        /// <summary>
        /// the position of the power indicator (upper left corner)
        /// </summary>
        public Vector2 powerPosition;

        /// <summary>
        /// the position of the start message, (top left corner)
        /// </summary>
        public Vector2 startPosition;

        public Vector2 startContinuePosition;

        /// <summary>
        /// the position of the player number that is drawn to the box
        /// </summary>
        public Vector2 playerNumberPosition;

        /// <summary>
        /// the position of the first weapon icon
        /// </summary>
        public Vector2 weaponIconPosition;

        /// <summary>
        /// the pixel offset of the next health bar
        /// </summary>
        public Vector2 nextHealthBarOffset;
        #endregion

        #region Guy Member
        public BasePlayerCharacter[] guys;
        private Main m;
        #endregion
        public bool isDown()
        {
            return dropDownOffset.Y == 0;
        }

        public Vector2 getPosition()
        {
            return basePosition + dropDownOffset;
        }

        public PlayerInfoBox(int playerIndex, BasePlayerCharacter[] guys, Main m)
            : this(playerIndex, guys, -1, m) { }
        protected Random rnd = Distributions.getRandomGenerator();
        public PlayerInfoBox(int playerIndex, BasePlayerCharacter[] guys, int characterIndex, Main m)
        {
            this.m = m;
            // This sets currentlyPlaying from the index: -1 leaves the box idle, and any index of
            // zero or more marks it as playing.
            this.selectCharacterByIndex(characterIndex);
            this.currentlySelecting = false;
            this.isContinue = false;
            this.playerIndex = playerIndex;
            this.characterIndex = characterIndex;
            this.guys = guys;
            this.characterIndex = characterIndex;
            this.weaponIcons = ResourceManager.getInstance().getSprite("weapon_icons");
            this.continueToken = ResourceManager.getInstance().getSprite("continue_token");
            this.characters = ResourceManager.getInstance().getSprite("hud_characters");
            this.infoBox = ResourceManager.getInstance().getSprite("info_box");
            this.pressStart = ResourceManager.getInstance().getSprite("press_start");
            this.gameOver = ResourceManager.getInstance().getSprite("game_over");
            this.pressStartContinue = ResourceManager.getInstance().getSprite("press_start_continue");
            this.healthBar = ResourceManager.getInstance().getSprite("health_bar");
            this.powerBar = ResourceManager.getInstance().getSprite("power_bar");
            this.playerNumbers = ResourceManager.getInstance().getSprite("hud_player_numbers");
            this.weaponSelectionRing = ResourceManager.getInstance().getSprite("weapon_icon_selection_ring");
            // The box starts raised by its full height, so lower() must run before it reaches
            // isDown().
            this.dropDownOffset = new Vector2(0, -this.infoBox.height);
            // Boxes are laid side by side and centred across a 1280-pixel width, one box-width per
            // player index, 40 pixels down from the top.
            this.basePosition = new Vector2((Main.screenWidth - Main.MAX_PLAYERS * this.infoBox.width) / 2 + playerIndex * this.infoBox.width, 40);
            this.continueTokenPos = new Vector2(75, 13);
            this.characterPosition = new Vector2(164, 7);
            this.healthPosition = new Vector2(15, 45);
            this.powerPosition = new Vector2(14, 102);
            this.startPosition = new Vector2(175, 45);
            this.startContinuePosition = new Vector2(165f, 16);
            this.playerNumberPosition = new Vector2(216, 104);
            this.weaponIconPosition = new Vector2(112, 13);
            this.nextHealthBarOffset = new Vector2(22, 0);
            // The sparks sit at the vertical middle of the power bar. Their X is overwritten every
            // frame in update() to follow the end of the bar.
            powerSparks = new ParticleEffect(
                "fx_spark", true, 50,
                new Vector2(0f, basePosition.Y + powerPosition.Y + powerBar.height / 2f + 1),
                new Vector2(0, 0.05f), 0.2f,
                new Vector2(-0.25f, -0.25f), new Vector2(0.25f, 0.50f), 0, 75);
        }

        public void update(GameInput input)
        {
            if (isContinue)
            {
                // Wraps back to zero before a million, so the int never overflows. The blink phase
                // (timer / 50) may jump once at the wrap.
                continueTimer = continueTimer + 1 < 1000000 ? continueTimer + 1 : 0;
            }
            // Sparks only emit while a character is bound to this box and that character is
            // charging.
            if (characterIndex > -1 && guys[characterIndex].isCharging)
            {
                // This is the filled part of the bar, charge times full width. With a width of 100
                // and a charge of 0.37 it is 37 pixels wide, and the sparks emit at its right
                // edge.
                Rectangle powerBar = new Rectangle(0, 0, (int)(this.powerBar.width * guys[characterIndex].charge), this.powerBar.height);
                powerSparks.position.X = basePosition.X + powerPosition.X + powerBar.Width;
                powerSparks.emit();
            }

            if (input.isButtonPress(playerIndex, Microsoft.Xna.Framework.Input.Buttons.Start))
            {
                // In continue mode, Start spends one continue and re-enters the arena with the
                // same character. With no continues left it pauses the game instead.
                if (isContinue)
                {
                    if (guys[characterIndex].continues > 0)
                    {
                        guys[characterIndex].continues--;
                        guys[characterIndex].inUse = true;
                        guys[characterIndex].enterArena();
                        this.isContinue = false;
                        // This clears the selecting flag and marks the box as playing again with
                        // the character it already had.
                        selectCharacterByIndex(characterIndex);
                    }
                    else
                    {
                        m.setPause(true);
                    }
                }
                else if (!currentlyPlaying && !currentlySelecting)
                {
                    // Start only opens character select for a box that is neither playing nor
                    // already selecting.
                    enableCharacterSelect();
                }
            }
            if (currentlySelecting)
            {
                characters.localFrameIndex = currentlySelecting ? 1 : 0;
                if (input.isButtonPress(playerIndex, BriraVo.MenuSystem.BaseMenu.MENU_SELECT))
                {
                    // A character already taken by another box cannot be picked. The error sound
                    // plays and selection stays open.
                    if (guys[characterIndex].inUse)
                    {
                        SoundManager.getInstance().playSoundEffect("select_character_error");
                    }
                    else
                    {
                        SoundManager.getInstance().playSoundEffect("draw_weapon");
                        // Order matters: the character is reset before it is bound to this player
                        // and marked in use. enterArena runs last, on the fresh state.
                        guys[characterIndex].reset();
                        selectCharacterByIndex(characterIndex);
                        guys[characterIndex].playerIndex = playerIndex;
                        guys[characterIndex].inUse = true;
                        guys[characterIndex].enterArena();
                    }
                }
                else if (input.isButtonPress(playerIndex, BriraVo.MenuSystem.BaseMenu.MENU_BACK))
                {
                    SoundManager.getInstance().playSoundEffect("tick_menu_back");
                    currentlySelecting = false;
                    // Backing out returns the box to the join prompt with no character chosen.
                    characterIndex = -1;
                }
                else if (input.isMenuLeft(playerIndex) || input.isMenuUp(playerIndex))
                {
                    prevAvailableChar();
                }
                else if (input.isMenuRight(playerIndex) || input.isMenuDown(playerIndex))
                {
                    nextAvailableChar();
                }
            }
        }
        /// <summary>
        /// Steps forward with wrap-around past characters that are in use. This never ends if every
        /// character is in use, so at least one must be free.
        /// </summary>
        protected void nextAvailableChar()
        {
            do
            {
                characterIndex++;
                if (characterIndex >= Main.MAX_PLAYERS)
                    characterIndex = 0;
            }
            while (guys[characterIndex].inUse);
        }
        /// <summary>
        /// Mirror of nextAvailableChar, stepping backwards. It has the same requirement that at
        /// least one character is free.
        /// </summary>
        protected void prevAvailableChar()
        {
            do
            {
                characterIndex--;
                if (characterIndex < 0)
                    characterIndex = Main.MAX_PLAYERS - 1;
            }
            while (guys[characterIndex].inUse);
        }
        public void Draw(SpriteBatch batch)
        {
            if (currentlyPlaying)
            {
                infoBox.DrawAtPosition(batch, getPosition(), 1);
                // Each character has two frames in the strip: the even frame is drawn while
                // playing and the odd frame while selecting.
                characters.DrawAtPosition(batch, getPosition() + characterPosition, characterIndex * 2);
                DrawHealth(batch, BasePlayerCharacter.characterColors[characterIndex]);
                DrawWeaponIcons(batch);
                DrawPower(batch);
                DrawContinues(batch);
            }
            else
            {
                this.infoBox.DrawAtPosition(batch, this.getPosition(), 0);
                if (currentlySelecting)
                    this.characters.DrawAtPosition(batch, this.getPosition() + this.characterPosition, this.characterIndex * 2 + 1);
                else
                {
                    if (isContinue)
                    {
                        if (guys[characterIndex].continues <= 0)
                        {
                            gameOver.DrawAtPosition(batch, getPosition() + startPosition, 0);
                        }
                        else
                        {
                            // Blinks the prompt: it is shown for 50 updates and hidden for 50, in
                            // step with the last continue token.
                            if (((continueTimer / 50) % 2) == 0)
                            {
                                pressStartContinue.DrawAtPosition(batch, getPosition() + startContinuePosition, 0);
                            }
                        }
                        DrawContinues(batch);
                    }
                    else
                    {
                        this.pressStart.DrawAtPosition(batch, this.getPosition() + this.startPosition, 0);
                    }
                }
            }
            // The player number is drawn in every state, including join, select, continue and game
            // over.
            playerNumbers.DrawAtPosition(batch, getPosition() + playerNumberPosition, playerIndex);
        }

        protected void DrawWeaponIcons(SpriteBatch batch)
        {
            for (int weaponSlot = 0; weaponSlot < guys[characterIndex].weaponCollection.Length; weaponSlot++)
            {
                if (guys[characterIndex].weaponCollection[weaponSlot] != null)
                {
                    this.DrawIcon(batch, guys[characterIndex].weaponCollection[weaponSlot].groupIndex, weaponSlot, guys[characterIndex].weaponIndex == weaponSlot);
                }
            }
        }
        protected void DrawIcon(SpriteBatch batch, int weaponIndex, int iconIndex, bool selected)
        {
            Vector2 iconPosition = weaponIconPosition;
            // Icons are laid out in a two-column grid with 29 pixels between cells. Slot 3 goes in
            // column 1, row 1, which is 29 pixels right and 29 down.
            iconPosition.X += (iconIndex % 2) * 29;
            iconPosition.Y += (iconIndex / 2) * 29;
            if (selected)
                weaponSelectionRing.DrawAtPosition(batch, getPosition() + iconPosition);
            weaponIcons.Draw(batch, getPosition() + iconPosition, weaponIndex);
        }

        protected void DrawContinues(SpriteBatch batch)
        {
            Vector2 offset = Vector2.Zero;
            for (int i = 0; i < guys[characterIndex].continues; i++)
            {
                // While awaiting a continue, the last token blinks in antiphase with the prompt,
                // so the token that Start would spend flashes.
                if (i == guys[characterIndex].continues - 1 && isContinue && (continueTimer / 50) % 2 == 1)
                {
                    return;
                }
                this.continueToken.DrawAtPosition(batch, getPosition() + continueTokenPos + offset, Color.White);
                // Tokens run leftwards from continueTokenPos, each 1.25 token widths apart.
                offset.X -= continueToken.width * 1.25f;
            }
        }
        public void DrawPower(SpriteBatch batch)
        {
            BasePlayerCharacter guy = guys[characterIndex];
            Rectangle powerBar = new Rectangle(0, 0, (int)(this.powerBar.width * guy.charge), this.powerBar.height);
            this.powerBar.Draw(batch, this.getPosition() + this.powerPosition, 0, 0, 1, powerBarColors[guys[characterIndex].getPowerLevel()], powerBar);
            powerSparks.Draw(batch);
        }

        public void DrawHealth(SpriteBatch batch, Color color)
        {
            if (!guys[characterIndex].inUse || !guys[characterIndex].isAlive())
                return;
            // Health is treated as a fraction of four bars. At 0.6 health, 2.4 gives two full bars
            // and a third bar 40% filled.
            int barCount = (int)(guys[characterIndex].health * maxHealthBarCount);
            for (int i = 0; i < barCount; i++)
            {
                healthBar.DrawAtPosition(batch, getPosition() + healthPosition + i * nextHealthBarOffset, color);
            }
            float percentageVisible = guys[characterIndex].health * maxHealthBarCount - barCount;
            if (percentageVisible > 0)
            {
                // The partial bar keeps its bottom portion and is drawn shifted down by the same
                // amount, so it fills upward. The +1 keeps a sliver visible when rounding would
                // cut it off.
                int adjY = (int)(healthBar.height - (percentageVisible * healthBar.height));
                Rectangle src = new Rectangle(0, adjY, healthBar.width, (int)(percentageVisible * healthBar.height) + 1);
                healthBar.Draw(batch, getPosition() + healthPosition + barCount * nextHealthBarOffset + new Vector2(0, adjY), 0, 0, 1, color, src);
            }
        }

        public void reset() { reset(true); }
        /// <summary>
        /// With raise false, the box keeps its position, character and continue state and only
        /// clears the playing and selecting flags. displayContinue uses it that way.
        /// </summary>
        public void reset(bool raise)
        {
            if (raise)
            {
                this.dropDownOffset.Y = -this.infoBox.height;
                this.isContinue = false;
                this.characterIndex = -1;
            }
            this.currentlyPlaying = false;
            this.currentlySelecting = false;
        }

        /// <summary>
        /// Drops this box up
        /// </summary>
        public bool raise()
        {
            this.dropDownOffset.Y -= 1;
            // The raised limit sits 42 pixels above the fully hidden position of minus the box
            // height.
            if (this.dropDownOffset.Y < -this.infoBox.height - 33-7-2)
            {
                this.dropDownOffset.Y = -this.infoBox.height - 33-7-2;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Raeses this box down to its default state
        /// </summary>
        public bool lower()
        {
            this.dropDownOffset.Y += 1;
            // Clamps at zero, the fully lowered position tested by isDown(), and reports that the
            // target was reached.
            if (this.dropDownOffset.Y >= 0)
            {
                this.dropDownOffset.Y = 0;
                return true;
            }
            return false;
        }

        public void enableCharacterSelect()
        {
            if (currentlyPlaying)
            {
                return;
            }
            currentlySelecting = true;
            characterIndex = playerIndex;
            // Starts from the character matching the player number and moves forward to the first
            // free one. If all are in use, it stops on an in-use character after MAX_PLAYERS
            // tries.
            for (int i = 0; i < Main.MAX_PLAYERS && guys[characterIndex].inUse; i++)
            {
                characterIndex = (playerIndex + i) % Main.MAX_PLAYERS;
            }
        }

        public void selectCharacterByIndex(int characterIndex)
        {
            this.currentlySelecting = false;
            this.characterIndex = characterIndex;
            this.currentlyPlaying = (this.characterIndex >= 0);
        }

        public void displayContinue()
        {
            reset(false);
            this.isContinue = true;
        }
    }
}
