/*
 * Sweeps a moving circle along a straight segment against rectangles and finds where it first
 * touches one. stepAll sweeps from the entity's previous position to its current one. It then
 * keeps resweeping from each hit's collision point to its newCoor until a sweep finds nothing or
 * the cap is reached, and hands only the last hit to the entity. Each sweep tests every rectangle
 * with calculateIntersection, which tries the radius-inflated faces first and then the nearest
 * corner. The hits of the latest stepAll call build up in the shared static list allCrossings.
 */
using System;
using System.Collections.Generic;
using BriraVo.Sprites;
using Microsoft.Xna.Framework;

namespace BriraVo.Collisions
{
    

	public class IntersectionCalculator
	{
        /// <summary>
        /// Emptied at the start of each stepAll and filled in sweep order by step, so it only
        /// reflects the most recent call.
        /// </summary>
        public static List<Intersection> allCrossings = new List<Intersection>();
		public static bool stepAll(CollidableGameEntity guy, Rectangle[] map)
        {
            Vector2 start = guy.prevPos;
            Vector2 end = guy.pos;
            allCrossings.Clear();


            // Returns before any sweep; the clear above still drops the hits of the previous call.
            if(start.X == end.X && start.Y == end.Y)
            {
                return false;
            }

            Intersection crossing = null;
            Intersection current = null;
            // Numbers the sweeps 0, 1, 2 and so on, giving crossing ids "H0", "H1" and so on.
            int hitOrder = 0;

            // With post-increment the check sees the counts 0 through 64, so the loop makes at
            // most 65 step calls.
            int infiniteLoopStop = 0;
            do 
            {
                current = step(crossing, start, end, map, guy.radius, hitOrder++);
                if(current != null)
                {
                    // A null result never overwrites crossing, so after the loop it holds the last
                    // hit of the chain.
                    crossing = current;
                }
            } while (current != null && infiniteLoopStop++ < 64);

            if (crossing != null)
            {
                guy.handleTileCollision(crossing);
            }
            else
            {
                return false;
            }
            

            return true;
        }

        /// <summary>
        /// The first sweep runs from start to end; each later one runs from the previous crossing's
        /// collision point to its newCoor.
        /// </summary>
        protected static Intersection step(Intersection crossing, Vector2 start, Vector2 end, Rectangle[] map, float radius, int hitOrder)
        {
            


            if (crossing == null)
            {
                crossing = step(start, end, map, radius, hitOrder);
            }
            else
            {
                crossing = step(new Vector2(crossing.collisionX, crossing.collisionY), crossing.newCoor, map, radius, hitOrder);
            }

            if(crossing != null )
            {
                allCrossings.Add(crossing);
            }
            return crossing;
        }

		/// <summary>
		/// Keeps the crossing with the smallest timeTraveledBeforeImpact; because of &gt;=, a tie
		/// goes to the rectangle later in the array. Returns null when nothing is hit.
		/// </summary>
		protected static Intersection step(Vector2 start, Vector2 end, Rectangle[] map, float radius, int hitOrder)
		{
			Intersection closestCrossing = null;
            Intersection currentCrossing;

            float maxDist = Vector2.Distance(end, start);
            float dist = maxDist;

            for (int i = 0; i < map.Length; i++)
            {
                currentCrossing = calculateIntersection("H" + hitOrder, map[i], start, end, radius);
                if (currentCrossing != null)
                {
                    if (closestCrossing== null || closestCrossing.timeTraveledBeforeImpact >= currentCrossing.timeTraveledBeforeImpact)
                    {
                        closestCrossing = currentCrossing;

                    }
                }
            }
            if (closestCrossing != null)
            {
                end = closestCrossing.newCoor;
                dist = dist - Vector2.Distance(start, new Vector2(closestCrossing.collisionX, closestCrossing.collisionY));
                if (dist < 0)
                {
                    dist = 0;
                }
                start = new Vector2(closestCrossing.collisionX, closestCrossing.collisionY);
                hitOrder++;
            }
			return closestCrossing;
		}
		
        /// <summary>
        /// Time values are fractions of the segment, 0 at start and 1 at end. Only the faces the
        /// motion heads toward are tried, in the order left, right, top, bottom, and the first that
        /// qualifies returns at once; corners are the fallback.
        /// </summary>
        private static Intersection calculateIntersection(String id, Rectangle bounds, Vector2 start, Vector2 end, float radius)
        {
            
            float left = bounds.X;
            float top = bounds.Y;
            float right = bounds.X + bounds.Width;
            float bottom = bounds.Y + bounds.Height;



            

            // If the segment's bounding box, grown by radius, misses the rectangle, then no face
            // or corner can be reached.
            if (Math.Max(start.X, end.X) + radius < left ||
                Math.Min(start.X, end.X) - radius > right ||
                Math.Max(start.Y, end.Y) + radius < top ||
                Math.Min(start.Y, end.Y) - radius > bottom)
            {
                return null;
            }

            float dx = end.X - start.X;
            float dy = end.Y - start.Y;

            // A zero component gives a zero reciprocal instead of infinity; each reciprocal is
            // used only under its own nonzero dx or dy guard.
            float oneOverDx = dx == 0 ? 0 : 1.0f / dx;
            float oneOverDy = dy == 0 ? 0 : 1.0f / dy;



            if (dx > 0)
            {
                // This is the time at which the centre reaches left - radius, where the circle's
                // edge meets the left face. E.g. start (0,10), end (20,10), a rectangle with left
                // 15 spanning Y 0..20, radius 5: (10 - 0) / 20 = 0.5, centre (10,10). The contact
                // Y is checked against the unexpanded top..bottom, so passes near a corner fall
                // through to the corner test.
                float firstX = ((left - radius) - start.X) * oneOverDx;

                if (firstX >= 0 && firstX <= 1)
                {
                    float firstY = dy * firstX + start.Y;

                    if (firstY >= top && firstY <= bottom)
                    {
                        return new Intersection(id,
                                                start, end,
                                                dx * firstX + start.X, firstY,
                                                firstX,
                                                -1, 0,
                                                left, firstY);
                    }
                }
            }



            if (dx < 0)
            {
                // Multiplying by -oneOverDx gives (right + radius - start.X) / dx, the same
                // parametric time mirrored for leftward motion.
                float secondX = (start.X - (right + radius)) * -oneOverDx;

                if (secondX >= 0 && secondX <= 1)
                {
                    float secondY = dy * secondX + start.Y;
                    if (secondY >= top && secondY <= bottom)
                    {
                        return new Intersection(id,
                                                start, end,
                                                dx * secondX + start.X, secondY,
                                                secondX,
                                                1, 0,
                                                right, secondY);
                    }
                }
            }

            if (dy > 0)
            {
                // dy > 0 heads toward top, the smaller Y, so the top face is the one hit; the Y
                // faces mirror the X ones.
                float thirdY = ((top - radius) - start.Y) * oneOverDy;
                if (thirdY >= 0 && thirdY <= 1)
                {
                    float thirdX = dx * thirdY + start.X;
                    if (thirdX >= left && thirdX <= right)
                    {

                        return new Intersection(id,
                                                start, end,
                                                thirdX, dy * thirdY + start.Y,
                                                thirdY,
                                                0, -1,
                                                thirdX, top);
                    }
                }
            }



            if (dy < 0)
            {
                float fourthY = (start.Y - (bottom + radius)) * -oneOverDy;
                if (fourthY >= 0 && fourthY <= 1)
                {
                    float fourthX = dx * fourthY + start.X;
                    if (fourthX >= left && fourthX <= right)
                    {
                        return new Intersection(id,
                                                start, end,
                                                fourthX, dy * fourthY + start.Y,
                                                fourthY,
                                                0, 1,
                                                fourthX, bottom);
                    }
                }
            }

            //find shortest circle->corner collision
		    //http://www.gamedev.net/topic/350755-circlepoint-collision-how-to-find-collision-normal/
		    float movementMagnitude =  (float) Math.Sqrt(dx * dx + dy * dy);

		    // A follow-up sweep after a hit at the very end of a move has no length, so nothing is
		    // left to collide.
		    if (movementMagnitude == 0)
		    {
		        return null;
		    }
		    float oneOverMovmentMag = 1 / movementMagnitude;
		
		    //normal
		    float nx = -dy * oneOverMovmentMag;
		    // (nx, ny) is the unit perpendicular to the motion, so together with c, nx*x + ny*y +
		    // c gives a point's signed distance from the path line.
		    float ny = dx * oneOverMovmentMag;
		
		    //distance of the "current" point in the direction of the normal
		    float c = -(nx * start.X + ny * start.Y);
		
		    float shortestX = 0, shortestY = 0;
		    float nearest = Single.MaxValue;

            // Each corner's sum below is the dot product of (corner - start) with (dx, dy), which
            // is how far along the motion that corner lies; the sums pair X and Y by corner, not
            // by the variable names.
            float deltaLeftx = (left - start.X) * dx;
            float deltaLefty = (top - start.Y) * dy;
            float deltaRightx = (right - start.X) * dx;
            float deltaRighty = (bottom - start.Y) * dy;
		
		    float dist;
		

		    //top left corner
		    dist = deltaLeftx + deltaLefty;
		    // Among the corners within radius of the path line, the one least far along the motion
		    // wins; strict < keeps the earlier corner on a tie.
		    if (dist < nearest)
		    {
		        if (Math.Abs((left * nx + top * ny + c)) <= radius)
		        {
		            nearest = dist;
        			
		            shortestX = left;
		            shortestY = top;
		        }
		    }
		
		    dist = deltaLeftx + deltaRighty;
		    if (dist < nearest)
		    {
		        if (Math.Abs((left * nx + bottom * ny + c)) <= radius)
		        {
		            nearest = dist;

		            shortestX = left;
		            shortestY = bottom;
        			
		        }
		    }
        	
		    dist = deltaRightx + deltaLefty;
		    if (dist < nearest)
		    {
		        if (Math.Abs((right * nx + top * ny + c)) <= radius)
		        {
		            nearest = dist;
        			
		            shortestX = right;
		            shortestY = top;
        			
		        }
		    }
        	
		    dist = deltaRightx + deltaRighty;
		    if (dist < nearest)
		    {
		        if (Math.Abs((right * nx + bottom * ny + c)) <= radius)
		        {
		            nearest = dist;

		            shortestX = right;
		            shortestY = bottom;
			    }
		    }
		    // No corner lies within the radius of the path line, so the circle passes them all.
		    if (nearest == Single.MaxValue)
		    {
		        return null;
		    }
		    double oneOverRadius = 1.0 / radius;
		    // magnitude is the distance from start to the chosen corner; angle is the angle
		    // between the motion and the direction to that corner.
		    double magnitude = Math.Sqrt( (shortestX - start.X) * (shortestX - start.X) + (shortestY - start.Y) * (shortestY - start.Y) );
            // Rounding can push the cosine just past 1 for a corner straight ahead, so it is kept
            // within Acos's range.
            double angle = Math.Acos(Math.Max(-1, Math.Min(1, ((shortestX - start.X) * dx + (shortestY - start.Y) * dy)/(movementMagnitude * magnitude))));

            if (magnitude < radius)
            {
                return null;
            }

            // The corner is dead ahead, so the centre stops radius short of it. E.g. start (0,0),
            // end (10,0), corner (8,0), radius 3: time (8 - 3) / 10 = 0.5, stop (5,0), direction
            // (1,0).
            if (angle == 0)
            {
                float time = (float) ((magnitude - radius) * oneOverMovmentMag);
                if (time > 1 || time < 0)
                {
                    return null;
                }
                float newx = time * dx + start.X;
                float newy = time * dy + start.Y;
                float xdir = (float) ((shortestX - start.X)/(magnitude));
                float ydir = (float) ((shortestY - start.Y)/(magnitude));



                return new Intersection(id,
                                        start, end,
                                        newx, newy,
                                        time,
                                        xdir, ydir,
                                        shortestX, shortestY);
            }
            else
            {
                // Law of sines in the triangle of start S, corner C and contact centre P, with
                // |SC| = magnitude, |PC| = radius and angle A at S: sin P = sin A * magnitude /
                // radius. Above 1 no such P exists and the circle misses the corner.
                double sinA = Math.Sin(angle);
                

                double firstFormula = sinA * magnitude * oneOverRadius;

                if (Math.Abs(firstFormula) > 1)
                {
                    return null;
                }
                // The obtuse P gives the first contact along the path; then C = pi - A - P and
                // |SP| = radius * sin C / sin A.
                double secondFomula = Math.PI - Math.Asin(firstFormula);
            
                double thirdFormula = Math.PI - angle - secondFomula;

                double fourthFormula = radius * Math.Sin(thirdFormula) / sinA;

                // E.g. start (0,0), end (10,0), corner (6,3), radius 5: magnitude 6.708, sin A
                // 0.447, sin P 0.6, P 2.498, C 0.180, |SP| 2.0, time 0.2, stop (2,0), exactly 5
                // from the corner.
                float time = (float) (fourthFormula * oneOverMovmentMag);
                if (time > 1 || time < 0)
                {
                    return null;
                }
                float newX = time * dx + start.X;
                float newY = time * dy + start.Y;
                float oneOverRad = (float) oneOverRadius;
                // Unit vector from the corner to the stopped centre; in the example above it is
                // (-0.8, -0.6).
                float directionX = (newX - shortestX) * oneOverRad;
                float directionY = (newY - shortestY) * oneOverRad;

                return new Intersection(id,
                                        start, end,
                                        newX, newY,
                                        time,
                                        directionX, directionY,
                                        shortestX, shortestY);
                                        
            }
        }
    }
}
