/*
 * Models one star, black hole or pulsar as particle effects drawn over a Farseer circle body.
 * LoadContent must run before Update or Draw. It picks the effects and circle texture from type
 * and colour, builds the click button and creates a dynamic body in Global.world under Cat10. Each
 * frame Update repositions the button, steps the effects and copies the body position back into
 * Position. For a pulsar with a beam, it also spins the body and casts beam rays that damage the
 * nearest non-star body hit. Draw renders the body at its screen position and triggers its
 * effects, and isOnScreen tests visibility. The static hitBody and hitFrac are shared by every
 * Star and hold only the latest ray cast's result.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using FarseerPhysics.Factories;
using FarseerPhysics.Dynamics;

namespace OreSome
{
    /// <summary>
    /// Left naming confusion as it is... Basically creates stars,
    /// black holes and pulsars!
    /// </summary>
    public class Star : Sprite
    {

        /// <summary>
        /// Button over the middle half of the star; Update recomputes its size and screen position
        /// every frame from the physics body.
        /// </summary>
        public Button clickable;

        /// <summary>
        /// Scratch result of one ray cast, static so StarCallback can write it. Update sets it to
        /// null before each cast and reads it straight after, so it is only meaningful between
        /// those two steps.
        /// </summary>
        public static Body hitBody;
        static float hitFrac;

        /// <summary>
        /// Camera offset last passed to Update; world coordinates plus this offset give screen
        /// coordinates.
        /// </summary>
        public int cameraPositionX = 0, cameraPositionY = 0;

        public ParticleEffect starEffect;
        public ParticleEffect beam;
        public Body circleBody;
        public Texture2D circleSprite;
        /// <summary>
        /// Sized diameter by diameter; after the first Update its X and Y hold the body position
        /// plus the camera offset.
        /// </summary>
        public Rectangle backgroundRectangle; // For background drawing
        /// <summary>
        /// The body's radius is diameter / 2 in integer division, so a diameter of 31 gives a
        /// radius of 15.
        /// </summary>
        public int diameter = 0;
        public StarType type;
        public StarColour colour;
        /// <summary>
        /// Tint for the circle sprite: white for stars and pulsars, black for black holes.
        /// </summary>
        Color backCol;
        Texture2D buttonBack;
        public bool usedForPower = false;

        /// <summary>
        /// Screen position from the previous Draw, handed to the next Trigger call alongside the
        /// current one.
        /// </summary>
        Vector2 starLast = Vector2.Zero;

        /// <summary>
        /// Ray-cast callback for the pulsar beams. Returning fraction clips the ray at each hit, so
        /// only closer fixtures are reported after that. Of those it keeps the nearest body whose
        /// first fixture is not in Cat10, the category every star body uses; a star returns -1, so
        /// beams pass through stars. A hitFrac of 0 means nothing has been recorded yet.
        /// </summary>
        private static float StarCallback(Fixture hitFixture, Vector2 intersectionPoint, Vector2 intersectionNormal, float fraction)
        {
            if (hitFixture.Body != null && hitFixture.Body.FixtureList[0].CollisionCategories != Category.Cat10 && (fraction < hitFrac || hitFrac == 0))
            {
                hitBody = hitFixture.Body;
                hitFrac = fraction;
            }

            return hitFixture.Body != null && hitFixture.Body.FixtureList[0].CollisionCategories == Category.Cat10 ? -1 : fraction;
        }

        /// <summary>
        /// Leaves every field at its default, including diameter 0.
        /// </summary>
        public Star()
        {

        }

        /// <summary>
        /// Only records position, size, type and colour; no texture, effect or physics body exists
        /// until LoadContent runs.
        /// </summary>
        public Star(int x, int y, int dia, StarType st, StarColour col)
        {
            colour = col;
            type = st;
            this.Position.X = x;
            this.Position.Y = y;
            this.diameter = dia;
            backgroundRectangle = new Rectangle(x, y, diameter, diameter);
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;


        }

        /// <summary>
        /// Effects and circle textures come from c, while the button texture comes from
        /// Global.content. Each loaded effect gets DeepCopy called on it before LoadContent and
        /// Initialise run on the result, so that star's instance is used rather than the asset that
        /// was loaded.
        /// </summary>
        public void LoadContent(ContentManager c)
        {
            buttonBack = Global.content.Load<Texture2D>("Sprites/redsquare");
            clickable = new Button(buttonBack, buttonBack, buttonBack, buttonBack);

            // Starts as an empty effect, which stays in place when no branch below matches, such
            // as a Pulsar coloured Yellow or Green; beam then stays null too.
            starEffect = new ParticleEffect();

            if (type == StarType.Star)
            {

                if (colour == StarColour.Yellow)
                {
                    starEffect = c.Load<ParticleEffect>("Particles/sun3").DeepCopy();

                    circleSprite = c.Load<Texture2D>("Sprites/circle2");

                    backCol = Color.White;
                }
                else if (colour == StarColour.Blue)
                {
                    starEffect = c.Load<ParticleEffect>("Particles/sunblue").DeepCopy();

                    circleSprite = c.Load<Texture2D>("Sprites/circle2");

                    backCol = Color.White;
                }
                else if (colour == StarColour.Red)
                {
                    starEffect = c.Load<ParticleEffect>("Particles/sunred").DeepCopy();

                    circleSprite = c.Load<Texture2D>("Sprites/circle2");

                    backCol = Color.White;
                }
                else if (colour == StarColour.Green)
                {
                    starEffect = c.Load<ParticleEffect>("Particles/sungreen").DeepCopy();

                    circleSprite = c.Load<Texture2D>("Sprites/circle2");

                    backCol = Color.White;
                }

            }
            else if (type == StarType.BlackHole)
            {
                starEffect = c.Load<ParticleEffect>("Particles/hole2").DeepCopy();
                circleSprite = c.Load<Texture2D>("Sprites/circle");

                backCol = Color.Black;
            }
            else if (type == StarType.Pulsar)
            {
                // Only Blue and Red pulsars get a beam, and beam being non-null is what Update and
                // Draw test to fire and draw it.
                if (colour == StarColour.Blue)
                {
                    starEffect = c.Load<ParticleEffect>("Particles/pulsar").DeepCopy();

                    circleSprite = c.Load<Texture2D>("Sprites/circle2");

                    backCol = Color.White;

                    beam = c.Load<ParticleEffect>("Particles/pulsarbeam").DeepCopy();

                    beam.LoadContent(c);
                    beam.Initialise();
                }
                if (colour == StarColour.Red)
                {
                    starEffect = c.Load<ParticleEffect>("Particles/quasar").DeepCopy();

                    circleSprite = c.Load<Texture2D>("Sprites/circle2");

                    backCol = Color.White;

                    beam = c.Load<ParticleEffect>("Particles/quasarbeam").DeepCopy();

                    beam.LoadContent(c);
                    beam.Initialise();
                }
            }

            // Runs after the branches so whichever effect was chosen, including the empty default,
            // is loaded and initialised.
            starEffect.LoadContent(c);
            starEffect.Initialise();

            Vector2 spawnPosition = new Vector2(Position.X, Position.Y);
            prevPos = spawnPosition;

            // Circle of radius diameter / 2 and density 1, centred at the star's position.
            circleBody = BodyFactory.CreateCircle(Global.world, (diameter / 2), 1, spawnPosition);
            circleBody.Mass *= 1;
            // Cat10 is the category StarCallback checks to let beams pass through star bodies.
            circleBody.CollisionCategories = Category.Cat10;
            // The list includes Cat10, so stars also collide with one another.
            circleBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat9 | Category.Cat10 | Category.Cat11;
            circleBody.BodyType = BodyType.Dynamic;
            circleBody.LinearDamping = 0.3f;
            circleBody.Restitution = 0.3f;
            circleBody.Friction = 0.5f;
            circleBody.OnCollision += new OnCollisionEventHandler(Collision.sun_OnCollision);


            // A red black hole is pinned in place; every other combination stays dynamic.
            if (this.type == StarType.BlackHole && colour == StarColour.Red)
            {
                circleBody.IsStatic = true;
            }

            // Raw world position with no camera offset, until the first Update adds one.
            this.backgroundRectangle.X = (int)Position.X;
            this.backgroundRectangle.Y = (int)Position.Y;

        }

        /// <summary>
        /// Steps only starEffect, leaving the button, body, Position and beam untouched.
        /// </summary>
        public void UpdateEffect(GameTime theGameTime)
        {
            float seconds = (float)theGameTime.ElapsedGameTime.TotalSeconds;
            starEffect.Update(seconds);
        }

        public void Update(GameTime theGameTime, int cameraPositionX, int cameraPositionY)
        {
            // Cleared on every frame, so it is true only if set after this call within the same
            // frame.
            usedForPower = false;

            clickable.cameraPositionX = cameraPositionX;
            clickable.cameraPositionY = cameraPositionY;

            clickable.Name = "StarButton";
            // The button is half the diameter on each side. For example, with diameter 100, a
            // rectangle width of 100 and body X 300 at camera 0, Left = 300 + 25 - 50 = 275, so it
            // spans 275 to 325, centred on the body.
            clickable.Width = diameter / 2;
            clickable.Height = diameter / 2;
            clickable.Left = (int)circleBody.Position.X + diameter / 4 - this.backgroundRectangle.Width / 2 + cameraPositionX;
            clickable.Top = (int)circleBody.Position.Y + diameter / 4 - this.backgroundRectangle.Height / 2 + cameraPositionY;

            clickable.Update();


            float seconds = (float)theGameTime.ElapsedGameTime.TotalSeconds;

            starEffect.Update(seconds);

            if (beam != null)
            {

                beam.Update(seconds);

                // Forced every frame, so a pulsar turns at a steady 0.2 rad/s whatever collisions
                // do to it.
                circleBody.AngularVelocity = 0.2f;

                // Each ray is 500 units long. The two forward rays sit at rotation + π/2 ±
                // beamSpread / 2, so a red beam is wider (0.15) than a blue one (0.1).
                int length = 500;
                float beamSpread = 0.1f;

                if (colour == StarColour.Red)
                {
                    beamSpread = 0.15f;
                }

                // Shoot forwards!
                Vector2 pulsarLightRay = new Vector2((circleBody.Position.X + (float)(System.Math.Sin(circleBody.Rotation + (Math.PI / 2) - (beamSpread / 2f)) * length)), (circleBody.Position.Y - ((float)System.Math.Cos(circleBody.Rotation + (Math.PI / 2) - (beamSpread / 2f)) * length)));

                // Must be reset before each cast, because StarCallback treats hitFrac 0 as nothing
                // recorded yet and would otherwise compare against the previous ray's hit.
                hitBody = null;
                hitFrac = 0;

                Global.world.RayCast(StarCallback, new Vector2(circleBody.Position.X, circleBody.Position.Y), pulsarLightRay);

                // A non-zero hitFrac means some non-star body was recorded. Each ray damages on
                // its own, so a body crossed by two rays in one frame takes 100 twice.
                if (hitFrac != 0 && hitBody != circleBody)
                {
                    Damage.DamageBody(hitBody, 100, BotOwner.Pulsar);
                }

                // Only blue pulsars also fire backwards, using rays at rotation - π/2 ± 0.05; red
                // ones fire just the forward pair.
                if (colour == StarColour.Blue)
                {
                    // Shoot backwards!
                    pulsarLightRay = new Vector2((circleBody.Position.X + (float)(System.Math.Sin(circleBody.Rotation - (Math.PI / 2) - 0.05f) * length)), (circleBody.Position.Y - ((float)System.Math.Cos(circleBody.Rotation - (Math.PI / 2) - 0.05f) * length)));

                    hitBody = null;
                    hitFrac = 0;

                    Global.world.RayCast(StarCallback, new Vector2(circleBody.Position.X, circleBody.Position.Y), pulsarLightRay);

                    if (hitFrac != 0 && hitBody != circleBody)
                    {
                        Damage.DamageBody(hitBody, 100, BotOwner.Pulsar);
                    }
                }

                // Shoot forwards!
                pulsarLightRay = new Vector2((circleBody.Position.X + (float)(System.Math.Sin(circleBody.Rotation + (Math.PI / 2) + (beamSpread / 2f)) * length)), (circleBody.Position.Y - ((float)System.Math.Cos(circleBody.Rotation + (Math.PI / 2) + (beamSpread / 2f)) * length)));

                hitBody = null;
                hitFrac = 0;

                Global.world.RayCast(StarCallback, new Vector2(circleBody.Position.X, circleBody.Position.Y), pulsarLightRay);

                if (hitFrac != 0 && hitBody != circleBody)
                {
                    Damage.DamageBody(hitBody, 100, BotOwner.Pulsar);
                }

                if (colour == StarColour.Blue)
                {

                    // Shoot backwards!
                    pulsarLightRay = new Vector2((circleBody.Position.X + (float)(System.Math.Sin(circleBody.Rotation - (Math.PI / 2) + 0.05f) * length)), (circleBody.Position.Y - ((float)System.Math.Cos(circleBody.Rotation - (Math.PI / 2) + 0.05f) * length)));

                    hitBody = null;
                    hitFrac = 0;

                    Global.world.RayCast(StarCallback, new Vector2(circleBody.Position.X, circleBody.Position.Y), pulsarLightRay);

                    if (hitFrac != 0 && hitBody != circleBody)
                    {
                        Damage.DamageBody(hitBody, 100, BotOwner.Pulsar);
                    }
                }

                // Keeps the fraction from the last ray cast this frame, which is the second
                // backward ray for blue and the second forward ray for red; 0 if that ray hit
                // nothing.
                localhitFrac = hitFrac;
            }


            // Read after the body has moved, so Position follows physics rather than driving it.
            this.Position.X = circleBody.Position.X;
            this.Position.Y = circleBody.Position.Y;

            this.cameraPositionX = cameraPositionX;
            this.cameraPositionY = cameraPositionY;
            // Screen-space rectangle, using the same camera offset passed in for this frame.
            backgroundRectangle.X = (int)Position.X + cameraPositionX;
            backgroundRectangle.Y = (int)Position.Y + cameraPositionY;
        }

        Vector2 prevPos;
        float localhitFrac = 0;
        public bool isDestroyed = false;

        /// <summary>
        /// Camera offsets here are floats, unlike the ints taken by Update and isOnScreen.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch b, float cameraPositionX, float cameraPositionY)
        {
            Vector2 circlePos = circleBody.Position;
            float rot = circleBody.Rotation;
            Vector2 posi = new Vector2(circleSprite.Width / 2f, circleSprite.Height / 2f);

            // The origin is the texture centre, so the destination rectangle's X and Y mark the
            // star's centre and the sprite turns about it with the body.
            b.Draw(circleSprite, new Rectangle((int)(circlePos.X + cameraPositionX), (int)(circlePos.Y + cameraPositionY), diameter, diameter), new Rectangle(0, 0, circleSprite.Width, circleSprite.Height), backCol, rot, new Vector2(circleSprite.Width / 2, circleSprite.Height / 2), SpriteEffects.None, 0);

            Vector2 cp = new Vector2(circleBody.Position.X + cameraPositionX, circleBody.Position.Y + cameraPositionY);

            if (type == StarType.BlackHole)
            {
                // Black holes pass 6 where every other star passes 5; the Green branch and the
                // default branch make identical calls.
                ExtendedParticleEffect.Trigger(starEffect, ref cp, (int)(diameter * 0.9), circleBody.Rotation, 6, starLast, false, 1);
            }
            else if (colour == StarColour.Green)
            {
                ExtendedParticleEffect.Trigger(starEffect, ref cp, (int)(diameter * 0.9), circleBody.Rotation, 5, starLast, false, 1);
            }
            else
            {

                ExtendedParticleEffect.Trigger(starEffect, ref cp, (int)(diameter * 0.9), circleBody.Rotation, 5, starLast, false, 1);

            }

            if (beam != null)
            {
                Vector2 cp2 = new Vector2(circleBody.Position.X + cameraPositionX, circleBody.Position.Y + cameraPositionY);
                float fr = localhitFrac;
                // The beam is triggered from the same centre with no previous position and with
                // the last frame's ray fraction where the star effect passes 1.
                ExtendedParticleEffect.Trigger(beam, ref cp2, (int)(diameter * 0.9), circleBody.Rotation, 5, new Vector2(), false, fr);
            }

            // Stored after the triggers so the next Draw receives this frame's position as the
            // previous one.
            starLast = cp;

        }

        /// <summary>
        /// Treats the star as a box of half-width d: the radius, or three times the diameter for
        /// pulsars (diameter 40 gives 20, or 120). The camera offset appears on both sides of each
        /// comparison. At camera (0, 0) with gWidth 800, a body at X 810 with d 20 passes, since
        /// 830 &gt; 0 and 790 &lt; 800.
        /// </summary>
        public bool isOnScreen(int cameraPositionX, int cameraPositionY, int gWidth, int gHeight)
        {
            int d = diameter / 2;
            if (type == StarType.Pulsar)
            {
                d = diameter * 3;
            }
            if (circleBody.Position.X + cameraPositionX + d > -cameraPositionX && circleBody.Position.X + cameraPositionX - d < -cameraPositionX + gWidth &&
                circleBody.Position.Y + cameraPositionY + d > -cameraPositionY && circleBody.Position.Y + cameraPositionY - d < -cameraPositionY + gHeight)
            {
                return true;
            }
            else
                return false;
        }

    }
}
