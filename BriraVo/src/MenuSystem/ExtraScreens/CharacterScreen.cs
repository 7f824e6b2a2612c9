/*
 * Builds the Characters extras page as a 4-by-2 grid of rings, each holding an info popup for one
 * character. The static names, text and colors arrays are parallel and read with the same
 * row-major index, so row 0 holds the four player characters and row 1 the four enemies.
 * Selection, popup toggling and drawing all come from ExtrasBaseScreen; this constructor only sets
 * the grid size the base class indexes with and fills the rings.
 */
using BriraVo.Sprites;
using BriraVo.Sprites.Enemies;
using BriraVo.Sprites.Fonts;
using BriraVo.Sprites.Players;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.MenuSystem.ExtraScreens
{
    public class CharacterScreen : ExtrasBaseScreen
    {
        /// <summary>
        /// The constructor reads indices 0 through 7 here and in text, colors and popupPositions,
        /// so each needs at least gridWidth * gridHeight entries.
        /// </summary>
        public static string[] names = { "Spring", "Pierce", "Appel", "Thud", "Crony", "Enforcer", "Plague Doctor", "Baron" };
        public static string[] text = { "Spring is an orphaned farmhand whose parents were killed by evil catchpoles. She took up arms against the barons to prevent others from suffering the same fate as her family. Brash and stalwart, she will never give up fighting for justice.",
            "Pierce was a merchant who ran his family's grocery business into the ground through acts of kindness. His practice of accepting the smiles of needy customers as payment turned off the wealthy investers who provided the store's goods.",
            "Appel is unparalleled with a sword, but due to her lowborn stratum, she is forbidden to duel. In violation of this edict, she challenged a cruel, wealthy landowner. She was victorious, but the mere fact that she challenged him made her an outlaw.",
            "Thud was a page, bound in servitude to a nobleman. He was instructed to collect an onerous debt from a peasant, but he steadfastly refused and was imprisoned for his disobedience. Upon his release he swore an oath to be the embodiment of true nobility.",
            "A crony is a low-level thug who works for the aristocracy. He takes care of all the illicit, underhanded dealings, leaving the more refined authorities free to bask in piles of plausible deniability. He masks his insecurities with a feeble attempt at pomp.",
            "An enforcer is a professional rabble suppressor. Any time someone gets out of line, it's his job to administer the punishment. Despite the attrocious things he does, he holds no qualms because he is simply following the orders of those who are destined to rule.",
            "A plague doctor is a highly educated aristocrat whose job it is to defend the status quo. He lives well and is always welcome in royal courts, where he is celebrated as a master of strategy. Insidious and ruthless, he is a considerable opponent.",
            "A baron sits at the top of the hierarchy, a high priest to the false god of greed. He owns all the land, labor, and resources of his domain. He does no work, yet collects all the profits. Incapable of empathy, he leeches off society so brazenly as to elicit the ire of briravo everywhere!"};
        /// <summary>
        /// Indices 0-3 reuse the player colors and 4-7 the enemy colors, in the same order as
        /// names.
        /// </summary>
        public static Color[] colors = { BasePlayerCharacter.characterColors[0], BasePlayerCharacter.characterColors[1], BasePlayerCharacter.characterColors[2], BasePlayerCharacter.characterColors[3]
            , BaseEnemy.enemyColors[0] , BaseEnemy.enemyColors[1], BaseEnemy.enemyColors[2], BaseEnemy.enemyColors[3] };

        public CharacterScreen(SpriteFontBase font, SpriteFontBase smallFont) : base(font, smallFont, "Characters") {
            gridWidth = 4;
            gridHeight = 2;
            // Rings are stored row-major, index = row * gridWidth + col, which is how the base
            // class finds the selected ring.
            rings = new Ring[names.Length];
            int index;
            Vector2 popupPos1 = new Vector2(174, 105);
            Vector2 popupPos2 = new Vector2(644, 105);
            // Vector2 is a struct, so this is a copy and shifting it leaves popupPos2 unchanged;
            // popupPos0 below works the same way.
            Vector2 popupPos3 = popupPos2;
            popupPos3.X += 30;
            // Centre of the first ring: the grid's span, gridWidth * (ring width + spacing), is
            // centred on screen and half a ring is added, on both axes.
            Vector2 ringCenter = new Vector2((Main.screenWidth - gridWidth * (Ring.getWidth() + Ring.spacing)) / 2 + Ring.getWidth() / 2, (Main.screenHeight - gridHeight * (Ring.getHeight() + Ring.spacing)) / 2 + Ring.getHeight() / 2);

            InfoPopup popup;
            Vector2 popupPos0 = popupPos1;
            popupPos0.X -= 45;
            // Index 0 sits 45 left of the other players' (174,105), indices 4-6 use (644,105) and
            // index 7 sits 30 further right.
            Vector2[] popupPositions = {popupPos0, popupPos1, popupPos1, popupPos1, popupPos2, popupPos2, popupPos2, popupPos3};
            for(int i = 0; i < gridHeight; i++) {
                for(int j = 0; j < gridWidth; j++) {
                    index = i * gridWidth + j;
                    // Players (index below 4) get (514,180) and enemies (174,180); the next value
                    // is half the screen width minus 25, or plus 32 for index 7. The index also
                    // picks the portrait frame.
                    popup = new InfoPopup(true, font, smallFont, names[index], text[index], index < 4 ? new Vector2(514, 180) : new Vector2(174, 180), Main.screenWidth / 2 - (index == 7 ? -32 : 25), colors[index],
                        ResourceManager.getInstance().getSprite("dialog_portraits"), index, popupPositions[index]);
                    rings[index] = new Ring(popup, Ring.ICON_TYPE_CHARACTERS, index, i, j, ringCenter);
                }
            }
        }
    }
}
