using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using BriraVo.Sprites;

namespace BriraVo.Util
{
    /// <summary>
    /// Hands out one shared Sprite per texture name, built on first request with the grid its
    /// callers draw from.
    /// </summary>
    public class ResourceManager
    {
        private static ResourceManager instance = new ResourceManager();

        /// <summary>
        /// Rows, columns, then the group starts if any (none: one group per frame). Names not
        /// listed are a single cell. Characters and enemies stand in group 0 and move in group 1.
        /// </summary>
        private static Dictionary<string, int[]> grids = new Dictionary<string, int[]>
        {
            { "char_spring", new[] { 2, 4, 0, 4 } }, { "char_pierce", new[] { 2, 4, 0, 4 } },
            { "char_appel", new[] { 2, 4, 0, 4 } }, { "char_thud", new[] { 2, 4, 0, 4 } },
            { "enemy_crony", new[] { 2, 4, 0, 4 } }, { "enemy_knight", new[] { 2, 4, 0, 4 } },
            { "enemy_doctor", new[] { 2, 4, 0, 4 } }, { "enemy_baron", new[] { 2, 4, 0, 4 } },
            { "weapons", new[] { 14, 1 } },
            { "item_base", new[] { 1, 2 } },
            { "item_icons", new[] { 1, 16 } },
            { "hero_death", new[] { 1, 4 } },
            { "frozen", new[] { 1, 4 } },
            { "item_crack", new[] { 1, 3 } },
            { "health_pie", new[] { 1, 8 } },
            { "score_screen", new[] { 3, 1 } },
            { "score_icons", new[] { 1, 2 } },
            { "victory_heroes", new[] { 1, 8 } },
            { "player_cursors", new[] { 1, 4 } },
            { "demo", new[] { 1, 2 } },
            { "extras_tiles", new[] { 1, 4 } },
            { "extras_ring", new[] { 1, 2 } },
            { "extras_icons_characters", new[] { 2, 4 } },
            { "extras_icons_weapons", new[] { 2, 7 } },
            { "extras_icons_espionage", new[] { 3, 8 } },
            { "dialog_portraits", new[] { 2, 4 } },
            { "weapon_icons", new[] { 1, 14 } },
            { "continue_token", new[] { 1, 2 } },
            { "hud_characters", new[] { 1, 8 } },
            { "info_box", new[] { 1, 2 } },
            { "hud_player_numbers", new[] { 1, 4 } },
        };

        /// <summary>
        /// Sprites whose callers position them by the top left corner rather than the centre.
        /// </summary>
        private static HashSet<string> topLeft = new HashSet<string>
        {
            "info_box", "hud_characters", "health_bar", "power_bar", "press_start", "game_over",
            "press_start_continue", "hud_player_numbers", "continue_token", "weapon_icons",
            "weapon_icon_selection_ring", "textbox", "dialog_portraits", "victory_background",
            "victory_heroes", "victory_tower", "victory_crowd", "player_cursors", "score_icons",
            "loading_image",
        };

        private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static ResourceManager getInstance()
        {
            return instance;
        }

        public Sprite getSprite(string name)
        {
            Sprite sprite;
            if (!sprites.TryGetValue(name, out sprite))
            {
                int[] grid;
                if (!grids.TryGetValue(name, out grid))
                {
                    grid = new[] { 1, 1 };
                }
                sprite = new Sprite(name, grid[0], grid[1], grid.Length > 2 ? grid.Skip(2).ToArray() : null);
                if (topLeft.Contains(name))
                {
                    sprite.center = Vector2.Zero;
                }
                sprites[name] = sprite;
            }
            return sprite;
        }
    }
}
