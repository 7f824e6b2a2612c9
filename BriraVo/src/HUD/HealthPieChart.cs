/*
 * Draws a health pie beside a position, picking a frame by remaining health and tinting it by how
 * recently the owner was hit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Util;
using BriraVo.Sprites.Enemies;
using BriraVo.Sprites;

namespace BriraVo.HUD
{
    public class HealthPieChart
    {
        static Vector2 offset = new Vector2(42, -42);

        private static Sprite pie = ResourceManager.getInstance().getSprite("health_pie");
        private Color color;

        public HealthPieChart(Color color)
        {
            this.color = color;
        }

        public void Draw(SpriteBatch batch, Vector2 position, float health, int justHit)
        {
            // Alpha is justHit*2/fullJustHit capped at 1, so the pie is invisible at 0. The frame
            // is health times the last frame index, truncated: 11 frames and health 0.55 give
            // frame 5.
            pie.DrawAtPosition(batch, position + offset, color * Math.Min(1f, (float)(justHit * 2) / BaseEnemy.fullJustHit), (int)(health*(pie.groups.Length-1)));
        }
    }
}
