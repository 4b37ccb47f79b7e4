/*
 * Handles power and beam logic for frames. A static ray-cast callback records each body a beam
 * crosses into shared static lists: hitBodies, hitFrac and hitFracPlus. UpdatePower is a per-tick
 * step that turns powered frames on, drives Splitter and Block output particles, and runs a pulse
 * countdown. That countdown gates when Solar, Detector, Power and Overloader frames pass power on
 * through Power.
 */
using System;
using System.Linq;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision;
using FarseerPhysics.Controllers;
using FarseerPhysics.Collision.Shapes;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Ruminate.GUI.Content;
using Ruminate.GUI.Datums;
using Ruminate.GUI.Framework;
using Ruminate.TileMaps;
namespace OreSome
{
    public partial class Frame : Sprite
    {
        /// <summary>
        /// Farseer calls this once per fixture the ray crosses. Returning -1 tells Farseer to
        /// ignore the fixture and keep casting, so every fixture along the ray is reported.
        /// </summary>
        static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            // A body with several fixtures is recorded only once, so the three lists stay
            // index-aligned with one entry per body.
            if (!hitBodies.Contains(hitFixture.Body))
            {
                hitBodies.Add(hitFixture.Body);

                double dx = intersectionPoint.X - hitFixture.Body.Position.X;
                double dy = intersectionPoint.Y - hitFixture.Body.Position.Y;

                double hypdist = Math.Sqrt(dx * dx + dy * dy);
                // cos(-atan2(dx, dy)) equals dy / hypdist, so newDist works out to dy. For
                // example, dx=3 and dy=4 give hypdist 5, cos 0.8 and newDist 4. When the hit is at
                // the body centre, atan2(0,0) is 0, giving 0.
                double drot = -Math.Atan2(dx, dy);

                double newDist = hypdist * Math.Cos(drot);

                hitFracPlus.Add((float)newDist);
                hitFrac.Add(fraction);
            }

            // A return of -1 keeps the ray going through every fixture rather than stopping at the
            // first hit.
            return -1;
        }

        public void UpdatePower()
        {
            if (built && FRAME_TYPE == FrameType.Power)
            {
                isPowering = true;
            }

            if (built && FRAME_TYPE == FrameType.Splitter && switchMode != 0)
            {
                // A switchMode other than 1 or 2 keeps the +15 offset and powers neither
                // hardpoint.
                float dir = 15;
                if (switchMode == 1)
                {
                    Hardpoints[1].Power(false);
                }
                else if (switchMode == 2)
                {
                    dir = -15;
                    Hardpoints[2].Power(false);
                }
                Vector2 thispos3 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                // Offsets the particle origin 15 units along the body's rotated up axis (sin,
                // -cos), or down when dir is -15.
                thispos3 = new Vector2((float)Math.Sin(frameBody.Rotation) * dir, -(float)Math.Cos(frameBody.Rotation) * dir) + thispos3;
                ExtendedParticleEffect.Trigger(powerEffect, ref thispos3, 20f, frameBody.Rotation, 69, Vector2.Zero);
                ExtendedParticleEffect.Trigger(powerEffect, ref thispos3, 20f, frameBody.Rotation, 69, Vector2.Zero);
            }

            if (FRAME_TYPE == FrameType.Block && switchMode != 0 && pulseCountdown < 80)
            {
                Single dir3 = 15;
                Vector2 thispos3 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                // Block frames emit along the rotated x axis instead, one burst on each side, with
                // the direction turned a quarter turn.
                thispos3 = new Vector2((float)Math.Cos(frameBody.Rotation) * dir3, (float)Math.Sin(frameBody.Rotation) * dir3) + thispos3;
                ExtendedParticleEffect.Trigger(powerEffect, ref thispos3, 20f, frameBody.Rotation + MathHelper.PiOver2, 70, Vector2.Zero);
                dir3 = -15;
                thispos3 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                thispos3 = new Vector2((float)Math.Cos(frameBody.Rotation) * dir3, (float)Math.Sin(frameBody.Rotation) * dir3) + thispos3;
                ExtendedParticleEffect.Trigger(powerEffect, ref thispos3, 20f, frameBody.Rotation + MathHelper.PiOver2, 70, Vector2.Zero);
            }

            // With switchMode 2, a Block or Power frame reloads the countdown to 250 when it
            // reaches 0. The countdown is below 80 for only part of each cycle, so output pulses.
            // In other modes the countdown decays to 0 and stays there, so the below-80 gate is
            // always open.
            if (pulseCountdown > 0)
            {
                pulseCountdown--;
            }
            else if(switchMode == 2 && (FRAME_TYPE == FrameType.Block || FRAME_TYPE == FrameType.Power))
            {
                pulseCountdown = 250;
            }

            // This check runs after the decrement, so it sees this tick's countdown value.
            if (built && (overloadMode || isPowering) && pulseCountdown < 80)
            {
                if (FRAME_TYPE == FrameType.Solar || FRAME_TYPE == FrameType.Detector)
                {
                    Power(false);
                }
                else if (FRAME_TYPE == FrameType.Power && switchMode != 0)
                {
                    Power(false);
                    Vector2 thispos3 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    Single dir3 = 15;
                    thispos3 = new Vector2((float)Math.Sin(frameBody.Rotation) * dir3, -(float)Math.Cos(frameBody.Rotation) * dir3) + thispos3;
                    ExtendedParticleEffect.Trigger(powerEffect, ref thispos3, 20f, frameBody.Rotation, 69, Vector2.Zero);
                    thispos3 = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
                    dir3 = -15;
                    thispos3 = new Vector2((float)Math.Sin(frameBody.Rotation) * dir3, -(float)Math.Cos(frameBody.Rotation) * dir3) + thispos3;
                    ExtendedParticleEffect.Trigger(powerEffect, ref thispos3, 20f, frameBody.Rotation, 69, Vector2.Zero);
                }
                else if (FRAME_TYPE == FrameType.Overloader)
                {
                    Power(overloadMode);
                }
            }
            // overloadMode counts for one call only and is cleared here, so it has to be set again
            // before each call that should overload.
            overloadMode = false;
        }
    }
}
