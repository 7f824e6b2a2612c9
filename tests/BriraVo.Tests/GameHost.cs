using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using BriraVo;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriraVo.Tests
{
    /// <summary>
    /// One game for all tests, started as Program starts it, on a thread of its own: its window
    /// and GL context belong to that thread, so test code is handed to it through Run.
    /// </summary>
    public static class GameHost
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static Main game;

        static GameHost()
        {
            StorageDevice.RootFolder = Path.Combine(Path.GetTempPath(), "briravo-tests-" + Environment.ProcessId);
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs whole frames of the game until the condition holds; fails after ten seconds' worth.
        /// </summary>
        public static void RunFramesUntil(Main main, Func<bool> condition)
        {
            for (int frame = 0; !condition(); frame++)
            {
                Assert.True(frame < 600, "the game did not get there");
                main.RunOneFrame();
            }
        }

        /// <summary>
        /// Input in which pad one has just pressed the given buttons.
        /// </summary>
        public static GameInput Press(params Buttons[] buttons)
        {
            GameInput input = new GameInput();
            input.currentGamePads = new GamePadState[Main.MAX_PLAYERS];
            input.previousGamePads = new GamePadState[Main.MAX_PLAYERS];
            Buttons pressed = 0;
            foreach (Buttons b in buttons)
            {
                pressed |= b;
            }
            input.currentGamePads[0] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(pressed), new GamePadDPad());
            return input;
        }

        /// <summary>
        /// The track SoundManager is playing, which no game code needs to hand out.
        /// </summary>
        public static SoundEffectInstance Music()
        {
            return (SoundEffectInstance)typeof(SoundManager).GetField("music", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.getInstance());
        }

        public static void Run(Action<Main> action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        if (game == null)
                        {
                            game = new Main();
                            RunFramesUntil(game, () => Main.saveData != null && SaveManager.getInstance().isDoingNothing());
                        }
                        action(game);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }
}
