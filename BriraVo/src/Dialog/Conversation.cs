using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.MenuSystem;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Util;

namespace BriraVo.Dialog
{
    /// <summary>
    /// The statements spoken in an arena before the fight (initial) or after it, built when
    /// activated from the seed and the heroes playing, so the same seed gives the same lines.
    /// </summary>
    public class Conversation
    {
        public bool completed;

        private int seed;
        private bool initial;
        private bool[] enemyTypes;
        private bool active;
        private Statement[] statements;
        private int current;

        public Conversation(int seed, bool initial, bool[] enemyTypes, bool finalArena)
        {
            this.seed = seed;
            this.initial = initial;
            this.enemyTypes = enemyTypes;
        }

        public void activate(bool[] characterUsage)
        {
            Random rand = new Random(seed);
            List<int> heroes = new List<int>();
            List<int> foes = new List<int>();
            for (int i = 0; i < characterUsage.Length; i++)
            {
                if (characterUsage[i]) heroes.Add(i);
            }
            for (int t = 0; t < enemyTypes.Length; t++)
            {
                if (enemyTypes[t]) foes.Add(4 + t);
            }

            // Three to five lines before the fight, one or two victory lines after it.
            int count = initial ? 3 + rand.Next(3) : 1 + rand.Next(2);
            statements = new Statement[count];
            int heroSpeaker = -1;
            int foeSpeaker = -1;
            ConversationComponent component = null;
            for (int i = 0; i < count; i++)
            {
                component = (i == 0) ? new ConversationComponent(rand.Next(), initial)
                    : new ConversationComponent(rand.Next(), component, initial, i == count - 1);
                bool hero = component.player == RolePlayer.Hero;
                List<int> side = hero ? heroes : foes;
                int speaker = hero ? heroSpeaker : foeSpeaker;
                // A new speaker from that side unless the same one goes on; with two or more to
                // choose from, switching never picks the last one again.
                if (speaker < 0 || (component.switchSpeaker && side.Count > 1))
                {
                    int pick = side[rand.Next(side.Count)];
                    while (pick == speaker)
                    {
                        pick = side[rand.Next(side.Count)];
                    }
                    speaker = pick;
                }
                if (hero) heroSpeaker = speaker; else foeSpeaker = speaker;
                component.tones = Distributions.getTone(rand.Next(), speaker);
                statements[i] = new Statement(speaker, PhraseBank.getPhrase(rand.Next(), speaker, component.tones, component.role));
            }
            current = 0;
            statements[0].reset();
            active = true;
        }

        public bool isActive()
        {
            return active;
        }

        /// <summary>
        /// A select press from any pad completes the running line, or moves on once it
        /// is complete; after the last statement the conversation is completed.
        /// </summary>
        public void update(float elapsedTime, bool[] characterUsage, BasePlayerCharacter[] players, GameInput input)
        {
            if (!active)
            {
                return;
            }
            statements[current].update(elapsedTime);
            if (!input.isButtonPress(BaseMenu.MENU_SELECT))
            {
                return;
            }
            if (!statements[current].isTextCompleted())
            {
                statements[current].completeText();
            }
            else if (++current < statements.Length)
            {
                statements[current].reset();
            }
            else
            {
                active = false;
                completed = true;
            }
        }

        public void Draw(SpriteBatch batch, SpriteFontBase font)
        {
            if (active)
            {
                statements[current].Draw(batch, font);
            }
        }
    }
}
