using System;

using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ProjectMercury;

namespace OreSome
{
    /// <summary>
    /// A laser turret on a Battle frame. The frame hinges it to the hull (parentFrame) with a
    /// revolute joint. It stays idle until a bot docks at the frame's control point, which sets
    /// active and owner (Hardpoint.JoinBot). An active turret turns towards the nearest hostile in
    /// range and fires a green laser with a cooldown, like an unselected BlasterBot.
    /// </summary>
    public class Turret
    {
        public static int TURRET_SIZE = 20;
        public static int TURRET_RANGE = 600;
        public static int TURRET_DAMAGE = 3;
        /// <summary>
        /// Number of Update calls between shots.
        /// </summary>
        public static int TURRET_MAXCOOLDOWN = 50;
        /// <summary>
        /// Largest turn per Update, in radians.
        /// </summary>
        public static float TURRET_TURNSPEED = 0.05f;
        public static string TURRET_ASSETNAME = "Sprites/blasterbotsingle";

        public Body turretBody;
        public Body parentFrame;
        public BotOwner owner;
        public bool active = false;
        public ParticleEffect greenLaser;

        private int currentCooldown = 0;
        private Body targetBody;
        private Vector2 spawnPosition;
        private Texture2D tex;
        private Rectangle backgroundRectangle;
        private int cameraPositionX;
        private int cameraPositionY;

        /// <summary>
        /// x and y are the turret's centre in world coordinates.
        /// </summary>
        public Turret(int x, int y)
        {
            spawnPosition = new Vector2(x, y);
            backgroundRectangle = new Rectangle(x, y, TURRET_SIZE, TURRET_SIZE);
        }

        public void LoadContent(ContentManager c, World w, int cameraPositionX, int cameraPositionY)
        {
            // Cat9 marks turrets. Their hitbox is a fake that collides with nothing; it only gives
            // explosions and the joint a position to work with (see Damage.DamageBody).
            turretBody = BodyFactory.CreateCircle(w, TURRET_SIZE / 2, 1f, spawnPosition);
            turretBody.BodyType = BodyType.Dynamic;
            turretBody.CollisionCategories = Category.Cat9;
            turretBody.CollidesWith = Category.None;

            tex = c.Load<Texture2D>(TURRET_ASSETNAME);

            greenLaser = new ParticleEffect();
            // DeepCopy gives this turret its own effect, as for BlasterBot.
            greenLaser = c.Load<ParticleEffect>("Particles/greenlaser").DeepCopy();
            greenLaser.LoadContent(c);
            greenLaser.Initialise();

            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;
        }

        /// <summary>
        /// Picks the nearest target in a box of TURRET_RANGE around the turret: any mob (Cat5) or a
        /// bot (Cat1) with a different owner. Returns null when there is none.
        /// </summary>
        private Body FindTarget()
        {
            Body found = null;
            float bestDistance = float.MaxValue;
            Vector2 lowerLeft = turretBody.Position - new Vector2(TURRET_RANGE, TURRET_RANGE);
            Vector2 upperRight = turretBody.Position + new Vector2(TURRET_RANGE, TURRET_RANGE);
            AABB aabb = new AABB(ref lowerLeft, ref upperRight);
            Global.world.QueryAABB((fixture) =>
            {
                bool add = fixture.CollisionCategories == Category.Cat5;
                if (fixture.CollisionCategories == Category.Cat1)
                {
                    for (int j = 0; j < Global.BotList.Count; j++)
                    {
                        if (Global.BotList[j].botBody == fixture.Body && Global.BotList[j].owner != owner)
                        {
                            add = true;
                        }
                    }
                }
                if (add)
                {
                    float d = Vector2.Distance(fixture.Body.Position, turretBody.Position);
                    if (d < bestDistance && d <= TURRET_RANGE)
                    {
                        bestDistance = d;
                        found = fixture.Body;
                    }
                }
                return true;
            }, ref aabb);
            return found;
        }

        /// <summary>
        /// Casts the firing ray and returns the first body it meets and the fraction of the ray
        /// up to it (0 when nothing is hit). The turret, its hull and other turrets are skipped.
        /// </summary>
        private Body CastRay(Vector2 end, out float hitFrac)
        {
            Body hitBody = null;
            float frac = 0;
            Global.world.RayCast((fixture, point, normal, fraction) =>
            {
                // -1 leaves this fixture out without clipping the ray.
                if (fixture.Body == turretBody || fixture.Body == parentFrame || fixture.CollisionCategories == Category.Cat9)
                {
                    return -1;
                }
                if (fraction < frac || hitBody == null)
                {
                    hitBody = fixture.Body;
                    frac = fraction;
                }
                return fraction;
            }, turretBody.Position, end);
            hitFrac = frac;
            return hitBody;
        }

        /// <summary>
        /// Aims and fires while active. The rotation is the direction of fire: (cos, sin) of it
        /// points along the barrel, as for BlasterBot.
        /// </summary>
        public void Update(GameTime gameTime, int cameraPositionX, int cameraPositionY)
        {
            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;

            if (active && turretBody != null)
            {
                targetBody = FindTarget();
                if (targetBody != null)
                {
                    Vector2 toTarget = targetBody.Position - turretBody.Position;
                    float desired = (float)Math.Atan2(toTarget.Y, toTarget.X);
                    float diff = MathHelper.WrapAngle(desired - turretBody.Rotation);
                    turretBody.Rotation += MathHelper.Clamp(diff, -TURRET_TURNSPEED, TURRET_TURNSPEED);

                    if (currentCooldown == 0 && Math.Abs(diff) < 0.2f)
                    {
                        Vector2 direction = new Vector2((float)Math.Cos(turretBody.Rotation), (float)Math.Sin(turretBody.Rotation));
                        float hitFrac;
                        Body hitBody = CastRay(turretBody.Position + direction * TURRET_RANGE, out hitFrac);

                        // Only a clear line to the target fires, so the turret does not shoot
                        // through its own ship.
                        if (hitBody == targetBody)
                        {
                            currentCooldown = TURRET_MAXCOOLDOWN;
                            float l = TURRET_RANGE * hitFrac + 5;
                            // The effect is placed at the beam's midpoint in screen space.
                            Vector2 pl = new Vector2(turretBody.Position.X + cameraPositionX, turretBody.Position.Y + cameraPositionY) + direction * (l / 2);
                            ExtendedParticleEffect.Trigger(greenLaser, ref pl, l, turretBody.Rotation, 1);
                            Damage.DamageBody(hitBody, TURRET_DAMAGE, owner);
                        }
                    }
                }
            }

            if (currentCooldown > 0)
            {
                currentCooldown--;
            }

            greenLaser.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

            if (turretBody != null)
            {
                backgroundRectangle.X = (int)turretBody.Position.X + cameraPositionX;
                backgroundRectangle.Y = (int)turretBody.Position.Y + cameraPositionY;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (turretBody != null)
            {
                // The origin is the texture's centre, so the turret turns about its pivot.
                spriteBatch.Draw(tex, backgroundRectangle, null, Color.White, turretBody.Rotation,
                    new Vector2(tex.Width / 2f, tex.Height / 2f), SpriteEffects.None, 0);
            }
        }
    }
}
