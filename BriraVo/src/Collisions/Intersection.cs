using Microsoft.Xna.Framework;

namespace BriraVo.Collisions
{
    /// <summary>
    /// A representation of an intersection of a line
    /// </summary>
    public class Intersection
    {
        /// <summary>
        /// Direction vectors for the line orientations; the diagonal ones are not normalised, so
        /// their length is the square root of 2.
        /// </summary>
        public static Vector2 horizontal = new Vector2(1, 0);
        public static Vector2 vertical = new Vector2(0, 1);
        public static Vector2 negativeSlope = new Vector2(1, 1);
        public static Vector2 positiveSlope = new Vector2(1, -1);

        public float collisionX;
        public float collisionY;

        public float timeTraveledBeforeImpact;

        public float normalX;
        public float normalY;

        public float pointOfImpactX;
        public float pointOfImpactY;

        public string id;

        public Vector2 start;
        public Vector2 end;
        public Vector2 newCoor;

        /// <summary>
        /// Part of the movement still left after impact, as a share of the step from 0 to 1.
        /// </summary>
        public float afterTime;

        /// <summary>
        /// Creates a new intersection
        /// </summary>
        /// <param name="id">name of the collidee</param>
        /// <param name="start">starting position of moving object</param>
        /// <param name="end">ending position of moving object</param>
        /// <param name="collisionX">x coordinate of error-accounted intersection</param>
        /// <param name="collisionY">y coordinate of error-accounted intersection</param>
        /// <param name="timeTraveledBeforeImpact">time at which intersection occurs</param>
        /// <param name="normalX">x coordinate of normal vector</param>
        /// <param name="normalY">y coordinate of normal vector</param>
        /// <param name="pointOfImpactX">geometric x coordinate of intersection</param>
        /// <param name="pointOfImpactY">geometric y coordinate of intersection</param>
        public Intersection(string id, Vector2 start, Vector2 end, float collisionX, float collisionY, float timeTraveledBeforeImpact, float normalX, float normalY, float pointOfImpactX, float pointOfImpactY)
        {
            // Vector2 is a struct, so these are already copies; the fields hold the movement from
            // start to end.
            this.start = new Vector2(start.X, start.Y);
            this.end = new Vector2(end.X, end.Y);

            this.id = id;
            this.collisionX = collisionX;
            this.collisionY = collisionY;
            this.timeTraveledBeforeImpact = timeTraveledBeforeImpact;
            this.normalX = normalX;
            this.normalY = normalY;
            this.pointOfImpactX = pointOfImpactX;
            this.pointOfImpactY = pointOfImpactY;

            afterTime = 1 - this.timeTraveledBeforeImpact;
            float dx = end.X - start.X;
            float dy = end.Y - start.Y;

            // Reflects the movement off the surface using r = d - 2(d.n)n, which is a true mirror
            // only if the normal has length 1.
            float dP = (dx * this.normalX + dy * this.normalY);
            float rx = dx - 2 * dP * this.normalX;
            float ry = dy - 2 * dP * this.normalY;

            // Example: moving (10, 0) into the normal (-1, 0) with impact at t 0.25 reflects to
            // (-10, 0), ending 7.5 to the left of the collision point.
            float nx = this.collisionX + rx * afterTime; //result interpolated over remaining time
            float ny = this.collisionY + ry * afterTime;

            newCoor = new Vector2(nx, ny);
        }

        public override string ToString()
        {
            return id + ". (" + start + "-" + end + ", col(" + collisionX + ", " + collisionY + "), t(" + timeTraveledBeforeImpact +
                "), norm(" + normalX + ", " + normalY + ") poi(" + pointOfImpactX + ", " + pointOfImpactY + ")";
        }
    }
}
