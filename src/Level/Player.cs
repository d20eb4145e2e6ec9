/*
 * The hero walking a level map. The hero stays at Position on the screen while the level scrolls
 * under it: Level subtracts Speed from its Projection each update. A tap sets the walk towards
 * the tapped point; the walk stops when that point is reached or an obstacle is in the way.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Brarovan.Level
{
    public class Player
    {
        private float speed;
        private int stepsLeft;

        public Vector2 Position { get; set; }

        // The step of one update; zero when standing.
        public Vector2 Speed { get; set; }

        public Player(Vector2 position, float speed)
        {
            Position = position;
            this.speed = speed;
            Speed = Vector2.Zero;
        }

        public void Move(int x, int y)
        {
            Vector2 way = new Vector2(x, y) - Position;
            stepsLeft = (int)(way.Length() / speed);
            Speed = stepsLeft > 0 ? Vector2.Normalize(way) * speed : Vector2.Zero;
        }

        /// <summary>
        /// False when the next step would take the hero into an obstacle of the level. Each call
        /// counts one step of the walk; once the steps are used up the hero stands.
        /// </summary>
        public bool CanMove(Level level, Vector2 projection)
        {
            if (stepsLeft <= 0)
                Speed = Vector2.Zero;
            if (Speed == Vector2.Zero)
                return true;

            // The hero's point on the map after the step.
            Vector2 next = Position - projection + Speed;
            if (level.LevelBlocks.Any(b => b.hasObstacle && b.Position.Contains((int)next.X, (int)next.Y)))
                return false;
            stepsLeft--;
            return true;
        }

        /// <summary>
        /// -1 standing, else 0 N, 1 NW, 2 W, 3 SW, 4 S, 5 SE, 6 E, 7 NE.
        /// </summary>
        public int GetPlayerDirection()
        {
            if (Speed == Vector2.Zero)
                return -1;
            double angle = Math.Atan2(-Speed.Y, Speed.X) * 180 / Math.PI;
            int sector = (int)Math.Round(((angle + 360) % 360) / 45) % 8;
            int[] directions = { 6, 7, 0, 1, 2, 3, 4, 5 };
            return directions[sector];
        }
    }
}
