/*
 * Turns one player command into physics changes on bots: braking, thrust in four directions,
 * turning, attacking and firing each bot type's special ability. Each command method first picks
 * the bots it acts on. If Global.controlPoint has a nonzero currentChannel, it takes that
 * hardpoint's CommandableBots on that channel. Otherwise, if the bot sits on a control hardpoint,
 * the matching Frame* method steers every other commandable bot on that dock and routes it back
 * through BotForwardThrust, Attack or BotBrake. Otherwise it acts on the bot alone. Research gates
 * read ResearchList.resList by index, and ore is spent through AttemptBuy on a cooldown counter
 * kept per bot.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Ruminate.GUI.Framework;
using Ruminate.Utils;

namespace OreSome
{
    /// <summary>
    /// Holds only static methods; all state lives on the bots, their docks and frames, and in
    /// Global and ResearchList. Type dispatch throughout uses GetType() == typeof(X), which matches
    /// only the exact class and never a subclass.
    /// </summary>
    public static class Action
    {
        /// <summary>
        /// Attack on a control dock: fans out by calling Attack on each CommandableBots entry
        /// except b itself; unlike the steering Frame* methods, allowCommand is not checked here.
        /// </summary>
        public static void FrameAttack(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                // Skips the controlling bot by reference, so it never receives its own fanned-out
                // command.
                if (uBotList[i] != b)
                {
                    Attack(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Brake on a control dock: calls BotBrake on every other bot in b.dock.CommandableBots,
        /// again without the allowCommand filter.
        /// </summary>
        public static void FrameBrake(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                if (uBotList[i] != b)
                {
                    BotBrake(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Per call, turns each commandable bot on b's dock 0.1 radians toward an angle derived
        /// from its offset to b, then thrusts it forward. Called once per input step, so repeated
        /// calls converge gradually rather than snapping.
        /// </summary>
        public static void FrameRightTurn(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                // Bots with allowCommand false are left untouched, neither rotated nor thrust.
                if (uBotList[i] != b && uBotList[i].allowCommand)
                {
                    double x = 0;
                    // x and y are the offset from the child bot to the mother bot b.
                    x = (b.botBody.Position.X - uBotList[i].botBody.Position.X);

                    double y = 0;
                    y = (b.botBody.Position.Y - uBotList[i].botBody.Position.Y);

                    double slope = x / y;

                    // Arguments are in (x, y) order, not the usual (y, x), so the result is the
                    // angle measured from the +Y axis toward +X, in the range -π to π.
                    double motherRot = Math.Atan2(x, y);

                    // C# % keeps the sign of the dividend, so a negative rotation gives a negative
                    // remainder; adding 2π maps it into [0, 2π). Example: rotation -1.0 gives
                    // -1.0, then 5.28.
                    double childRot = (uBotList[i].botBody.Rotation % (2 * Math.PI));
                    if (childRot < 0)
                    {
                        childRot = 2 * Math.PI + childRot;
                    }
                    // Atan2 can return negatives, so the same shift to [0, 2π) is applied before
                    // the mirroring below.
                    if (motherRot < 0)
                        motherRot = 2 * Math.PI + motherRot;

                    // Mirrors the angle around zero so it is measured in the opposite sense.
                    // Example: 0.5 becomes about 5.78.
                    motherRot = 2 * Math.PI - motherRot;

                    // wrapped is set when the gap between the two angles is more than π, meaning
                    // the shorter way round crosses 0/2π. Example: mother 0.2 and child 6.1 differ
                    // by 5.9, so the short way is to increase child past 2π.
                    bool wrapped = false;

                    if (motherRot > childRot)
                    {
                        if (motherRot - childRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }
                    else
                    {
                        if (childRot - motherRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }

                    // Moves the child along the shorter arc toward motherRot. Example: mother 1.0,
                    // child 0.5, gap 0.5 under π, not wrapped, so the child rotates +0.1 to 0.6.
                    // With the wrapped example above, mother 0.2 and child 6.1 also give +0.1.
                    if ((motherRot > childRot && !wrapped) ||
                        (motherRot < childRot && wrapped))
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation + 0.1f;
                    }
                    else
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation - 0.1f;
                    }

                    // After the heading nudge the child thrusts along its new rotation, so the
                    // group moves while turning.
                    BotForwardThrust(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Same computation as FrameRightTurn but with the rotation step negated, so each child
        /// turns the other way round relative to the same target angle.
        /// </summary>
        public static void FrameLeftTurn(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                if (uBotList[i] != b && uBotList[i].allowCommand)
                {
                    double x = 0;
                    x = (b.botBody.Position.X - uBotList[i].botBody.Position.X);

                    double y = 0;
                    y = (b.botBody.Position.Y - uBotList[i].botBody.Position.Y);

                    double slope = x / y;

                    // Target angle uses the same swapped-argument Atan2 and mirroring as
                    // FrameRightTurn.
                    double motherRot = Math.Atan2(x, y);

                    double childRot = (uBotList[i].botBody.Rotation % (2 * Math.PI));
                    if (childRot < 0)
                    {
                        childRot = 2 * Math.PI + childRot;
                    }
                    if (motherRot < 0)
                        motherRot = 2 * Math.PI + motherRot;

                    motherRot = 2 * Math.PI - motherRot;

                    // Same wrap test as FrameRightTurn: set when the two angles are more than π
                    // apart.
                    bool wrapped = false;

                    if (motherRot > childRot)
                    {
                        if (motherRot - childRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }
                    else
                    {
                        if (childRot - motherRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }

                    // Signs are reversed from FrameRightTurn. Example: mother 1.0, child 0.5 gives
                    // 0.4, moving away from motherRot, so repeated calls drift the child toward
                    // the angle opposite it.
                    if ((motherRot > childRot && !wrapped) ||
                        (motherRot < childRot && wrapped))
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation - 0.1f;
                    }
                    else
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation + 0.1f;
                    }

                    // Child thrusts forward along its updated heading.
                    BotForwardThrust(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Aligns each commandable child with b's own heading, then thrusts it, so the frame moves
        /// in the direction b faces.
        /// </summary>
        public static void FrameForwardThrust(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                if (uBotList[i] != b && uBotList[i].allowCommand)
                {
                    double x = 0;
                    x = (b.botBody.Position.X - uBotList[i].botBody.Position.X);

                    double y = 0;
                    y = (b.botBody.Position.Y - uBotList[i].botBody.Position.Y);

                    double slope = x / y;

                    // The target here is b's rotation plus π. Stepping away from it, as below,
                    // settles the child on b's rotation itself.
                    double motherRot = (b.botBody.Rotation + Math.PI) % (2 * Math.PI);

                    double childRot = (uBotList[i].botBody.Rotation % (2 * Math.PI));
                    if (childRot < 0)
                    {
                        childRot = 2 * Math.PI + childRot;
                    }
                    if (motherRot < 0)
                        motherRot = 2 * Math.PI + motherRot;

                    // Wrap test as in the turn methods; it decides which way round is shorter.
                    bool wrapped = false;

                    if (motherRot > childRot)
                    {
                        if (motherRot - childRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }
                    else
                    {
                        if (childRot - motherRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }

                    // Steps away from motherRot along the short arc. Example: b at 1.0 gives
                    // motherRot about 4.14. A child at 0.9 is 3.24 away, which is over π, so
                    // wrapped is true. Neither condition holds, so the child gets +0.1 and reaches
                    // 1.0, then hovers within a 0.1 step of it.
                    if ((motherRot > childRot && !wrapped) ||
                        (motherRot < childRot && wrapped))
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation - 0.1f;
                    }
                    else
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation + 0.1f;
                    }

                    // Every aligned child pushes along its own heading, adding up to motion along
                    // b's facing.
                    BotForwardThrust(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Same as FrameForwardThrust but with motherRot set to b's own rotation, so children
        /// settle facing opposite to b and their forward thrust carries the frame backward.
        /// </summary>
        public static void FrameBackwardThrust(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                if (uBotList[i] != b && uBotList[i].allowCommand)
                {
                    double x = 0;
                    x = (b.botBody.Position.X - uBotList[i].botBody.Position.X);

                    double y = 0;
                    y = (b.botBody.Position.Y - uBotList[i].botBody.Position.Y);

                    double slope = x / y;

                    // Example: b at 1.0 means children step away from 1.0 and settle near 4.14.
                    double motherRot = (b.botBody.Rotation) % (2 * Math.PI);

                    double childRot = (uBotList[i].botBody.Rotation % (2 * Math.PI));
                    if (childRot < 0)
                    {
                        childRot = 2 * Math.PI + childRot;
                    }
                    if (motherRot < 0)
                        motherRot = 2 * Math.PI + motherRot;

                    // Wrap test identical to the other Frame* methods.
                    bool wrapped = false;

                    if (motherRot > childRot)
                    {
                        if (motherRot - childRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }
                    else
                    {
                        if (childRot - motherRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }

                    if ((motherRot > childRot && !wrapped) ||
                        (motherRot < childRot && wrapped))
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation - 0.1f;
                    }
                    else
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation + 0.1f;
                    }

                    BotForwardThrust(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Sideways move for a frame: children settle a quarter turn from b's heading and then
        /// thrust forward.
        /// </summary>
        public static void FrameLeftThrust(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                if (uBotList[i] != b && uBotList[i].allowCommand)
                {
                    double x = 0;
                    x = (b.botBody.Position.X - uBotList[i].botBody.Position.X);

                    double y = 0;
                    y = (b.botBody.Position.Y - uBotList[i].botBody.Position.Y);

                    double slope = x / y;

                    // Target is b's rotation plus π/2; stepping away from it settles the child on
                    // rotation + 3π/2. Example: b at 0 puts children near 4.71.
                    double motherRot = (b.botBody.Rotation + Math.PI/2) % (2 * Math.PI);

                    double childRot = (uBotList[i].botBody.Rotation % (2 * Math.PI));
                    if (childRot < 0)
                    {
                        childRot = 2 * Math.PI + childRot;
                    }
                    if (motherRot < 0)
                        motherRot = 2 * Math.PI + motherRot;

                    // Wrap test identical to the other Frame* methods.
                    bool wrapped = false;

                    if (motherRot > childRot)
                    {
                        if (motherRot - childRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }
                    else
                    {
                        if (childRot - motherRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }

                    if ((motherRot > childRot && !wrapped) ||
                        (motherRot < childRot && wrapped))
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation - 0.1f;
                    }
                    else
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation + 0.1f;
                    }

                    BotForwardThrust(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Mirror of FrameLeftThrust with the target at b's rotation minus π/2.
        /// </summary>
        public static void FrameRightThrust(Bot b)
        {
            List<Bot> uBotList = b.dock.CommandableBots;
            for (int i = 0; i < uBotList.Count; i++)
            {
                if (uBotList[i] != b && uBotList[i].allowCommand)
                {
                    double x = 0;
                    x = (b.botBody.Position.X - uBotList[i].botBody.Position.X);

                    double y = 0;
                    y = (b.botBody.Position.Y - uBotList[i].botBody.Position.Y);

                    double slope = x / y;

                    // Example: b at 0 gives -1.57, which the negative fix below turns into 4.71.
                    // Stepping away from it settles children near 1.57.
                    double motherRot = (b.botBody.Rotation - Math.PI / 2) % (2 * Math.PI);

                    double childRot = (uBotList[i].botBody.Rotation % (2 * Math.PI));
                    if (childRot < 0)
                    {
                        childRot = 2 * Math.PI + childRot;
                    }
                    if (motherRot < 0)
                        motherRot = 2 * Math.PI + motherRot;

                    // Wrap test identical to the other Frame* methods.
                    bool wrapped = false;

                    if (motherRot > childRot)
                    {
                        if (motherRot - childRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }
                    else
                    {
                        if (childRot - motherRot > Math.PI)
                        {
                            wrapped = true;
                        }
                    }

                    if ((motherRot > childRot && !wrapped) ||
                        (motherRot < childRot && wrapped))
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation - 0.1f;
                    }
                    else
                    {
                        uBotList[i].botBody.Rotation = uBotList[i].botBody.Rotation + 0.1f;
                    }

                    BotForwardThrust(uBotList[i]);
                }
            }
        }
        /// <summary>
        /// Drives AI attack behaviour. It selects bots like the other commands, then acts only on
        /// bots owned by BotOwner.OreQward, per type.
        /// </summary>
        public static void Attack(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();
			
			// Unlike the other selectors, this branch does not require b to be docked at the
			// control point. Any set control point with a nonzero channel takes over the
			// selection.
			if(Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				List<Hardpoint> pDockList = new List<Hardpoint>();
				pDockList.Add(Global.controlPoint);

				uBotList = Global.controlPoint.CommandableBots;
				
				// Walks from the end so that each removal never shifts an entry not yet visited.
				// Only bots whose Channel equals currentChannel remain.
				for(int i = uBotList.Count-1; i >= 0; i--)
				{
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
				}
			}
            else if (b.dock != null && b.dock.isControl)
            {
                // Returns right after the fan-out, because FrameAttack already calls Attack once
                // per docked bot.
                FrameAttack(b);
                return;
            }
            else
            {
                // Fallback: the command applies to b alone.
                uBotList.Clear();
                uBotList.Add(b);
            }

            for (int i = 0; i < uBotList.Count; i++)
            {
                // Bots with any other owner are selected but left unchanged by Attack.
                if (uBotList[i].owner == BotOwner.OreQward)
                {
                    if (uBotList[i].GetType() == typeof(BinderBot))
                    {
                        // A BinderBot's attack is just its ability, run through ActiveAbility's
                        // own selection.
                        ActiveAbility(((BinderBot)uBotList[i]));
                    }
                    else if (uBotList[i].GetType() == typeof(BoosterBot))
                    {
                        // BoosterBots without a destinationBody do nothing here.
                        if (uBotList[i].destinationBody != null)
                        {
                            // 150 serves both as the engage distance and as the ray length below.
                            int radius = 150;
                            float xDif = (uBotList[i].botBody.Position.X - uBotList[i].destinationBody.Position.X);
                            float yDif = (uBotList[i].botBody.Position.Y - uBotList[i].destinationBody.Position.Y);
                            double distance = Math.Sqrt(xDif * xDif + yDif * yDif);

                            if (distance < radius)
                            {
                                uBotList[i].TurnTowards(uBotList[i].destinationBody.Position, true);
                                // Ray end lies 150 units along (sin(r - π/2), -cos(r - π/2)).
                                // Example: rotation 0 gives (-150, 0) from the bot, the opposite
                                // direction to the forward thrust vector at that rotation.
                                Vector2 endpoint =
                                    new Vector2(uBotList[i].botBody.Position.X + (float)Math.Sin(uBotList[i].botBody.Rotation - Math.PI / 2) * radius,
                                                uBotList[i].botBody.Position.Y - (float)Math.Cos(uBotList[i].botBody.Rotation - Math.PI / 2) * radius);
                                // Reset to an empty list before the cast, so the check below reads
                                // hits from this cast; hitBodies[0] is taken as the first recorded
                                // hit.
                                Damage.hitBodies = new List<FarseerPhysics.Dynamics.Body>();
                                Global.world.RayCast(Damage._BeamCallback, uBotList[i].botBody.Position, endpoint);

                                // Fires only when the ray's first recorded body is the destination
                                // itself, not something in between.
                                if (Damage.hitBodies.Count > 0 && Damage.hitBodies[0] != null &&
                                    Damage.hitBodies[0] == uBotList[i].destinationBody)
                                {
                                    // Each BotBrake keeps 7/8 of both velocities, so three calls
                                    // leave about 0.67 of the speed. Each call also undeploys the
                                    // BoosterBot before ActiveAbility runs.
                                    BotBrake(uBotList[i]);
                                    BotBrake(uBotList[i]);
                                    BotBrake(uBotList[i]);
                                    ActiveAbility(((BoosterBot)uBotList[i]));
                                }

                            }
                            else
                            {
                                // Out of range: face the destination and close in with forward
                                // thrust, until a later call finds it within 150.
                                uBotList[i].TurnTowards(uBotList[i].destinationBody.Position, false);
                                BotForwardThrust(uBotList[i]);
                            }
                        }
                    }
                    else if (uBotList[i].GetType() == typeof(BreakerBot))
                    {

                    }
                    else if (uBotList[i].GetType() == typeof(BlasterBot))
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Slows the selected bots and retracts deployable abilities. Called from Attack, from
        /// FrameBrake and directly.
        /// </summary>
        public static void BotBrake(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();
			
			// The channel branch applies only when b itself is docked at Global.controlPoint and
			// that point has a nonzero channel.
			if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				List<Hardpoint> pDockList = new List<Hardpoint>();
				pDockList.Add(Global.controlPoint);

				uBotList = Global.controlPoint.CommandableBots;
				
				for(int i = uBotList.Count-1; i >= 0; i--)
				{
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
				}
			}
			else if(b.dock != null && b.dock.isControl)
			{
				// FrameBrake calls BotBrake on each other bot, so the controlling bot on the dock
				// is not slowed itself.
				FrameBrake(b);
				return;
			}
			else
            {
                uBotList.Clear();
                uBotList.Add(b);
            }

            for (int i = 0; i < uBotList.Count; i++)
            {
                // Particle position is the body position shifted by Global.cameraPosition, the
                // same offset used for the effects in ActiveAbility.
                Vector2 effectPos = new Vector2(uBotList[i].botBody.Position.X + Global.cameraPosition.X,
                    uBotList[i].botBody.Position.Y + Global.cameraPosition.Y);
                ExtendedParticleEffect.Trigger(uBotList[i].brake, ref effectPos,
                    100f, uBotList[i].botBody.Rotation, 0);


                // Removes one eighth of linear velocity per call. Example: speed 16 becomes 14,
                // and repeated calls decay toward zero without ever reversing.
                uBotList[i].botBody.LinearVelocity = uBotList[i].botBody.LinearVelocity -
                    uBotList[i].botBody.LinearVelocity / 8;
                // Angular velocity decays by the same factor, damping spin as well as drift.
                uBotList[i].botBody.AngularVelocity = uBotList[i].botBody.AngularVelocity -
                    uBotList[i].botBody.AngularVelocity / 8;

                // Braking always undeploys these four exact types. BonderBot.UnDeploy takes no
                // world argument, unlike the other three.
                if (uBotList[i].GetType() == typeof(BinderBot))
                {
                    ((BinderBot)uBotList[i]).UnDeploy(Global.world);
                }
                else if (uBotList[i].GetType() == typeof(BlasterBot))
                {
                    ((BlasterBot)uBotList[i]).UnDeploy(Global.world);
                }
                else if (uBotList[i].GetType() == typeof(BoosterBot))
                {
                    ((BoosterBot)uBotList[i]).UnDeploy(Global.world);
                }
                else if (uBotList[i].GetType() == typeof(BonderBot))
                {
                    ((BonderBot)uBotList[i]).UnDeploy();
                }
            }
        }
        /// <summary>
        /// Thrusts selected bots along their heading at BOT_SPEED, or switches claw and tractor
        /// modes for bots on those special frames.
        /// </summary>
        public static void BotForwardThrust(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();

			if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				// Same channel filter as the other selectors: bots on other channels are dropped
				// from this list.
				uBotList = Global.controlPoint.CommandableBots;
				for(int i = uBotList.Count-1; i >= 0; i--)
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
			}
			else if(b.dock != null && b.dock.isControl)
			{
				// FrameForwardThrust ends by calling BotForwardThrust on each child, so each child
				// goes through this selection again.
				FrameForwardThrust(b);
				return;
			}
			else
            {
                uBotList.Clear();
                uBotList.Add(b);
            }

            for (int i = 0; i < uBotList.Count; i++)
            {
                // A deployed BinderBot ignores forward thrust entirely.
                if (uBotList[i].GetType() == typeof(BinderBot))
                {
                    if (uBotList[i].isDeployed)
                    {
                        continue;
                    }
                }

                // On a Claw frame with a specialBotType the bot sets a claw mode instead of
                // moving. The cast requires that bot to be a BinderBot; the Tractor case likewise
                // requires a BonderBot.
                if (uBotList[i].dock != null &&
                    uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Claw &&
                    uBotList[i].dock.specialBotType != null)
                {
                    ((BinderBot)uBotList[i]).clawMode = 5;
                }
                else if (uBotList[i].dock != null &&
                    uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Tractor &&
                    uBotList[i].dock.specialBotType != null)
                {
                    ((BonderBot)uBotList[i]).tractorMode = 1;
                }
                else
                {
                    // The heading vector is (sin(r+π/2), -cos(r+π/2)). Example: rotation 0 gives
                    // (BOT_SPEED, 0), straight along +X. The second argument is 0 here, where the
                    // other thrust methods pass π, -π/2 or π/2.
                    uBotList[i].ApplyThrust(
                        new Vector2((float)Math.Sin(uBotList[i].botBody.Rotation + Math.PI / 2) * uBotList[i].BOT_SPEED,
                        -(float)Math.Cos(uBotList[i].botBody.Rotation + Math.PI / 2) * uBotList[i].BOT_SPEED), 0f);
                }
            }
        }
        /// <summary>
        /// Reverse of BotForwardThrust at 70% of BOT_SPEED, with claw mode 6 and tractor mode 2 for
        /// special frames.
        /// </summary>
        public static void BotBackwardThrust(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();

			if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				List<Hardpoint> pDockList = new List<Hardpoint>();
				pDockList.Add(Global.controlPoint);

				uBotList = Global.controlPoint.CommandableBots;
				for(int i = uBotList.Count-1; i >= 0; i--)
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
			}
			else if(b.dock != null && b.dock.isControl)
			{
				// Frame case: children are turned to face away from b's heading and then thrust
				// forward.
				FrameBackwardThrust(b);
				return;
			}
			else
            {
                uBotList.Clear();
                uBotList.Add(b);
            }


            for (int i = 0; i < uBotList.Count; i++)
            {
                // A deployed BinderBot ignores backward thrust.
                if (uBotList[i].GetType() == typeof(BinderBot))
                {
                    if (uBotList[i].isDeployed)
                    {
                        continue;
                    }
                }

                if (uBotList[i].dock != null &&
                    uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Claw &&
                    uBotList[i].dock.specialBotType != null)
                {
                    ((BinderBot)uBotList[i]).clawMode = 6;
                }
                else if (uBotList[i].dock != null &&
                    uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Tractor &&
                    uBotList[i].dock.specialBotType != null)
                {
                    ((BonderBot)uBotList[i]).tractorMode = 2;
                }
                else
                {

                    // Negated forward vector scaled by 0.7. Example: rotation 0, speed 10 gives
                    // (-7, 0). The extra argument is π.
                    uBotList[i].ApplyThrust(new Vector2(-(float)(Math.Sin(uBotList[i].botBody.Rotation + Math.PI / 2) * uBotList[i].BOT_SPEED * .7),
                    (float)(Math.Cos(uBotList[i].botBody.Rotation + Math.PI / 2) * uBotList[i].BOT_SPEED * .7)), (float)Math.PI);
                }
            }
        }
        /// <summary>
        /// Strafe left. For the current player it is gated behind research entry 21; other owners
        /// always pass.
        /// </summary>
        public static void BotLeftThrust(Bot b)
        {
            // For the current player the bot acts only if entry 21 is researched; any bot with
            // another owner always passes.
            if (b.owner != Global.currentPlayer || ResearchList.resList[21].isResearched)
            {
                List<Bot> uBotList = new List<Bot>();
                
				if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
				{
					List<Hardpoint> pDockList = new List<Hardpoint>();
					pDockList.Add(Global.controlPoint);

					uBotList = Global.controlPoint.CommandableBots;
					for(int i = uBotList.Count-1; i >= 0; i--)
						if(uBotList[i].Channel != Global.controlPoint.currentChannel)
							uBotList.Remove(uBotList[i]);
				}
				else if(b.dock != null && b.dock.isControl)
				{
					// FrameLeftThrust handles the docked-on-control case.
					FrameLeftThrust(b);
					return;
				}
				else
                {
                    uBotList.Clear();
                    uBotList.Add(b);
                }

                for (int i = 0; i < uBotList.Count; i++)
                {
                    // Unlike forward and backward thrust, this loop has no deployed-BinderBot skip
                    // and no Tractor branch. Claw frames set mode 1.
                    if (uBotList[i].dock != null &&
                    uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Claw &&
                    uBotList[i].dock.specialBotType != null)
                    {
                        ((BinderBot)uBotList[i]).clawMode = 1;
                    }
                    else
                    {
                        // Example: rotation 0, speed 10 gives about (0, -7), since sin π is about
                        // 0 and cos π is -1. The extra argument is -π/2.
                        uBotList[i].ApplyThrust(new Vector2(-(float)(Math.Sin(uBotList[i].botBody.Rotation + Math.PI) * uBotList[i].BOT_SPEED * .7),
                        (float)(Math.Cos(uBotList[i].botBody.Rotation + Math.PI) * uBotList[i].BOT_SPEED * .7)), -(float)Math.PI / 2);
                    }
                }
            }
        }
        /// <summary>
        /// Strafe right, with the same research-21 gate as BotLeftThrust and claw mode 3.
        /// </summary>
        public static void BotRightThrust(Bot b)
        {
            if (b.owner != Global.currentPlayer || ResearchList.resList[21].isResearched)
            {
                List<Bot> uBotList = new List<Bot>();
				
				if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
				{
					List<Hardpoint> pDockList = new List<Hardpoint>();
					pDockList.Add(Global.controlPoint);

					uBotList = Global.controlPoint.CommandableBots;
					for(int i = uBotList.Count-1; i >= 0; i--)
						if(uBotList[i].Channel != Global.controlPoint.currentChannel)
							uBotList.Remove(uBotList[i]);
				}
				else if(b.dock != null && b.dock.isControl)
				{
					// FrameRightThrust handles the docked-on-control case.
					FrameRightThrust(b);
					return;
				}
				else
                {
                    uBotList.Clear();
                    uBotList.Add(b);
                }

                for (int i = 0; i < uBotList.Count; i++)
                {
                    if (uBotList[i].dock != null &&
                    uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Claw &&
                    uBotList[i].dock.specialBotType != null)
                    {
                        ((BinderBot)uBotList[i]).clawMode = 3;
                    }
                    else
                    {
                        // Example: rotation 0, speed 10 gives about (0, 7), opposite to left
                        // thrust. The extra argument is π/2.
                        uBotList[i].ApplyThrust(new Vector2((float)(Math.Sin(uBotList[i].botBody.Rotation + Math.PI) * uBotList[i].BOT_SPEED * .7),
                        -(float)(Math.Cos(uBotList[i].botBody.Rotation + Math.PI) * uBotList[i].BOT_SPEED * .7)), (float)Math.PI / 2);
                    }
                }
            }
        }
        /// <summary>
        /// Rotates selected bots clockwise by a step that depends on what each bot is doing.
        /// Special states take precedence in the order checked.
        /// </summary>
        public static void TurnBotRight(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();
			
			if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				List<Hardpoint> pDockList = new List<Hardpoint>();
				pDockList.Add(Global.controlPoint);

				uBotList = Global.controlPoint.CommandableBots;
				for(int i = uBotList.Count-1; i >= 0; i--)
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
			}
			else if(b.dock != null && b.dock.isControl)
			{
				FrameRightTurn(b);
				return;
			}
			else
            {
                uBotList.Clear();
                uBotList.Add(b);
            }

            for (int i = 0; i < uBotList.Count; i++)
            {
                // A deployed BinderBot does not turn.
                if (uBotList[i].GetType() == typeof(BinderBot))
                {
                    if (uBotList[i].isDeployed)
                    {
                        continue;
                    }
                }

                // A Claw-frame special bot sets claw mode 4 instead of rotating, again assuming a
                // BinderBot.
                if (uBotList[i].dock != null &&
                uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Claw &&
                uBotList[i].dock.specialBotType != null)
                {
                    ((BinderBot)uBotList[i]).clawMode = 4;
                }
                else if (uBotList[i].GetType() == typeof(BlasterBot) && ((BlasterBot)uBotList[i]).fireBeam)
                {
                    // While a BlasterBot fires its beam, turning slows to 0.001 per call, 50 times
                    // finer than the 0.05 free turn below.
                    uBotList[i].ApplyRotation(.001f);
                }
                else if (uBotList[i].GetType() == typeof(BonderBot) && ((BonderBot)uBotList[i]).fireBeam)
                {
                    // BonderBot checks fireBeam before isDeployed here, so a bot with both set
                    // turns by 0.005. TurnBotLeft checks them in the opposite order.
                    uBotList[i].ApplyRotation(.005f);
                }
                else if (uBotList[i].GetType() == typeof(BonderBot) && ((BonderBot)uBotList[i]).isDeployed)
                {
                    // A deployed BonderBot turns much faster, 0.4 per call.
                    uBotList[i].ApplyRotation(.4f);
                }
                else if (uBotList[i].GetType() == typeof(BreakerBot) && ((BreakerBot)uBotList[i]).isDrilling)
                {
                    ((BreakerBot)uBotList[i]).drillBody.AngularVelocity = 0;
                    ((BreakerBot)uBotList[i]).drillBody.Rotation =
                        ((BreakerBot)uBotList[i]).drillBody.Rotation + .04f;
                }
                else if (uBotList[i].GetType() == typeof(BuildBot) && ((BuildBot)uBotList[i]).isDrilling)
                {
                    ((BuildBot)uBotList[i]).drillBody.AngularVelocity = 0;
                    ((BuildBot)uBotList[i]).drillBody.Rotation =
                        ((BuildBot)uBotList[i]).drillBody.Rotation + .04f;
                }
                else
                {
                    // The else branch is reached only for bots on a control dock. That happens
                    // only for channel-selected bots, because a lone b on a control dock goes to
                    // FrameRightTurn.
                    if (uBotList[i].dock == null ||
                           (uBotList[i].dock != null && uBotList[i].dock.isControl == false))
                    {
                        // Free or non-control-docked bots rotate 0.05 per call.
                        uBotList[i].ApplyRotation(.05f);
                    }
                    else
                    {
                        // Control-docked bots push forward with magnitude 1 and rotate 0.2.
                        uBotList[i].ApplyThrust(
                          new Vector2((float)Math.Sin(uBotList[i].botBody.Rotation + Math.PI / 2) * 1,
                          -(float)Math.Cos(uBotList[i].botBody.Rotation + Math.PI / 2) * 1), 0);
						uBotList[i].ApplyRotation(.2f);
                    }
                }
            }
        }
        /// <summary>
        /// Counterclockwise twin of TurnBotRight, with negated steps and claw mode 2.
        /// </summary>
        public static void TurnBotLeft(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();
			
			if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				List<Hardpoint> pDockList = new List<Hardpoint>();
				pDockList.Add(Global.controlPoint);

				uBotList = Global.controlPoint.CommandableBots;
				for(int i = uBotList.Count-1; i >= 0; i--)
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
			}
			else if(b.dock != null && b.dock.isControl)
			{
				FrameLeftTurn(b);
				return;
			}
			else
            {
                uBotList.Clear();
                uBotList.Add(b);
            }

            for (int i = 0; i < uBotList.Count; i++)
            {
                // A deployed BinderBot does not turn.
                if (uBotList[i].GetType() == typeof(BinderBot))
                {
                    if (uBotList[i].isDeployed)
                    {
                        continue;
                    }
                }

                if (uBotList[i].dock != null &&
                uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Claw &&
                uBotList[i].dock.specialBotType != null)
                {
                    ((BinderBot)uBotList[i]).clawMode = 2;
                }
                else if (uBotList[i].GetType() == typeof(BlasterBot) && ((BlasterBot)uBotList[i]).fireBeam)
                {
                    // A firing BlasterBot turns only 0.001 per call.
                    uBotList[i].ApplyRotation(-.001f);
                }
                else if (uBotList[i].GetType() == typeof(BonderBot) && ((BonderBot)uBotList[i]).isDeployed)
                {
                    // isDeployed is checked before fireBeam here, so a BonderBot with both set
                    // turns by -0.4 rather than -0.005.
                    uBotList[i].ApplyRotation(-.4f);
                }
                else if (uBotList[i].GetType() == typeof(BonderBot) && ((BonderBot)uBotList[i]).fireBeam)
                {
                    uBotList[i].ApplyRotation(-.005f);
                }
                else if (uBotList[i].GetType() == typeof(BreakerBot) && ((BreakerBot)uBotList[i]).isDrilling)
                {
                    ((BreakerBot)uBotList[i]).drillBody.AngularVelocity = 0;
                    ((BreakerBot)uBotList[i]).drillBody.Rotation =
                        ((BreakerBot)uBotList[i]).drillBody.Rotation + -.04f;
                }
                else if (uBotList[i].GetType() == typeof(BuildBot) && ((BuildBot)uBotList[i]).isDrilling)
                {
                    ((BuildBot)uBotList[i]).drillBody.AngularVelocity = 0;
                    ((BuildBot)uBotList[i]).drillBody.Rotation =
                        ((BuildBot)uBotList[i]).drillBody.Rotation + -.04f;
                }
                else
                {
                    // Reached for bots on a control dock only through the channel selection, as in
                    // TurnBotRight.
                    if (uBotList[i].dock == null ||
                           (uBotList[i].dock != null && uBotList[i].dock.isControl == false))
                    {
                        // Free or non-control-docked bots rotate -0.05 per call.
                        uBotList[i].ApplyRotation(-.05f);
                    }
                    else
                    {
                        uBotList[i].ApplyThrust(
                          new Vector2((float)Math.Sin(uBotList[i].botBody.Rotation + Math.PI / 2) * 1,
                          -(float)Math.Cos(uBotList[i].botBody.Rotation + Math.PI / 2) * 1), 0);
						// Control-docked bots also get the magnitude-1 forward push before this
						// -0.2 rotation.
						uBotList[i].ApplyRotation(-.2f);
                    }
                }
            }
        }
        /// <summary>
        /// Triggers each selected bot's special ability by exact type. It has no frame fan-out
        /// branch, so a bot on a control dock without a channel acts alone.
        /// </summary>
        public static void ActiveAbility(Bot b)
        {
            List<Bot> uBotList = new List<Bot>();

			if(b.dock != null && Global.controlPoint == b.dock && Global.controlPoint != null && Global.controlPoint.currentChannel != 0)
			{
				List<Hardpoint> pDockList = new List<Hardpoint>();
				pDockList.Add(Global.controlPoint);

				uBotList = Global.controlPoint.CommandableBots;
				
				for(int i = uBotList.Count-1; i >= 0; i--)
				{
					if(uBotList[i].Channel != Global.controlPoint.currentChannel)
						uBotList.Remove(uBotList[i]);
				}
			}
			else
            {
                uBotList.Clear();
                uBotList.Add(b);
            }

            for (int i = 0; i < uBotList.Count; i++)
            {
                // Set for every selected bot before type dispatch, including types with no branch
                // below.
                uBotList[i].activeAbilityOn = true;
                // BuildBot always bores and starts the mining music, with no research or ore
                // check.
                if (uBotList[i].GetType() == typeof(BuildBot))
                {
                    Music.Mining();
                    ((BuildBot)uBotList[i]).Bore();
                }
                else if (uBotList[i].GetType() == typeof(BlasterBot))
                {
                    // The gate reads b.owner, the commanding bot, not the list entry. It reduces
                    // to "not the current player, or entry 7 researched".
                    if ((b.owner == Global.currentPlayer && ResearchList.resList[7].isResearched) ||
                        b.owner != Global.currentPlayer)
                    {
                        List<Type> oType = new List<Type>();
                        oType.Add(typeof(GreenOre));

                        // Needs at least one GreenOre to fire; without it the beam is switched off
                        // in the else branch.
                        if (uBotList[i].GetAvailableOre(oType).Count > 0)
                        {
                            // Buys once, then counts down. Example: ORE_MAXCOOLDOWN 3 means a
                            // purchase on call 1, decrements on calls 2–4, and the next purchase
                            // on call 5, so one ore per MAX+1 calls while the beam stays on.
                            if (uBotList[i].ORE_COOLDOWN <= 0)
                            {
                                uBotList[i].ORE_COOLDOWN = uBotList[i].ORE_MAXCOOLDOWN;
                                uBotList[i].AttemptBuy(oType);
                            }
                            else
                                uBotList[i].ORE_COOLDOWN--;

                            // On a Bombard frame the bot bombards instead of holding the beam.
                            if (uBotList[i].dock != null &&
                                uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Bombard &&
                                uBotList[i].dock.specialBotType != null)
                            {
                                ((BlasterBot)uBotList[i]).Bombard();
                            }
                            else
                            {
                                ((BlasterBot)uBotList[i]).fireBeam = true;
                            }
                        }
                        else
                        {
                            ((BlasterBot)uBotList[i]).fireBeam = false;
                        }
                    }
                }
                else if (uBotList[i].GetType() == typeof(BonderBot))
                {
                    // BonderBot ability, gated for the current player by entry 73.
                    if ((b.owner == Global.currentPlayer && ResearchList.resList[73].isResearched) ||
                        b.owner != Global.currentPlayer)
                    {
                        // On a Tractor frame with a specialBotType, Tractor() runs every call
                        // without spending ore.
                        if (uBotList[i].dock != null &&
                                uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Tractor &&
                                uBotList[i].dock.specialBotType != null)
                        {
                            ((BonderBot)uBotList[i]).Tractor();
                        }
                        else
                        {

                            // A beam already firing is left as is; ore is only spent to start it.
                            if (!((BonderBot)uBotList[i]).fireBeam)
                            {
                                List<Type> oType = new List<Type>();
                                oType.Add(typeof(PurpleOre));
                                // Requires 10 PurpleOre available before any purchase is
                                // attempted.
                                if (uBotList[i].GetAvailableOre(oType).Count >= 10)
                                {
                                    // Makes up to 10 purchase attempts; fireBeam becomes true if
                                    // at least one succeeds.
                                    for (int j = 0; j < 10; j++)
                                    {
                                        if (uBotList[i].AttemptBuy(oType))
                                        {
                                            ((BonderBot)uBotList[i]).fireBeam = true;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                else if (uBotList[i].GetType() == typeof(BlowerBot))
                {
                    // Catapult on a Catapult special frame is not research-gated and costs no ore.
                    if (uBotList[i].dock != null &&
                        uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Catapult &&
                        uBotList[i].dock.specialBotType != null)
                    {
                        ((BlowerBot)uBotList[i]).Catapult();
                    }
                    else
                    {
                        // Otherwise the blower beam needs entry 63 for the current player and uses
                        // the same ore cooldown pattern with OrangeOre.
                        if ((b.owner == Global.currentPlayer && ResearchList.resList[63].isResearched) ||
                        b.owner != Global.currentPlayer)
                        {
                            List<Type> oType = new List<Type>();
                            oType.Add(typeof(OrangeOre));

                            if (uBotList[i].GetAvailableOre(oType).Count > 0)
                            {
                                if (uBotList[i].ORE_COOLDOWN <= 0)
                                {
                                    uBotList[i].ORE_COOLDOWN = uBotList[i].ORE_MAXCOOLDOWN;
                                    uBotList[i].AttemptBuy(oType);
                                }
                                else
                                    uBotList[i].ORE_COOLDOWN--;

                                ((BlowerBot)uBotList[i]).fireBeam = true;
                            }
                            else
                            {
                                ((BlowerBot)uBotList[i]).fireBeam = false;
                            }
                        }
                    }

                }

                else if (uBotList[i].GetType() == typeof(BoosterBot))
                {
                    // BoosterBot afterburn, gated for the current player by entry 23.
                    if ((b.owner == Global.currentPlayer && ResearchList.resList[23].isResearched) ||
                        b.owner != Global.currentPlayer)
                    {
                        List<Type> oType = new List<Type>();
                        oType.Add(typeof(YellowOre));

                        KeyboardState keyboardState = Keyboard.GetState();

                        // Afterburn and the engine sound run every call while YellowOre is
                        // available; the ore itself is bought only on the cooldown cycle.
                        if (uBotList[i].GetAvailableOre(oType).Count > 0)
                        {
                            SoundEffects.EngineDeep();

                            // Same buy-then-count-down cooldown as the BlasterBot.
                            if (uBotList[i].ORE_COOLDOWN <= 0)
                            {
                                uBotList[i].ORE_COOLDOWN = uBotList[i].ORE_MAXCOOLDOWN;
                                uBotList[i].AttemptBuy(oType);
                            }
                            else
                                uBotList[i].ORE_COOLDOWN--;

                            ((BoosterBot)uBotList[i]).ApplyAfterburn(
                                new Vector2((float)Math.Sin(uBotList[i].botBody.Rotation + Math.PI / 2) * b.BOT_SPEED,
                                -(float)Math.Cos(uBotList[i].botBody.Rotation + Math.PI / 2) * uBotList[i].BOT_SPEED));

                            // Damage is applied unless the bot sits on an Engine frame with a
                            // specialBotType.
                            if (((BoosterBot)uBotList[i]).dock == null ||
                                ((BoosterBot)uBotList[i]).dock.parentFrame.FRAME_TYPE != FrameType.Engine ||
                                ((BoosterBot)uBotList[i]).dock.specialBotType == null)
                            {
                                // The cone starts at the bot's integer-truncated position and
                                // rotation, passing 120 * 2, 1, π/2 and the bot's owner to
                                // DamageCone.
                                Damage.DamageCone((int)uBotList[i].botBody.Position.X, (int)uBotList[i].botBody.Position.Y,
                    uBotList[i].botBody.Rotation, 120 * 2, 1, (float)Math.PI / 2, uBotList[i].owner);
                            }
                        }
                    }

                }
                else if (uBotList[i].GetType() == typeof(BrainerBot))
                {
                    // On a DataBrain special frame nothing happens; elsewhere Field() runs.
                    if (uBotList[i].dock != null &&
                        uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.DataBrain &&
                        uBotList[i].dock.specialBotType != null)
                    {
                    }
                    else
                    {
                        ((BrainerBot)uBotList[i]).Field();
                    }

                }
                else if (uBotList[i].GetType() == typeof(BufferBot))
                {
                    // BufferBot acts only on an Overloader special frame; elsewhere nothing
                    // happens.
                    if (uBotList[i].dock != null &&
                        uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Overloader &&
                        uBotList[i].dock.specialBotType != null)
                    {
                        Vector2 effectPos = uBotList[i].dock.parentFrame.Position +
                                   Global.cameraPosition;
                        float radius = -12;

                        // Offset is radius along (sin θ, -cos θ) of the frame's rotation. Example:
                        // rotation 0 gives (0, 12) for radius -12 and (0, -12) for radius 12, one
                        // emitter on each side.
                        effectPos +=
                            new Vector2((float)Math.Sin(uBotList[i].dock.parentFrame.frameBody.Rotation) * radius,
                                        -(float)Math.Cos(uBotList[i].dock.parentFrame.frameBody.Rotation) * radius);

                        // The first emitter points at rotation - π and the second at the rotation
                        // itself, so the two effects face opposite ways.
                        ExtendedParticleEffect.Trigger(uBotList[i].dock.parentFrame.frameeffect1, ref effectPos,
                                                  120f, uBotList[i].dock.parentFrame.frameBody.Rotation - (float)Math.PI, 53);



                        effectPos = uBotList[i].dock.parentFrame.Position +
                                   Global.cameraPosition;
                        radius = 12;

                        effectPos +=
                            new Vector2((float)Math.Sin(uBotList[i].dock.parentFrame.frameBody.Rotation) * radius,
                                        -(float)Math.Cos(uBotList[i].dock.parentFrame.frameBody.Rotation) * radius);

                        ExtendedParticleEffect.Trigger(uBotList[i].dock.parentFrame.frameeffect1, ref effectPos,
                                                  120f, uBotList[i].dock.parentFrame.frameBody.Rotation, 53);

                        // Set on the parent frame, not the bot, so it applies to the whole frame.
                        uBotList[i].dock.parentFrame.overloadMode = true;
                    }
                    else
                    {
                    }
                }
                else if (uBotList[i].GetType() == typeof(BreakerBot))
                {
                    // Mining music plays for any BreakerBot activation; a Mining special frame
                    // switches to FrameBore.
                    Music.Mining();
                    if (uBotList[i].dock != null &&
                        uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Mining &&
                        uBotList[i].dock.specialBotType != null)
                    {
                        ((BreakerBot)uBotList[i]).FrameBore();
                    }
                    else
                    {
                        ((BreakerBot)uBotList[i]).Bore();
                    }
                }
                else if (uBotList[i].GetType() == typeof(BinderBot))
                {
                    ((BinderBot)uBotList[i]).Claw();

                    // Claw() runs unconditionally; ElectroPull is added only when research entry
                    // 13 allows it, for the current player.
                    if ((b.owner == Global.currentPlayer && ResearchList.resList[13].isResearched) ||
                        b.owner != Global.currentPlayer)
                    {
                        ((BinderBot)uBotList[i]).ElectroPull();
                    }
                }
                else if (uBotList[i].GetType() == typeof(BoomerBot))
                {
                    // A Wall special frame calls Wall(); elsewhere Detonate needs entry 3 for the
                    // current player.
                    if (uBotList[i].dock != null &&
                        uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Wall &&
                        uBotList[i].dock.specialBotType != null)
                    {
                        ((BoomerBot)uBotList[i]).Wall();
                    }
                    else
                    {
                        if ((b.owner == Global.currentPlayer && ResearchList.resList[3].isResearched) ||
                        b.owner != Global.currentPlayer)
                        {
                            ((BoomerBot)uBotList[i]).Detonate();
                        }
                    }
                }
                else if (uBotList[i].GetType() == typeof(BouncerBot))
                {
                    // A Ram special frame uses RamShield instead of the shield toggle.
                    if (uBotList[i].dock != null &&
                        uBotList[i].dock.parentFrame.FRAME_TYPE == FrameType.Ram &&
                        uBotList[i].dock.specialBotType != null)
                    {
                        ((BouncerBot)uBotList[i]).RamShield();
                    }
                    else
                    {
                        // Each activation flips the shield, up if down and down if up, and
                        // Overcharge runs in both cases.
                        if (((BouncerBot)uBotList[i]).isShieldUp == false)
                        {
                            ((BouncerBot)uBotList[i]).shieldGoingUp = true;
                            ((BouncerBot)uBotList[i]).ShieldUp();
                        }
                        else
                            ((BouncerBot)uBotList[i]).ShieldDown();

                        ((BouncerBot)uBotList[i]).Overcharge();
                    }

                }
            }
        }
        /// <summary>
        /// Right-click handler for a star's button. With research entry 15, every selected
        /// BinderBot in Global.BotList binds to the clicked star's circleBody.
        /// </summary>
        public static void starclickable_OnRightClick(Button sender)
        {
            if (ResearchList.resList[15].isResearched)
            {
                for (int i = 0; i < Global.StarList.Count; i++)
                {
                    // Matches the star by button reference; the loop goes on through all stars
                    // rather than stopping at the first match.
                    if (Global.StarList[i].clickable == sender)
                    {
                        for (int j = 0; j < Global.BotList.Count; j++)
                        {
                            // Only selected bots of exact type BinderBot bind.
                            if (Global.BotList[j].GetType() == typeof(BinderBot) && Global.BotList[j].isSelected)
                            {
                                ((BinderBot)Global.BotList[j]).BindStar(Global.StarList[i].circleBody);
                            }
                        }
                    }
                }
            }
        }
    }
}
