/*
 * Lets a player spell a quest name on an on-screen letter grid, by pad or keyboard, with
 * auto-completion from the input field, then starts the character transition with the trimmed
 * name. update reads one player's inputs and handles at most one grid action per call. Letters go
 * through select, which appends to the field and flips the letter case: uppercase at the start and
 * after a space, lowercase after typing. Draw shows the headers, the grid, the typed text with a
 * blinking cursor, the gray completion tail and its popup.
 */
using System;
using BriraVo.Sprites.Fonts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Util;
using Microsoft.Xna.Framework.Input;

namespace BriraVo.MenuSystem.QuestSelection {
	public class SelectQuestMenu : KeyboardMenu {
        private static float headerTopScale = 1;
        private static float headerBotScale = 0.65f;
        private static int headerBotMargin = 100;
        private static String headerTop = "Name Your Quest";
        private static String headerBot = "The quest name uniquely defines a stage. To replay a stage, simply enter its quest name again. Entering quest names is the key to discovering, revisiting, and sharing awesomely bouncy stages!";
        public static Color selectQuestColorA = new Color(165, 122, 240);
        public static Color selectQuestColorB = Color.Orange;
        public InputField input;
        protected AutoCompPopup popup;
        /// <summary>
        /// These positions are static, so every new menu rewrites the header positions for all
        /// instances.
        /// </summary>
        private static Vector2 headerTopPos;
        private static Vector2 headerBotPos;
        protected bool[] keyboardEntries;
        protected Vector2 popupPosition;
        protected int cursorBlink;

        public int playerInControl;

        public SelectQuestMenu(SpriteFontBase font) : base(font, new Vector2(320, 400)) {
            input = new InputField();
            input.setPos(new Vector2((Main.screenWidth - input.width) / 2, 275));

            // Centres the text vertically inside the field, and the popup shares that baseline.
            input.textPos.Y += (input.height - font.height) / 2;
            popupPosition.Y = input.textPos.Y;
            popup = new AutoCompPopup();

            keyboardEntries = new bool[39];

            // The top header is centred horizontally at y 70; the lower one starts at the left
            // margin, one scaled line below.
            headerTopPos = new Vector2((Main.screenWidth - font.getStringWidth(headerTop) * headerTopScale) / 2, 70);
            headerBotPos = new Vector2(headerBotMargin, headerTopPos.Y + font.height * headerTopScale);

            reset();
        }

        public override void reset() {
            input.value = "";
            selectedRow = 1;
            selectedCol = 0;
            input.reset();
            for (int i = 0; i < keyboardEntries.Length; i++) {
                keyboardEntries[i] = false;
            }
            // Forces uppercase for the first letter of a new name.
            if (isLowerCase()) {
                toggleCase();
            }
        }

        public override void Draw(SpriteBatch batch) {
            if (demoMessageDisplayed) {
                DemoScreen.getInstance().showDemoScreen(batch);
                return;
            }
            font.DrawString(batch, headerTopPos, 0, headerTop, selectQuestColorA, headerTopScale);
            font.DrawString(batch, headerBotPos, Main.screenWidth - headerBotMargin, headerBot, selectQuestColorB, headerBotScale);

            for (int i = 0; i < items.Length; i++) {
                // Cell i sits at column i % gridWidth and row i / gridWidth: with gridWidth 10,
                // item 13 is column 3, row 1.
                letterPos.X = position.X + (i % gridWidth) * font.width;
                letterPos.Y = position.Y + (i / gridWidth) * font.height;
                font.DrawShadowString(batch, letterPos, Main.screenWidth, items[i].label, i == getSelectedIndex() ? items[i].selectedColor : items[i].deselectedColor, 0.75f);
            }

            input.DrawAtPosition(batch, input.pos);

            #region Text cursor per tick
            // cursorBlink counts updates, so the cursor is hidden for 16 updates, then shown for
            // 16.
            if (cursorBlink / 16 % 2 == 1) {
                font.DrawString(batch, new Vector2(input.textPos.X + font.getStringWidth(input.value), input.textPos.Y + 32), Main.screenWidth, "-", Color.Black);
            }
            #endregion

            font.DrawString(batch, input.textPos, Main.screenWidth, input.value, Color.Black);
            Vector2 autoPosition = input.textPos;
            autoPosition.X += font.getStringWidth(input.value);

            // The gray tail is the rest of the current completion, and the popup is placed right
            // after it.
            if (input.autoCompleteValues != null && input.autoCompleteValues.Count > 0) {
                String lastPart = input.getEndOfAutoWord();
                font.DrawString(batch, autoPosition, Main.screenWidth, lastPart, Color.Gray);
                popupPosition.X = input.textPos.X + font.getStringWidth(input.value + lastPart);

                popup.DrawAtPosition(batch, popupPosition, input.getPopupFrame());
            }
        }

        public override void select(Main m, int whoSelectedIndex) {
            // The last grid item switches the letter case instead of typing.
            if (getSelectedIndex() == items.Length - 1) {
                toggleCase();
                return;
            }

            // Item 29 types a space rather than its label. Any key is rejected when the text would
            // reach InputField.maxStringLength in drawn width.
            string attempt = input.value + (getSelectedIndex() == 29 ? " " : items[getSelectedIndex()].label);
            if (font.getStringWidth(attempt) >= InputField.maxStringLength) return;

            if (getSelectedIndex() == 29) {

                // A space is never doubled, and the next letter becomes uppercase.
                if (!input.isCurrentLetterSpace()) {
                    input.append(font, " ");
                }
                if (isLowerCase()) {
                    toggleCase();
                }
            } else {
                input.append(font, items[getSelectedIndex()].label);

                // After typing in uppercase, the case drops to lowercase unless
                // isPreviousLetterUpper holds.
                if (!isLowerCase() && !input.isPreviousLetterUpper()) {
                    toggleCase();
                }
            }
        }

        public override void update(Main m, GameInput ginput ) {
            if (demoMessageDisplayed) {
                // While the demo message shows, only a select press is read, to close it.
                if (ginput.isButtonPress(MENU_SELECT)) {
                    demoMessageDisplayed = false;
                }
                return;
            }

            cursorBlink++;
            // Wraps the counter so it never overflows.
            cursorBlink %= 100000;

            // Physical keys are handled first, so a key press and a pad action can both act in the
            // same update.
            handleKeyboardInput(m, ginput );

            #region keyboard entry detection
            bool up = ginput.isMenuUp(playerInControl);
            bool down = ginput.isMenuDown(playerInControl);
            bool left = ginput.isMenuLeft(playerInControl);
            bool right = ginput.isMenuRight(playerInControl);
            bool delete = ginput.isButtonPress(playerInControl, MENU_DELETE) || ginput.isKeyPress(Keys.Back);
            bool select = ginput.isButtonPress(playerInControl, MENU_SELECT);
            // Unlike most of the other checks, the back button is read without playerInControl.
            bool back =  ginput.isButtonPress(MENU_BACK) || ginput.isKeyPress(Keys.Escape);
            bool nextAuto = ginput.isButtonPress(playerInControl, Buttons.RightShoulder) || ginput.isKeyPress(Keys.OemPlus);
            bool previousAuto = ginput.isButtonPress(playerInControl, Buttons.LeftShoulder) || ginput.isKeyPress(Keys.OemMinus);
            bool nextPhrase = ginput.isButtonPress(playerInControl, Buttons.Y) || ginput.isKeyPress(Keys.Tab);
            bool start = ginput.isButtonPress(playerInControl, Buttons.Start) || ginput.isKeyPress(Keys.Enter);
            #endregion

            if (Main.isDemo && demoMessageDisplayed) {
                if (select || back) {
                    demoMessageDisplayed = false;
                }
                return;
            }

            if (start) {
                // A blank or all-space name does nothing. In the demo, the error sound plays once
                // and the message stays up.
                if ( input.value.Trim().Length > 0 ) {
                    if (Main.isDemo) {
                        if (!demoMessageDisplayed) {
                            SoundManager.getInstance().playSoundEffect("select_character_error");
                        }
                        demoMessageDisplayed = true;
                        return;
                    }
                    m.transitionFromMenuToChar(input.value.Trim(), playerInControl);
                }
                return;
            }

            // The else-if chain lets only one of these actions run per update, in this order of
            // priority.
            if (nextAuto) {
                input.nextAutoCompleteValue();
                return;
            } else if (previousAuto) {
                input.prevAutoCompleteValue();
            } else if (nextPhrase) {
                // Accepts the whole shown completion into the field and clears the suggestions,
                // then returns to uppercase.
                input.value = input.value + input.getEndOfAutoWord();
                input.clearAutoComplete();
                if (isLowerCase()) {
                    toggleCase();
                }
            } else if (up) {
                // Row and column moves wrap around, so moving up from row 0 lands on the last row.
                selectedRow--;
                if (selectedRow < 0) {
                    selectedRow = gridHeight - 1;
                }
            } else if (down) {
                selectedRow++;
                if (selectedRow >= gridHeight) {
                    selectedRow = 0;
                }
            } else if (left) {
                selectedCol--;
                if (selectedCol < 0) {
                    selectedCol = gridWidth - 1;
                }
            } else if (right) {
                selectedCol++;
                if (selectedCol >= gridWidth) {
                    selectedCol = 0;
                }
            } else if (delete) {
                bool toggleCase = false;
                // Deleting the only character while in lowercase switches back to uppercase
                // afterwards, so an emptied field starts with a capital.
                if (input.value.Length == 1) {
                    if (isLowerCase()) {
                        toggleCase = true;
                    }
                }

                input.delete(font);

                if (toggleCase) {
                    this.toggleCase();
                }
            } else if (select) {
                this.select(m, playerInControl);
            } else if (back) {
                m.titleScreen.menuIndex = 0;
            }
        }

        protected void handleKeyboardInput(Main m, GameInput ginput) {
            for (int i = 0; i < KeyboardMenu.keys.Length; i++) {
                if (ginput.isKeyPress(KeyboardMenu.keys[i])) {
                    // Key i of KeyboardMenu.keys selects grid cell i, using the same column and
                    // row split as Draw. The break stops after the first pressed key.
                    selectedCol = i % gridWidth;
                    selectedRow = i / gridWidth;
                    this.select(m, playerInControl);
                    break;
                }
            }
        }
    }
}
