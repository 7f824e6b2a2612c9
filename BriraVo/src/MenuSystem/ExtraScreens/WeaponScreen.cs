/*
 * Sets up the extras screen for weapons as a 7 by 2 grid of rings, one per weapon, each carrying
 * an InfoPopup with that weapon's name, stat text and color. The static arrays names, text and
 * colors run in parallel by weapon index, and the same index selects the stats from
 * BaseWeapon.weaponPower, weaponReaches and getWeaponWeight and is handed to the popup and ring.
 * The constructor walks the grid row by row, turning each cell into a weapon index, so the grid
 * must cover exactly names.Length entries.
 */
using System;
using BriraVo.Collisions;
using BriraVo.Sprites;
using BriraVo.Sprites.Fonts;
using BriraVo.Sprites.Weapons;
using BriraVo.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BriraVo.MenuSystem.ExtraScreens
{
    public class WeaponScreen : ExtrasBaseScreen
    {
        /// <summary>
        /// Position in this array is the weapon index; the colors array, the blocks in text and
        /// BaseWeapon's stat arrays must all keep the same order and length.
        /// </summary>
        public static string[] names = {"Sword", "Halberd", "Rapier", "Lance", "Dagger", "Spear", "Pitch Fork", "Trident", "Carrot", "Narwhal Horn", "Glacial Sword", "Icicle", "Matchstick Sword", "Calamari Cutlass"};

        /// <summary>
        /// Built once, when this class's static fields are initialized, so the stats shown are
        /// BaseWeapon's values at that moment. For example, if weaponPower[0] were 10, the first
        /// entry would read "Damage: 10 ouchies". The leading spaces are part of the strings, so
        /// layout on screen depends on them.
        /// </summary>
        public static string[] text = {
                                          "   Your standard pointy blade on a handle.\n\n               Damage: " + BaseWeapon.weaponPower[0] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[0] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(0) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "    An axe-spear hybrid, perfect for poking.\n\n               Damage: " + BaseWeapon.weaponPower[1] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[1] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(1) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "A dueling weapon with unprecedented accuracy.\n\n               Damage: " + BaseWeapon.weaponPower[2] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[2] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(2) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "A sturdy jouster's weapon for knocking stuff over.\n\n               Damage: " + BaseWeapon.weaponPower[3] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[3] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(3) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "       A common, easily-concealed knife.\n\n               Damage: " + BaseWeapon.weaponPower[4] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[4] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(4) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "               A simple, pointy stick.\n\n               Damage: " + BaseWeapon.weaponPower[5] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[5] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(5) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "A tool that can function as a weapon in times of need.\n\n               Damage: " + BaseWeapon.weaponPower[6] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[6] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(6) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "Like a pitch fork, but it smells like seawater and fish.\n\n               Damage: " + BaseWeapon.weaponPower[7] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[7] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(7) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "Sometimes there's no substitute for a pointy root vegetable.\n\n               Damage: " + BaseWeapon.weaponPower[8] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[8] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(8) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "           Because unicorns aren't real.\n\n               Damage: " + BaseWeapon.weaponPower[9] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[9] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(9) + " pixel pounds" +
                                          "\n               Status Effect: None",

                                          "An icy sword that can temporarily freeze those it strikes.\n\n               Damage: " + BaseWeapon.weaponPower[10] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[10] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(10) + " pixel pounds" +
                                          "\n               Status Effect: Ice",

                                          "A small fragment of a glacial sword containing some of its power.\n\n               Damage: " + BaseWeapon.weaponPower[11] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[11] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(11) + " pixel pounds" +
                                          "\n               Status Effect: Ice",

                                          "An incendiary weapon of great power. Keep it away from oily rags and old newspapers.\n\n               Damage: " + BaseWeapon.weaponPower[12] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[12] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(12) + " pixel pounds" +
                                          "\n               Status Effect: Fire",

                                          "It's just a poor squid. It can squirt ink on people to temporarilly blind them.\n\n               Damage: " + BaseWeapon.weaponPower[13] + " ouchies" +
                                          "\n               Range: " + BaseWeapon.weaponReaches[13] + " pixels" +
                                          "\n               Weight: " + BaseWeapon.getWeaponWeight(13) + " pixel pounds" +
                                          "\n               Status Effect: Ink"
        };

        /// <summary>
        /// One color per weapon index, 14 entries, passed to that weapon's popup.
        /// </summary>
        public static Color[] colors = {Color.White, Color.White, Color.White, Color.White,
                                       Color.Beige, Color.Beige, Color.Beige,
                                       Color.Gold, Color.Orange, Color.Purple,
                                       Color.Cyan, Color.Cyan, Color.OrangeRed, Color.DeepPink};

        /// <summary>
        /// Passes "Weapons" as the screen title to ExtrasBaseScreen together with both fonts.
        /// </summary>
        public WeaponScreen(SpriteFontBase font, SpriteFontBase smallFont)
            : base(font, smallFont, "Weapons")
        {
            // 7 columns × 2 rows = 14 cells, matching the 14 names; a grid larger than the arrays
            // would index past their end.
            gridWidth = 7;
            gridHeight = 2;

            // Sized from names, and each slot is filled at the index equal to its weapon number.
            rings = new Ring[names.Length];
            
            int curr;

            // Y stays at 220 for every popup; X is recomputed for each weapon inside the loop.
            Vector2 popupMid = new Vector2(600, 220);
            // Centers the grid: the whole grid is gridWidth × (ring width + spacing) wide, half
            // the leftover screen goes on the left, and half a ring width moves to the first
            // ring's center. For example, with a 1280 screen, 100-wide rings and spacing 20: 7 ×
            // 120 = 840, (1280 − 840) / 2 = 220, plus 50 gives 270. The same point goes to every
            // ring along with its row and column.
            Vector2 ringMid = new Vector2((Main.screenWidth - gridWidth * (Ring.getWidth() + Ring.spacing)) / 2 + Ring.getWidth() / 2f,
                (Main.screenHeight - gridHeight * (Ring.getHeight() + Ring.spacing)) / 2 + Ring.getHeight() / 2f);

            for (int r = 0; r < gridHeight; r++)
            {
                for (int c = 0; c < gridWidth; c++)
                {
                    // Row-major order: row 0 holds weapons 0–6 and row 1 holds 7–13; for example,
                    // r = 1, c = 2 gives 9, the Narwhal Horn.
                    curr = r * gridWidth + c;
                    // A longer reach moves the popup point left: with a 1280 screen and a reach of
                    // 100, (1280 − 100) / 2 − 32 = 558. Vector2 is a struct, so each popup keeps
                    // its own copy, and changing X on the next pass leaves earlier popups
                    // unchanged.
                    popupMid.X = (Main.screenWidth - BaseWeapon.weaponReaches[curr]) / 2f - 32;
                    // Every popup gets the same fixed size arguments and the shared "weapons"
                    // sprite; only name, text, color, weapon index and popup point differ per
                    // weapon.
                    InfoPopup info = new InfoPopup(false, font, smallFont, names[curr], text[curr], new Vector2(210,300), 860, colors[curr], 
                        ResourceManager.getInstance().getSprite("weapons"), curr, popupMid);
                    // Stored at the weapon index, so rings[i] always belongs to names[i].
                    rings[curr] = new Ring(info, Ring.ICON_TYPE_WEAPONS, curr, r, c, ringMid);
                }
            }
        }
    }
}
