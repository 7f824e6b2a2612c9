/*
 * Moves a horizontal camera forward one arena width at a time. next() sets a goal, update() eases
 * pos toward it each frame, and getPos() turns pos plus the fixed offset into a whole-pixel draw
 * position. Arrival raises awaitingLocationSwitch and awaitingLeap, and next() ignores calls until
 * outside code or reset clears awaitingLocationSwitch.
 */
using Microsoft.Xna.Framework;
using BriraVo.Levels;

namespace BriraVo
{
    public class Camera
    {
        private Vector2 offset;

        public float pos, vel, goal;
        public float acc = 200;

        private int arenaWidth;
        private bool moving;
        public bool awaitingLocationSwitch;
        public bool awaitingLeap;
        public int keepDrawingAhead;

        public Camera(Vector2 offset, int arenaWidth)
        {
            this.offset = offset;
            this.arenaWidth = arenaWidth;
            keepDrawingAhead = 0;
        }

        public void reset()
        {
            pos = 0;
            vel = 0;
            goal = 0;
            keepDrawingAhead = 0;
            moving = false;
            awaitingLocationSwitch = false;
            awaitingLeap = false;
            keepDrawingAhead = 0;
        }

        public void next()
        {
            if (!moving && !awaitingLocationSwitch)
            {
                // The goal is one arena width past the truncated position, e.g. pos 799.6 with
                // arenaWidth 800 gives goal 1599.
                goal = (int)pos+arenaWidth;
                moving = true;
            }
        }

        public bool isMoving()
        {
            return moving;
        }

        public void update(float elapsedTime)
        {
            if (moving)
            {
                float distFromGoal = goal - pos;
                // pos usually overshoots because it moves in whole frame steps, so it is snapped
                // back to the goal. vel is left as it is, so the next move starts at the speed
                // left from this one.
                if (distFromGoal <= 0)
                {
                    moving = false;
                    awaitingLocationSwitch = true;
                    awaitingLeap = true;
                    pos = (int)goal;
                }
                else 
                {
                    if (distFromGoal <= 10)
                    {
                        keepDrawingAhead = 30;
                    }
                    // Speed rises while more than three quarters of an arena remains and falls
                    // inside the last quarter; for an arena width of 800, that is above 600 and
                    // below 200.
                    if (distFromGoal > Track.getArenaWidth() * 3 / 4)
                    {
                        vel += acc * elapsedTime;
                    }
                    else if (distFromGoal < Track.getArenaWidth() / 4)
                    {
                        vel -= acc * elapsedTime;
                        // A negative speed becomes acc, so braking never halts the camera short of
                        // its goal.
                        if (vel < 0)
                            vel = acc;
                    }
                    pos += vel * elapsedTime;
                }
            }
            else if (keepDrawingAhead > 0)
            {
                keepDrawingAhead--;
            }
        }

        public Vector2 getPos()
        {
            return new Vector2((int) (offset.X + pos), (int)offset.Y);
        }
    }
}
