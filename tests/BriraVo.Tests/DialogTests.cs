/*
 * Two checks of the dialog system, each run on the shared game's own thread through GameHost.Run.
 * The first drives one Conversation with repeated select presses until it completes. The second
 * builds a map from each phrase of speaker 0 to the tone named by its Dialog file's suffix. It
 * then activates the opening and closing conversations of every arena in five quests, with only
 * slot 0 in use, and counts the tones of the lines speaker 0 gets.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BriraVo.Dialog;
using BriraVo.Levels;
using BriraVo.MenuSystem;
using BriraVo.Util;
using Xunit;

namespace BriraVo.Tests
{
    public class DialogTests
    {
        [Fact]
        public void SelectPressesCompleteAConversation()
        {
            GameHost.Run(main =>
            {
                // Only slot 0 is in use, matching pad one, which is the pad GameHost.Press fills.
                bool[] usage = { true, false, false, false };
                GameInput input = GameHost.Press(BaseMenu.MENU_SELECT);

                Conversation conversation = new Conversation(7, true, new bool[] { true, false, false, false }, false);
                conversation.activate(usage);
                // Each update is 16 ms with select newly pressed, because Press leaves the
                // previous pads at their defaults. The cap of 20 updates makes a conversation that
                // never completes fail the assertion rather than hang.
                for (int i = 0; i < 20 && !conversation.completed; i++)
                {
                    conversation.update(0.016f, usage, main.characters, input);
                }

                Assert.True(conversation.completed);
                Assert.False(conversation.isActive());
            });
        }

        /// <summary>
        /// Speaker 0's table is 75 in 110 angry: over the conversations of several quests played by
        /// knight 0 alone, most of its lines come from the Angry phrase files.
        /// </summary>
        [Fact]
        public void ASpeakersLinesFollowItsToneTable()
        {
            GameHost.Run(main =>
            {
                string[] tones = { "Angry", "Happy", "Serious", "Shy" };
                Dictionary<string, int> toneOfText = new Dictionary<string, int>();
                foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, Main.cm.RootDirectory, "Dialog"), "*.xnb"))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    // The tone is the index of the first of the four names the file name ends
                    // with.
                    int tone = System.Array.FindIndex(tones, name.EndsWith);
                    foreach (DataTypes.Phrase phrase in Main.cm.Load<DataTypes.Phrase[]>("Dialog\\" + name))
                    {
                        // Where two files hold the same text for speaker 0, the file read last
                        // decides its tone.
                        if (phrase.speaker == 0) toneOfText[phrase.text] = tone;
                    }
                }

                int[] counts = new int[4];
                // The lines a conversation picked are in its private instance field "statements",
                // read here through reflection.
                FieldInfo statements = typeof(Conversation).GetField("statements", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (string quest in new[] { "Mossy Glade", "Thorn Hollow", "Quest Of The Blade", "Iron Keep", "Dragon" })
                {
                    main.loadTrack(quest);
                    foreach (Arena arena in main.track.arenas)
                    {
                        foreach (Conversation conversation in new[] { arena.initialConversation, arena.finalConversation })
                        {
                            // Activation is what fills the statements, so it must come before the
                            // field is read.
                            conversation.activate(new bool[] { true, false, false, false });
                            foreach (Statement line in (Statement[])statements.GetValue(conversation))
                            {
                                if (line.speakerIndex == 0) counts[toneOfText[line.text.getText()]]++;
                            }
                        }
                    }
                    // The track is reset before the next quest is loaded.
                    main.track.reset();
                }

                int total = counts[0] + counts[1] + counts[2] + counts[3];
                // A floor of 60 lines keeps the ratio meaningful: with 80 lines, more than 40 must
                // be angry.
                Assert.True(total >= 60, "too few lines: " + total);
                Assert.True(counts[0] > total / 2, "angry " + counts[0] + " of " + total);
            });
        }
    }
}
