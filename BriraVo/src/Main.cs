/*
 * Runs the game's frame loop: LoadContent builds the shared screens, fonts, managers and
 * characters, then each Update runs one mode in priority order (credits, load or save wait, track
 * building, title, character selection, pause, play), and Draw shows the matching screen. Track
 * building is deferred: transitionFromMenuToChar stores the seed and raises loadingTrackScreen,
 * and the next Update calls loadTrack, which lowers it again. During play the track, camera, HUD
 * and in-use characters update together, and the camera moves on when the track reports an arena
 * done. reset returns to the title and defers the track reset until the title is active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using BriraVo.Levels;
using BriraVo.Sprites;
using BriraVo.Util;
using BriraVo.HUD;
using BriraVo.MenuSystem;
using BriraVo.MenuSystem.CharacterSelection;
using BriraVo.Dialog;
using BriraVo.Sprites.Fonts;

namespace BriraVo
{
    public class Main : Game
    {
        public static string slogan = "Things that go bump in the knight.";
        public const int screenWidth = 1280;
        public const int screenHeight = 720;
        /// <summary>
        /// Integer division of the constants gives (640, 360).
        /// </summary>
        public static Vector2 screenCenter = new Vector2(screenWidth/2, screenHeight/2);
        /// <summary>
        /// Sizes the gamepad state arrays and bounds every per-player loop here.
        /// </summary>
        public static int MAX_PLAYERS = 4;
        /// <summary>
        /// Set to the game's Content in LoadContent so other classes can load assets through a
        /// static reference.
        /// </summary>
        public static ContentManager cm;
        public static bool isDemo;
        public static GraphicsDeviceManager graphics;
        protected SpriteBatch spriteBatch;
        Color bgColor = Color.Black;

        /// <summary>
        /// Stays null until SaveManager loads it; Update asks for a load each frame while it is
        /// null and SaveManager is idle, and theme music is only restarted once it is set.
        /// </summary>
        public static DataTypes.SaveData saveData;

        public HeadsUpDisplay hud;
        /// <summary>
        /// Set by reset(); the track is reset on the first later Update where the title screen is
        /// active and a track exists, then the flag clears.
        /// </summary>
        bool resetTrackWhenClear;
        protected FadeScreen fade;
        protected PauseMenu pauseMenu;
        protected Credits credits;
        /// <summary>
        /// While set, Update only watches for any button press to clear it; Draw shows credits
        /// unless a save or load screen is active.
        /// </summary>
        public bool creditsRolling;
        /// <summary>
        /// Changed through setPause so music pausing follows it.
        /// </summary>
        protected bool pause;
        protected Zone zone;
        public Track track;
        protected Camera cam;
        protected Vector2 cameraOffset = new Vector2(0, 0);
        public BasePlayerCharacter[] characters;

        public static SpriteFont defaultFont;
        public TitleScreen titleScreen;
        public static PleaseWaitScreen loadingTrackScreen;
        public static PleaseWaitScreen loadingScreen;
        public static PleaseWaitScreen savingScreen;
        /// <summary>
        /// Keeps Update from starting loadTrack again while one is running; loadTrack sets and
        /// clears it.
        /// </summary>
        bool loadingRunning;
        public CharacterSelectionScreen characterScreen;

        protected GameInput input;
        public BriraVo.Sprites.Fonts.SpriteFontBase standardFont;
        public BriraVo.Sprites.Fonts.SpriteFontBase smallFont;
        public static BriraVo.Sprites.Fonts.SpriteFontBase allAccessFont;
        public static BriraVo.Sprites.Fonts.SpriteFontBase allAccessSmallFont;

        /// <summary>
        /// elapseTime and frameCounter count frames over about one second; FPS then holds the count
        /// from the last full window.
        /// </summary>
        float elapseTime = 0;
        int frameCounter = 0;
        int FPS = 0;

        /// <summary>
        /// Stored by transitionFromMenuToChar and read by loadTrack and saveRecentQuest.
        /// </summary>
        string trackSeed;

        public Main()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            Content.RootDirectory = "Content";
            // GamerServicesComponent is needed for the Guide calls used for trial mode, the
            // marketplace and overlay checks.
            Components.Add(new GamerServicesComponent(this));
        }


        protected override void Initialize()
        {
            Window.Title = "BriraVo";

            base.Initialize();
        }

        /// <summary>
        /// Hack to set the demo variables. We must do this when the gamer profile is loaded because fetching this information 
        /// before that point will cause an access token error.
        /// </summary>
        public static void setDemo()
        {
            isDemo = Guide.IsTrialMode;


        }

        protected override void LoadContent()
        {

            // Set before any FadeScreen is built, including TitleScreen, which derives from it.
            FadeScreen.setGraphicsDevice(GraphicsDevice);
            resetTrackWhenClear = false;
            // Only setDemo turns this on later.
            isDemo = false;
            input = new GameInput();
            spriteBatch = new SpriteBatch(GraphicsDevice);
            cm = Content;

            standardFont = new BriraVo.Sprites.Fonts.StandardFont(GraphicsDevice);
            smallFont = new BriraVo.Sprites.Fonts.StandardFont(GraphicsDevice, true);

            allAccessFont = standardFont;
            allAccessSmallFont = smallFont;



            PhraseBank.loadDialog();

            

            EntityManager.load();
            SoundManager.getInstance().load();

            credits = new Credits(smallFont,standardFont);

            titleScreen = new TitleScreen(GraphicsDevice,standardFont,smallFont, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
            loadingTrackScreen = new PleaseWaitScreen(standardFont, "Building Quest...");
            loadingScreen = new PleaseWaitScreen(smallFont, "Loading...", new Vector2(900, 500));
            savingScreen = new PleaseWaitScreen(smallFont, "Saving...", new Vector2(900, 500));
            loadingRunning = false;

            characterScreen = new CharacterSelectionScreen(GraphicsDevice, standardFont);

            fade = new FadeScreen();
            // This mask is drawn behind the pause menu in Draw.
            fade.maskAmount = 0.9f;
            fade.active = true;

            pauseMenu = new PauseMenu(standardFont,smallFont);
            zone = new Zone(Content);

            // Centers the 1280x720 view in the arena: offset = (arena size - screen size) / 2, so
            // an arena 1600 wide would give X = 160.
            cameraOffset.X = (Track.getArenaWidth() - graphics.PreferredBackBufferWidth) / 2;
            cameraOffset.Y = (Track.getArenaHeight() - graphics.PreferredBackBufferHeight) / 2;
            cam = new Camera(cameraOffset,Track.getArenaWidth());
            
            // Taken after EntityManager.load; the HUD below receives this same array.
            characters = EntityManager.characters;

            

            hud = new HeadsUpDisplay(characters, this);

            // Both arrays are indexed by player number in checkForPauses and Update, so they must
            // exist before the first Update.
            input.currentGamePads = new GamePadState[Main.MAX_PLAYERS];
            input.previousGamePads = new GamePadState[Main.MAX_PLAYERS];
            
        }

        protected override void UnloadContent()
        {



        }


        /// <summary>
        /// Runs inside Update and blocks until the track is built, so the "Building Quest..."
        /// screen raised one frame earlier is what shows meanwhile.
        /// </summary>
        public void loadTrack(string seedString)
        {
            for (int i = 0; i < characters.Length; i++)
            {
                // Parks each character just off the left edge, vertically centered: x = -width, y
                // = (720 - height) / 2, so a sprite 64 high sits at y = 328.
                characters[i].pos = new Vector2(-characters[i].sprite.width, (screenHeight - characters[i].sprite.height) / 2f);
            }
            loadingRunning = true;
            track = new Track(seedString,hud,zone.getZoneTileSets(0),GraphicsDevice,standardFont);
            
            pauseMenu.setHeader("\"" + seedString + "\"");
            // Shadows are rendered once here, right after the track is built.
            track.renderShadows(spriteBatch, graphics);
            for (int i = 0; i < characters.Length; i++)
            {
                // Every character starts not in use; only characters marked in use later are
                // updated, drawn or counted by isPlayerPlaying.
                characters[i].inUse = false;
            }
            // Lowering these ends the wait screens; Update and Draw then fall through to the
            // character or play mode.
            loadingTrackScreen.active = false;
            savingScreen.active = false;
            loadingRunning = false;
        }

        /// <summary>
        /// Raising loadingTrackScreen lets Draw show the wait screen for one frame before the next
        /// Update builds the track with the stored seed, while the pressing player is already
        /// enabled on the character screen.
        /// </summary>
        public void transitionFromMenuToChar(string trackSeed, int playerIndex)
        {
            this.trackSeed = trackSeed;
            
            loadingTrackScreen.active = true;
            titleScreen.active = false;
            characterScreen.enableInitialPlayer(playerIndex);
            characterScreen.active = true;
        }


        /// <summary>
        /// This method returns the character associated with the specified button index. 
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <returns></returns>
        public BasePlayerCharacter getPlayersCharacter(int playerIndex)
        {
            // Null for a controller index outside 0 to MAX_PLAYERS - 1.
            if (playerIndex < 0 || playerIndex >= MAX_PLAYERS)
            {
                return null;
            }


            int charIndex = characterScreen.getCharacter(playerIndex);
            // Also null when the character screen reports an index outside that same range.
            if (charIndex < 0 || charIndex >= Main.MAX_PLAYERS)
            {
                return null;
            }


            return characters[charIndex];

        }

        /// <summary>
        /// Scans for the first character bound to this controller and returns its inUse flag; false
        /// when no character matches.
        /// </summary>
        public bool isPlayerPlaying(int playerIndex)
        {
            for (int i = 0; i < characters.Length; i++)
            {

                if (characters[i].playerIndex == playerIndex)
                {
                    return characters[i].inUse;
                }
            }
            return false;
        }

        /// <summary>
        /// Only players with an in-use character can pause; a pad that was connected last frame and
        /// is not now pauses, as does a Start press.
        /// </summary>
        protected void checkForPauses()
        {
            for (int p = 0; p < Main.MAX_PLAYERS; p++)
            {
                if (isPlayerPlaying(p))
                {
                    if (!input.currentGamePads[p].IsConnected && input.previousGamePads[p].IsConnected)
                    {
                        setPause(true);
                    }
                }

            }


            for (int p = 0; p < Main.MAX_PLAYERS; p++)
            {
                if (isPlayerPlaying(p))
                {
                    if (input.isButtonPress(p, Buttons.Start))
                    {
                        setPause(true);
                    }
                }
                

            }
        }

        protected override void Update(GameTime gameTime)
        {
            // Keeps requesting a load each frame until saveData arrives, but only while
            // SaveManager is idle, so requests don't pile up.
            if (Main.saveData == null)
            {
                if (SaveManager.getInstance().isDoingNothing())
                {
                    SaveManager.getInstance().load();
                }
            }

            SaveManager.getInstance().UpdateSaving();


            elapseTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            frameCounter++;
            // Once more than one second has gathered, the frame count becomes FPS and both
            // counters restart.
            if (elapseTime > 1)
            {
                FPS = frameCounter;
                frameCounter = 0;
                elapseTime = 0;
            }

            // The deferred track build happens here, before input is read this frame.
            if (loadingTrackScreen.active)
            {
                if (!loadingRunning)
                {
                    loadTrack(trackSeed);
                }
            }



            // preUpdate must come before any button check and postUpdate at the end, since press
            // checks compare this frame with the last.
            input.preUpdate();
            if (!input.currentGamePads[0].IsConnected)
            {
                // With pad 0 missing, the keyboard stands in for player 0; the flag is true only
                // in play, not on the title, character or pause screens.
                input.mapKeysToPad(0, !titleScreen.active && !characterScreen.active && !pause);
            }

            // Uses only the milliseconds part of the frame time, so a 16.67 ms frame gives 0.016
            // seconds.
            float elapsedSeconds = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

            VibrationManager.getInstance().update(elapsedSeconds);


            // Only one mode runs per frame, in this order: credits, load or save wait, then title,
            // character selection, pause or play once no track is being built.
            if (creditsRolling)
            {
                if (input.isAnyButtonPress())
                {
                    creditsRolling = false;
                }
            }
            else if (loadingScreen.active || savingScreen.active)
            {
                if (SaveManager.getInstance().isDoingNothing())
                {
                    loadingScreen.active = false;
                    savingScreen.active = false;

                }
            }
            else if (!loadingTrackScreen.active)
            {
                if (titleScreen.active)
                {
                    if (resetTrackWhenClear)
                    {
                        if (track != null)
                        {
                            resetTrackWhenClear = false;
                            track.reset();
                        }
                    }


                    titleScreen.updateFade();

                    // Title menus take input only once the fade mask has fully cleared to 0.
                    if (titleScreen.maskAmount == 0)
                    {
                        titleScreen.update(this, input);
                    }
                }
                else if (characterScreen.active)
                {
                    characterScreen.updateFade();
                    characterScreen.update(this, input, characters);
                }
                else if (pause)
                {
                    pauseMenu.update(this, input);
                }
                else
                {

                    // Opening the system overlay during play pauses the game, except after
                    // victory.
                    if (Guide.IsVisible && !pause)
                    {
                        if (!track.victoryFlag)
                        {
                            setPause(true);
                        }

                    }

                    if (!track.victoryFlag)
                    {
                        checkForPauses();
                    }


                    // Set by the camera; each in-use character leaps once from its track leap
                    // point to its starting point, then the flag clears so it doesn't repeat.
                    if (cam.awaitingLeap)
                    {
                        for (int i = 0; i < characters.Length; i++)
                        {
                            if (characters[i].inUse)
                            {
                                characters[i].leap(track.getLeapFromLocation(i), track.getStartingPoint(i), 1);
                            }
                        }
                        cam.awaitingLeap = false;
                    }

                    hud.update(input, elapsedSeconds);

                    // The scale returned by the track is handed to each character's update below.
                    float coinScale = track.update(elapsedSeconds, characters, cam, input);

                    checkForDeaths();

                    // When an arena is done the camera moves on; at the last arena victory is set
                    // and the HUD raised only once, guarded by victoryFlag.
                    if (track.readyToMoveOn())
                    {
                        if (!track.isAtLastArena())
                        {
                            cam.next();
                        }
                        else
                        {
                            if (!track.victoryFlag)
                            {
                                track.setVictory(this, characters);
                                hud.raise();
                            }
                        }
                    }

                    // Characters run in dialog mode while dialog shows, the track is inactive or
                    // the track title is up.
                    bool dialogMode = track.isDialogOn() || !track.active || track.title.active;

                    // After victory characters and the camera stop updating.
                    if (!track.victoryFlag)
                    {
                        for (int i = 0; i < characters.Length; i++)
                        {
                            if (characters[i].inUse)
                            {
                                characters[i].update(elapsedSeconds, dialogMode, input, characters,coinScale);
                            }
                        }
                        cam.update(elapsedSeconds);
                    }
                }
            }

            input.postUpdate();
            // Once saves are loaded, the theme restarts whenever no music is playing, in every
            // mode.
            if (Main.saveData != null)
            {
                if (SoundManager.getInstance().noMusicPlaying())
                {
                    SoundManager.getInstance().playTrack("music_theme");
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Runs every play frame, so displayContinue is called again each frame while a playing HUD
        /// box's character stays out of use.
        /// </summary>
        private void checkForDeaths()
        {
            int charIndex;


            for (int p = 0; p < Main.MAX_PLAYERS; p++)
            {
                charIndex = hud.boxes[p].characterIndex;

                if (hud.boxes[p].currentlyPlaying)
                {
                    if (!characters[charIndex].inUse)
                    {
                        hud.boxes[p].displayContinue();

                    }
                }
            }
        }

        public void setPause(bool pause)
        {
            this.pause = pause;

            if (pause)
            {
                SoundManager.getInstance().pauseMusic();
            }
            else
            {
                SoundManager.getInstance().resumeMusic();
            }

        }

        /// <summary>
        /// Returns to the title with its menu open; the track itself is reset later, once the title
        /// is active in Update.
        /// </summary>
        public void reset()
        {
            setPause(false);
            SoundManager.getInstance().killMusic();
            VibrationManager.getInstance().reset();
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i].reset();

            }
            cam.reset();
            hud.reset();

            characterScreen.resetFade();
            characterScreen.reset();
            characterScreen.active = false;

            titleScreen.resetFade();
            titleScreen.reset();
            resetTrackWhenClear = true;

            SoundManager.getInstance().playTrack("music_theme");
            

        }
        /// <summary>
        /// Draw checks save and load screens before credits, an order that differs from Update.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(bgColor);

            spriteBatch.Begin();
            if (savingScreen.active)
            {
                savingScreen.Draw(spriteBatch);
            }
            else if (loadingScreen.active)
            {
                loadingScreen.Draw(spriteBatch);

            }
            else if (creditsRolling)
            {
                credits.Draw(spriteBatch);
            }
            else if (titleScreen.active)
            {
                titleScreen.Draw(spriteBatch);
            }
            else if (loadingTrackScreen.active)
            {
                loadingTrackScreen.Draw(spriteBatch);
            }
            else if (savingScreen.active)
            {
                savingScreen.Draw(spriteBatch);
            }
            else if (characterScreen.active)
            {
                characterScreen.Draw(spriteBatch);
            }
            else
            {



                // The track draws in two passes; non-leaping characters go between them and
                // leaping ones after the second, so leaps appear above the second layer.
                track.Draw(spriteBatch, cam, true);



                // Characters and the HUD are hidden while the track title is active with
                // fadeDirection set; characters are also hidden after victory.
                if (!track.title.active || !track.title.fadeDirection)
                {
                    if (!track.victoryFlag)
                    {
                        // Drawn from the last index down, so character 0 lands on top.
                        for (int i = characters.Length - 1; i >= 0; i--)
                        {

                            if (!characters[i].isLeaping())
                            {
                                characters[i].Draw(spriteBatch, cam);
                            }


                        }
                    }
                }


                track.Draw(spriteBatch, cam, false);

                if (!track.title.active || !track.title.fadeDirection)
                {
                    if (!track.victoryFlag)
                    {
                        for (int i = characters.Length - 1; i >= 0; i--)
                        {

                            if (characters[i].isLeaping())
                            {
                                characters[i].Draw(spriteBatch, cam);
                            }

                        }
                    }



                    hud.Draw(spriteBatch);
                }

                // The fade mask and pause menu draw over the whole play scene.
                if (pause)
                {
                    fade.Draw(spriteBatch);
                    pauseMenu.Draw(spriteBatch);
                }
                
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public void rollCredits()
        {
            creditsRolling = true;
        }

        /// <summary>
        /// Expects saveData to be loaded, since it is used without a null check; the current seed
        /// is added, then a save starts.
        /// </summary>
        public void saveRecentQuest()
        {

            Main.saveData.addNewQuest(trackSeed);
            SaveManager.getInstance().save();
        }


        /// <summary>
        /// In trial mode the marketplace opens for the first playing controller, or controller 0 if
        /// none plays; any exception is swallowed so exit goes on.
        /// </summary>
        protected override void OnExiting(object sender, EventArgs args)
        {
            if (isDemo)
            {
                int playerIndex = 0;
                for (int p = 0; p < Main.MAX_PLAYERS; p++)
                {
                    if (isPlayerPlaying(p))
                    {
                        playerIndex = p;
                        break;
                    }
                }


                try
                {
                    Guide.ShowMarketplace(GameInput.playerIndecies[playerIndex]);
                }
                catch (Exception)
                {
                }


            }


            base.OnExiting(sender, args);
        }

    }
}
