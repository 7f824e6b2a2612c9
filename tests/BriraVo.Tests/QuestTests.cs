using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BriraVo.Collisions;
using BriraVo.HUD;
using BriraVo.Items;
using BriraVo.Levels;
using BriraVo.Dialog;
using BriraVo.MenuSystem.CharacterSelection;
using BriraVo.Sprites;
using BriraVo.Sprites.Enemies;
using BriraVo.Sprites.Weapons;
using BriraVo.Util;
using DataTypes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BriraVo.Tests
{
    public class QuestTests
    {
        private const float tick = 1 / 60f;

        /// <summary>
        /// Holds a key on the engine's keyboard for one frame and lets it go for one, so Main reads
        /// it through GameInput.mapKeysToPad as a player's press.
        /// </summary>
        private static void tap(Main main, Keys key)
        {
            List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            keys.Add(key);
            main.RunOneFrame();
            keys.Remove(key);
            main.RunOneFrame();
        }

        /// <summary>
        /// Input in which the left mouse button, pressed at the centre, is held 40 pixels to the
        /// left, or has been let go.
        /// </summary>
        private static GameInput drag(ButtonState left)
        {
            GameInput input = GameHost.Press();
            input.mouseClickLeft = Main.screenCenter;
            input.currentMouse = new MouseState(600, 360, 0, left, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            input.mapKeysToPad(0, true);
            return input;
        }

        /// <summary>
        /// A second of dragging, as Main updates the HUD and the knight with it.
        /// </summary>
        private static void charge(Main main, BasePlayerCharacter knight, Arena arena)
        {
            for (int i = 0; i < 60; i++)
            {
                main.hud.update(drag(ButtonState.Pressed), tick);
                knight.update(tick, false, drag(ButtonState.Pressed), main.characters, arena.arenaPosition);
            }
        }

        /// <summary>
        /// Puts the foe just right of the knight and lets go of the drag, striking to the right.
        /// </summary>
        private static void strike(Main main, BasePlayerCharacter knight, Arena arena, BaseEnemy foe)
        {
            foe.pos = knight.pos + new Vector2(60, 0);
            foe.setPrevPos();
            knight.update(tick, false, drag(ButtonState.Released), main.characters, arena.arenaPosition);
        }

        /// <summary>
        /// Waits for the conversation to start, then presses Space until it is done.
        /// </summary>
        private static void talk(Main main, Conversation conversation)
        {
            GameHost.RunFramesUntil(main, () => conversation.isActive());
            for (int i = 0; i < 30 && !conversation.completed; i++)
            {
                tap(main, Keys.Space);
            }
            Assert.True(conversation.completed);
        }

        private static SaveData saved(Main main)
        {
            GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
            SaveData found = new SaveData();
            found.deepCopy(Main.saveData);
            return found;
        }

        private static void waitForSave(Main main)
        {
            GameHost.RunFramesUntil(main, () => SaveManager.getInstance().isDoingNothing() && !Main.savingScreen.active);
        }

        /// <summary>
        /// Chooses the quest as the menus do; pad one locks the knight under its cursor and begins.
        /// </summary>
        private static Track startQuest(Main main, string name)
        {
            main.characterScreen.reset();
            main.transitionFromMenuToChar(name, 0);
            main.RunOneFrame();
            tap(main, Keys.Space);
            tap(main, Keys.Enter);
            GameHost.RunFramesUntil(main, () => !main.characterScreen.active);
            waitForSave(main);
            return main.track;
        }

        /// <summary>
        /// Back to the title as Quit does, where the first frame resets the track, and the save
        /// data put back as the test found it.
        /// </summary>
        private static void finish(Main main, SaveData found)
        {
            waitForSave(main);
            main.reset();
            Main.saveData.deepCopy(found);
            SaveManager.getInstance().save();
            FieldInfo resetPending = typeof(Main).GetField("resetTrackWhenClear", BindingFlags.NonPublic | BindingFlags.Instance);
            GameHost.RunFramesUntil(main, () => !(bool)resetPending.GetValue(main));
            waitForSave(main);
        }

        [Fact]
        public void ChosenQuestIsBuiltAndItsChooserPicksAKnight()
        {
            GameHost.Run(main =>
            {
                SaveData found = saved(main);
                CharacterSelectionScreen select = main.characterScreen;
                select.reset();
                main.transitionFromMenuToChar("Quest Of The Chosen", 0);
                Assert.True(Main.loadingTrackScreen.active);
                main.RunOneFrame();
                Assert.False(Main.loadingTrackScreen.active);
                Assert.Equal("Quest Of The Chosen", main.track.title.trackName);
                Assert.True(select.active);

                // Pad one is joined already: its cursor moves, A locks, then each B unlocks,
                // drops out and backs out to the title.
                tap(main, Keys.Right);
                Assert.Equal(1, select.getCharacter(0));
                tap(main, Keys.Space);
                Assert.True(select.isAtLeastOneCharSelected());
                tap(main, Keys.Escape);
                Assert.False(select.isAtLeastOneCharSelected());
                tap(main, Keys.Escape);
                Assert.Equal(0, select.getCharacter(0));
                tap(main, Keys.Escape);
                Assert.False(select.active);
                Assert.True(main.titleScreen.active);

                select.reset();
                main.transitionFromMenuToChar("Quest Of The Chosen", 0);
                main.RunOneFrame();
                tap(main, Keys.Right);
                tap(main, Keys.Space);
                tap(main, Keys.Enter);
                Assert.True(main.characters[1].inUse);
                Assert.Equal(0, main.characters[1].playerIndex);
                Assert.Equal(1, main.hud.boxes[0].characterIndex);
                GameHost.RunFramesUntil(main, () => !select.active);
                Assert.Equal("Quest Of The Chosen", Main.saveData.recentQuests[0]);
                finish(main, found);
            });
        }

        [Fact]
        public void QuestPlayedFromTitleCardThroughAFightToTheNextArena()
        {
            GameHost.Run(main =>
            {
                SaveData found = saved(main);
                Track track = startQuest(main, "Quest Of The Blade");
                Arena arena = track.arenas[0];
                BasePlayerCharacter knight = main.characters[0];
                PlayerInfoBox box = main.hud.boxes[0];
                Assert.True(track.title.active);
                Assert.Equal("Quest Of The Blade", track.title.trackName);
                Assert.True(track.arenas.Last().boss.isBaron);
                GameHost.RunFramesUntil(main, () => knight.isLeaping());
                talk(main, arena.initialConversation);
                Assert.InRange(knight.pos.X, arena.arenaPosition, arena.arenaPosition + Track.getArenaWidth());
                Assert.True(box.currentlyPlaying);
                Assert.Equal(0, box.characterIndex);

                // A weapon let out of its crack is picked up; + and - switch between the two.
                ItemCrack crack = arena.maps.Where(m => m.cracks != null).SelectMany(m => m.cracks).First(c => c.item.isWeaponType());
                crack.releaseItem(Vector2.UnitX, arena.arenaPosition);
                GameHost.RunFramesUntil(main, () => !crack.item.growing);
                knight.pos = crack.item.pos;
                knight.setPrevPos();
                GameHost.RunFramesUntil(main, () => crack.item.collected);
                Assert.Equal(crack.item.getWeaponType(), knight.weaponCollection[1].getType());
                tap(main, Keys.OemPlus);
                Assert.Same(knight.weaponCollection[1], knight.weapon);
                tap(main, Keys.OemMinus);
                Assert.Same(knight.weaponCollection[0], knight.weapon);

                // A drag charges, shown by the HUD's power sparks; the release strikes the foe.
                charge(main, knight, arena);
                Assert.Equal(1, knight.getPowerLevel());
                Assert.True(box.powerSparks.update(0));
                BaseEnemy foe = arena.enemies[0];
                foe.health = 0.01f;
                strike(main, knight, arena, foe);
                Assert.True(knight.weaponBrandished);
                GameHost.RunFramesUntil(main, () => !foe.inUse);
                Assert.Equal(1, knight.getKillCount());

                // A dead knight's box offers a continue, which Start spends.
                knight.health = 0;
                GameHost.RunFramesUntil(main, () => box.isContinue);
                Assert.False(knight.inUse);
                tap(main, Keys.Escape);
                Assert.True(knight.inUse && knight.isLeaping());
                Assert.Equal(BasePlayerCharacter.DEFAULT_CONTINUES - 1, knight.continues);

                // With both conversations done and the foes gone, the knight leaps on.
                foreach (BaseEnemy e in arena.enemies)
                {
                    e.health = 0;
                }
                talk(main, arena.finalConversation);
                GameHost.RunFramesUntil(main, () => track.location == 1 && !knight.isLeaping());
                Assert.InRange(knight.pos.X, track.arenas[1].arenaPosition, track.arenas[1].arenaPosition + Track.getArenaWidth());
                finish(main, found);
            });
        }

        /// <summary>
        /// A wall reached at the very end of a move, or a corner met head on, stops the knight at a
        /// real point, and a leap to the left heads left.
        /// </summary>
        [Fact]
        public void WallHitsAndLeapsKeepTheKnightOnCourse()
        {
            GameHost.Run(main =>
            {
                BasePlayerCharacter knight = main.characters[3];
                Rectangle[] wall = { new Rectangle(144, 144, 72, 72) };
                float radius = knight.radius;
                knight.radius = 30;
                knight.readyToCollide = true;

                knight.prevPos = new Vector2(58, 180);
                knight.pos = new Vector2(114, 180);
                knight.speedDirection = Vector2.UnitX;
                Assert.True(IntersectionCalculator.stepAll(knight, wall));
                Assert.Equal(new Vector2(114, 180), knight.pos);
                Assert.Equal(-Vector2.UnitX, knight.speedDirection);

                knight.prevPos = new Vector2(58, 90);
                knight.pos = new Vector2(122.5f, 130.5f);
                Assert.True(IntersectionCalculator.stepAll(knight, wall));
                Assert.False(float.IsNaN(knight.pos.X) || float.IsNaN(knight.pos.Y));

                knight.leap(new Vector2(500, 300), new Vector2(200, 300), 1.4f);
                Assert.True(knight.speedDirection.X < 0);
                knight.radius = radius;
                knight.reset();
            });
        }

        /// <summary>
        /// A doctor with the knight behind it turns before it attacks, and a crony that runs from
        /// the knight already faces away when the knight is straight behind it.
        /// </summary>
        [Fact]
        public void FoesTurnTowardOrAwayFromTheKnightBeforeActing()
        {
            GameHost.Run(main =>
            {
                main.loadTrack("Quest Of The Doctor");
                Arena arena = main.track.arenas[0];
                BasePlayerCharacter knight = main.characters[0];
                Vector2 at = new Vector2(arena.arenaPosition + 600, 400);
                EnemyDoctor doctor = new EnemyDoctor();
                doctor.setArenaPos((int)arena.arenaPosition);
                doctor.inUse = true;
                knight.inUse = true;
                for (int i = 0; i < 600; i++)
                {
                    doctor.pos = at;
                    doctor.speed = 0;
                    doctor.setRotation(0);
                    knight.pos = at - new Vector2(300, 0);
                    doctor.update(tick, false, main.characters, new BaseEnemy[0]);
                    Assert.False(doctor.weaponBrandished);
                }
                knight.inUse = false;

                EnemyCrony crony = new EnemyCrony();
                crony.pos = new Vector2(1000, 500);
                crony.setRotation(0);
                Assert.InRange(crony.turn(new Vector2(900, 500), false), -0.001f, 0.001f);
                main.track.reset();
            });
        }

        [Fact]
        public void SquidHitInksTheEnemyItStrikes()
        {
            GameHost.Run(main =>
            {
                SaveData found = saved(main);
                Track track = startQuest(main, "Quest Of The Squid");
                Arena arena = track.arenas[0];
                BasePlayerCharacter knight = main.characters[0];
                GameHost.RunFramesUntil(main, () => knight.isLeaping());
                talk(main, arena.initialConversation);
                Assert.True(knight.addWeapon(BaseWeapon.SQUID));
                tap(main, Keys.OemPlus);
                Assert.IsType<Squid>(knight.weapon);

                charge(main, knight, arena);
                BaseEnemy foe = arena.enemies[0];
                strike(main, knight, arena, foe);
                GameHost.RunFramesUntil(main, () => foe.statusInked > 0);
                finish(main, found);
            });
        }

        [Fact]
        public void EscapePausesAndQuitLeavesTheNextQuestClean()
        {
            GameHost.Run(main =>
            {
                SaveData found = saved(main);
                Track first = startQuest(main, "Quest Of The Pause");
                BasePlayerCharacter knight = main.characters[0];
                // The arena's music starts on the frame after the title card begins to fade in.
                GameHost.RunFramesUntil(main, () => first.title.maskAmount < 1);
                main.RunOneFrame();
                tap(main, Keys.Escape);
                float mask = first.title.maskAmount;
                main.RunOneFrame();
                Assert.Equal(mask, first.title.maskAmount);
                Assert.Equal(SoundState.Paused, GameHost.Music().State);
                tap(main, Keys.Space);
                Assert.Equal(SoundState.Playing, GameHost.Music().State);
                Assert.NotEqual(mask, first.title.maskAmount);

                knight.health = 0.5f;
                knight.continues = 0;
                tap(main, Keys.Escape);
                tap(main, Keys.Down);
                tap(main, Keys.Space);
                Assert.True(main.titleScreen.active && main.titleScreen.menuActive);
                Assert.False(knight.inUse);

                Track next = startQuest(main, "Quest Of The Pause");
                Assert.NotSame(first, next);
                Assert.Equal(0, next.location);
                Assert.Equal(1, knight.health);
                Assert.Equal(BasePlayerCharacter.DEFAULT_CONTINUES, knight.continues);
                Assert.True(main.hud.boxes[0].currentlyPlaying);
                mask = next.title.maskAmount;
                main.RunOneFrame();
                Assert.True(next.title.maskAmount < mask);
                Assert.Equal(SoundState.Playing, GameHost.Music().State);
                finish(main, found);
            });
        }

        [Fact]
        public void BaronBeatenInTheLastArenaGivesVictoryScoreCardAndSavedUnlocks()
        {
            GameHost.Run(main =>
            {
                SaveData found = saved(main);
                Track track = startQuest(main, "Quest Of The Crown");
                BasePlayerCharacter knight = main.characters[0];
                // The quest driven on to its last arena before the knight leaps in.
                track.location = track.arenas.Length - 1;
                Arena last = track.arenas[track.location];
                talk(main, last.initialConversation);
                Assert.False(last.boss.isRunningAway);
                foreach (BaseEnemy e in last.enemies.Where(e => !e.isBaron))
                {
                    e.health = 0;
                }
                GameHost.RunFramesUntil(main, () => last.boss.isRunningAway);
                last.boss.health = 0;
                talk(main, last.finalConversation);
                GameHost.RunFramesUntil(main, () => track.victoryFlag && track.victory.maskAmount == 0);
                waitForSave(main);

                // What was unlocked is read back from the save file.
                int letters = found.getEspionageCount() + (track.victory.espiMessage.StartsWith("Sorry") ? 0 : 1);
                Main.saveData = null;
                GameHost.RunFramesUntil(main, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                Assert.True(Main.saveData.charactersUnlocked[0]);
                Assert.Equal(found.charactersUnlocked[1], Main.saveData.charactersUnlocked[1]);
                Assert.True(Main.saveData.weaponsUnlocked[knight.weapon.getType()]);
                Assert.Equal(letters, Main.saveData.getEspionageCount());

                // The first press shows the score card, a later one goes back to the title.
                Assert.False(track.victory.scoreCardDisplayedLongEnough());
                tap(main, Keys.Space);
                GameHost.RunFramesUntil(main, () => track.victory.scoreCardDisplayedLongEnough());
                tap(main, Keys.Space);
                Assert.True(main.titleScreen.active);
                finish(main, found);
            });
        }
    }
}
