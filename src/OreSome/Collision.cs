/*
 * Collision callbacks for the Farseer physics world. Each static method has the Fixture, Fixture,
 * Contact signature of a fixture's OnCollision handler and reacts to one kind of body touching
 * another. Most handlers find the game object behind fixtureA or fixtureB by scanning the shared
 * lists in Global (CanList, BotList, MobList, ProjList, StarList, FrameList, PlanetoidList) and
 * comparing bodies. They then change that object's state, call Damage.DamageBody, add joints to
 * Global.world, or spawn stars, nebulae and explosions. Collision categories such as Cat1, Cat3
 * and Cat8 on the other fixture pick the case, and every handler except shieldBody_OnCollision
 * returns true so the contact stays active.
 */
using System;
using System.Linq;

using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Dynamics.Contacts;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace OreSome
{
    /// <summary>
    /// Holds no state of its own; everything it reads and changes lives in Global and the objects
    /// stored there, so these handlers need those lists filled before the world steps.
    /// </summary>
    public static class Collision
    {
        /// <summary>
        /// Moves a can's ore into a BuildBot that touches it. The can may be either fixture, but
        /// the bot must be fixtureB, so this relies on the can being fixtureA. Contacts with any
        /// other bot type leave the can untouched.
        /// </summary>
        public static bool oreCan_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int j = 0; j < Global.CanList.Count; j++)
            {
                if (Global.CanList[j].canBody.Equals(fixtureA.Body) || Global.CanList[j].canBody.Equals(fixtureB.Body))
                {
                    for (int i = 0; i < Global.BotList.Count; i++)
                    {
                        if (Global.BotList[i].botBody.Equals(fixtureB.Body))
                        {
                            if (Global.BotList[i].GetType() == typeof(BuildBot))
                            {
                                // Takes items from the front one at a time, so their order is kept
                                // in the bot's hopper; e.g. a can holding [a, b] ends empty and
                                // the hopper gains a then b.
                                while(Global.CanList[j].CanHopper.Count > 0)
                                {
                                    ((BuildBot)Global.BotList[i]).Hopper.Add(Global.CanList[j].CanHopper[0]);
                                    Global.CanList[j].CanHopper.RemoveAt(0);
                                }
                                // The can is only flagged here, so CanList is not changed while it
                                // is being iterated.
                                Global.CanList[j].isDestroyed = true;
                            }
                        }
                    }
                }
            }
            // Returning true keeps the contact, so the can still collides physically this step.
            return true;
        }
        /// <summary>
        /// Decides whether a body passes through a BouncerBot's shield, with fixtureA expected to
        /// be the shield. The contact is dropped when the other body is connected to the bot or
        /// already lies within half the shield size of a BouncerBot's body. When the contact stays,
        /// a spark effect is triggered on the shield edge facing the other body.
        /// </summary>
        public static bool shieldBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Starts true; any check below that clears it disables the contact, and nothing sets
            // it back to true.
            bool result = true;

            // The BouncerBot whose shield is fixtureA, used afterwards to place the spark; with no
            // match no spark is shown.
            Bot hitBot = null;
            // Because the loop runs backwards, if several bots matched, the one at the lowest
            // index would be the last assigned to hitBot.
            for(int i = Global.BotList.Count - 1; i >= 0; i--)
            {
                if(Global.BotList[i].GetType() == typeof(BouncerBot))
                {
                    if(fixtureA.Body == Global.BotList[i].shieldBody)
                    {
                        hitBot = Global.BotList[i];
                    }

                    // An overcharged shield also deals 10 damage to whatever touches it, credited
                    // to the bot's owner, even when the contact ends up disabled.
                    if (fixtureA.Body == Global.BotList[i].shieldBody && ((BouncerBot)Global.BotList[i]).isOvercharged)
                    {
                        Damage.DamageBody(fixtureB.Body, 10, Global.BotList[i].owner);
                    }

                    // The else branch runs for every BouncerBot whose shield is not fixtureA too,
                    // so the distance test below is made against each BouncerBot's body.
                    if(fixtureA.Body == Global.BotList[i].shieldBody && ((BouncerBot)Global.BotList[i]).GetConnectedBodies().Contains(fixtureB.Body))
                    {
                        result = false; //Ignore bots and blocks connected to the shielded bot
                    }
                    else
                    {
                        // Distance from the other body to this bot's centre; e.g. dx 30 and dy 40
                        // give 50, which with shieldSize 120 is under 60, so the body counts as
                        // inside and the contact is disabled.
                        float dx = fixtureB.Body.Position.X - Global.BotList[i].botBody.Position.X;
                        float dy = fixtureB.Body.Position.Y - Global.BotList[i].botBody.Position.Y;

                        double distTo = Math.Sqrt((dx * dx) + (dy * dy));

                        // Only bots that currently have a shield body apply the inside test.
                        if (((BouncerBot)Global.BotList[i]).shieldBody != null)
                        {
                            if (distTo < ((BouncerBot)Global.BotList[i]).shieldSize / 2)
                            {
                                result = false;
                            }
                        }
                    }
                }
            }

            // Disabling the contact makes the solver skip it for this step; the return value
            // carries the same decision back to Farseer.
            contact.Enabled = result;

            if (result && hitBot != null)
            {
                // Offset radius is a third of the shield size, e.g. 150 gives 50.
                int size = ((BouncerBot)hitBot).shieldSize / 3;

                float dx = fixtureA.Body.Position.X - fixtureB.Body.Position.X;
                float dy = fixtureA.Body.Position.Y - fixtureB.Body.Position.Y;

                // Atan2 of the negated offset gives the direction from the shield towards the
                // other body. Subtracting a quarter turn pairs with the two rotated offsets below:
                // their sum is sqrt(2)·size along theta, so size 50 places the spark about 70.7
                // units out in that direction.
                double theta = Math.Atan2(-dy, -dx);
                theta = theta - (Math.PI / 4);

                // Starts from the shield centre truncated to whole units, plus
                // Global.cameraPosition.
                Vector2 ParticlePosition = new Vector2((int)hitBot.shieldBody.Position.X + Global.cameraPosition.X, (int)hitBot.shieldBody.Position.Y + Global.cameraPosition.Y);
                ParticlePosition = ParticlePosition + new Vector2((float)-(Math.Sin(theta) * size), (float)(Math.Cos(theta) * size));
                ParticlePosition = new Vector2((float)Math.Cos(theta) * size, (float)Math.Sin(theta) * size) + ParticlePosition;

                // The clamp comes after the position is computed, so it limits only the value
                // passed to Trigger (at most 100), not the offset; e.g. shieldSize 300 gives size
                // 100, an offset of about 141 and a value of 100.
                if (size > 50)
                {
                    size = 50;
                }
                
                // Passes the shield's rotation and the Overcharge tag cast to int.
                ExtendedParticleEffect.Trigger(((BouncerBot)hitBot).spark, ref ParticlePosition, size * 2, hitBot.shieldBody.Rotation, (int)ParticleEffectTags.Overcharge);
            }

            return result;
        }

        /// <summary>
        /// Handles a BuildBot picking up a message can. Beacon targets are switched on, the can's
        /// text becomes a JournalEntry, the can is flagged destroyed and an alert message is set.
        /// As in oreCan_OnCollision, the bot must be fixtureB.
        /// </summary>
        public static bool messageCan_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int j = 0; j < Global.CanList.Count; j++)
            {
                if (Global.CanList[j].canBody.Equals(fixtureA.Body) || Global.CanList[j].canBody.Equals(fixtureB.Body))
                {
                    for (int i = 0; i < Global.BotList.Count; i++)
                    {
                        if (Global.BotList[i].botBody.Equals(fixtureB.Body))
                        {
                            if (Global.BotList[i].GetType() == typeof(BuildBot))
                            {
                                // Lights every can whose runtime type equals the type stored in
                                // CAN_BEACON, so one can may turn on several beacons; a null
                                // CAN_BEACON lights none.
                                for (int b = 0; b < Global.CanList.Count; b++)
                                {
                                    if ((Global.CanList[j].CAN_BEACON != null) && (Global.CanList[j].CAN_BEACON.Equals(Global.CanList[b].GetType())))
                                    {
                                        Global.CanList[b].beaconOn = true;
                                    }
                                }

                                // The entry takes the can's title, text and mission ordering
                                // fields, so the journal holds them apart from the can object.
                                JournalEntry entry = new JournalEntry();
                                entry.title = Global.CanList[j].CAN_TITLE;
                                entry.entryText = Global.CanList[j].CAN_MESSAGE;
                                entry.missionNumber = Global.CanList[j].missionNumber;
                                entry.lastInMission = Global.CanList[j].lastInMission;
                                entry.missionOrder = Global.CanList[j].missionOrder;
                                Global.JournalList.Add(entry);

                                Global.CanList[j].isDestroyed = true;

                                // These three are set together before alertMessage, so each pickup
                                // puts the alert back to the same starting values.
                                Global.totalAlert = 100;
                                Global.showAlert = 0;
                                Global.fadeOut = false;

                                // The prefix is chosen in priority order: a beacon can wins over a
                                // research can, and CAN_TECH of -1 means no research. Only a
                                // non-beacon can marks research as done.
                                if (Global.CanList[j].CAN_BEACON != null)
                                {
                                    Global.alertMessage = "Beacon Canister Found: " + entry.title; 
                                }
                                else if (Global.CanList[j].CAN_TECH != -1)
                                {
                                    // CAN_TECH is used as an index into ResearchList.resList, so
                                    // it must lie within that list.
                                    ResearchList.resList[Global.CanList[j].CAN_TECH].isResearched = true;
                                    Global.alertMessage = "Research Canister Found: " + entry.title;
                                }
                                else
                                {
                                    Global.alertMessage = "Message Canister Found: " + entry.title;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Damages both bodies in a bouncer contact, 2 to fixtureA and 5 to fixtureB, both credited
        /// to BotOwner.Mob. It then stuns any BouncerMob in the contact and binds the mob on the
        /// fixtureA side to a Cat3 body.
        /// </summary>
        public static bool bouncer_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            Damage.DamageBody(fixtureA.Body, 2, BotOwner.Mob);
            Damage.DamageBody(fixtureB.Body, 5, BotOwner.Mob);

            for (int i = 0; i < Global.MobList.Count; i++)
            {
                if (Global.MobList[i].mobBody.Equals(fixtureA.Body) || Global.MobList[i].mobBody.Equals(fixtureB.Body))
                {
                    // stunnedCounter is set back to 100 on each hit, so repeated contacts keep it
                    // at that value.
                    if (Global.MobList[i].GetType() == typeof(BouncerMob))
                    {
                        ((BouncerMob)Global.MobList[i]).stunnedCounter = 100;
                    }
                }

                // Only the mob whose body is fixtureA is passed fixtureB's body, and only when
                // fixtureB is in Cat3.
                if (Global.MobList[i].mobBody.Equals(fixtureA.Body) && fixtureB.CollisionCategories == Category.Cat3)
                {
                    Global.MobList[i].PlanetBind(fixtureB.Body);
                }
            }

            return true;
        }

        /// <summary>
        /// Only binds a fixtureA mob to a Cat3 body; this handler deals no damage.
        /// </summary>
        public static bool spiker_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < Global.MobList.Count; i++)
            {
                if (Global.MobList[i].mobBody.Equals(fixtureA.Body) && fixtureB.CollisionCategories == Category.Cat3)
                {
                    Global.MobList[i].PlanetBind(fixtureB.Body);
                }
            }
            return true;
        }

        /// <summary>
        /// Welds a latcher mob to a Cat1 or Cat8 body the first time it touches one, and binds it
        /// to Cat3 bodies like the other mob handlers.
        /// </summary>
        public static bool latcher_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < Global.MobList.Count; i++)
            {
                // The matched mob is cast to LatcherMob, so this handler relies on the fixtureA
                // mob being one.
                if (Global.MobList[i].mobBody.Equals(fixtureA.Body) && (fixtureB.CollisionCategories == Category.Cat1 || fixtureB.CollisionCategories == Category.Cat8))
                {
                    // The latched flag makes the weld one-shot: later contacts add no further
                    // joints while it stays set.
                    if (!((LatcherMob)Global.MobList[i]).latched)
                    {
                        ((LatcherMob)Global.MobList[i]).latched = true;

                        double dx = 0;
                        dx = fixtureA.Body.Position.X - fixtureB.Body.Position.X;

                        double dy = 0;
                        dy = fixtureA.Body.Position.Y - fixtureB.Body.Position.Y;

                        // Atan2(dx, dy) with x first measures the angle from the +Y axis, which is
                        // why sin pairs with X and cos with Y below; e.g. an offset of (0, 8)
                        // gives 0 and (8, 0) gives π/2.
                        double trueAngle = Math.Atan2(dx, dy);

                        // The same offset again as floats, used only for the distance.
                        float dx2 = fixtureA.Body.Position.X - fixtureB.Body.Position.X;
                        float dy2 = fixtureA.Body.Position.Y - fixtureB.Body.Position.Y;

                        double distTo = Math.Sqrt((dx2 * dx2) + (dy2 * dy2));

                        // A point 8 units from the mob's origin, pointing back towards the other
                        // body, truncated to whole units.
                        Vector2 anchorMobA = new Vector2((int)(Math.Sin(trueAngle) * -8), (int)(Math.Cos(trueAngle) * -8));

                        // The full offset rotated by fixtureB's rotation, negated and truncated to
                        // whole units.
                        int anchorX = (int)(-Math.Sin(fixtureB.Body.Rotation + trueAngle) * distTo);
                        int anchorY = (int)(-Math.Cos(fixtureB.Body.Rotation + trueAngle) * distTo);

                        // The difference of the two anchors becomes the weld's second local
                        // anchor, with the first at fixtureA's origin. E.g. with no rotation and
                        // the mob 20 units along +Y, trueAngle is 0, anchorMobA is (0, -8),
                        // anchorMobB is (0, -20) and the anchor is (0, 12).
                        Vector2 anchorMobB = new Vector2(anchorX, anchorY);

                        ((LatcherMob)Global.MobList[i]).latchJoint = new WeldJoint(fixtureA.Body, fixtureB.Body, Vector2.Zero, anchorMobA - anchorMobB);
                        // The joint is stored on the mob and added to the world; creating it alone
                        // does not make Farseer enforce it.
                        Global.world.AddJoint(((LatcherMob)Global.MobList[i]).latchJoint);
                    }
                }

                if (Global.MobList[i].mobBody.Equals(fixtureA.Body) && fixtureB.CollisionCategories == Category.Cat3)
                {
                    Global.MobList[i].PlanetBind(fixtureB.Body);
                }
            }
            return true;
        }

        /// <summary>
        /// Detonates a drifter mob when it touches a Cat1, Cat8 or Cat9 body, and binds it to Cat3
        /// bodies.
        /// </summary>
        public static bool drifter_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // The reverse order and the repeated i < Count guards keep indexing inside MobList
            // should it shrink while the loop runs.
            for (int i = Global.MobList.Count - 1; i >= 0; i--)
            {
                if (i < Global.MobList.Count && (Global.MobList[i].mobBody.Equals(fixtureA.Body) || Global.MobList[i].mobBody.Equals(fixtureB.Body)))
                {
                    // Only fixtureB's category is tested, even when the mob itself is fixtureB,
                    // and the matched mob is cast to DrifterMob.
                    if (fixtureB.CollisionCategories == Category.Cat1 || fixtureB.CollisionCategories == Category.Cat8 || fixtureB.CollisionCategories == Category.Cat9)
                    {
                        ((DrifterMob)Global.MobList[i]).Detonate(Global.world);
                    }
                }

                if(i < Global.MobList.Count && Global.MobList[i].mobBody.Equals(fixtureA.Body) && fixtureB.CollisionCategories == Category.Cat3)
                {
                    Global.MobList[i].PlanetBind(fixtureB.Body);
                }
            }


            return true;
        }

        /// <summary>
        /// Handles projectiles hitting things. A StarProj turns a non-black-hole star into a new
        /// star, and a NebProj turns it into a nebula. Every projectile in the contact then takes 1
        /// damage.
        /// </summary>
        public static bool rocket_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for(int i = 0; i < Global.ProjList.Count; i++)
            {
                if (Global.ProjList[i].projBody.Equals(fixtureA.Body) || Global.ProjList[i].projBody.Equals(fixtureB.Body))
                {
                    if (Global.ProjList[i].GetType() == typeof(StarProj))
                    {
                        // The star test reads the first fixture of fixtureB's body and needs
                        // Cat10; the star itself is then found by matching its circleBody.
                        if (fixtureB.Body.FixtureList[0].CollisionCategories == Category.Cat10)
                        {
                            for (int j = 0; j < Global.StarList.Count; j++)
                            {
                                // Black holes are excluded, so they are never replaced.
                                if (fixtureB.Body == Global.StarList[j].circleBody && Global.StarList[j].type != StarType.BlackHole)
                                {
                                    // A pulsar becomes a yellow black hole of the same diameter.
                                    // Other stars become a half-diameter pulsar, red when the star
                                    // was red or yellow and blue otherwise; e.g. a 200-wide yellow
                                    // star gives a 100-wide red pulsar.
                                    if (Global.StarList[j].type == StarType.Pulsar)
                                    {
                                        Star newStar = new Star((int)Global.StarList[j].circleBody.Position.X, (int)Global.StarList[j].circleBody.Position.Y, Global.StarList[j].diameter, StarType.BlackHole, StarColour.Yellow);
                                        // Each new star loads content from Global.content and
                                        // subscribes Action.starclickable_OnRightClick before
                                        // joining StarList.
                                        newStar.LoadContent(Global.content);
                                        newStar.clickable.OnRightClick +=new Button.RightClick(Action.starclickable_OnRightClick);
                                        Global.StarList.Add(newStar);
                                    }
                                    else
                                    {
                                        if (Global.StarList[j].colour == StarColour.Red || Global.StarList[j].colour == StarColour.Yellow)
                                        {
                                            Star newStar = new Star((int)Global.StarList[j].circleBody.Position.X, (int)Global.StarList[j].circleBody.Position.Y, Global.StarList[j].diameter / 2, StarType.Pulsar, StarColour.Red);
                                            newStar.LoadContent(Global.content);
                                            newStar.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                            Global.StarList.Add(newStar);
                                        }
                                        else
                                        {
                                            Star newStar = new Star((int)Global.StarList[j].circleBody.Position.X, (int)Global.StarList[j].circleBody.Position.Y, Global.StarList[j].diameter / 2, StarType.Pulsar, StarColour.Blue);
                                            newStar.LoadContent(Global.content);
                                            newStar.clickable.OnRightClick += new Button.RightClick(Action.starclickable_OnRightClick);
                                            Global.StarList.Add(newStar);
                                        }
                                    }


                                    // An explosion sized by the old diameter is added at the old
                                    // star's position.
                                    Explosion exp = new Explosion(Global.StarList[j].circleBody.Position, Global.StarList[j].diameter);
                                    Global.ExpList.Add(exp);

                                    // Both masks are cleared so the body matches no collision
                                    // filter; then it leaves the world and the star leaves
                                    // StarList.
                                    Global.StarList[j].circleBody.CollisionCategories = Category.None;
                                    Global.StarList[j].circleBody.CollidesWith = Category.None;
                                    Global.world.RemoveBody(Global.StarList[j].circleBody);

                                    Global.StarList.RemoveAt(j);
                                }
                            }
                        }
                    }
                    else if(Global.ProjList[i].GetType() == typeof(NebProj))
                    {
                        if (fixtureB.Body.FixtureList[0].CollisionCategories == Category.Cat10)
                        {
                            for (int j = 0; j < Global.StarList.Count; j++)
                            {
                                if (fixtureB.Body == Global.StarList[j].circleBody && Global.StarList[j].type != StarType.BlackHole)
                                {
                                    // Nebula colour follows star colour and type: a plain Star
                                    // keeps its colour, a red pulsar gives Cyan and a blue pulsar
                                    // gives Purple. Any other pairing gets no nebula, but the star
                                    // is still removed below.
                                    if (Global.StarList[j].colour == StarColour.Red && Global.StarList[j].type == StarType.Star)
                                    {
                                        // Every nebula is 800 wide and offset by +400 on each axis
                                        // from the star position, truncated to ints.
                                        Nebulae newNeb = new Nebulae((int)Global.StarList[j].circleBody.Position.X + 400, (int)Global.StarList[j].circleBody.Position.Y + 400, 800, NebulaeType.Red);
                                        newNeb.LoadContent();
                                        Global.NebulaeList.Add(newNeb);
                                    }
                                    else if (Global.StarList[j].colour == StarColour.Blue && Global.StarList[j].type == StarType.Star)
                                    {
                                        Nebulae newNeb = new Nebulae((int)Global.StarList[j].circleBody.Position.X + 400, (int)Global.StarList[j].circleBody.Position.Y + 400, 800, NebulaeType.Blue);
                                        newNeb.LoadContent();
                                        Global.NebulaeList.Add(newNeb);
                                    }
                                    else if (Global.StarList[j].colour == StarColour.Yellow && Global.StarList[j].type == StarType.Star)
                                    {
                                        Nebulae newNeb = new Nebulae((int)Global.StarList[j].circleBody.Position.X + 400, (int)Global.StarList[j].circleBody.Position.Y + 400, 800, NebulaeType.Yellow);
                                        newNeb.LoadContent();
                                        Global.NebulaeList.Add(newNeb);
                                    }
                                    else if (Global.StarList[j].colour == StarColour.Green && Global.StarList[j].type == StarType.Star)
                                    {
                                        Nebulae newNeb = new Nebulae((int)Global.StarList[j].circleBody.Position.X + 400, (int)Global.StarList[j].circleBody.Position.Y + 400, 800, NebulaeType.Green);
                                        newNeb.LoadContent();
                                        Global.NebulaeList.Add(newNeb);
                                    }
                                    else if (Global.StarList[j].colour == StarColour.Red && Global.StarList[j].type == StarType.Pulsar)
                                    {
                                        Nebulae newNeb = new Nebulae((int)Global.StarList[j].circleBody.Position.X + 400, (int)Global.StarList[j].circleBody.Position.Y + 400, 800, NebulaeType.Cyan);
                                        newNeb.LoadContent();
                                        Global.NebulaeList.Add(newNeb);
                                    }
                                    else if (Global.StarList[j].colour == StarColour.Blue && Global.StarList[j].type == StarType.Pulsar)
                                    {
                                        Nebulae newNeb = new Nebulae((int)Global.StarList[j].circleBody.Position.X + 400, (int)Global.StarList[j].circleBody.Position.Y + 400, 800, NebulaeType.Purple);
                                        newNeb.LoadContent();
                                        Global.NebulaeList.Add(newNeb);
                                    }

                                    Explosion exp = new Explosion(Global.StarList[j].circleBody.Position, Global.StarList[j].diameter);
                                    Global.ExpList.Add(exp);

                                    Global.StarList[j].circleBody.CollisionCategories = Category.None;
                                    Global.StarList[j].circleBody.CollidesWith = Category.None;
                                    Global.world.RemoveBody(Global.StarList[j].circleBody);

                                    Global.StarList.RemoveAt(j);
                                }
                            }
                        }
                    }

                    // Applies to every projectile whose body is in the contact on either side,
                    // whatever its type, and credits the damage to the projectile's owner.
                    Damage.DamageBody(Global.ProjList[i].projBody, 1, Global.ProjList[i].owner);
                }
            }
            return true;
        }

        /// <summary>
        /// Damages whatever a fist touches unless it is in Cat5 or its body mass is 500. The damage
        /// is 15 normally and 150 for Cat8 bodies, credited to BotOwner.Mob.
        /// </summary>
        public static bool fist_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            // Mass uses exact float equality, so only a body whose mass is exactly 500 is skipped.
            if (fixtureB.CollisionCategories != Category.Cat5 && fixtureB.Body.Mass != 500.0f)
            {
                int baseDamage = 15;

                if (fixtureB.CollisionCategories == Category.Cat8)
                {
                    baseDamage = 150;
                }

                Damage.DamageBody(fixtureB.Body, baseDamage, BotOwner.Mob);
            }
            return true;
        }

        /// <summary>
        /// Same rule as fist_OnCollision, but bodies of mass 300 are skipped and the damage is 5,
        /// or 50 for Cat8.
        /// </summary>
        public static bool whip_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (fixtureB.CollisionCategories != Category.Cat5 && fixtureB.Body.Mass != 300.0f)
            {
                int baseDamage = 5;

                if (fixtureB.CollisionCategories == Category.Cat8)
                {
                    baseDamage = 50;
                }

                Damage.DamageBody(fixtureB.Body, baseDamage, BotOwner.Mob);
            }
            return true;
        }

        /// <summary>
        /// Chains a StuMob fist to a Cat1 body. If fixtureA is a fist of some StuMob whose matching
        /// attach flag is false, any bot on fixtureB is undocked, the two bodies are pinned
        /// together and fixtureB takes 5 damage.
        /// </summary>
        public static bool hook_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (fixtureB.CollisionCategories != Category.Cat5 && fixtureB.Body.Mass != 300.0f)
            {
                if (fixtureB.CollisionCategories == Category.Cat1)
                {
                    bool attached = false;

                    for (int j = 0; j < Global.MobList.Count; j++)
                    {
                        // Checks fist1 and fist2; this handler only reads fist1Attach and
                        // fist2Attach and does not set them.
                        if (Global.MobList[j].GetType() == typeof(StuMob) && ((((StuMob)Global.MobList[j]).fist1 == fixtureA.Body && !((StuMob)Global.MobList[j]).fist1Attach) || (((StuMob)Global.MobList[j]).fist2 == fixtureA.Body && !((StuMob)Global.MobList[j]).fist2Attach)))
                        {
                            attached = true;
                        }
                    }

                    if (attached)
                    {
                        for (int i = 0; i < Global.BotList.Count; i++)
                        {
                            if (Global.BotList[i].botBody.Equals(fixtureB.Body))
                            {
                                if (Global.BotList[i].dock != null)
                                {
                                    // Unjoint(true) releases the bot from its dock before the
                                    // chain joint is added.
                                    Global.BotList[i].dock.Unjoint(true);
                                }
                            }
                        }

                        // Both local anchors are zero, so the joint holds the two body origins on
                        // one point while letting them rotate.
                        RevoluteJoint stuChain = new RevoluteJoint(fixtureA.Body, fixtureB.Body, Vector2.Zero, Vector2.Zero);
                        Global.world.AddJoint(stuChain);

                        Damage.DamageBody(fixtureB.Body, 5, BotOwner.Mob);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When fixtureA is a listed projectile, it takes 1 damage and the body it hits takes 15,
        /// both credited to BotOwner.Mob; with no match nothing happens.
        /// </summary>
        public static bool spike_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int j = 0; j < Global.ProjList.Count; j++)
            {
                if (Global.ProjList[j].projBody.Equals(fixtureA.Body))
                {
                    Damage.DamageBody(Global.ProjList[j].projBody, 1, BotOwner.Mob);
                    Damage.DamageBody(fixtureB.Body, 15, BotOwner.Mob);
                }
            }
            return true;
        }

        /// <summary>
        /// Has the same effect as spike_OnCollision.
        /// </summary>
        public static bool samproj_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int j = 0; j < Global.ProjList.Count; j++)
            {
                if (Global.ProjList[j].projBody.Equals(fixtureA.Body))
                {
                    Damage.DamageBody(Global.ProjList[j].projBody, 1, BotOwner.Mob);
                    Damage.DamageBody(fixtureB.Body, 15, BotOwner.Mob);
                }
            }
            return true;
        }

        /// <summary>
        /// Calls Deploy on the bot whose body is fixtureA when fixtureB is the circleBody of a
        /// Planet-type planetoid. Other planetoid types and other bodies do nothing.
        /// </summary>
        public static bool blaster_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].botBody.Equals(fixtureA.Body))
                {
                    // The bot is cast to BlasterBot, so a match of any other bot type would throw.
                    for (int j = 0; j < Global.PlanetoidList.Count; j++)
                    {
                        if (Global.PlanetoidList[j].circleBody.Equals(fixtureB.Body) && Global.PlanetoidList[j].type == PlanetoidType.Planet)
                        {
                            ((BlasterBot)Global.BotList[i]).Deploy(Global.world, fixtureB.Body);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Bonds the bot whose body is fixtureA to each frame whose frameBody is fixtureB, casting
        /// the bot to BonderBot.
        /// </summary>
        public static bool bonder_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for(int i = 0; i < Global.BotList.Count; i++)
            {
                if(Global.BotList[i].botBody.Equals(fixtureA.Body))
                {
                    for(int j = 0; j < Global.FrameList.Count; j++)
                    {
                        if(Global.FrameList[j].frameBody.Equals(fixtureB.Body))
                        {
                            ((BonderBot)Global.BotList[i]).Bond(Global.FrameList[j].frameBody);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same pattern as blaster_OnCollision, calling Deploy on a BoosterBot.
        /// </summary>
        public static bool booster_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].botBody.Equals(fixtureA.Body))
                {
                    for (int j = 0; j < Global.PlanetoidList.Count; j++)
                    {
                        if (Global.PlanetoidList[j].circleBody.Equals(fixtureB.Body) && Global.PlanetoidList[j].type == PlanetoidType.Planet)
                        {
                            ((BoosterBot)Global.BotList[i]).Deploy(Global.world, fixtureB.Body);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same pattern as blaster_OnCollision, calling Deploy on a BinderBot.
        /// </summary>
        public static bool binder_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].botBody.Equals(fixtureA.Body))
                {
                    for (int j = 0; j < Global.PlanetoidList.Count; j++)
                    {
                        if (Global.PlanetoidList[j].circleBody.Equals(fixtureB.Body) && Global.PlanetoidList[j].type == PlanetoidType.Planet)
                        {
                            ((BinderBot)Global.BotList[i]).Deploy(Global.world, fixtureB.Body);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same pattern as blaster_OnCollision, calling Deploy on a BrainerBot.
        /// </summary>
        public static bool brainer_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for (int i = 0; i < Global.BotList.Count; i++)
            {
                if (Global.BotList[i].botBody.Equals(fixtureA.Body))
                {
                    for (int j = 0; j < Global.PlanetoidList.Count; j++)
                    {
                        if (Global.PlanetoidList[j].circleBody.Equals(fixtureB.Body) && Global.PlanetoidList[j].type == PlanetoidType.Planet)
                        {
                            ((BrainerBot)Global.BotList[i]).Deploy(Global.world, fixtureB.Body);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Deals 1000 damage, credited to BotOwner.World, to anything touching the sun. Cat10
        /// bodies, MawMob bodies and the piece bodies of Claw frames are spared.
        /// </summary>
        public static bool sun_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (fixtureB.CollisionCategories != Category.Cat10)
            {
                bool doesDamage = true;

                // A Cat4 body is spared only when it is the body of a MawMob.
                if(fixtureB.CollisionCategories == Category.Cat4)
                {
                    for (int i = 0; i < Global.MobList.Count; i++)
                    {
                        if (Global.MobList[i].GetType() == typeof(MawMob) && fixtureB.Body == Global.MobList[i].mobBody)
                        {
                            doesDamage = false;
                        }
                    }
                }

                // A Cat8 body is spared when it is piece1 or piece2 of any Claw frame.
                if (fixtureB.CollisionCategories == Category.Cat8)
                {
                    for (int i = 0; i < Global.FrameList.Count; i++)
                    {
                        if (Global.FrameList[i].FRAME_TYPE == FrameType.Claw)
                        {
                            if (fixtureB.Body == Global.FrameList[i].piece1 || fixtureB.Body == Global.FrameList[i].piece2)
                            {
                                doesDamage = false;
                            }
                        }
                    }
                }

                if (doesDamage)
                {
                    Damage.DamageBody(fixtureB.Body, 1000, BotOwner.World);
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves a drill hit for BreakerBot and BuildBot. A drilling bot whose drill is fixtureA
        /// stops boring. It then deals 10 damage to a non-Cat8 body, or adds one build step to a
        /// Cat8 frame that is not yet at its maximum.
        /// </summary>
        public static bool drillBody_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            for(int i = 0; i < Global.BotList.Count; i++)
            {
                if(Global.BotList[i].GetType() == typeof(BreakerBot))
                {
                    // The bot's own body is excluded, so a drill touching its own bot does
                    // nothing.
                    if (((BreakerBot)Global.BotList[i]).isDrilling && ((BreakerBot)Global.BotList[i]).drillBody.Equals(fixtureA.Body) && !((BreakerBot)Global.BotList[i]).botBody.Equals(fixtureB.Body))
                    {
                        ((BreakerBot)Global.BotList[i]).StopBore(true);
                        if (fixtureB.CollisionCategories != Category.Cat8)
                        {
                            Damage.DamageBody(fixtureB.Body, 10, Global.BotList[i].owner);
                        }
                        else
                        {
                            for (int j = 0; j < Global.FrameList.Count; j++)
                            {
                                // A Cat8 body that is not a listed frame, or is already at
                                // FRAME_MAXBUILD, gets neither damage nor build progress.
                                if (Global.FrameList[j].frameBody.Equals(fixtureB.Body) && (Global.FrameList[j].FRAME_CURRENTBUILD != Global.FrameList[j].FRAME_MAXBUILD))
                                {
                                    Music.Building();

                                    // One step per contact; e.g. a frame at 3 of 5 goes to 4.
                                    Global.FrameList[j].FRAME_CURRENTBUILD = Global.FrameList[j].FRAME_CURRENTBUILD + 1;
                                }
                            }
                        }
                    }
                }
                else if(Global.BotList[i].GetType() == typeof(BuildBot))
                {
                    // Same as the BreakerBot branch; only the order of the build step and
                    // Music.Building differs.
                    if (((BuildBot)Global.BotList[i]).isDrilling && ((BuildBot)Global.BotList[i]).drillBody.Equals(fixtureA.Body) && !((BuildBot)Global.BotList[i]).botBody.Equals(fixtureB.Body))
                    {
                        ((BuildBot)Global.BotList[i]).StopBore(true);
                        if (fixtureB.CollisionCategories != Category.Cat8)
                        {
                            Damage.DamageBody(fixtureB.Body, 10, Global.BotList[i].owner);
                        }
                        else
                        {
                            for (int j = 0; j < Global.FrameList.Count; j++)
                            {
                                if (Global.FrameList[j].frameBody.Equals(fixtureB.Body) && (Global.FrameList[j].FRAME_CURRENTBUILD != Global.FrameList[j].FRAME_MAXBUILD))
                                {
                                    Global.FrameList[j].FRAME_CURRENTBUILD = Global.FrameList[j].FRAME_CURRENTBUILD + 1;
                                    Music.Building();
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Deals 40 damage to a Cat11 body and 1 to any other, credited to BotOwner.World; the body
        /// on the fixtureA side takes nothing here.
        /// </summary>
        public static bool ram_OnCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if(fixtureB.CollisionCategories == Category.Cat11)
            {
                Damage.DamageBody(fixtureB.Body, 40, BotOwner.World);
            }
            else
            {
                Damage.DamageBody(fixtureB.Body, 1, BotOwner.World);
            }
            return true;
        }
    }
}
