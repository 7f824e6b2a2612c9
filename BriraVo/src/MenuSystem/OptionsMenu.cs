/*
 * Runs the options menu. It edits a working copy of the save data instead of Main.saveData, which
 * it only reads. loadMenuData copies Main.saveData in and spreads it into per-player invert and
 * vibration indexes and shared SFX and music indexes. Selecting a row enters modification mode,
 * where input changes only that row, and leaving it writes the indexes back into the copy through
 * updateLocalSaveData; changesWereMade then compares the copy with Main.saveData. While
 * storage-device selection runs, update waits, then reloads the save and the menu values on a
 * later frame.
 */
using System;
using System.Collections.Generic;
using BriraVo.Util;
using BriraVo.Collisions;
using DataTypes;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites.Fonts;
using BriraVo.Sprites;

namespace BriraVo.MenuSystem
{
    /// <summary>
    /// The menu that holds game configuration options
    /// </summary>
    public class OptionsMenu : BaseMenu
    {
        /// <summary>
        /// Row positions within menuList and the row tags given to each MenuItem; INDEX_CLEAR must
        /// stay last, because Draw handles the last item separately.
        /// </summary>
        public const int INDEX_INVERT = 0;
        public const int INDEX_VIBRATION = 1;
        public const int INDEX_SFX = 2;
        public const int INDEX_MUSIC = 3;
        public const int INDEX_STORAGE = 4;
        public const int INDEX_CLEAR = 5;

        /// <summary>
        /// Order must match the INDEX constants above.
        /// </summary>
        public static String[] menuList = {
                                              "Invert Controls",
                                              "Vibration",
                                              "SFX Volume",
                                              "Music Volume",
                                              "Select Storage Device",
                                              "Clear Recent Quest List"
        };

        /// <summary>
        /// Index 0 is Off and 1 is On; each entry of invIndexes points into this array.
        /// </summary>
        public static MenuItem[] invValues = { new MenuItem("Off", INDEX_INVERT), new MenuItem("On", INDEX_INVERT)};
        /// <summary>
        /// In normal use the top reachable index is 1; the third entry is reached only through the
        /// rare condition in update. Vibration strength is index / 2, so 0, 0.5 or 1.
        /// </summary>
        public static MenuItem[] vibValues = { new MenuItem("Off", INDEX_VIBRATION), new MenuItem("On", INDEX_VIBRATION), new MenuItem("\x7F", INDEX_VIBRATION) };
        /// <summary>
        /// Twelve entries, indexes 0 to 11. Stepping normally stops at index 10, and index 11 is
        /// reached only when a 1-in-chanceAtSecretVolume draw succeeds on that press.
        /// </summary>
        public static MenuItem[] sfxValues = { new MenuItem("Off", INDEX_SFX), new MenuItem("1", INDEX_SFX), new MenuItem("2", INDEX_SFX), new MenuItem("3", INDEX_SFX), new MenuItem("4", INDEX_SFX), new MenuItem("5", INDEX_SFX), new MenuItem("6", INDEX_SFX), new MenuItem("7", INDEX_SFX), new MenuItem("8", INDEX_SFX), new MenuItem("9", INDEX_SFX), new MenuItem("10", INDEX_SFX), new MenuItem("11", INDEX_SFX) };
        /// <summary>
        /// Same layout and limits as sfxValues.
        /// </summary>
        public static MenuItem[] musicValues = { new MenuItem("Off", INDEX_MUSIC), new MenuItem("1", INDEX_MUSIC), new MenuItem("2", INDEX_MUSIC), new MenuItem("3", INDEX_MUSIC), new MenuItem("4", INDEX_MUSIC), new MenuItem("5", INDEX_MUSIC), new MenuItem("6", INDEX_MUSIC), new MenuItem("7", INDEX_MUSIC), new MenuItem("8", INDEX_MUSIC), new MenuItem("9", INDEX_MUSIC), new MenuItem("10", INDEX_MUSIC), new MenuItem("11", INDEX_MUSIC)};
        
        /// <summary>
        /// Horizontal distance between player columns; also used to center the player number sprite
        /// within a column.
        /// </summary>
        private const float valSpacing = 120f;

        private const float playerNumberScale = 0.5f;

        /// <summary>
        /// Draw range for the extra top volume step: a press at the normal top succeeds when
        /// Next(32) returns 0, one time in 32.
        /// </summary>
        private int chanceAtSecretVolume = 32;

        /// <summary>
        /// Working copy edited by this menu; exposed through getLocalSaveData.
        /// </summary>
        private SaveData localSaveData;

        public int[] invIndexes;
        public int[] vibIndexes;
        public int sfxIndex;
        public int musicIndex;
        /// <summary>
        /// -1 means no row is being edited; otherwise it holds the INDEX of the row being edited.
        /// </summary>
        private int modifyingIndex;

        /// <summary>
        /// Set once quests are cleared; draws the clear row disabled and counts as a change in
        /// changesWereMade until resetDeleteIndicator.
        /// </summary>
        private bool deleteIndicator;

        private Vector2 valPos;
        private Vector2 vibPos;

        /// <summary>
        /// Per-player direction flags, cleared and refilled on each update while a row is being
        /// edited.
        /// </summary>
        private bool[] ups = new bool[Main.MAX_PLAYERS];
        private bool[] downs = new bool[Main.MAX_PLAYERS];

        private Sprite playerNumbers = ResourceManager.getInstance().getSprite("player_cursors");
        /// <summary>
        /// Refreshed on every update and read by Draw, so a disconnected player's value is never
        /// drawn highlighted.
        /// </summary>
        private bool[] connectedControllers;
        private Vector2 playerNumberOffset;

        /// <summary>
        /// Remembers that device selection was running on an earlier update, so its end can be
        /// detected once.
        /// </summary>
        private bool wasGuideVisible;
        private bool storageWasChanged;

        /// <summary>
        /// Indexes start at zero until loadMenuData copies real settings in.
        /// </summary>
        public OptionsMenu(SpriteFontBase font, int vertOffset, int horizOffset)
            : base(font, new Vector2(horizOffset, vertOffset), false, menuList, defaultMenuColor, defaultMenuColorSelected)
        {
            resetDeleteIndicator();
            modifyingIndex = -1;

            valPos = Vector2.Zero;
            vibPos = Vector2.Zero;

            localSaveData = new SaveData();

            invIndexes = new int[Main.MAX_PLAYERS];
            vibIndexes = new int[Main.MAX_PLAYERS];

            // X centers the sprite in a valSpacing-wide column using the sprite's unscaled width,
            // and Y raises it by its scaled height; a 40 × 32 sprite gives (40, -16).
            playerNumberOffset = new Vector2((valSpacing - playerNumbers.width) / 2f, -playerNumbers.height * playerNumberScale);
            connectedControllers = new bool[Main.MAX_PLAYERS];
        }

        /// <summary>
        /// True for any modifyingIndex of 0 or above.
        /// </summary>
        public bool isCurrentlyModifying()
        {
            return modifyingIndex > -1;
        }

        public override void update(Main m, GameInput input)
        {
            // Nothing runs while the loading screen is shown, including the storage reload below.
            if (Main.loadingScreen.active)
            {
                return;
            }

            // Device selection ran before and has now ended: reload the save, flag the menu for a
            // reload, and leave modification, which first writes the current indexes into the
            // copy.
            if (wasGuideVisible && !SaveManager.getInstance().isCurrentlySelectingDevice())
            {
                wasGuideVisible = false;
                SaveManager.getInstance().load();
                storageWasChanged = true;
                exitModification();
            }
            else if (SaveManager.getInstance().isCurrentlySelectingDevice())
            {
                // While the device picker runs, input is not handled at all.
                wasGuideVisible = true;
                return;
            }

            // If load left the loading screen active, this waits until it closes, since the check
            // at the top returns early until then.
            if (!Main.loadingScreen.active && storageWasChanged)
            {
                storageWasChanged = false;
                // Overwrites the copy from Main.saveData, then returns so this update's input does
                // not change the freshly loaded values.
                loadMenuData();
                return;
            }

            // Assumes currentGamePads has no more entries than Main.MAX_PLAYERS, the size of
            // connectedControllers.
            for (int i = 0; i < input.currentGamePads.Length; i++)
            {
                connectedControllers[i] = input.currentGamePads[i].IsConnected;
            }

            if (isCurrentlyModifying() )
            {
                bool left = false;
                bool right = false;
                bool select = false;
                for (int i = 0; i < Main.MAX_PLAYERS; i++)
                {
                    ups[i] = false;
                    downs[i] = false;
                }
                for (int i = 0; i < Main.MAX_PLAYERS; i++)
                {
                    // Left or up counts as "up" and right or down as "down" for that player; left
                    // and right record whether any player pressed either.
                    if (input.isMenuLeft(i) || input.isMenuUp(i))
                    {
                        ups[i] = true;
                        left = true;
                    }
                    if (input.isMenuRight(i) || input.isMenuDown(i))
                    {
                        downs[i] = true;
                        right = true;
                    }
                    // Called without a player index, so it gives the same answer on every pass of
                    // the loop.
                    if (input.isButtonPress(MENU_SELECT))
                    {
                        select = true;
                    }
                }
                // Select is handled before any value change, so a press on the same update only
                // leaves modification.
                if (select)
                {
                    exitModification();
                    return;
                }
                if (modifyingIndex == INDEX_INVERT)
                {
                    for (int i = 0; i < Main.MAX_PLAYERS; i++)
                    {
                        // Invert goes Off to On on "down" and back on "up", held to 0..1 for each
                        // player separately.
                        if (downs[i] && invIndexes[i] < invValues.Length - 1)
                        {
                            invIndexes[i]++;
                            SoundManager.getInstance().playSoundEffect("tick_menu", 
                                SoundManager.getInstance().getEffectVolume(localSaveData.sfxVolume), 0f);
                        }
                        else if (ups[i] && invIndexes[i] > 0)
                        {
                            invIndexes[i]--;
                            SoundManager.getInstance().playSoundEffect("tick_menu", 
                                SoundManager.getInstance().getEffectVolume(localSaveData.sfxVolume), 0f);
                        }
                    }
                }
                else if (modifyingIndex == INDEX_VIBRATION)
                {
                    for (int i = 0; i < Main.MAX_PLAYERS; i++)
                    {
                        // Here "up" raises the index. The limit is normally Length − 2 = 1; it
                        // becomes 2 only if Next(256) returns 0, all is unlocked and hasWords is
                        // true. Short-circuiting skips the later checks when the draw fails. For
                        // example, from index 1 with all three holding, 1 < 2, so the index moves
                        // to 2 and vibrates at 1.0.
                        if (ups[i] && vibIndexes[i] < vibValues.Length - ((Distributions.getRandomGenerator().Next(256) == 0 && Main.saveData.isAllUnlocked() && hasWords())? 1 : 2))
                        {
                            vibIndexes[i]++;
                            // Vibrates at the new level as feedback: index 1 gives 0.5 on both
                            // motors.
                            VibrationManager.getInstance().vibrate(i, 
                                vibIndexes[i]/2f,
                                vibIndexes[i]/2f);
                        }
                        else if (downs[i] && vibIndexes[i] > 0)
                        {
                            vibIndexes[i]--;
                            VibrationManager.getInstance().vibrate(i,
                                vibIndexes[i] / 2f,
                                vibIndexes[i] / 2f);
                        }
                    }
                }
                else if (modifyingIndex == INDEX_SFX)
                {
                    // Any player's left or up raises SFX. At index 10 the limit is 10 unless
                    // Next(32) returns 0, in which case it is 11 and the index moves to 11; if the
                    // press fails, the right branch is still checked.
                    if (left && sfxIndex < sfxValues.Length - ((Distributions.getRandomGenerator().Next(chanceAtSecretVolume) == 0) ? 1 : 2))
                    {
                        sfxIndex++;
                        // Plays the tick at the new level, so the player hears the chosen volume.
                        SoundManager.getInstance().playSoundEffect("tick_menu",
                            SoundManager.getInstance().getEffectVolume(sfxIndex), 0f);
                    }
                    else if (right && sfxIndex > 0)
                    {
                        sfxIndex--;
                        SoundManager.getInstance().playSoundEffect("tick_menu",
                            SoundManager.getInstance().getEffectVolume(sfxIndex), 0f);
                    }
                }
                else if (modifyingIndex == INDEX_MUSIC)
                {
                    // Same limits as SFX, but with no tick sound.
                    if (left && musicIndex < musicValues.Length - ((Distributions.getRandomGenerator().Next(chanceAtSecretVolume) == 0) ? 1 : 2))
                    {
                        musicIndex++;
                    }
                    else if (right && musicIndex > 0)
                    {
                        musicIndex--;
                    }

                    // Runs on every update while music is edited, so the new level is heard at
                    // once.
                    SoundManager.getInstance().setMusicVolume(musicIndex);
                }
                else if (modifyingIndex == INDEX_STORAGE)
                {
                    // Starts the device picker only if none is already running; the checks at the
                    // top of update then take over until it closes.
                    if (!SaveManager.getInstance().isCurrentlySelectingDevice() && !SaveManager.getInstance().isGuideVisible())
                    {
                        SaveManager.getInstance().selectStorageDevice();
                    }
                }
            }

            else
            {
                // Outside modification, input goes to BaseMenu.update.
                base.update(m, input);
            }
        }

        /// <summary>
        /// True if any recent quest in the working copy contains one of a fixed list of words;
        /// consulted only for the extra vibration step.
        /// </summary>
        private bool hasWords()
        {
            return localSaveData.recentQuestContainsWord("fuck") ||
                localSaveData.recentQuestContainsWord("cunt") ||
                    localSaveData.recentQuestContainsWord("shit") ||
                    localSaveData.recentQuestContainsWord("piss") ||
                    localSaveData.recentQuestContainsWord("cock") ||
                    localSaveData.recentQuestContainsWord("tits") ||
                    localSaveData.recentQuestContainsWord("sex");
        }

        public override void select(Main m, int whoSelectedIndex)
        {
            // The clear row empties the quest list in the working copy at once and never enters
            // modification.
            if (selectedIndex == INDEX_CLEAR)
            {
                localSaveData.clearQuests();
                deleteIndicator = true;
            }
            else if (isCurrentlyModifying())
            {
                exitModification();
            }
            else
            {
                // Starts editing the selected row; for the storage row, the next update opens the
                // device picker.
                modifyingIndex = selectedIndex;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            // Draws every row except the last, highlighting the one being edited; the last row is
            // drawn below.
            for (int i = 0; i < items.Length-1; i++)
            {
                if (i == modifyingIndex)
                {
                    items[i].DrawHighlighted(batch, font, position, 0);
                }
                else
                {
                    items[i].Draw(batch, font, position, 0, i == getSelectedIndex());
                }
            }
            if (deleteIndicator)
            {
                // After the quest list has been cleared, the clear row is drawn disabled.
                items[items.Length-1].DrawDisabled(batch, font, position, 0, (items.Length - 1 == getSelectedIndex()));
            }
            else
            {
                items[items.Length - 1].Draw(batch, font, position, 0, (items.Length - 1 == getSelectedIndex()));
            }

            // Reset on each draw: values start 400 to the right of the menu, and vibPos moves by
            // valSpacing per player, so player 2 draws at 400 + 240 = 640.
            valPos.X = 400;
            valPos.Y = 0;

            vibPos.X = 0;
            vibPos.Y = 0;

            for (int i = 0; i < Main.MAX_PLAYERS; i++)
            {
                // Invert and vibration values get the same base position, and each MenuItem
                // carries its own row index. They are highlighted only while their row is edited
                // and that player's controller is connected.
                invValues[invIndexes[i]].Draw(batch, font, position + valPos + vibPos, (centeredX) ? (int)position.X : 0, modifyingIndex == OptionsMenu.INDEX_INVERT && connectedControllers[i]);
                vibValues[vibIndexes[i]].Draw(batch, font, position + valPos + vibPos, (centeredX) ? (int)position.X : 0, modifyingIndex == OptionsMenu.INDEX_VIBRATION && connectedControllers[i]);

                playerNumbers.Draw(batch, position + valPos + vibPos + playerNumberOffset, i, 0, playerNumberScale, defaultMenuColor);

                vibPos.X += valSpacing;
            }
            // SFX and music are shared settings, so they are drawn once, without a player offset.
            sfxValues[sfxIndex].Draw(batch, font, valPos + position, (centeredX) ? (int)position.X : 0, modifyingIndex == INDEX_SFX);
            musicValues[musicIndex].Draw(batch, font, valPos + position, (centeredX) ? (int)position.X : 0, modifyingIndex == INDEX_MUSIC);
        }

        public bool changesWereMade()
        {
            // A change exists if no save is loaded, if the options differ, or if quests were
            // cleared.
            return Main.saveData == null || !Main.saveData.EqualsOptions(localSaveData) || deleteIndicator;
        }

        public void loadMenuData()
        {
            // Copies Main.saveData into the working copy, then spreads it into the indexes, then
            // calls setMusicVolume with no argument after any music preview set through
            // setMusicVolume(musicIndex).
            localSaveData.deepCopy(Main.saveData);
            updateMenuValues();
            SoundManager.getInstance().setMusicVolume();
        }

        public SaveData getLocalSaveData()
        {
            return localSaveData;
        }

        public void resetDeleteIndicator()
        {
            deleteIndicator = false;
        }

        /// <summary>
        /// The only path from the indexes back into localSaveData, so edits count in
        /// changesWereMade only after this runs.
        /// </summary>
        public void exitModification()
        {
            modifyingIndex = -1;
            updateLocalSaveData();
        }

        /// <summary>
        /// Inverse of updateLocalSaveData; the save data arrays must be at least Main.MAX_PLAYERS
        /// long.
        /// </summary>
        private void updateMenuValues()
        {
            for (int i = 0; i < invIndexes.Length; i++)
            {
                invIndexes[i] = localSaveData.invertControllers[i];
            }
            for (int i = 0; i < vibIndexes.Length; i++)
            {
                vibIndexes[i] = localSaveData.vibration[i];
            }
            sfxIndex = localSaveData.sfxVolume;
            musicIndex = localSaveData.musicVolume;
        }

        private void updateLocalSaveData()
        {

            for (int i = 0; i < invIndexes.Length; i++)
            {
                localSaveData.invertControllers[i] = invIndexes[i];
            }
            for (int i = 0; i < vibIndexes.Length; i++)
            {
                localSaveData.vibration[i] = vibIndexes[i];
            }
            localSaveData.sfxVolume = sfxIndex;
            localSaveData.musicVolume = musicIndex;
        }
    }
}
