/*
 * Builds and runs one track: a name-seeded row of nature, town and castle arenas placed side by
 * side, each one arena width further right. The constructor publishes the track through the static
 * latestTrack, which the static offset and current-arena helpers read. update drives the title
 * fade, the switch to the next arena when the camera asks for it, the music and the victory
 * screen, and returns the current arena's position. Draw paints the current arena and, while the
 * camera scrolls, the next one.
 */
using System;
using System.Collections.Generic;
using BriraVo.Levels.TileMaps;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Sprites;
using BriraVo.Util;
using BriraVo.HUD;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using BriraVo.Levels.Arenas;
using BriraVo.Sprites.Fonts;
using BriraVo.MenuSystem;
using BriraVo.Sprites.Enemies;
using BriraVo.MenuSystem.ExtraScreens;
using BriraVo.Sprites.Weapons;

namespace BriraVo.Levels {
    public class Track {
        /// <summary>
        /// Starts as a placeholder from the private constructor, whose arenas array is null until a
        /// real track is constructed or reset.
        /// </summary>
        public static Track latestTrack = new Track();
        public HeadsUpDisplay hud;
        public TrackTitleScreen title;
        public TrackVictoryScreen victory;
        public bool active;
        public Arena[] arenas;
        private TileSet[] tileSets;
        public int location;
        /// <summary>
        /// Holds the arena music index last started. update starts a new track whenever
        /// musicTrackIndex differs from it, and -1 in both means nothing is queued.
        /// </summary>
        private int musicTrackIndexPrev = -1;
        private int musicTrackIndex = -1;
        public bool inTransition;
        public bool victoryFlag;

        public void setVictory(Main m, BasePlayerCharacter[] guys) {
            // Runs once, because victoryFlag stays set until reset.
            if (!victoryFlag) {
                // Living players fill the first slots, and enemy types follow, shifted by the
                // player count: with 4 players, an enemy of type 2 sets victors[6].
                bool[] victors = new bool[8];
                bool[] weapons = new bool[14];

                for (int i = 0; i < guys.Length; i++) {
                    victors[i] = false;
                    if (guys[i].isAlive()) {
                        victors[i] = true;
                        for (int j = 0; j < guys[i].weaponCollection.Length; j++) {
                            if (guys[i].weaponCollection[j] != null) {
                                weapons[guys[i].weaponCollection[j].getType()] = true;
                            }
                        }
                    }
                }

                // Every enemy type placed in any arena is marked, with no check on whether it was
                // defeated.
                for (int i = 0; i < arenas.Length; i++) {
                    for (int j = 0; j < arenas[i].enemies.Length; j++) {
                        victors[arenas[i].enemies[j].enemyType + guys.Length] = true;
                    }
                }
                victory.activate(m, title.trackName, victors, weapons, guys);
                victoryFlag = true;
            }
        }

        public static int getArenaWidth() {
            return BriraVo.Levels.TileMaps.TileMap.defaultColumns * TileSet.DEFAULT_TILE_WIDTH_INT;
        }

        public static int getArenaHeight() {
            return BriraVo.Levels.TileMaps.TileMap.defaultRows * TileSet.DEFAULT_TILE_HEIGHT_INT;
        }

        public static int getArenaOffset() {
            // Once victory is flagged, every caller gets 0 instead of the current arena's offset.
            if (latestTrack.victoryFlag) {
                return 0;
            }
            return getArenaOffset(latestTrack.location);
        }

        public static int getArenaOffset(int arenaIndex) {
            // Arena i starts i widths to the right, so index 2 gives twice getArenaWidth().
            return getArenaWidth() * arenaIndex;
        }

        public static Arena getCurrentArena() {
            return latestTrack.arenas[latestTrack.location];
        }

        private Track() {
        }

        public Track(String trackName, HeadsUpDisplay hud, TileSet[] tileSets, GraphicsDevice gd, SpriteFontBase font) {
            // Hashes the upper-cased name into a seed, so a name yields the same track whatever
            // its letter case. Each character code is weighted by its position and the sum is kept
            // below 9973, then multiplied by the length: "AB" gives 65 * 0 + 66 * 1 = 66, times 2
            // = 132.
            String upperName = trackName.ToUpper();
            int mod = 9973;
            int val = 0;
            for (int i = 0; i < upperName.Length; i++) {
                val = (val + ((int)upperName[i] * i)) % mod;
            }
            val *= upperName.Length;
            Random localRnd = new Random(val);

            this.hud = hud;
            active = false;
            title = new TrackTitleScreen(font, trackName);
            location = 0;
            this.tileSets = tileSets;
            victoryFlag = false;
            victory = new TrackVictoryScreen();

            // Every layout choice draws from localRnd in a fixed order, the three counts first and
            // then one seed per arena; changing that order or the number of draws changes the
            // track that every name produces.
            int nature = Util.Distributions.getArenaCount(localRnd.Next(), Arena.NATURE);
            int town = Util.Distributions.getArenaCount(localRnd.Next(), Arena.TOWN);
            int castle = Util.Distributions.getArenaCount(localRnd.Next(), Arena.CASTLE);

            // Arenas are laid out nature first, then town, then castle, and location indexes this
            // array.
            arenas = new Arena[nature + town + castle];
            for (int i = 0; i < nature; i++) {
                arenas[i] = new NatureArena(localRnd.Next(), tileSets[Arena.NATURE], getArenaOffset(i));
            }

            for (int i = nature; i < nature + town; i++) {
                // The last argument is true only for the first town arena.
                arenas[i] = new TownArena(localRnd.Next(), tileSets, getArenaOffset(i), i == nature);
            }

            for (int i = nature + town; i < arenas.Length; i++) {
                // The last argument is true only for the final arena of the track.
                arenas[i] = new CastleArena(localRnd.Next(), tileSets[Arena.CASTLE], getArenaOffset(i), i == arenas.Length - 1);
            }

            // Publishes the track to the static helpers only after all its arenas exist.
            latestTrack = this;
        }

        #region Queries
        public Vector2 getLeapFromLocation(int playerIndex) {
            return arenas[location].getExit(playerIndex);
        }

        public Vector2 getStartingPoint(int playerIndex, int locationIndex) {
            return arenas[locationIndex].getEntrance(playerIndex);
        }

        public Vector2 getStartingPoint(int playerIndex) {
            // Gives the entrance of the arena after the current one.
            return getStartingPoint(playerIndex, location + 1);
        }
        #endregion

        public float update(float elapsedTime, BasePlayerCharacter[] characters, Camera cam, GameInput input) {
            // A music change set anywhere below takes effect at the start of the next update, as
            // music_arena_ followed by the index.
            if (musicTrackIndex != musicTrackIndexPrev) {
                SoundManager.getInstance().playTrack("music_arena_" + musicTrackIndex);
                musicTrackIndexPrev = musicTrackIndex;
            }

            if (title.active) {
                musicTrackIndex = 0;
                title.updateFade();
                // Once the title has fully faded, the HUD is lowered on every update and the track
                // becomes active.
                if (title.maskAmount == 0) {
                    hud.lower();
                    // At that one moment of the HUD's descent, each character that is in use, not
                    // leaping and still left of x 0 is sent into the arena.
                    if (hud.isAtASpecificInstantInBeingLowered()) {
                        for (int i = 0; i < characters.Length; i++) {
                            if (characters[i].inUse && !characters[i].isLeaping() && characters[i].pos.X < 0) {
                                characters[i].enterArena();
                            }
                        }
                    }
                    active = true;
                }
            } else if (!victoryFlag) {
                if (cam.awaitingLocationSwitch) {
                    // Entering an arena of another type raises the music one step, capped at index
                    // 2 here.
                    if (arenas[location].arenaType != arenas[location + 1].arenaType && musicTrackIndex < 2) {
                        musicTrackIndex++;
                    }
                    // The switch the camera asked for is applied here, before the new arena's
                    // first update.
                    location++;

                    for (int i = 0; i < characters.Length; i++) {
                        characters[i].resetCharge();
                    }
                    cam.awaitingLocationSwitch = false;
                }
                arenas [ location ].update ( elapsedTime , characters , input );
                // While a castle boss runs away, the music climbs one step per update until it
                // reaches index 3.
                if ( musicTrackIndex < 3 && 
                    arenas[location].arenaType == Arena.CASTLE && 
                    arenas[location].boss != null && arenas[location].boss.isRunningAway) {

                    musicTrackIndex++;
                }
            }

            if (victoryFlag) {
                // The victory music starts only once. Both indexes go to -1, so later updates skip
                // this branch and the check at the top starts no arena track.
                if (musicTrackIndex > -1) {
                    SoundManager.getInstance().playTrack("music_victory");
                    musicTrackIndexPrev = -1;
                    musicTrackIndex = -1;
                }
                bool enter = false;
                if (victory.maskAmount == 0) {
                    // Input is read only after the victory screen has faded in. The loop needs the
                    // indexed gamepad to be connected and ends at the first press.
                    for (int i = 0; i < characters.Length && !enter; i++) {
                        if (input.currentGamePads[i].IsConnected) {
                            if (input.isButtonPress(Buttons.Start) || input.isButtonPress(Buttons.A) || input.isButtonPress(Buttons.B)) {
                                enter = true;
                                // Music is cut only when the score card has been shown long
                                // enough, but enter is passed to the victory screen either way.
                                if (victory.scoreCardDisplayedLongEnough()) {
                                    SoundManager.getInstance().killMusic();
                                    musicTrackIndexPrev = -1;
                                    musicTrackIndex = -1;
                                }
                            }
                        }
                    }
                }
                victory.update(elapsedTime, enter);
            }

            // Returns the position of the arena that is current now, which may have changed above.
            return arenas [location].arenaPosition;
        }

        public bool readyToMoveOn() {
            return arenas[location].beaten() && !victoryFlag;
        }

        public void Draw(SpriteBatch batch, Camera cam, bool background) {
            // Arenas are skipped while the title is active with fadeDirection set, but the title
            // itself is still drawn below.
            if (!(title.active && title.fadeDirection)) {
                // While the camera moves with no switch pending, or keepDrawingAhead is positive,
                // the next arena, if there is one, is drawn before the current one.
                if ((!cam.awaitingLocationSwitch && cam.isMoving()) || cam.keepDrawingAhead > 0) {
                    if (location < arenas.Length - 1) {
                        arenas[location + 1].Draw(batch, cam, background);
                    }
                }
                arenas[location].Draw(batch, cam, background);
            }

            if (title.active) {
                title.DrawInverted(batch);
            }

            // The victory screen is drawn only in the pass where background is false.
            if (victoryFlag && !background) {
                victory.Draw(batch);
            }
        }

        public void reset() {
            active = false;
            // Publishes this track again, so the static helpers read it while it is replayed.
            latestTrack = this;
            // Returns to the first arena with no music queued and a reset victory fade, then
            // resets every arena.
            location = 0;
            musicTrackIndex = -1;
            musicTrackIndexPrev = -1;
            victoryFlag = false;
            victory.resetFade();
            for (int i = 0; i < arenas.Length; i++) {
                arenas[i].reset();
            }
        }

        public void renderShadows( SpriteBatch batch , GraphicsDeviceManager graphics) {
            for (int i = 0; i < arenas.Length; i++) {
                arenas[i].renderShadows(batch, graphics);
            }
        }

        public bool isAtLastArena() {
            return location >= arenas.Length - 1;
        }

        public bool isDialogOn() {
            return arenas[location].isDialogOn();
        }

        internal int countWeaponItems() {
            int count = 0;
            for (int i = 0; i < arenas.Length; i++) {
                // Counts items, not arenas, so an arena holding three weapon items adds three.
                for (int j = 0; j < arenas[i].items.Length; j++) {
                    if (arenas[i].items[j].isWeaponType()) {
                        count++;
                    }
                }
            }
            return count;
        }

        internal int countCommonWeaponItems() {
            int count = 0;
            for (int i = 0; i < arenas.Length; i++) {
                for (int j = 0; j < arenas[i].items.Length; j++) {
                    if (arenas[i].items[j].isCommonWeapon()) {
                        count++;
                    }
                }
            }
            return count;
        }

        internal List<int> containsItem(int itemIndex) {
            List<int> list = new List<int>();
            for (int i = 0; i < arenas.Length; i++) {
                for (int j = 0; j < arenas[i].items.Length; j++) {
                    if (arenas[i].items[j].itemType == itemIndex) {
                        // Adds the arena index once per matching item, so an arena holding two
                        // such items appears twice.
                        list.Add(i);
                    }
                }
            }
            return list;
        }

        internal bool containEnemyWithWeapon(int weaponIndex) {
            for (int i = 0; i < arenas.Length; i++) {
                for (int j = 0; j < arenas[i].enemies.Length; j++) {
                    if (arenas[i].enemies[j].weapon != null) {
                        if (arenas[i].enemies[j].weapon.getType() == weaponIndex) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal String getWeaponReport() {
            String output = "";
            for (int i = 0; i < arenas.Length; i++) {
                for (int j = 0; j < arenas[i].items.Length; j++) {
                    if (arenas[i].items[j].isCommonWeapon()) {
                        // Item types are shifted down by 2 to index WeaponScreen.names. Each entry
                        // reads as name(arenaIndex) followed by a space.
                        output += WeaponScreen.names[arenas[i].items[j].itemType - 2] + "(" + i + ") ";
                    }
                }
            }
            return output;
        }

        internal int getNumberOfItems(int itemIndex) {
            int count = 0;
            for (int i = 0; i < arenas.Length; i++) {
                for (int j = 0; j < arenas[i].items.Length; j++) {
                    if (arenas[i].items[j].itemType == itemIndex) {
                        count++;
                    }
                }
            }
            return count;
        }

        internal float getPercentageOfEnemiesWithRareWeapons() {
            int rareFound = 0;
            int totalFound = 0;
            for (int i = 0; i < arenas.Length; i++) {
                for (int j = 0; j < arenas[i].enemies.Length; j++) {
                    if (arenas[i].enemies[j].weapon != null) {
                        totalFound++;
                        if (arenas[i].enemies[j].weapon.isRareWeapon()) {
                            rareFound++;
                        }
                    }
                }
            }
            // Only armed enemies count. With none, this is 0f / 0, which gives NaN.
            return ((float)rareFound / totalFound);
        }
    }
}
