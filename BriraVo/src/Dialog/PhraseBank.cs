/*
 * Loads dialog lines from content files into one table per conversational role and tone, then
 * picks a line for a speaker at random while steering away from lines already used. loadDialog
 * must run before any getPhrase call, because every table starts null and is filled only there.
 * The role-level getPhrase seeds a Random, asks the table-level getPhrase for a candidate up to 16
 * times, and records the accepted text in a history that every caller shares for the life of the
 * process. Each table is indexed first by speaker slot and then by line.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace BriraVo.Dialog
{
    public class PhraseBank
    {
        /// <summary>
        /// Fallback lines are returned only for an unrecognised role. The retry loop in getPhrase
        /// rejects the first one whenever a pick yields the same text, so it comes back only once
        /// the retries run out. The second and third constructor arguments are passed to TimedText
        /// as given.
        /// </summary>
        private static TimedText DEFAULT_PHRASE_A = new TimedText("Um, yeah", "22282222", 0);
        private static TimedText DEFAULT_PHRASE_B = new TimedText("I am Error.", "22222222222", 0);

        /// <summary>
        /// Each table below holds five arrays, one per speaker slot, as built by
        /// loadDialogFromFile. The four tones of a role are passed together to the table-level
        /// getPhrase.
        /// </summary>
        private static TimedText[][] closerAngry;
        private static TimedText[][] closerHappy;
        private static TimedText[][] closerSerious;
        private static TimedText[][] closerShy;

        private static TimedText[][] counterResponseAngry;
        private static TimedText[][] counterResponseHappy;
        private static TimedText[][] counterResponseSerious;
        private static TimedText[][] counterResponseShy;

        private static TimedText[][] dumbfoundedAngry;
        private static TimedText[][] dumbfoundedHappy;
        private static TimedText[][] dumbfoundedSerious;
        private static TimedText[][] dumbfoundedShy;
        
        private static TimedText[][] openerAngry;
        private static TimedText[][] openerHappy;
        private static TimedText[][] openerSerious;
        private static TimedText[][] openerShy;

        private static TimedText[][] provocationAngry;
        private static TimedText[][] provocationHappy;
        private static TimedText[][] provocationSerious;
        private static TimedText[][] provocationShy;

        private static TimedText[][] responseAngry;
        private static TimedText[][] responseHappy;
        private static TimedText[][] responseSerious;
        private static TimedText[][] responseShy;

        private static TimedText[][] sympathyAngry;
        private static TimedText[][] sympathyHappy;
        private static TimedText[][] sympathySerious;
        private static TimedText[][] sympathyShy;

        private static TimedText[][] statementAngry;
        private static TimedText[][] statementHappy;
        private static TimedText[][] statementSerious;
        private static TimedText[][] statementShy;

        private static TimedText[][] victoryAngry;
        private static TimedText[][] victoryHappy;
        private static TimedText[][] victorySerious;
        private static TimedText[][] victoryShy;

        /// <summary>
        /// Holds the text of every phrase handed out so far and is never cleared here, so it grows
        /// by one entry per getPhrase call. A line used once is avoided in later picks as long as
        /// an unused line turns up within the retry limit.
        /// </summary>
        private static List<string> phraseHistory = new List<string>();

        /// <summary>
        /// Must run once the content manager in Main is ready. It fills all 36 tables, nine roles
        /// in four tones, each from the Dialog content entry with the matching name.
        /// </summary>
        public static void loadDialog()
        {
            closerAngry = loadDialogFromFile("CloserAngry");
            closerHappy = loadDialogFromFile("CloserHappy");
            closerSerious = loadDialogFromFile("CloserSerious");
            closerShy = loadDialogFromFile("CloserShy");

            counterResponseAngry = loadDialogFromFile("CounterResponseAngry");
            counterResponseHappy = loadDialogFromFile("CounterResponseHappy");
            counterResponseSerious = loadDialogFromFile("CounterResponseSerious");
            counterResponseShy = loadDialogFromFile("CounterResponseShy");

            dumbfoundedAngry = loadDialogFromFile("DumbfoundedAngry");
            dumbfoundedHappy = loadDialogFromFile("DumbfoundedHappy");
            dumbfoundedSerious = loadDialogFromFile("DumbfoundedSerious");
            dumbfoundedShy = loadDialogFromFile("DumbfoundedShy");

            openerAngry = loadDialogFromFile("OpenerAngry");
            openerHappy = loadDialogFromFile("OpenerHappy");
            openerSerious = loadDialogFromFile("OpenerSerious");
            openerShy = loadDialogFromFile("OpenerShy");

            provocationAngry = loadDialogFromFile("ProvocationAngry");
            provocationHappy = loadDialogFromFile("ProvocationHappy");
            provocationSerious = loadDialogFromFile("ProvocationSerious");
            provocationShy = loadDialogFromFile("ProvocationShy");

            responseAngry = loadDialogFromFile("ResponseAngry");
            responseHappy = loadDialogFromFile("ResponseHappy");
            responseSerious = loadDialogFromFile("ResponseSerious");
            responseShy = loadDialogFromFile("ResponseShy");

            sympathyAngry = loadDialogFromFile("SympathyAngry");
            sympathyHappy = loadDialogFromFile("SympathyHappy");
            sympathySerious = loadDialogFromFile("SympathySerious");
            sympathyShy = loadDialogFromFile("SympathyShy");

            statementAngry = loadDialogFromFile("StatementAngry");
            statementHappy = loadDialogFromFile("StatementHappy");
            statementSerious = loadDialogFromFile("StatementSerious");
            statementShy = loadDialogFromFile("StatementShy");

            victoryAngry = loadDialogFromFile("VictoryAngry");
            victoryHappy = loadDialogFromFile("VictoryHappy");
            victorySerious = loadDialogFromFile("VictorySerious");
            victoryShy = loadDialogFromFile("VictoryShy");
        }

        /// <summary>
        /// Groups the phrases of one content asset by their speaker field into five fixed slots. A
        /// speaker value outside 0 to 4 throws IndexOutOfRangeException. A slot with no phrases
        /// becomes an empty array, not null.
        /// </summary>
        private static TimedText[][] loadDialogFromFile(string filename)
        {
            TimedText[][] phrases = new TimedText[5][];

            List<TimedText>[] toConvert = new List<TimedText>[5];
            for (int i = 0; i < toConvert.Length; i++)
            {
                toConvert[i] = new List<TimedText>();
            }
            // The asset is deserialized as an array of Phrase records through the content
            // pipeline, with the path relative to the content root.
            DataTypes.Phrase[] rawPhrases = Main.cm.Load<DataTypes.Phrase[]>("Dialog\\" + filename);
            for (int i = 0; i < rawPhrases.Length; i++)
            {
                // Lines keep their file order within each slot, so a given seed picks the same
                // line as long as the file is unchanged.
                toConvert[rawPhrases[i].speaker].Add(new TimedText(rawPhrases[i]));
            }

            for (int i = 0; i < toConvert.Length; i++)
            {
                phrases[i] = toConvert[i].ToArray();
            }

            return phrases;
        }

        /// <summary>
        /// The seed drives a local Random whose successive values seed each candidate pick, so the
        /// same seed with the same history gives the same result. A candidate is retried while its
        /// text is already in the history or equals the first fallback line, for at most 16 tries.
        /// After that the last candidate is accepted even if it is a repeat.
        /// </summary>
        public static TimedText getPhrase(int seed, int speakerIndex, int tone, int role)
        {
            Random rd = new Random(seed);
            TimedText phrase;
            int tries = 0;
            do
            {
                if (role == Role.Opener)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, openerAngry, openerHappy, openerSerious, openerShy);
                }
                else if (role == Role.Provocation)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, provocationAngry, provocationHappy, provocationSerious, provocationShy);
                }
                else if (role == Role.Response)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, responseAngry, responseHappy, responseSerious, responseShy);
                }
                else if (role == Role.CounterResponse)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, counterResponseAngry, counterResponseHappy, counterResponseSerious, counterResponseShy);
                }
                else if (role == Role.Dumbfounded)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, dumbfoundedAngry, dumbfoundedHappy, dumbfoundedSerious, dumbfoundedShy);
                }
                else if (role == Role.Sympathy)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, sympathyAngry, sympathyHappy, sympathySerious, sympathyShy);
                }
                else if (role == Role.Statement)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, statementAngry, statementHappy, statementSerious, statementShy);
                }
                else if (role == Role.Closer)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, closerAngry, closerHappy, closerSerious, closerShy);
                }
                else if (role == Role.Victory)
                {
                    phrase = getPhrase(rd.Next(), speakerIndex, tone, victoryAngry, victoryHappy, victorySerious, victoryShy);
                }
                else
                {
                    // For an unknown role, about one draw in three gives the second fallback and
                    // the rest give the first, which the loop condition then rejects and redraws.
                    phrase = (rd.Next() % 3 == 0) ? DEFAULT_PHRASE_B : DEFAULT_PHRASE_A;
                }

                tries++;
            } while ((phraseHistory.Contains(phrase.getText()) || DEFAULT_PHRASE_A.getText().Equals(phrase.getText())) && tries < 16);

            // The text is recorded after the loop, so a repeat forced by the retry limit is added
            // again as a duplicate entry.
            phraseHistory.Add(phrase.getText());

            return phrase;
        }

        /// <summary>
        /// Picks a uniformly random line from the table that matches the tone, for the given
        /// speaker slot. Speaker indices are shifted down by three and anything below zero is
        /// clamped to slot 0. Indices 0 to 3 therefore share slot 0, index 4 maps to slot 1, and an
        /// index above 7 throws. A slot with no lines makes Random.Next(0) return 0, and the array
        /// access then throws.
        /// </summary>
        public static TimedText getPhrase(int seed, int speakerIndex, int tone, TimedText[][] angry, TimedText[][] happy, TimedText[][] serious, TimedText[][] shy)
        {
            Random rd = new Random(seed);
            speakerIndex -= 3;
            if (speakerIndex < 0) speakerIndex = 0;
            switch (tone)
            {
                case RoleTone.Angry:
                    return angry[speakerIndex][rd.Next(angry[speakerIndex].Length)];

                case RoleTone.Happy:
                    return happy[speakerIndex][rd.Next(happy[speakerIndex].Length)];

                case RoleTone.Serious:
                    return serious[speakerIndex][rd.Next(serious[speakerIndex].Length)];
                case RoleTone.Shy:
                    return shy[speakerIndex][rd.Next(shy[speakerIndex].Length)];

                // Any tone value outside the four known ones falls back to the angry table.
                default:
                    return angry[speakerIndex][rd.Next(angry[speakerIndex].Length)];
            }
        }
    }
}
