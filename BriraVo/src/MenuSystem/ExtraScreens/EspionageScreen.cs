/*
 * Builds the Espionage extras page as an 8 by 3 grid of rings, one for each of 24 named letters
 * and scrolls. Each ring is paired with an InfoPopup made from that entry's title, body text, tint
 * and colorIndeces entry. The four static arrays are parallel tables read with one shared index.
 * The constructor walks the grid row by row, so cell (row, col) uses index row*8+col for every
 * table and for rings.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using BriraVo.Sprites.Fonts;
using BriraVo.Sprites;

namespace BriraVo.MenuSystem.ExtraScreens
{
    public class EspionageScreen : ExtrasBaseScreen
    {
        /// <summary>
        /// Titles for the 24 entries, in the same order as text, colorIndeces and colors. The
        /// constructor reads all four arrays by ring index, and rings is sized from this array.
        /// Adding or removing an entry means changing all four arrays together and keeping
        /// gridWidth times gridHeight equal to the new length. Otherwise the grid loop runs past
        /// the end of an array or leaves ring slots null.
        /// </summary>
        public static string[] names = {"Purple Wax Letter",
            "Red Wax Letter",
            "Star Letter",
            "Moon Letter",
            "Purple Bound Scroll",
            "Green Bound Scroll",
            "Yellow Bound Scroll",
            "Red Bound Scroll",
            "Charred Letter",
            "Black Letter",
            "Green Letter",
            "Tan Letter",
            "Tan Sheet",
            "Blue Sheet",
            "Plain Sheet",
            "Green Sheet",
            "Heart Love Letter",
            "Kiss Love Letter",
            "Red Dark Scroll",
            "Blue Dark Scroll",
            "Honeybee Sheet",
            "Torn Sheet",
            "Blue Wax Letter",
            "Old Letter"};
        /// <summary>
        /// Body text for each entry, matched to names by index. An entry may span several source
        /// lines joined with +, and entries are separated only by commas, so a + typed in place of
        /// a comma merges two documents and shifts every later index. Newlines and runs of leading
        /// spaces are the only layout, used to push headings and signatures across the line. How
        /// they look therefore depends on the font and on how InfoPopup wraps the string.
        /// </summary>
        public static string[] text = {"    Royal Edict on the Procurement of Property\n\n" +
                                       "By order of the royal court, every acre of seaside land between Shipwreck Seashores and Saline Waterfront are the sovereign property of the ruling class due to their prosperous fishing resources. Furthermore, those who do not own property are forbidden from challenging the Royal Edict on the Procurement of Property!",
                                       "                Attention All Plague Doctors\n\nYou are to be on the lookout for pair of unicorn horns suspected to be hidden in the Magic Forest near the Mystic Dungeon. The baron wants them for his private collection. There is to be no obstacle to obtaining them. Torture the citizenry! They know where they are, but just aren't telling!",
                                       "\n        We are forced to fight one another for food and shelter when there is enough for all to be comfortable. The only cost would be that the barons forgo their opulent decadence. Thus we are encouraged by their laws to compete rather than unite against them to take back the proceeds of our toils.",
                                       "\n\n        Friends, the time to revolt is now. No longer should we suffer under the tyranny of the barons. We are stock piling weapons in our Hidden Storehouse. If it has a point, stash it there, and keep our secret safe. You will be contacted before the next moon with further instructions.",
                                       "Dear Diary,\n\n" +
                                       "        I am terrified that these insidious rebels might start a revolution. If the people ever discover that I am a regular person, just like them, they might start questioning why I get to live in a castle while they suffer in such squalor. The people must be suppressed!\n\n" +
                                       "                                      -Baron Von Patrick",
                                       "Dear Diary,\n" +
                                       "        At long last my journey is at an end. The entire trip was so tedious that I thought it would last forever. Except for my time in that peculiar town in a place called Velocious Plains. My time there was like a blur. For the life of me I cannot figure out why it went so much faster than the remainder of my excursion!\n" +
                                       "                                            -A Weary Traveler",
                                       "Dear Diary,\n\n" +
                                       "        I have another toothache, but it's not as bad as the last one. I'm getting it pulled out tomorrow. I would be frightened, but I'm in so much pain that I'm actually looking forward to it. Note to self: resist sweets more effectively!\n\n" +
                                       "                                                      -Pierce",
                                       "I hope this letter finds you well. It's getting colder this winter, so I'll continue to sneak blankets into your cell. Please stay strong, and I'll keep searching for a way to rescue you. It's been seven long years since your imprisonment, but know that I haven't forgotten about you.\n\n" +
                                       "                                                       -Appel",
                                       "I hid the matchstick sword in a nook under some brush in the first part of Blazing Plains. If the plague doctors find out what we did, we'll be done for. I'll meet you in town tonight at midnight. We'll pick up the sword and make our escape. With the money we make selling it, we'll be able to feed the orphans for years to come!\n" +
                                       "                                                    Take care,\n" +
                                       "                                                    Matilda",
                                       "    Enforcer Report on the Stolen Icicle Dagger:\n\n" +
                                       "We've captured two coconspirators believed to have broken into the weapons vault by the Nippy Wildwoods, but we have not yet recovered the missing weapon. They are currently being tortured in the dungeon and will be disposed of once we have made a sufficient example of them.",
                                       "A Lesson in Luck: There were once two identical twins, Nadja and Jutte, separated at birth. Through tremendously hard work and ability, both grew up to be fantastic artists. They each created similarly masterful pieces, but in different towns. Nadja was accidentally discovered by a wealthy patron and built a successful career for herself, while Jutte suffered in poverty. Until the day she died, Nadja attributed every iota of her success to her hard work and ability.",
                                       "Don't drink! It's what the baron wants you to do. He likes it when you get off your twelve hour shift and lose yourself in the bottom of a stein. It keeps you from considering how angry you are at him for owning you. It keeps you from organizing with your countrymen to challenge his rule. Life is hard, so contemplate fixing it instead of forgetting it.\n\n" +
                                       "                                                 -T. Totaler",
                                       "Dear Diary,\n" +
                                       "        Thud is so hot! If the baron ever found out how I truly feel about him, he'd have my head! I fear my secret shrine and Thud effigy are the only outlets for my passion! Maybe one day I'll get enough courage to somehow gift him the Glacial Sword I have stashed in Iced Mountain.\n" +
                                       "                       -A Particularly Amorous Enforcer",
                                       "Dear Diary,\n\n" +
                                       "        The baron cut my wages again. I'm not sure if I'll be able to feed my family this winter. There's a huge bonus if I can capture one of those notorious BriraVo though. I mean, they've done nothing to me personally, but I have to eat!\n\n" +
                                       "                                                    -Bellyacher",
                                       "Hey Rolly,\n" +
                                       "        Were you watching when Spring came through town? She was so amazingly brave, taking down that evil plague doctor whose been messing with my mother! I hope I can be that brave when I grow up. Have you found any leads on where we can get some swords to practice with? I need to get started learning so I can help defend people like her.\n" +
                                       "                                                           -Page",
                                       "        I write of a place where hunger is harsh; where workers are pressed and the weary are whipped. Deep in a land called Combative Marsh; the baron's guards have strange weapons equipped. The people yearn for a fierce revolution; but their spirit is broken by repressive abuse. Do not venture there with weak constitution; or you'll find you neck wrapped in a hangman's noose!\n" +
                                       "                     -The Bard of Combative Marsh",
                                       "To my lovely honey bunny,\n\n" +
                                       "        I have prepared the best dinner date for you. It's fresh and orange and chock-full of delicious beta-carotine. You can find it at Flayrah Feast, but watch out for the enforcers. If they catch you enjoying the meal, they'll make a meal out of you!\n\n" +
                                       "                                                  -Hyzenthlay",
                                       "Dearest Caroline,\n" +
                                       "        Our fears have been realized. Enforcer Cassidy has returned from his mission to infiltrate the rebel gang. Now he will surely steal you away from me. We must escape under cover of this very night if we are to maintain any hope to elope. Please meet me in Valentines Pasture. I will be waiting there with all my hearts.\n" +
                                       "                                                   -Richard",
                                       "All work and no bumping mkes Spring a dull girl\n" +
                                       "All work and no buumping makes Spring a dull girl\n" +
                                       "All work and no bumping makes Spring a dyll girl\n" +
                                       "  All work and no  bumping makes Spring a dull girl\n" +
                                       "All  work and no bumping makes Spring a dull girl\n" +
                                       " All work and no bumping makes Spring a dullgirl\n" +
                                       "All work and no bumping makes  Spring a dull girl\n" +
                                       "  All work *and no bumping makes Spring a dull girl\n" +
                                       "    All work and no bumpng makes Spring a dull girl\n" +
                                       "      All work and no bumping  makes Spring a dull girl\n" +
                                       "       All work and no bumping makes Sring a dull girl",
                                       "  Anything made by man can be dismantled by man. This is a lesson which we must internalize, for if the people realize this unfortunate truth, they may decide it is time to change who benefits from our little system. Puff yourself up. Entrench your institutions. The populous must be kept as cattle! The filthy rabble cannot be permitted to think.\n\n" +
                                       "                                              -Baron Kristol",
                                       "Buzz buzz buzz... buzz buzz...\n" +
                                       "Buzzzzzzzzzzzzzzzzzzzzzzzzz!\n\n" +
                                       "Buzz.\n" +
                                       "Buzz buzz buzz bzzzzzzzzzzzzzzt buzz buzz.\n\n" +
                                       "Buzz buzz buzz.\n" +
                                       "                                       Your honey forever,\n" +
                                       "                                       Buzz",
                                       "-ess A to Begin Your Quest.\" While holding down both the left and right triggers, quickly press...\n\n" +
                                       "                            X-Y-Y-X, \n" +
                                       "                                Y-X-X-Y, \n" +
                                       "                                Y-X-X-Y, \n" +
                                       "                            X-Y-Y-X, \n\n" +
                                       "then keep tapping Y until you like what you hear.",
                                       "Dear Dr. Mandiblar,\n\n" +
                                       "        We have completed our work taking out your cape. You may pick it up at your earliest convenience. Be sure to try it on to make sure it fits correctly. And please put in a good word for us with the tax collector. There of course is no charge to you for our services.\n" +
                                       "                                               -Tom the Taylor",
                                       "Comrades! Don't let them tell you that if you suffer in this world, you'll be rewarded in the next. It's a brutally vicious lie to keep you from fighting for what you need here and now. Whether or not there is a paradise awaiting you is immaterial. Don't let a false hope in a fantasy prevent you from improving your current station. Instead, join us Sunday morning to learn more about the struggle for better wages to help feed your children."
                                      };
        /// <summary>
        /// One entry per document, passed unchanged to that document's InfoPopup; null where a
        /// document has none. Each non-null entry holds two or four ascending integers. These are
        /// separate literals, so nothing keeps them in step when the matching string in text is
        /// edited.
        /// </summary>
        public static int[][] colorIndeces = {new int[] {112, 131, 136, 153},
                                              new int[] {131, 143, 153, 167},
                                              null,
                                              new int[] {141, 158},
                                              null,
                                              new int[] {186, 202},
                                              null,
                                              null,
                                              new int[] {75, 89},
                                              new int[] {138, 153},
                                              null,
                                              null,
                                              new int[] {282, 295},
                                              null,
                                              null,
                                              new int[] {125, 140, 415, 430},
                                              new int[] {165, 178},
                                              new int[] {281, 299},
                                              null,
                                              null,
                                              null,
                                              null,
                                              null,
                                              null};
        /// <summary>
        /// Tint for each entry's popup, by the same index as names. Several colors repeat (Red,
        /// Green and Tan each appear more than once), so a color alone does not identify an entry.
        /// Index 9 is the only one given as raw RGB values.
        /// </summary>
        public static Color[] colors = {Color.SlateBlue,
                                        Color.Red,
                                        Color.LightGoldenrodYellow,
                                        Color.Gray,
                                        Color.Purple,
                                        Color.Green,
                                        Color.Yellow,
                                        Color.Red,
                                        Color.DarkGoldenrod,
                                        new Color(60,60,70),
                                        Color.Green,
                                        Color.Tan,
                                        Color.Tan,
                                        Color.Blue,
                                        Color.White,
                                        Color.Green,
                                        Color.IndianRed,
                                        Color.Pink,
                                        Color.DarkRed,
                                        Color.DarkBlue,
                                        Color.Gold,
                                        Color.Fuchsia,
                                        Color.Cyan,
                                        Color.Brown};

        /// <summary>
        /// gridWidth, gridHeight and rings are inherited fields set here. The static tables above
        /// are already initialized by the time this runs.
        /// </summary>
        public EspionageScreen(SpriteFontBase font, SpriteFontBase smallFont) : base(font,smallFont,"Espionage")
        {
            // Eight columns by three rows gives 24 cells, equal to the length of every table
            // above. The loop below indexes the tables with that product, so it must not exceed
            // their length.
            gridWidth = 8;
            gridHeight = 3;

            // Sized from names, not from the grid, so the two must agree for every slot to be
            // filled.
            rings = new Ring[names.Length];
            int ringInd;
            // Places the centre of the first cell. The full row width, gridWidth cells of
            // Ring.getWidth() plus Ring.spacing, is centred on screen, and half a ring width is
            // added. For example, a 1280-pixel screen with 100-pixel rings and 20-pixel spacing
            // gives (1280 - 8*120)/2 + 50 = 210. The vertical term is built the same way but from
            // a fixed count of two rows rather than gridHeight.
            Vector2 startPos = new Vector2((Main.screenWidth-gridWidth*(Ring.getWidth()+Ring.spacing))/2f+Ring.getWidth()/2f, (Main.screenHeight-2f*(Ring.getHeight()+Ring.spacing))/2f+Ring.getHeight()/2f);
            InfoPopup pop;
            // Row-major walk: all eight columns of row 0, then row 1, then row 2.
            for(int row=0;row<gridHeight;row++)
                for(int col=0;col<gridWidth;col++)
                {
                    // Flattens the cell into a table index, e.g. row 1, col 3 gives 1*8+3 = 11,
                    // the twelfth entry.
                    ringInd = row * gridWidth + col;
                    // Every popup gets the same fixed arguments (false, Vector2(110, 200), 1060,
                    // null and Vector2.Zero). Only the title, body, tint, ring index and
                    // colorIndeces entry vary from document to document.
                    pop = new InfoPopup(false, font, smallFont, names[ringInd], text[ringInd], new Vector2(110, 200), 1060, colors[ringInd], null, ringInd, Vector2.Zero, colorIndeces[ringInd]);
                    // The ring receives its popup with the index, row, column and startPos, and is
                    // stored at that same index, so rings[i] pairs with names[i].
                    rings[ringInd] = new Ring(pop, Ring.ICON_TYPE_ESPIONAGE, ringInd, row, col, startPos);
                }
        }
    }
}
