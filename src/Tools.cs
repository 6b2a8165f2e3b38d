#region Using Statements

using System;
using System.Linq;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using Avatar_Showdown;

#endregion

namespace Avatar_Showdown
{
    class Tools
    {
        /// <summary>
        /// One Random is shared by every helper below, so calls made close together do not come
        /// from identically seeded generators.
        /// </summary>
        public static Random Random = new Random();

        /// <summary>
        /// Returns the sweep from zeroAngle to angle in the increasing direction. With inputs in
        /// [0, 2pi) the result is in [0, 2pi). Example: zeroAngle 5, angle 1 gives 2pi - 4, about
        /// 2.28.
        /// </summary>
        public static float MeasureAngle(float zeroAngle, float angle)
        {
            if (zeroAngle < angle)
            {
                return angle - zeroAngle;
            }
            else if (zeroAngle > angle)
            {
                return (2 * (float)Math.PI) - (zeroAngle - angle);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// For use with rays or directions AKA Vector at an angle from point A
        /// </summary>
        /// <param name="start">Point of origin on vector at origin(0,0)</param>
        /// <param name="vector">Destination or actual vector (NOT RELATIVE VECTOR!)</param>
        /// <param name="lower">Minimum x,y</param>
        /// <param name="upper">Maximum x,y</param>
        public static Vector2 ClampVectorStraight(Vector2 start, Vector2 vector, Vector2 lower, Vector2 upper)
        {
            // Both candidates start as the box-clamped point. Each branch below replaces only one
            // coordinate.
            Vector2 clamped1, clamped2;
            clamped1 = clamped2 = Vector2.Clamp(vector, lower, upper);

            // This angle uses VectorToRadians' convention, which is the atan angle plus a quarter
            // turn.
            float angle = VectorToRadians(vector - start);

            //If start is outside any one of these, return start
            if (start.X > upper.X || start.X < lower.X || start.Y > upper.Y || start.Y < lower.Y)
                return start;

            //check X
            if (vector.X > upper.X)
            {
                // tan(angle + pi/2) removes the quarter turn (tan repeats every pi), giving the
                // slope dy/dx of the ray.
                clamped1.Y = start.Y + (upper.X - start.X) * (float)Math.Tan(angle + (float)Math.PI / 2f);
            }
            else if (vector.X < lower.X)
            {
                clamped1.Y = start.Y - (start.X - lower.X) * (float)Math.Tan(angle + (float)Math.PI / 2f);
            }

            //now check Y
            if (vector.Y > upper.Y)
            {
                // tan(angle) equals -dx/dy here, so this moves X along the ray to the Y boundary.
                clamped2.X = start.X - (upper.Y - start.Y) * (float)Math.Tan(angle);
            }
            else if (vector.Y < lower.Y)
            {
                clamped2.X = start.X + (start.Y - lower.Y) * (float)Math.Tan(angle);
            }

            //find which one is closest to our original vector
            if (Vector2.Distance(start, clamped1) < Vector2.Distance(start, clamped2))
            {
                return clamped1;
            }
            else
            {
                return clamped2;
            }
        }

        /// <summary>
        /// Returns the direction rotated a quarter turn, in the range (0, 2pi]. Examples: (1,0)
        /// gives pi/2, (0,1) gives pi, and the zero vector gives pi/2.
        /// </summary>
        public static float VectorToRadians(Vector2 vector)
        {
            float t;

            if (vector.X > 0)
            {
                if (vector.Y > 0)
                {
                    t = (float)Math.Atan(vector.Y / vector.X);
                }
                else
                {
                    t = (float)Math.Atan(vector.Y / vector.X) + (2 * (float)Math.PI);
                }
            }
            else if (vector.X == 0)
            {
                if (vector.Y > 0)
                {
                    t = (float)Math.PI / 2f;
                }
                else if (vector.Y == 0)
                {
                    t = 0;
                }
                else
                {
                    t = (3f * (float)Math.PI) / 2f;
                }
            }
            else //X < 0
            {
                t = (float)Math.Atan(vector.Y / vector.X) + (float)Math.PI;
            }

            t += (float)Math.PI / 2;

            // The test is strict, so exactly 2pi can be returned, for example for (0,-1).
            if (t > MathHelper.TwoPi)
                t -= MathHelper.TwoPi;

            return t;
        }

        public static Vector2 ExtendVector(Vector2 vector, float amount)
        {
            // A zero vector has no direction to extend along, so it is returned unchanged.
            if (vector == Vector2.Zero || amount == 0)
                return vector;

            float length = vector.Length();
            vector.Normalize();
            // amount is added to the length. Example: (3,4) with 5 gives (6,8). A negative amount
            // larger than the length flips the direction.
            return vector * (length + amount);
        }

        public static Vector2 RadiansToVector(float radians)
        {
            return new Vector2((float)Math.Cos(radians), (float)Math.Sin(radians));
        }

        /// <summary>
        /// Return a random number of between 0 and 1
        /// </summary>
        /// <returns>True if the number is less than or equal to the probability or false if the number is more than the probability</returns>
        public static bool GetRandomBool(float probability)
        {
            // NextDouble is in [0,1), so a probability of 1 or more always returns true.
            float randVal = GetRandomFloat(0.0f, 1.0f);
            if (randVal <= probability)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Return a random number of between 0 and 1
        /// </summary>
        public static float GetRandomFloat()
        {
            return GetRandomFloat(0.0f, 1.0f);
        }

        /// <summary>
        /// Return a random number of between minValue and maxValue
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        public static float GetRandomFloat(float minValue, float maxValue)
        {
            // The result is in [minValue, maxValue).
            return (float)Random.NextDouble() * (maxValue - minValue) + minValue;
        }

        public static Color GetRandomColor(byte min, byte max)
        {
            // newVal sets a base brightness, and each channel adds up to max - newVal on top of
            // it. Example: min 100, max 200, newVal 150 gives channels in 150..200.
            float newVal = GetRandomFloat(min, max);
            float valR = GetRandomFloat(0, max - newVal);
            float valG = GetRandomFloat(0, max - newVal);
            float valB = GetRandomFloat(0, max - newVal);
            return new Color((byte)(newVal + valR), (byte)(newVal + valG), (byte)(newVal + valB));
        }

        /// <summary>
        /// Return a random color
        /// </summary>
        public static Color GetRandomColor()
        {
            // Next(256) yields 0..255, which fits a byte.
            return new Color(
                (byte)Random.Next(256),
                (byte)Random.Next(256),
                (byte)Random.Next(256)
                );
        }

        /// <summary>
        /// Return a unit Vector2 pointing at a random angle
        /// </summary>
        /// <returns></returns>
        public static Vector2 GetRandomVector()
        {
            return RadiansToVector(GetRandomFloat(0.0f, (float)Math.PI * 2.0f));
        }

        /// <summary>
        /// Blends two colors together based on the amount
        /// </summary>
        /// <param name="colorA"></param>
        /// <param name="colorB"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static Color ColorLerp(Color colorA, Color colorB, float amount)
        {
            // The byte cast truncates. Example: Lerp(0, 255, 0.5) = 127.5 becomes 127.
            return new Color(
                (byte)MathHelper.Lerp(colorA.R, colorB.R, amount),
                (byte)MathHelper.Lerp(colorA.G, colorB.G, amount),
                (byte)MathHelper.Lerp(colorA.B, colorB.B, amount),
                (byte)MathHelper.Lerp(colorA.A, colorB.A, amount));
        }

        /// <summary>
        /// Returns a color that is the inverse of the one given
        /// </summary>
        public static Color ColorInverse(Color color)
        {
            // Alpha is not carried over, so the result uses the three-byte Color constructor.
            int R = 255 - color.R;
            int G = 255 - color.G;
            int B = 255 - color.B;

            return new Color((byte)R, (byte)G, (byte)B);
        }

        /// <summary>
        /// Reads the texture's pixel data and returns the texture unchanged
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="horizontal"></param>
        /// <returns></returns>
        public static Texture2D FlipTexture(Texture2D texture, bool horizontal)
        {
            Color[] data = new Color[texture.Width * texture.Height];
            texture.GetData<Color>(data);
            return texture;
        }

        /// <summary>
        /// The range is symmetric around zero. Example: 0.2 gives values in [-0.2, 0.2).
        /// </summary>
        public static float Pitch(float range)
        {
            return GetRandomFloat(-range, range);
        }

        #region Button Input

        /// <summary>
        /// Helper for checking if any inputs from any gamepad buttons has been pressed
        /// </summary>
        public static bool GetAnyButtonPress(InputState input, PlayerIndex? ControllingPlayer, out PlayerIndex playerIndex)
        {
            // Checks run in this order, and the first match's playerIndex is reported. When
            // nothing matches, playerIndex comes from the last check.
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.LeftTrigger, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.RightTrigger, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.LeftStick, ControllingPlayer, out playerIndex))
                return true;
            if (input.IsNewButtonPress(Buttons.RightStick, ControllingPlayer, out playerIndex))
                return true;

            return false;
        }

        #endregion

        /// <summary>
        /// Draws text with an outline
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="text"></param>
        /// <param name="position"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="foreColor"></param>
        /// <param name="backColor"></param>
        public static void drawOutlineText(SpriteBatch spriteBatch, string text, Vector2 position, float offset, int count, Color foreColor, Color backColor, float scale)
        {
            Vector2 drawFrom = Vector2.Zero;
            for (int i = 0; i < count; i++)
            {
                // Using i + 1 places the copies at 2pi/count through 2pi. With count 16 and offset
                // 5, there is a copy every 22.5 degrees, 5 pixels out.
                Vector2 circleOffset = position + (RadiansToVector(MathHelper.TwoPi / count * (i + 1)) * offset);
                // The outline copies are drawn before the foreground so the main text sits on top.
                // A zero origin makes position the top-left corner.
                spriteBatch.DrawString(Assets.font_Karate_36, text, circleOffset, backColor, 0.0f, drawFrom, scale, SpriteEffects.None, 0.0f);
            }
            spriteBatch.DrawString(Assets.font_Karate_36, text, position, foreColor, 0.0f, drawFrom, scale, SpriteEffects.None, 0.0f);
        }

        /// <summary>
        /// Draws text at scale 1 with the outline the stroke type gives; full is 16 copies around
        /// the text.
        /// </summary>
        public static void drawOutlineText(SpriteBatch spriteBatch, string text, Vector2 position, float offset, StrokeType strokeType, Color foreColor, Color backColor)
        {
            drawOutlineText(spriteBatch, text, position, offset, 16, foreColor, backColor, 1f);
        }

    }
}
