/*
 * Runs the end-of-track victory screen. activate records any unlocks in the save data and saves
 * only if something changed; it then builds a ranked scorecard and starts a fade that holds once
 * faded in. Each update advances the fade, the heroes' coin-toss animation and the coin particles,
 * and reads button presses only once the fade has fully cleared. The first press reveals the
 * scorecard, and a later press, once the scorecard counter passes 50, calls m.reset(). activate
 * must run before update, since m is only set there.
 */
using BriraVo.Sprites;
using BriraVo.MenuSystem.ExtraScreens;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.MenuSystem;
using System.Linq;

namespace BriraVo.Levels
{
    public class TrackVictoryScreen : FadeScreen
    {
        public static Vector2 crowdPos = new Vector2(0, 443);
        /// <summary>
        /// Four slots. DrawScreen reads heroesPresent slots 0 to 3, and animate reads coinEmitPos
        /// for every slot of tossCoins, so the arrays sized by Main.MAX_PLAYERS and these tables
        /// have to agree at four.
        /// </summary>
        public static Vector2[] heroesPos = {
        new Vector2(291, 120),
        new Vector2(468, 108),
        new Vector2(632, 111),
        new Vector2(844, 132)
    };

        public static Vector2 towerPos = new Vector2(225, 254);
        /// <summary>
        /// Static and recomputed by activate from the message width, so every instance draws with
        /// the last activation's value.
        /// </summary>
        public static Vector2 letterPos = new Vector2(200, 540);
        public string espiMessage = "Sorry, no missives were discovered.";
        public static string firstEspiUnlockedMessage = "Read it in \"Espionage\" in the Extras menu!";

        private static Vector2[] coinEmitPos = {
        new Vector2(311, 240),
        new Vector2(649, 175),
        new Vector2(666, 173),
        new Vector2(1067, 191)
    };

        //For victory animation
        private static Vector2 coinEmitAppelAlt = new Vector2(808, 144);
        /// <summary>
        /// Ticks a hero keeps the arms-up frame after each toss; also reused as the coin count of
        /// the extra emission in animate.
        /// </summary>
        private const int armsUpTime = 10;

        private Main m;
        private bool espionageEvent;
        /// <summary>
        /// Stays -1 unless activate draws an espionage event; it is also the frame index used for
        /// the espionage icon.
        /// </summary>
        private int unlockedEspionageIndex;

        private int animationTick;

        private ScoreCard scoreCard;

        public Sprite victoryBackground;
        public Sprite victoryHeroes;
        public Sprite victoryTower;
        public Sprite victoryCrowd;

        public VictoryCoinEffect coinFx;

        //Offset for "FROM ESPIONAGE!" test for espionage details
        public static Vector2 letterTextPos;

        //Offset for FIRST ESPIONAGE BONUS!
        public bool isFirstEspiUnlocked;
        public static Vector2 firstEspiUnlockedPos;

        //Track if scorecard being displayed. 0 = nothing, > 0 = already displayed
        private int displayScoreCard;

        //Hero-specific animation state
        private bool[] heroesPresent;
        /// <summary>
        /// Per-slot countdown of remaining arms-up ticks; any value above zero selects the hero's
        /// arms-up frame.
        /// </summary>
        private int[] tossCoins;

        public TrackVictoryScreen() : base(Color.White)
        {
            this.displayScoreCard = 0;
            this.isFirstEspiUnlocked = false;
            this.animationTick = 0;
            this.espionageEvent = false;
            this.unlockedEspionageIndex = -1;

            coinFx = new VictoryCoinEffect();

            victoryBackground = ResourceManager.getInstance().getSprite("victory_background");
            victoryHeroes = ResourceManager.getInstance().getSprite("victory_heroes");
            victoryTower = ResourceManager.getInstance().getSprite("victory_tower");
            victoryCrowd = ResourceManager.getInstance().getSprite("victory_crowd");

            heroesPresent = new bool[Main.MAX_PLAYERS];
            tossCoins = new int[Main.MAX_PLAYERS];
        }

        public void activate(Main m, string trackName, bool[] unlockedCharacters, bool[] unlockedWeapons, BasePlayerCharacter[] guys)
        {
            this.m = m;
            
            //Check if we're supposed to have an espionage victory
            if (!Main.saveData.isEspionageComplete())
            {
                espionageEvent = Distributions.isEspionageEvent();
                if (espionageEvent)
                {
                    //Pick a random espionage index, making sure it's not already unlocked!
                    do
                    {
                        // Redraws until isExtraUnlocked reports the index as locked, so an already
                        // found missive is never granted twice; the loop ends only when such an
                        // index exists.
                        unlockedEspionageIndex = Distributions.getRandomGenerator().Next(Main.saveData.espionageUnlocked.Length);
                    } while (Main.saveData.isExtraUnlocked(Ring.ICON_TYPE_ESPIONAGE, unlockedEspionageIndex));
                    
                    espiMessage = EspionageScreen.names[unlockedEspionageIndex] + " discovered!";
                    // Centres the message width plus 64 pixels; e.g. on a 1280-wide screen a
                    // 336-pixel message gives X = (1280 - 400) / 2 = 440. The text then sits 80
                    // pixels right of and 32 above that point.
                    letterPos = new Vector2((Main.screenWidth - (Main.allAccessFont.getStringWidth(espiMessage) + 64f)) / 2f, 540);
                    letterTextPos = letterPos + new Vector2(80, -32);
                    // Checked before setEspionageUnlock below, so the count still excludes this
                    // find; zero means this is the first missive found.
                    if (Main.saveData.getEspionageCount() <= 0) //unlocked more means didnt find the first, so dont send
                    {
                        this.isFirstEspiUnlocked = true;
                        firstEspiUnlockedPos = new Vector2((Main.screenWidth - Main.allAccessFont.getStringWidth(firstEspiUnlockedMessage)) / 2f, letterTextPos.Y + Main.allAccessFont.height);
                    }

                    // Only written to save data here; the actual save happens below because dirty
                    // starts true for an espionage event.
                    Main.saveData.setEspionageUnlock(unlockedEspionageIndex, true);
                }
            }

            // Copies one flag per hero slot, so unlockedCharacters needs at least Main.MAX_PLAYERS
            // entries; these flags decide which heroes are drawn and animated.
            for (int i = 0; i < heroesPresent.Length; i++)
            {
                heroesPresent[i] = unlockedCharacters[i];
            }
            this.initScoreCard(trackName, guys);

            // Save only when something changed: an espionage unlock, or a setCharacterUnlock or
            // setWeaponUnlock call that returns true.
            bool dirty = espionageEvent;

            for (int i = 0; i < unlockedCharacters.Length; ++i)
            {
                if (unlockedCharacters[i] && Main.saveData.setCharacterUnlock(i, true))
                {
                    dirty = true;
                }
            }

            for (int i = 0; i < unlockedWeapons.Length; ++i)
            {
                if (unlockedWeapons[i] && Main.saveData.setWeaponUnlock(i, true))
                {
                    dirty = true;
                }
            }
            
            if (dirty)
            {
                SaveManager.getInstance().save();
            }

            this.active = true;
            // With hold set, FadeScreen.updateFade stops once faded in and never fades back out,
            // so the screen stays until something else resets it.
            this.hold = true;

        }

        private void initScoreCard(string trackName, BasePlayerCharacter[] guys)
        {
            // Counts only characters with playerIndex above -1; the same filter decides which rows
            // are added below.
            int activeCount = 0;
            for (int i = 0; i < guys.Length; i++)
            {
                if (guys[i].playerIndex > -1)
                    activeCount++;
            }

            // Sorts ascending by getTotalCount, and the loop walks from the end, so the highest
            // total gets row 0; e.g. totals 3, 9, 5 give rows 9, 5, 3.
            BasePlayerCharacter[] guysCopy = guys.ToList().OrderBy(o => o.getTotalCount()).ToList().ToArray();

            scoreCard = new ScoreCard(activeCount, trackName);
            int order = 0;
            int kills_trackacc = 0;
            int deaths_trackacc = 0;
            for (int i = guysCopy.Length - 1; i >= 0; i--)
            {
                if (guysCopy[i].playerIndex > -1)
                {
                    deaths_trackacc += guysCopy[i].getDeathCount();
                    kills_trackacc += guysCopy[i].getKillCount();
                    this.scoreCard.addRowText(order++, guysCopy[i]);
                }
            }
            // The sums cover only the active players added as rows.
            this.scoreCard.setSums(kills_trackacc, deaths_trackacc);
        }

        public bool scoreCardDisplayedLongEnough()
        {
            // 500 / 10 is 50. The first press sets the counter to 1, so this becomes true after
            // update has raised it 50 more times.
            return displayScoreCard > 500 / 10;
        }

        public void update(float elapsedTime, bool buttonPress)
        {
            if (active)
                updateFade();

            // Counts up only after the first press and stops at 100, which stays above the
            // threshold in scoreCardDisplayedLongEnough.
            if (displayScoreCard > 0 && displayScoreCard < 100)
            {
                displayScoreCard++;
            }

            animate(elapsedTime);

            coinFx.update(elapsedTime);
            // Input is ignored until the fade-in has fully cleared the mask.
            if (maskAmount == 0)
            {
                if (buttonPress)
                {
                    if (displayScoreCard == 0)
                    {
                        //First button press displays scorecard
                        displayScoreCard++;
                        return;
                    }
                    if (scoreCardDisplayedLongEnough())
                    {
                        //A later button press, once the scorecard has been shown long enough, leads to next track
                        m.reset();
                    }
                }

            }
        }

        //Handle special victory animations
        public void animate(float elapsedTime)
        {
            //Keep the tick counter from growing without bound
            animationTick++;
            // At the wrap the tick becomes 0, which every interval divides, so all present heroes
            // toss on that tick.
            if (animationTick > 500000)
                animationTick = 0;

            for (int i = 0; i < tossCoins.Length; i++)
            {
                if (heroesPresent[i])
                {
                    // The arms-up pose counts down before any new toss, so a toss on this tick
                    // restarts it at armsUpTime.
                    if (tossCoins[i] > 0)
                        tossCoins[i]--;

                    //Toss a coin in the air every 70 + 2 * playerIndex ticks
                    if (animationTick % (70 + 2 * i) == 0)
                    {
                        // Intervals are 70, 72, 74 and 76 ticks for slots 0 to 3, so the tosses
                        // drift apart. Each toss raises the arms for armsUpTime ticks and emits 15
                        // coins from that slot's point.
                        tossCoins[i] = armsUpTime;
                        coinFx.emit(15, coinEmitPos[i]);

                        //Extra coin for the third hero
                        if (i == 2)
                        {
                            // Slot 2 also emits 10 coins from a second point.
                            coinFx.emit(armsUpTime, coinEmitAppelAlt);
                        }
                    }
                }
            }
        }

        public override void DrawScreen(SpriteBatch batch)
        {
            victoryBackground.Draw(batch, Vector2.Zero, 0); //Drawn first to background

            // Loops a fixed four slots rather than heroesPresent.Length.
            for (int i = 0; i < 4; i++)
            {
                if (heroesPresent[i])
                {
                    // Each hero owns two frames: 2i at rest and 2i + 1 with arms up; e.g. slot 3
                    // while tossing draws frame 7.
                    victoryHeroes.Draw(batch, heroesPos[i], i * 2 + ((tossCoins[i] > 0) ? 1 : 0));
                }
            }

            victoryTower.Draw(batch, towerPos, 0);

            coinFx.Draw(batch);

            // Drawn after the coins so the crowd covers any coins behind it.
            victoryCrowd.Draw(batch, crowdPos, 0);

            if (this.espionageEvent)
            {
                Ring.icons[Ring.ICON_TYPE_ESPIONAGE].DrawAtPosition(batch, letterPos, Color.White, this.unlockedEspionageIndex);
                Main.allAccessFont.DrawShadowString(batch, letterTextPos, 0, this.espiMessage, Color.White);

                if (this.isFirstEspiUnlocked)
                    Main.allAccessFont.DrawShadowString(batch, firstEspiUnlockedPos, 0, firstEspiUnlockedMessage, Color.White);
            }

            // Drawn last so the scorecard covers the scene once the first press has set the
            // counter.
            if ((scoreCard != null) && (displayScoreCard > 0))
                scoreCard.Draw(batch);
        }
    }
}
