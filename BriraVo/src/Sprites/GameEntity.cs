/*
 * Base for moving, animated sprites. It holds position, speed, direction, rotation and the current
 * animation group and frame. update advances the animation by elapsed time, moves pos along
 * speedDirection scaled by speed, then removes friction from speed. Draw renders the current frame
 * relative to the camera, and only while inUse is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BriraVo.Util;
using BriraVo.Levels;

namespace BriraVo.Sprites
{
    public class GameEntity
    {
        public Sprite sprite;
        public bool inUse;
        public Vector2 pos;		//global position			
        /// <summary>
        /// Scratch value only: getVel overwrites it from speed and rotation on each call.
        /// </summary>
        private Vector2 vel;
        public float speed;
        public Vector2 acc;
        public float friction;
        public float scale = 1;  //entire models size, to disable change to 0
        public float baseScale = 1;
        private float rotation;

        public Vector2 speedDirection;

        protected Vector2 normalToSurface = new Vector2();

        public int groupIndex;
        public int frameIndex;

        public float elapsedAnimationTime;
        public float frictionModifier;
        public float brakeFrictionModifier;

        public GameEntity(String textureName)
        {
            sprite = ResourceManager.getInstance().getSprite(textureName);
                
            frictionModifier = 1;
            brakeFrictionModifier = 1;
            friction = 1.6f;
            reset();

        }

        // serialization version
        public GameEntity(String textureName, int rows, int columns)
        {
            // Builds the sprite directly and skips reset, so friction, its modifiers and pos keep
            // their default zero values until set elsewhere.
            sprite = new Sprite(textureName, rows, columns);

        }
        public GameEntity(String textureName, int rows, int columns, int[] startingCoordinates)
        {
            sprite = new Sprite(textureName, rows, columns, startingCoordinates);

        }

        public virtual void reset()
        {
            // Parks the entity one sprite width left of the arena offset and one sprite height
            // above the top; clearing inUse also hides it from Draw.
            pos = new Vector2((Track.getArenaOffset() - sprite.width), -sprite.height);
            vel = Vector2.Zero;
            acc = Vector2.Zero;
            frictionModifier = 1;
            brakeFrictionModifier = 1;
            setRotation(0);
            scale = baseScale;
            speed = 0f;
            elapsedAnimationTime = 0;
            inUse = false;
            
        }

        public float getRotation()
        {
            return rotation;
        }

        public void addRotation(float addition)
        {
            // Updates the field first, then setRotation normalises the sum.
            setRotation(rotation += addition);
        }

        public void setRotation(float rotation)
        {
            // Brings any angle into 0..2π; e.g. -π/2 becomes 3π/2, and 5π becomes π.
            while (rotation > (float)(2 * Math.PI))
                rotation -= (float)(2 * Math.PI);

            while (rotation < 0)
                rotation += (float)(2 * Math.PI);

            this.rotation = rotation;

        }

        //used for dealing with collisions
        public Vector2 getVel()
        {

            // Derived from rotation and speed, not from speedDirection, which update uses for
            // movement.
            vel.X = (float)(speed * Math.Cos(rotation));
            vel.Y = (float)(speed * Math.Sin(rotation));

            return vel;
        }

        public void faceForward() //faces rotation towards direction
        {
            // Atan only returns -π/2..π/2, so a zero X becomes 0.00001 to avoid dividing by zero,
            // and leftward directions get π added; e.g. (-1, 0) gives 0 + π = π. Only that
            // leftward branch passes through normalisation, so (1, -1) stays -π/4.
            rotation = (float)Math.Atan(
                speedDirection.Y / (speedDirection.X == 0 ? 0.00001 : speedDirection.X));

            if (speedDirection.X < 0) //correction if heading in certain directions
                this.addRotation((float)(Math.PI));
        }

        public virtual void update(float elapsedTime, float arenaPosition)
        {
            
            animate(elapsedTime);

            // Movement scales with elapsedTime, but the friction step below is a fixed amount per
            // call.
            pos.X += speedDirection.X * speed * elapsedTime;
            pos.Y += speedDirection.Y * speed * elapsedTime;

            speed -= friction * frictionModifier * brakeFrictionModifier;

            // Friction stops motion but never reverses it.
            if (speed < 0)
                speed = 0;

        }
        public void animate(float elapsedTime)
        {

            elapsedAnimationTime += elapsedTime;

            // Advances by the whole frames elapsed, and the loop then keeps only the remainder;
            // e.g. singleFrameTime 0.1 with 0.25 accumulated advances 2 frames and leaves 0.05.
            animate((int)(elapsedAnimationTime / sprite.groups[groupIndex].singleFrameTime));

            while (elapsedAnimationTime > sprite.groups[groupIndex].singleFrameTime)
            {
                elapsedAnimationTime -= sprite.groups[groupIndex].singleFrameTime;
            }

            
        }

        protected void animate(int frames)
        {
            frameIndex += frames;
            // Wraps so frameIndex stays within the current group's frames.
            frameIndex %= sprite.groups[groupIndex].frames.Length;
        }

        public void setAnimationGroup(int groupIndex)
        {
            // The frame returns to 0 so it is valid for the new group; the accumulated animation
            // time is kept.
            frameIndex = 0;
            this.groupIndex = groupIndex;
        }

        public virtual void Draw(SpriteBatch batch, Camera cam)
        {
            if (inUse)
                Draw(batch, cam, Color.White);
        }

        public virtual void Draw(SpriteBatch batch, Camera cam, Color color)
        {
            // Subtracting the camera position makes the position screen-relative.
            if (this.inUse)
                sprite.Draw(batch, this.pos - cam.getPos(), this.sprite.groups[groupIndex].frames[this.frameIndex], this.rotation, scale, color);
        }

        public virtual void Draw(SpriteBatch batch, Camera cam, Color color, Vector2 additionalOffset)
        {
            if (this.inUse)
                sprite.Draw(batch, this.pos - cam.getPos(), this.sprite.groups[groupIndex].frames[this.frameIndex], this.rotation, scale, color, additionalOffset);
        }
    } // end of GameEntity class
} // end of BriraVo namespace
