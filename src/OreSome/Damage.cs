/*
 * Applies weapon damage to physics bodies and then clears away whatever that damage destroyed.
 * DamageCone and DamageRadius cast rays through the Farseer world; BeamHitCallback gathers the
 * struck bodies into the shared hitBodies list and records the hit fraction in hitFrac, and each
 * gathered body goes to DamageBody. DamageBody reads the collision category of the body's first
 * fixture to tell a bot, planetoid, mob, projectile, frame or bouncer shield apart. It then finds
 * the owning object in the matching Global list and lowers its health or flags it. Every damaged
 * non-null body then triggers DeathCheck, which sweeps the Global lists, removes dead objects from
 * the world and spawns fragments, canisters and explosions. DeathCheck can also start a further
 * DamageRadius for a destroyed nuke frame, so these methods can re-enter one another while sharing
 * the static hit state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;

namespace OreSome
{
    public static class Damage
    {
        /// <summary>
        /// Cached delegate handed to World.RayCast by DamageCone and DamageRadius; Farseer calls it
        /// once for each fixture the ray reports, in no guaranteed order.
        /// </summary>
        internal static RayCastCallback _BeamCallback = BeamHitCallback;
        /// <summary>
        /// Both casting methods reset it to 0 before casting and treat any nonzero value as a hit,
        /// so a report at fraction exactly 0 leaves it at 0 and no damage is dealt.
        /// </summary>
        static float hitFrac = 0; //This is set to the fraction of the beam that hit an enemy Body during each damage-dealing frame
        /// <summary>
        /// Bodies gathered by the current cast, each listed once. DamageCone builds one list for
        /// all of its rays and DamageRadius builds a new one for every ray. DamageBody can reach
        /// DeathCheck and, from there, a nuke's DamageRadius, so a nested call can replace this
        /// list while an outer loop is still indexing it.
        /// </summary>
        public static List<Body> hitBodies;
        /// <summary>
        /// Records the reported body and returns the fraction. In Farseer, returning the fraction
        /// clips the ray at that point, so later reports can only be nearer. Bodies reported before
        /// a nearer one stay in the list, so one ray can yield more than the closest body. Example:
        /// a ray reports a far rock at 0.8 and then a bot at 0.3; both are kept and hitFrac ends at
        /// 0.3.
        /// </summary>
        private static float BeamHitCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            // The Contains check keeps each body once per list, so within one DamageCone a body
            // crossed by several rays is damaged only once.
            if (hitFixture.Body != null && !hitBodies.Contains(hitFixture.Body)) hitBodies.Add(hitFixture.Body);
            // Because returned fractions only ever shorten the ray, the last value written is the
            // nearest hit of the most recent ray.
            hitFrac = fraction;
            return fraction;
        }

        /// <summary>
        /// Casts a fan of rays of length radius from (x, y), one every 20 degrees starting at the
        /// cone's left edge, and damages each collected body once with power on behalf of owner.
        /// The ray count is (int)(coneAngle / step). A quarter-turn cone (about 1.571 rad) gives 4
        /// rays at −45, −25, −5 and +15 degrees from the aim. Any cone narrower than 20 degrees
        /// casts no ray and damages nothing.
        /// </summary>
        public static void DamageCone(int x, int y, float angle, int radius, int power, float coneAngle, BotOwner owner)
        {
            // C# % keeps the sign of the dividend, so a negative angle stays negative here; −π
            // stays −π.
            angle = (float)(angle % (Math.PI * 2));
            // Quarter-turn shift into the sine/cosine layout used below. An input of π/2 ends at
            // 0, which aims toward smaller y. An input of 0 ends at 3π/2 after the wrap, which
            // aims toward smaller x.
            angle -= (float)Math.PI / 2;
            // Wraps a negative result forward by one turn: input −π gives −π − π/2 = −3π/2, then
            // +2π gives π/2. Sine and cosine are periodic, so the value only has to name the right
            // direction, not lie in a set range.
            if (angle < 0) angle = (float)Math.PI * 2 + angle;
            double step = Math.PI / 9; //One ray every 20 degrees across the cone
            // One list for the whole cone, so deduplication spans all of its rays.
            hitBodies = new List<Body>();
            // Reset so a hit left over from an earlier cast cannot trigger damage here.
            hitFrac = 0;
            for (int i = 0; i < (int)(coneAngle / step); i++)
            {
                // Ray i aims at offset −coneAngle/2 + 20°·i from the aim. x grows with the sine
                // and y shrinks with the cosine, so offset 0 points toward smaller y.
                Vector2 targetPos = new Vector2(x + ((float)Math.Sin(angle - coneAngle / 2 + step * i) * radius), y - (float)Math.Cos(angle - coneAngle / 2 + step * i) * (radius));
                // Farseer reports hits through _BeamCallback during this call, filling hitBodies
                // and hitFrac.
                Global.world.RayCast(_BeamCallback, new Vector2(x, y), targetPos);
            }
            // Damage starts only after every ray is cast, with each collected body damaged once;
            // DamageBody runs DeathCheck after each body, so a cone that hits four bodies sweeps
            // the lists four times.
            if (hitFrac != 0)
                for (int i = 0; i < hitBodies.Count; i++)
                    DamageBody(hitBodies[i], power, owner);
        }

        /// <summary>
        /// Casts a full circle of rays of length radius from (x, y), one every 2 degrees, and
        /// damages what each ray reports straight after that ray, clearing hitBodies for each ray.
        /// A body therefore takes power once for every ray that reaches it: a frame crossed by 10
        /// rays with power 500 loses 5000. DeathCheck calls this with owner World for a destroyed
        /// nuke frame.
        /// </summary>
        public static void DamageRadius(int x, int y, int radius, int power, BotOwner owner)
        {
            // The step is 2π/180, so the loop below runs about 180 times.
            double step = Math.PI * 2 / 180;
            for (int i = 0; i < (int)(Math.PI * 2 / step); i++) //Every two degrees
            {
                // Same direction layout as DamageCone but with no aim: i = 0 points toward smaller
                // y, and the angle grows with i.
                Vector2 targetPos = new Vector2(x + ((float)Math.Sin(step * i) * radius), y - (float)Math.Cos(step * i) * (radius));
                // A fresh list and reset for each ray, so the duplicate check in BeamHitCallback
                // only holds within one ray.
                hitBodies = new List<Body>();
                hitFrac = 0;
                Global.world.RayCast(_BeamCallback, new Vector2(x, y), targetPos);
                // Damage lands before the next ray is cast, ray by ray, unlike DamageCone, which
                // damages only after all of its rays.
                if (hitFrac != 0)
                    for (int j = 0; j < hitBodies.Count; j++)
                        DamageBody(hitBodies[j], power, owner);
            }
        }

        /// <summary>
        /// Applies dam from owner to whatever game object owns bod, chosen by the collision
        /// category of the body's first fixture, then runs DeathCheck. Cat2, Cat9 and any category
        /// not listed change nothing but still reach DeathCheck; a null bod skips both. Health
        /// fields are lowered by plain subtraction, and projectile hits ignore dam entirely.
        /// </summary>
        public static void DamageBody(Body bod, int dam, BotOwner owner)
        {
            //Violence Research - Generates random critical hits
            if (ResearchList.resList[9].isResearched && owner == Global.currentPlayer)
            {
                Random criticalHit = new Random();
                // Next(0, 20) returns 0 to 19, so x == 0 is a 1 in 20 chance of ten times damage;
                // for example, 12 becomes 120. It applies only to hits owned by the current player
                // and is rolled before the null check.
                int x = criticalHit.Next(0, 20);
                if (x == 0)
                {
                    dam *= 10;
                }
            }

            // Everything below, DeathCheck included, is skipped for a null body.
            if (bod != null)
            {
                // Only FixtureList[0] is read to classify the body; the other fixtures play no
                // part.
                if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat1) //Cat1 - Bots
                {
                    for (int i = 0; i < Global.BotList.Count; i++) //For each Body we hit, iterate through the Bot List to find one to damage
                    {
                        if (Global.BotList[i].botBody.Equals(bod)) //When there's a colliding Bot that needs damage
                        {
                            //Friendly Aim Research - Makes friendly fire impossible
                            if (ResearchList.resList[39].isResearched && owner == Global.currentPlayer && Global.BotList[i].owner == Global.currentPlayer)
                            {
                                // continue moves on to the next entry in BotList, so this bot
                                // takes no damage; both the attacker and the bot's owner must be
                                // the current player.
                                continue;
                            }

                            //Invulnerability Cheat - Makes Hero Bot invulnerable.
                            if (Global.BotList[i].owner == Global.currentPlayer && Global.InvulCheat)
                            {
                                // The same skip applies to every current-player bot while the
                                // cheat flag is set, whoever the attacker is.
                                continue;
                            }

                            //Body only damaged when attached to world.
                            if (Global.BotList[i].dock == null)
                            {
                                Global.BotList[i].BOT_CURRENTHEALTH = Global.BotList[i].BOT_CURRENTHEALTH - dam; //Subtract the full damage from that Bot
                                Global.BotList[i].damagedCountdown = 100; //Start a countdown so the Bot has a visible query to show that it's been damaged
                            }
                            //Frame only damaged when attached to other Frames.
                            else
                            {
                                //Pulsar claw drone transform research - Claw drones always self repair due to their hardpoints regenerating health.                            
                                if (Global.BotList[i].dock.parentFrame.FRAME_TYPE != FrameType.Claw || owner != BotOwner.Pulsar)
                                {
                                    // The condition above skips the frame only when it is a Claw
                                    // frame and the attacker is Pulsar. A docked bot passes the
                                    // whole hit to its parent frame and keeps its own health and
                                    // damagedCountdown unchanged.
                                    Global.BotList[i].dock.parentFrame.FRAME_CURRENTHEALTH = Global.BotList[i].dock.parentFrame.FRAME_CURRENTHEALTH - dam;
                                }
                            }
                        }
                    }
                }
                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat2) { } //Cat2 = Also Bots. Skipped because we're now just hitting frames

                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat3) //Cat3 = Planetoids
                {
                    // Every planetoid whose body matches gets Planetoid.Damage, which applies its
                    // own health rules; the loop keeps going after the first match.
                    for (int j = 0; j < Global.PlanetoidList.Count; j++)  //And the Planetoids
                    {
                        if (Global.PlanetoidList[j].circleBody.Equals(bod)) //When there's a colliding Planetoid that needs damage                      
                            Global.PlanetoidList[j].Damage(dam); //Subtract the full damage from that Planetoid                      
                    }
                }
                //Mobs may not be self-damaging from their attacks ever. This is fine.

                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat5 || bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.None) //Cat5&0 = Mobs
                {
                    // Every mob's main body is checked. A match lowers MOB_HEALTH, and DeathCheck
                    // removes the mob once that reaches 0 or below.
                    for (int j = 0; j < Global.MobList.Count; j++) //Check against Mobs
                    {
                        if (Global.MobList[j].mobBody.Equals(bod)) //Again, pretty simple
                            Global.MobList[j].MOB_HEALTH = Global.MobList[j].MOB_HEALTH - dam;


                        #region BobMob
                        // These tentacle checks run for every BobMob in the list whether or not
                        // its main body matched, comparing bod with that mob's own fists and
                        // segment lists. A hit on a fist or segment lowers only the matching
                        // TENTn_HEALTH, never MOB_HEALTH.
                        if (Global.MobList[j].GetType() == typeof(BobMob)) //BobMobs are special and naughty. They have 3+1 bodies (each fist and the main blob)
                        {                                                  //that need to be handled this way to give accurate damage results

                            // The four fist checks form one else-if chain, but the segment loops
                            // after it run independently. fistN and bodiesN both feed
                            // TENTn_HEALTH; for example, fist3 and bodies3 both lower
                            // TENT3_HEALTH.
                            if (((BobMob)Global.MobList[j]).fist1 == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            else if (((BobMob)Global.MobList[j]).fist2 == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }
                            else if (((BobMob)Global.MobList[j]).fist3 == bod) { Global.MobList[j].TENT3_HEALTH = Global.MobList[j].TENT3_HEALTH - dam; }
                            else if (((BobMob)Global.MobList[j]).fist4 == bod) { Global.MobList[j].TENT4_HEALTH = Global.MobList[j].TENT4_HEALTH - dam; }

                            // The lists bodies, bodies2, bodies3 and bodies4 map to tentacles 1 to
                            // 4 in that order, and each list is scanned in full.
                            for (int k = 0; k < ((BobMob)Global.MobList[j]).bodies.Count; k++)
                                if (((BobMob)Global.MobList[j]).bodies[k] == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            for (int k = 0; k < ((BobMob)Global.MobList[j]).bodies2.Count; k++)
                                if (((BobMob)Global.MobList[j]).bodies2[k] == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }
                            for (int k = 0; k < ((BobMob)Global.MobList[j]).bodies3.Count; k++)
                                if (((BobMob)Global.MobList[j]).bodies3[k] == bod) { Global.MobList[j].TENT3_HEALTH = Global.MobList[j].TENT3_HEALTH - dam; }
                            for (int k = 0; k < ((BobMob)Global.MobList[j]).bodies4.Count; k++)
                                if (((BobMob)Global.MobList[j]).bodies4[k] == bod) { Global.MobList[j].TENT4_HEALTH = Global.MobList[j].TENT4_HEALTH - dam; }
                        #endregion
                        }

                        #region RayMob
                        else if (Global.MobList[j].GetType() == typeof(RayMob)) //RayMobs are a paired set of 2+2+1 bodies
                        {
                            // Two tentacles only: fist1 and bodies feed TENT1_HEALTH, and fist2
                            // and bodies2 feed TENT2_HEALTH.
                            if (((RayMob)Global.MobList[j]).fist1 == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            else if (((RayMob)Global.MobList[j]).fist2 == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }

                            for (int k = 0; k < ((RayMob)Global.MobList[j]).bodies.Count; k++)
                                if (((RayMob)Global.MobList[j]).bodies[k] == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            for (int k = 0; k < ((RayMob)Global.MobList[j]).bodies2.Count; k++)
                                if (((RayMob)Global.MobList[j]).bodies2[k] == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }
                        #endregion
                        }

                        #region SamMob
                        else if (Global.MobList[j].GetType() == typeof(SamMob)) //SamMobs are a paired set of 2+2+1 bodies
                        {
                            // Same two-tentacle mapping as RayMob. It is reached only when the mob
                            // is exactly SamMob, because comparing GetType with typeof matches the
                            // exact type and not subclasses.
                            if (((SamMob)Global.MobList[j]).fist1 == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            else if (((SamMob)Global.MobList[j]).fist2 == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }

                            for (int k = 0; k < ((SamMob)Global.MobList[j]).bodies.Count; k++)
                                if (((SamMob)Global.MobList[j]).bodies[k] == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            for (int k = 0; k < ((SamMob)Global.MobList[j]).bodies2.Count; k++)
                                if (((SamMob)Global.MobList[j]).bodies2[k] == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }
                        #endregion
                        }

                        #region StuMob
                        else if (Global.MobList[j].GetType() == typeof(StuMob)) //StuMobs are a paired set of 2+2+1 bodies
                        {
                            // StuMob uses the same two-tentacle mapping, again matched by exact
                            // type.
                            if (((StuMob)Global.MobList[j]).fist1 == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            else if (((StuMob)Global.MobList[j]).fist2 == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }

                            for (int k = 0; k < ((StuMob)Global.MobList[j]).bodies.Count; k++)
                                if (((StuMob)Global.MobList[j]).bodies[k] == bod) { Global.MobList[j].TENT1_HEALTH = Global.MobList[j].TENT1_HEALTH - dam; }
                            for (int k = 0; k < ((StuMob)Global.MobList[j]).bodies2.Count; k++)
                                if (((StuMob)Global.MobList[j]).bodies2[k] == bod) { Global.MobList[j].TENT2_HEALTH = Global.MobList[j].TENT2_HEALTH - dam; }
                        #endregion
                        }
                    }
                }

                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat7) //Projectiles
                {
                    for (int j = 0; j < Global.ProjList.Count; j++) //Check against projectiles, Fixtures can't tell the Body what it hit so we have to find the owning Projectile.
                    {
                        if (Global.ProjList[j].projBody.Equals(bod) && !Global.ProjList[j].isDetonated) //Make sure we're not redundantly deleting a projectile.
                        {
                            // Dispatch by exact type. Rocket, Planet, Star and Neb projectiles
                            // detonate through their own Detonate, given the world and the struck
                            // body. SpikeProj is only flagged. Any other projectile type is left
                            // untouched.
                            if (Global.ProjList[j].GetType() == typeof(RocketProj))
                            {
                                if (!((RocketProj)Global.ProjList[j]).isDetonated)
                                    ((RocketProj)Global.ProjList[j]).Detonate(Global.world, bod);
                            }
                            else if (Global.ProjList[j].GetType() == typeof(PlanetProj))
                            {
                                if (!((PlanetProj)Global.ProjList[j]).isDetonated)
                                    ((PlanetProj)Global.ProjList[j]).Detonate(Global.world, bod);
                            }
                            else if (Global.ProjList[j].GetType() == typeof(StarProj))
                            {
                                if (!((StarProj)Global.ProjList[j]).isDetonated)
                                    ((StarProj)Global.ProjList[j]).Detonate(Global.world, bod);
                            }
                            else if (Global.ProjList[j].GetType() == typeof(NebProj))
                            {
                                if (!((NebProj)Global.ProjList[j]).isDetonated)
                                    ((NebProj)Global.ProjList[j]).Detonate(Global.world, bod);
                            }
                            else if (Global.ProjList[j].GetType() == typeof(SpikeProj))
                            {
                                ((SpikeProj)Global.ProjList[j]).isDetonated = true;
                            }
                            else if (Global.ProjList[j].GetType() == typeof(SamProj))
                            {
                                // A SamProj hit while its fireCount is 20 or less survives; from
                                // 21 upward it is flagged, and DeathCheck removes it.
                                if (((SamProj)Global.ProjList[j]).fireCount > 20)
                                    ((SamProj)Global.ProjList[j]).isDetonated = true;
                            }
                        }
                    }
                }
                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat8) //Frames
                {
                    for (int j = 0; j < Global.FrameList.Count; j++) //Check against Frames, Fixtures can't tell the Body what it hit so we have to find the owning Frame.
                    {
                        //Pulsar claw drone transform research - Claw drones ignore frame damage
                        if (Global.FrameList[j].FRAME_TYPE != FrameType.Claw || owner != BotOwner.Pulsar)
                        {
                            // For frames not skipped by the Claw/Pulsar test, the else-if chain
                            // lowers one frame's health once per hit, whether bod is frameBody or
                            // one of piece1 to piece4. The null checks let frames with fewer
                            // pieces take part.
                            if (Global.FrameList[j].frameBody.Equals(bod))
                            {
                                Global.FrameList[j].FRAME_CURRENTHEALTH = Global.FrameList[j].FRAME_CURRENTHEALTH - dam;
                                // Damaged runs after the health is lowered, on every matching hit.
                                Global.FrameList[j].Damaged();
                            }
                            else if (Global.FrameList[j].piece1 != null && Global.FrameList[j].piece1.Equals(bod))
                            {
                                Global.FrameList[j].FRAME_CURRENTHEALTH = Global.FrameList[j].FRAME_CURRENTHEALTH - dam;
                                Global.FrameList[j].Damaged();
                            }
                            else if (Global.FrameList[j].piece2 != null && Global.FrameList[j].piece2.Equals(bod))
                            {
                                Global.FrameList[j].FRAME_CURRENTHEALTH = Global.FrameList[j].FRAME_CURRENTHEALTH - dam;
                                Global.FrameList[j].Damaged();
                            }
                            else if (Global.FrameList[j].piece3 != null && Global.FrameList[j].piece3.Equals(bod))
                            {
                                Global.FrameList[j].FRAME_CURRENTHEALTH = Global.FrameList[j].FRAME_CURRENTHEALTH - dam;
                                Global.FrameList[j].Damaged();
                            }
                            else if (Global.FrameList[j].piece4 != null && Global.FrameList[j].piece4.Equals(bod))
                            {
                                Global.FrameList[j].FRAME_CURRENTHEALTH = Global.FrameList[j].FRAME_CURRENTHEALTH - dam;
                                Global.FrameList[j].Damaged();
                            }
                        }
                    }
                }
                //Cat9 = Turrets - Turrets aren't data objects, their hitbox is a fake. The only reason we care is so that their position is handlable in case of explosions.

                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat9) { }
                else if (bod.FixtureList[0].CollisionCategories == FarseerPhysics.Dynamics.Category.Cat11) //Bouncer Shields. They're weird.
                {
                    for (int j = 0; j < Global.BotList.Count; j++) //Hit Detection only picks up if it touches your primary hull circle. Shields surround that, but are attached to inner hull-feature segments. This implicitly excludes all data-containing circles from the hit detection process
                    {                                             //thus it is able to 'hit' both your primary and secondary cells. By searching for the body directly rather than searching the colliding object here i avoid triggering deaths because the independent body could die.
                        // Only exact BouncerBot instances whose shieldBody is non-null and equals
                        // bod are affected.
                        if (Global.BotList[j].GetType() == typeof(BouncerBot))
                        {
                            if (((BouncerBot)Global.BotList[j]).shieldBody != null)
                            {
                                if (((BouncerBot)Global.BotList[j]).shieldBody == bod)
                                {
                                    // shieldFlag stops the loop's work once the shield drops
                                    // during this hit, so any damage points left over are
                                    // discarded.
                                    bool shieldFlag = false;
                                    // Runs once per damage point, so a dam of 0 or less does
                                    // nothing. Each point either counts shieldDamageCountdown down
                                    // by one or, when it is already 0, takes one item from Hopper
                                    // and resets it to 20. Example: countdown 0, dam 45, five
                                    // items: points 0, 21 and 42 each take an item, and points 43
                                    // and 44 leave the countdown at 18, so three items are used.
                                    for (int k = 0; k < dam; k++)
                                    {
                                        if (!shieldFlag)
                                        {
                                            if (((BouncerBot)Global.BotList[j]).shieldDamageCountdown == 0)
                                            {
                                                if (Global.BotList[j].Hopper.Count > 0)
                                                {
                                                    // The first Hopper item is removed. reShieldCount
                                                    // becomes 5 only if it was −1; any other value stays
                                                    // as it is.
                                                    Global.BotList[j].Hopper.RemoveAt(0);
                                                    if (((BouncerBot)Global.BotList[j]).reShieldCount == -1)
                                                    {
                                                        ((BouncerBot)Global.BotList[j]).reShieldCount = 5;
                                                    }
                                                }
                                                else
                                                {
                                                    // An empty Hopper drops the shield: shieldDownCount
                                                    // becomes 100 and ShieldDown runs. The countdown is
                                                    // still reset to 20 just after.
                                                    shieldFlag = true;
                                                    ((BouncerBot)Global.BotList[j]).shieldDownCount = 100;
                                                    ((BouncerBot)Global.BotList[j]).ShieldDown();
                                                }

                                                ((BouncerBot)Global.BotList[j]).shieldDamageCountdown = 20;
                                            }
                                            else
                                            {
                                                ((BouncerBot)Global.BotList[j]).shieldDamageCountdown--;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs for every non-null body, whichever branch ran, including categories that
                // changed nothing.
                DeathCheck();
            }
        }

        //////////////////////////////
        /// DeathCheck
        /// This process happens at the end of every game loop. It cross-references all game objects with their health values and compiles a list
        /// of game-entities that need to be deleted. This includes spawning new Planetoids, Explosions, bits of Ore, and deinfecting Mobs.
        //////////////////////////////
        public static void DeathCheck()
        {
            #region Planetoids
            // Fragments and replacement planets are kept in side lists and added to PlanetoidList
            // only after the sweep. aVelos and tVelos stay index-aligned with planeList and
            // tentaList, so each new body gets its own parent's velocity.
            List<Planetoid> planeList = new List<Planetoid>(); //Few more convenience lists
            List<Planetoid> tentaList = new List<Planetoid>();
            List<Vector2> aVelos = new List<Vector2>();
            List<Vector2> tVelos = new List<Vector2>();

            // Walks backward so that RemoveAt(i) never shifts an entry the loop has still to
            // visit.
            for (int i = Global.PlanetoidList.Count - 1; i >= 0; i--) //Check Planetoids
            {
                if (Global.PlanetoidList[i].isDestroyed == true)
                {
                    #region Spawn Spatter for Big Rocks
                    // Only asteroids leave debris; a destroyed planetoid of any other type just
                    // explodes and is removed.
                    if (Global.PlanetoidList[i].type == PlanetoidType.Asteroid)
                    {
                        // Read before the body is removed below; every piece from this asteroid
                        // inherits it.
                        Vector2 planeVelo = Global.PlanetoidList[i].circleBody.LinearVelocity;
                        // Size bands by diameter: above 200 gives 5 to 11 fragments of 80 to 159;
                        // above 120 gives 3 to 7 of 50 to 99; above 80 gives 1 to 4 of 30 to 59;
                        // above 40 gives one planet of 30; 40 or less gives nothing. Random.Next
                        // excludes its upper bound, so Next(5, 12) tops out at 11.
                        if (Global.PlanetoidList[i].diameter > 200)
                        {
                            int count = Global.rand.Next(5, 12);
                            for (int j = 0; j < count; j++)
                            {
                                Vector2 spawnPos = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[i].circleBody.Position.X,
                                    (int)Global.PlanetoidList[i].circleBody.Position.Y, Global.PlanetoidList[i].diameter / 2, 0.3, 0.7);
                                int newDia = Global.rand.Next(80, 160);
                                // Fragments are always built as Central-region asteroids, wherever
                                // the parent was.
                                Planetoid newP = new Planetoid((int)spawnPos.X, (int)spawnPos.Y, newDia, PlanetoidType.Asteroid, RegionGenerator.RegionType.Central);
                                newP.LoadContent(Global.content, Global.world);
                                float newRot = (float)(Math.PI * 2 * Global.rand.NextDouble());

                                //This complex block makes sure the garunteed spawned items retain their velocity and rotation
                                planeList.Add(newP);
                                // Rotation is set now; velocity is set later in the merge loop,
                                // from aVelos at the same index.
                                planeList[planeList.Count - 1].circleBody.Rotation = newRot;
                                aVelos.Add(planeVelo);
                            }
                        }
                        else if (Global.PlanetoidList[i].diameter > 120)
                        {
                            int count = Global.rand.Next(3, 8);
                            for (int j = 0; j < count; j++)
                            {
                                Vector2 spawnPos = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[i].circleBody.Position.X,
                                    (int)Global.PlanetoidList[i].circleBody.Position.Y, Global.PlanetoidList[i].diameter / 2, 0.3, 0.7);
                                int newDia = Global.rand.Next(50, 100);
                                Planetoid newP = new Planetoid((int)spawnPos.X, (int)spawnPos.Y, newDia, PlanetoidType.Asteroid, RegionGenerator.RegionType.Central);
                                newP.LoadContent(Global.content, Global.world);
                                float newRot = (float)(Math.PI * 2 * Global.rand.NextDouble());

                                //This complex block makes sure the garunteed spawned items retain their velocity and rotation
                                planeList.Add(newP);
                                planeList[planeList.Count - 1].circleBody.Rotation = newRot;
                                aVelos.Add(planeVelo);
                            }
                        }
                        else if (Global.PlanetoidList[i].diameter > 80)
                        {
                            int count = Global.rand.Next(1, 5);
                            for (int j = 0; j < count; j++)
                            {
                                Vector2 spawnPos = RegionGenerator.GetRandomPosition((int)Global.PlanetoidList[i].circleBody.Position.X,
                                    (int)Global.PlanetoidList[i].circleBody.Position.Y, Global.PlanetoidList[i].diameter / 2, 0.3, 0.7);
                                int newDia = Global.rand.Next(30, 60);
                                Planetoid newP = new Planetoid((int)spawnPos.X, (int)spawnPos.Y, newDia, PlanetoidType.Asteroid, RegionGenerator.RegionType.Central);
                                newP.LoadContent(Global.content, Global.world);
                                float newRot = (float)(Math.PI * 2 * Global.rand.NextDouble());

                                //This complex block makes sure the garunteed spawned items retain their velocity and rotation
                                planeList.Add(newP);
                                planeList[planeList.Count - 1].circleBody.Rotation = newRot;
                                aVelos.Add(planeVelo);
                            }
                        }
                        else if (Global.PlanetoidList[i].diameter > 40)
                        {
                            // Unlike the fragments, this single replacement takes its region from
                            // the parent's position. It is built as a Planet of diameter 30 at the
                            // parent's centre and goes to tentaList.
                            RegionGenerator.RegionType region = MapMenu.GetRegion(Global.PlanetoidList[i].circleBody.Position);
                            Planetoid newP = new Planetoid((int)Global.PlanetoidList[i].circleBody.Position.X, (int)Global.PlanetoidList[i].circleBody.Position.Y,
                                30, PlanetoidType.Planet, region);
                            newP.LoadContent(Global.content, Global.world);
                            tentaList.Add(newP);
                            tVelos.Add(planeVelo);
                        }
                    }
                    #endregion


                    // Plays for every destroyed planetoid, with or without debris.
                    SoundEffects.PlayEffect(SoundEffects.boom, Global.PlanetoidList[i].circleBody.Position); //Explosion sounds

                    #region Cleanup
                    //Cache important local variables for the explosion flash
                    float exX = Global.PlanetoidList[i].circleBody.Position.X;
                    // Position and diameter are cached because the body and the list entry are
                    // gone before the Explosion is built.
                    float exY = Global.PlanetoidList[i].circleBody.Position.Y;
                    int dia = Global.PlanetoidList[i].diameter;

                    // Clearing both masks leaves the body colliding with no category. Every
                    // removal in this method follows the same order: clear masks, RemoveBody, then
                    // RemoveAt.
                    Global.PlanetoidList[i].circleBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                    Global.PlanetoidList[i].circleBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                    Vector2 ePos = new Vector2(exX, exY);
                    Global.world.RemoveBody(Global.PlanetoidList[i].circleBody);
                    Global.PlanetoidList.RemoveAt(i);
                    // The flash is sized by the parent's diameter.
                    Explosion Flash = new Explosion(ePos, dia);
                    Global.ExpList.Add(Flash);
                    #endregion
                }
            }
            //Cleanup for the new planetoid list, AND velocity inheritance.
            for (int i = 0; i < planeList.Count; i++)
            {
                planeList[i].type = PlanetoidType.Asteroid;
                // Each fragment takes half its parent's velocity: a parent moving at (40, −10)
                // gives fragments moving at (20, −5).
                planeList[i].circleBody.LinearVelocity = (aVelos[i] / 2);
                Global.PlanetoidList.Add(planeList[i]);
            }
            for (int i = 0; i < tentaList.Count; i++)
            {
                // The replacement planet is given a gray planet texture and retyped as Asteroid
                // before joining the list. If it is destroyed later, its diameter of 30 falls in
                // the band that yields no debris.
                tentaList[i].circleSprite = Global.content.Load<Texture2D>("Planets/planetgray");
                tentaList[i].type = PlanetoidType.Asteroid;
                tentaList[i].circleBody.LinearVelocity = (tVelos[i] / 2);
                Global.PlanetoidList.Add(tentaList[i]);
            }
            #endregion

            #region Projectiles
            // Backward walk for the same index-stable removal.
            for (int i = Global.ProjList.Count - 1; i >= 0; i--)
            {
                // Flagged projectiles, including those DamageBody flags, are removed here rather
                // than at the moment of the hit.
                if (Global.ProjList[i].isDetonated == true)
                {
                    //Cache and remove
                    Global.ProjList[i].projBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                    Global.ProjList[i].projBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;

                    //Only Rockets get a flash when they are removed
                    if (Global.ProjList[i].GetType() == typeof(RocketProj))
                    {
                        Vector2 ePos = new Vector2(Global.ProjList[i].projBody.Position.X, Global.ProjList[i].projBody.Position.Y);
                        // Rocket flashes use a fixed size of 6.
                        Explosion Flash = new Explosion(ePos, 6);
                        Global.ExpList.Add(Flash);
                    }
                    Global.world.RemoveBody(Global.ProjList[i].projBody);
                    Global.ProjList.RemoveAt(i);
                }
            }
            #endregion

            #region Canisters
            // Canisters flagged isDestroyed are taken out of the world and the list, with no flash
            // or sound.
            for (int i = Global.CanList.Count - 1; i >= 0; i--)
            {
                if (Global.CanList[i].isDestroyed == true)
                {
                    Global.CanList[i].canBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                    Global.CanList[i].canBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                    Global.world.RemoveBody(Global.CanList[i].canBody);
                    Global.CanList.RemoveAt(i);
                }
            }
            #endregion

            #region Frames
            // Frames die at 0 health or below.
            for (int i = Global.FrameList.Count - 1; i >= 0; i--)
            {
                // A nuke's DamageRadius runs DamageBody and so a nested DeathCheck, which can
                // remove more frames; that can leave i past the end of FrameList, and this check
                // guards against it.
                if (i < Global.FrameList.Count)
                {
                    if (Global.FrameList[i].FRAME_CURRENTHEALTH <= 0)
                    {
                        SoundEffects.PlayEffect(SoundEffects.boom, Global.FrameList[i].frameBody.Position);
                        //Remove Turrets
                        for (int j = Global.FrameList[i].turretList.Count - 1; j >= 0; j--)
                        {
                            // Turrets go first, last to first through turretList, each with its
                            // masks cleared and its body removed from the world.
                            Global.FrameList[i].turretList[j].turretBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                            Global.FrameList[i].turretList[j].turretBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                            Global.world.RemoveBody(Global.FrameList[i].turretList[j].turretBody);
                            Global.FrameList[i].turretList.RemoveAt(j);
                        }

                        // The centre is cached as ints for the nuke's DamageRadius, which runs
                        // only after the frame is gone.
                        int x = (int)Global.FrameList[i].frameBody.Position.X;
                        int y = (int)Global.FrameList[i].frameBody.Position.Y;

                        //Determine size
                        int explodeRad = 70;
                        bool isNuke = false; //Nukes do big damage and call a damage all to strike all other objects around
                        if (Global.FrameList[i].FRAME_TYPE == FrameType.Nuke)
                        {
                            // A Nuke frame uses a radius of 500 for both the flash and the area
                            // blast; other frames flash at 70 and deal no area damage here.
                            explodeRad = 500;
                            isNuke = true;
                        }

                        Global.FrameList[i].frameBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                        Global.FrameList[i].frameBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                        Vector2 ePos = new Vector2(Global.FrameList[i].frameBody.Position.X, Global.FrameList[i].frameBody.Position.Y);
                        Explosion Flash = new Explosion(ePos, explodeRad);
                        Global.ExpList.Add(Flash);

                        //Area Damage generated from hardpoints and segments (because of the way the UnJoint process works, it isn't safe to do this in the process of Unjointing perimeters)
                        for (int j = Global.FrameList[i].Hardpoints.Count - 1; j >= 0; j--)
                        {
                            // Each hardpoint is unjointed with true, last to first, before the
                            // frame body is removed.
                            Global.FrameList[i].Hardpoints[j].Unjoint(true);
                        }

                        // The masks are cleared a second time after the hardpoint pass, just
                        // before RemoveBody.
                        Global.FrameList[i].frameBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                        Global.FrameList[i].frameBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                        Global.world.RemoveBody(Global.FrameList[i].frameBody);

                        // Each optional piece body is cleared and removed the same way; null
                        // pieces are skipped.
                        if (Global.FrameList[i].piece1 != null)
                        {
                            Global.FrameList[i].piece1.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                            Global.FrameList[i].piece1.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                            Global.world.RemoveBody(Global.FrameList[i].piece1);
                        }
                        if (Global.FrameList[i].piece2 != null)
                        {
                            Global.FrameList[i].piece2.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                            Global.FrameList[i].piece2.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                            Global.world.RemoveBody(Global.FrameList[i].piece2);
                        }
                        if (Global.FrameList[i].piece3 != null)
                        {
                            Global.FrameList[i].piece3.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                            Global.FrameList[i].piece3.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                            Global.world.RemoveBody(Global.FrameList[i].piece3);
                        }
                        if (Global.FrameList[i].piece4 != null)
                        {
                            Global.FrameList[i].piece4.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                            Global.FrameList[i].piece4.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                            Global.world.RemoveBody(Global.FrameList[i].piece4);
                        }
                        // The frame leaves FrameList before the nuke blast, so the frame loop in
                        // DamageBody cannot match it again.
                        Global.FrameList.RemoveAt(i);
                        if (isNuke)
                        {
                            // With owner World, the current-player-only rules in DamageBody
                            // (critical hits and friendly-fire cover) do not apply unless the
                            // current player is World. Power 500 is dealt once for every ray that
                            // reaches a body.
                            DamageRadius(x, y, explodeRad, 500, BotOwner.World);
                        }
                    }
                }
            }
            #endregion

            #region Bots
            for (int i = Global.BotList.Count - 1; i >= 0; i--) //Check Bots when they're below zero HP
            {
                if (Global.BotList[i].BOT_CURRENTHEALTH <= 0)
                {
                    SoundEffects.PlayEffect(SoundEffects.boom, Global.BotList[i].botBody.Position);
                    //If we're dying, perhaps we're a binder.
                    if (Global.BotList[i].GetType() == typeof(BinderBot))
                    {
                        // A dying BinderBot calls Bind with −1 on the body of each bot in
                        // boundBots, last to first.
                        for (int j = ((BinderBot)Global.BotList[i]).boundBots.Count - 1; j >= 0; j--)
                        {
                            ((BinderBot)Global.BotList[i]).Bind(Global.world, ((BinderBot)Global.BotList[i]).boundBots[j].botBody, -1);
                        }
                    }

                    //If a non-player Bot docked at a control point dies, every other Bot it commands is unjointed
                    if (Global.BotList[i].owner != Global.currentPlayer && Global.BotList[i].dock != null && Global.BotList[i].dock.isControl == true)
                    {
                        for (int j = 0; j < Global.BotList[i].dock.CommandableBots.Count; j++)
                        {
                            // Skips the dying bot itself if it appears among the commandable bots.
                            if (Global.BotList[i].dock.CommandableBots[j] != Global.BotList[i])
                                Global.BotList[i].dock.CommandableBots[j].dock.Unjoint(true);
                        }
                    }

                    //Cache
                    Global.BotList[i].botBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                    Global.BotList[i].botBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                    Vector2 ePos = new Vector2(Global.BotList[i].botBody.Position.X, Global.BotList[i].botBody.Position.Y);

                    //BoomerBot drops his repliBot on death and explodes bigger
                    if (Global.BotList[i].GetType() == typeof(BoomerBot))
                    {
                        ((BoomerBot)Global.BotList[i]).repliBot = null;
                        // A BoomerBot's flash grows with its cargo: 200 plus one per Hopper item,
                        // so 35 items give 235. Other bots flash at BOT_SIZE.
                        Explosion Flash = new Explosion(ePos, 200 + Global.BotList[i].Hopper.Count);
                        Global.ExpList.Add(Flash);
                    }
                    else
                    {
                        Explosion Flash = new Explosion(ePos, Global.BotList[i].BOT_SIZE);
                        Global.ExpList.Add(Flash);
                    }
                    //We orphan any children that might've been left behind locally
                    if (Global.BotList[i].GetType() == typeof(BrainerBot))
                    {
                        // Any bot this BrainerBot controls gets World as its controller.
                        if (((BrainerBot)Global.BotList[i]).controlled != null)
                            ((BrainerBot)Global.BotList[i]).controlled.controller = BotOwner.World;
                    }
                    Global.world.RemoveBody(Global.BotList[i].botBody);
                    Global.BotList.RemoveAt(i);
                }
            }
            #endregion

            #region Mobs
            for (int i = Global.MobList.Count - 1; i >= 0; i--) //Find Dead Mobs
            {
                if (Global.MobList[i].MOB_HEALTH <= 0)
                {
                    for (int j = 0; j < Global.BotList.Count; j++) //Harvest Greens on death
                    {
                        if (Global.BotList[j].owner == Global.currentPlayer)
                        {
                            // Only exact BuildBot instances owned by the current player count.
                            // Each one in range earns a separate point, so two builders near the
                            // same kill give two points.
                            if (Global.BotList[j].GetType() == typeof(BuildBot) || Global.BotList[j].GetType() == typeof(BuildBot))
                            {
                                float xh = Global.MobList[i].mobBody.Position.X - Global.BotList[j].botBody.Position.X;
                                float yh = Global.MobList[i].mobBody.Position.Y - Global.BotList[j].botBody.Position.Y;

                                // Euclidean distance: offsets of 600 and 500 give about 781,
                                // inside the 800 limit, while 600 and 600 give about 849, outside
                                // it.
                                double distance = Math.Sqrt(xh * xh + yh * yh);

                                if (distance < 800)
                                {
                                    // The particle origin is the mob's world position plus the
                                    // camera position, passed by ref as Trigger takes it.
                                    Vector2 sh = (Vector2)(Global.MobList[i].mobBody.Position + Global.cameraPosition);

                                    // Each mob type adds to its own ResearchList.resPoints slot:
                                    // Spiker 0, Bouncer 1, Latcher 2, Drifter 3, Bob 4, Sam 5, Ray
                                    // 6, Stu 7, Maw 8. Any other mob type gives nothing.
                                    if (Global.MobList[i].GetType() == typeof(DrifterMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 80, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[3]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(LatcherMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 79, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[2]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(SpikerMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 77, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[0]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(BouncerMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 78, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[1]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(BobMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 81, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[4]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(SamMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 82, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[5]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(RayMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 83, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[6]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(StuMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 84, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[7]++;
                                    }
                                    else if (Global.MobList[i].GetType() == typeof(MawMob))
                                    {
                                        ExtendedParticleEffect.Trigger(Global.resEffect, ref sh, 20.0f, 0.0f, 85, Vector2.Zero, false, 1f);
                                        ResearchList.resPoints[8]++;
                                    }
                                }
                            }
                        }
                    }

                    //Mobs have their own order of layers for death, because i'm a bad programmer and can't make polymorphic code that isn't total bananapants
                    #region BobMob 
                    if (Global.MobList[i].GetType() == typeof(BobMob))
                    {
                        // BobMob, SamMob, RayMob, StuMob and MawMob each drop one canister at the
                        // mob's position holding 50 ore of one type, Cyan, Pink, Orange, Purple
                        // and White respectively. Other mob types drop nothing.
                        Canister BobCan = new Canister((int)Global.MobList[i].mobBody.Position.X, (int)Global.MobList[i].mobBody.Position.Y);
                        for (int j = 0; j < 50; j++)
                        {
                            CyanOre hOre = new CyanOre();
                            hOre.LoadContent(Global.content, 0, 0);
                            BobCan.CanHopper.Add(hOre);
                        }
                        // Each ore is loaded before it enters the hopper. The canister is loaded
                        // before its collision handler is attached to canBody, and only then does
                        // it join CanList.
                        BobCan.LoadContent(Global.content, Global.world);
                        BobCan.canBody.OnCollision += Collision.oreCan_OnCollision;
                        Global.CanList.Add(BobCan);
                    }
                    #endregion

                    #region SamMob 
                    if (Global.MobList[i].GetType() == typeof(SamMob))
                    {
                        Canister SamCan = new Canister((int)Global.MobList[i].mobBody.Position.X, (int)Global.MobList[i].mobBody.Position.Y);
                        for (int j = 0; j < 50; j++)
                        {
                            PinkOre hOre = new PinkOre();
                            hOre.LoadContent(Global.content, 0, 0);
                            SamCan.CanHopper.Add(hOre);
                        }
                        SamCan.LoadContent(Global.content, Global.world);
                        SamCan.canBody.OnCollision += Collision.oreCan_OnCollision;
                        Global.CanList.Add(SamCan);
                    }
                    #endregion

                    #region RayMob 
                    if (Global.MobList[i].GetType() == typeof(RayMob))
                    {
                        Canister RayCan = new Canister((int)Global.MobList[i].mobBody.Position.X, (int)Global.MobList[i].mobBody.Position.Y);
                        for (int j = 0; j < 50; j++)
                        {
                            OrangeOre hOre = new OrangeOre();
                            hOre.LoadContent(Global.content, 0, 0);
                            RayCan.CanHopper.Add(hOre);
                        }
                        RayCan.LoadContent(Global.content, Global.world);
                        RayCan.canBody.OnCollision += Collision.oreCan_OnCollision;
                        Global.CanList.Add(RayCan);
                    }
                    #endregion

                    #region StuMob 
                    if (Global.MobList[i].GetType() == typeof(StuMob))
                    {
                        Canister StuCan = new Canister((int)Global.MobList[i].mobBody.Position.X, (int)Global.MobList[i].mobBody.Position.Y);
                        for (int j = 0; j < 50; j++)
                        {
                            PurpleOre hOre = new PurpleOre();
                            hOre.LoadContent(Global.content, 0, 0);
                            StuCan.CanHopper.Add(hOre);
                        }
                        StuCan.LoadContent(Global.content, Global.world);
                        StuCan.canBody.OnCollision += Collision.oreCan_OnCollision;
                        Global.CanList.Add(StuCan);
                    }
                    #endregion

                    #region MawMob 
                    if (Global.MobList[i].GetType() == typeof(MawMob))
                    {
                        Canister MawCan = new Canister((int)Global.MobList[i].mobBody.Position.X, (int)Global.MobList[i].mobBody.Position.Y);
                        for (int j = 0; j < 50; j++)
                        {
                            WhiteOre hOre = new WhiteOre();
                            hOre.LoadContent(Global.content, 0, 0);
                            MawCan.CanHopper.Add(hOre);
                        }
                        MawCan.LoadContent(Global.content, Global.world);
                        MawCan.canBody.OnCollision += Collision.oreCan_OnCollision;
                        Global.CanList.Add(MawCan);
                    }
                    #endregion

                    //Cached local variables for flash and removal
                    Global.MobList[i].mobBody.CollisionCategories = FarseerPhysics.Dynamics.Category.None;
                    Global.MobList[i].mobBody.CollidesWith = FarseerPhysics.Dynamics.Category.None;
                    Vector2 ePos = new Vector2(Global.MobList[i].mobBody.Position.X, Global.MobList[i].mobBody.Position.Y);
                    //Flash!
                    Explosion Flash = new Explosion(ePos, Global.MobList[i].MOB_SIZE);
                    Global.ExpList.Add(Flash);

                    Global.world.RemoveBody(Global.MobList[i].mobBody);

                    // When the mob carries an infected object, that object only gets its deInfect
                    // flag set here.
                    if (Global.MobList[i].infected != null)
                    {
                        Global.MobList[i].infected.deInfect = true;
                    }

                    // The list entry is removed last, after every step above that reads
                    // MobList[i].
                    Global.MobList.RemoveAt(i);
                }
            }

            #endregion
        }
    }
}
