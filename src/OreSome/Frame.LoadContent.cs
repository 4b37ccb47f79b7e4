/*
 * Builds the Farseer physics bodies, joints and Mercury particle effects for one frame, chosen by
 * FRAME_TYPE and, for catapult and claw art, by frameOwner. LoadContent first creates three
 * effects that every frame gets. One if/else-if chain then sets the body shape and most
 * type-specific effects. After it, a run of separate ifs adds effects or a hopper size for types
 * whose body came from that chain. Any extra pieces then copy the main body's physics settings
 * before frameBody itself is rotated and configured. FRAME_TYPE, Size, Position and frameOwner
 * must be set, and Global.cameraPosition current, before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Vector2 = Microsoft.Xna.Framework.Vector2;

using System.Collections; //requires for transring image array to/from device (phone)
using System.IO.IsolatedStorage;

using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Common;
using FarseerPhysics.Collision;
using FarseerPhysics.Factories;
using FarseerPhysics.Common.Decomposition;


using Color = Microsoft.Xna.Framework.Color;

using ProjectMercury;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;


using Ruminate.GUI.Framework;
using Ruminate.GUI.Content;
using Ruminate.Utils;

using System.Windows.Forms;

namespace OreSome
{
    public partial class Frame : Sprite
    {
        /// <summary>
        /// Each body is placed at Position minus Global.cameraPosition. The rotation argument is
        /// applied only at the end, after every branch has built its shapes unrotated. A FRAME_TYPE
        /// that no branch of the chain handles creates no body here, and the shared setup at the
        /// end then works on whatever frameBody already holds.
        /// </summary>
        public virtual void LoadContent(ContentManager theContentManager, World w, float rotation)
        {
            // Every effect is loaded and then DeepCopy'd, so this frame owns its own instance.
            // ContentManager hands back one cached object per asset name, and without the copy
            // every frame using the same asset would share one set of emitters. LoadContent then
            // loads the copy's textures and Initialise readies its emitters, and that order is
            // kept for every effect below.
            oreEffect = new ParticleEffect();
            // oreEffect alone is read and loaded through Global.content instead of
            // theContentManager, so it comes from that manager's cache whichever manager is passed
            // in.
            oreEffect = Global.content.Load<ParticleEffect>("Particles/plus").DeepCopy();
            oreEffect.LoadContent(Global.content);
            oreEffect.Initialise();

            cyanteleport = new ParticleEffect();
            cyanteleport = theContentManager.Load<ParticleEffect>("Particles/cyanteleport").DeepCopy();
            cyanteleport.LoadContent(theContentManager);
            cyanteleport.Initialise();


            stasisEffect = new ParticleEffect();
            stasisEffect = theContentManager.Load<ParticleEffect>("Particles/stasis").DeepCopy();
            stasisEffect.LoadContent(theContentManager);
            stasisEffect.Initialise();


            // Eight types share one body: a rectangle 20 units narrower than the sprite and just
            // as tall, so a 100 by 60 frame gets an 80 by 60 body. Only Speed loads effects inside
            // this branch. Solar, Anchor, Nuke and Hopper get their effects or hopper size from
            // the separate checks after the chain, while Turret, TwoCommand and TwoConnect get
            // nothing more here.
            if(FRAME_TYPE == OreSome.FrameType.Speed || FRAME_TYPE == OreSome.FrameType.Turret || FRAME_TYPE == OreSome.FrameType.TwoCommand || FRAME_TYPE == OreSome.FrameType.TwoConnect || FRAME_TYPE == OreSome.FrameType.Solar || FRAME_TYPE == OreSome.FrameType.Anchor || FRAME_TYPE == OreSome.FrameType.Nuke ||
               FRAME_TYPE == OreSome.FrameType.Hopper)
            {
               if(FRAME_TYPE == OreSome.FrameType.Speed)
               {
                    // The same asset is loaded twice, giving two independent instances in
                    // frameeffect1 and frameeffect2 that do not share emitter state.
                    frameeffect1 = new ParticleEffect();
                    frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                    frameeffect1.LoadContent(theContentManager);
                    frameeffect1.Initialise();

                    frameeffect2 = new ParticleEffect();
                    frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                    frameeffect2.LoadContent(theContentManager);
                    frameeffect2.Initialise();
               }
                // CreateRectangle takes width, height, density 1 and the centre position, so the
                // body is centred on the frame's camera-relative position.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Power || FRAME_TYPE == OreSome.FrameType.Block)
            {
                // Power and Block share one powerlight effect, kept in powerEffect rather than
                // frameeffect1, and the same 20-narrower rectangle.
                powerEffect = new ParticleEffect();
                powerEffect = theContentManager.Load<ParticleEffect>("Particles/powerlight").DeepCopy();
                powerEffect.LoadContent(theContentManager);
                powerEffect.Initialise();

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.BlackHole)
            {
                // BlackHole trims 20 from both width and height. If frameeffects starts empty, it
                // is filled with 28 effects in a fixed order: index 0 gravgun, 1 to 12 powerlight,
                // 13 gravgunidle, 14 powerlight, 15 chargegather and 16 to 27 steam. Code that
                // reads frameeffects by index depends on this order, so inserting an effect shifts
                // every later index.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height - 20f, 1f, (this.Position - Global.cameraPosition));

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/jumpcore").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/jumpcore").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();

                ParticleEffect tempRam = new ParticleEffect();
                tempRam = theContentManager.Load<ParticleEffect>("Particles/gravgun").DeepCopy();
                tempRam.LoadContent(theContentManager);
                tempRam.Initialise();
                frameeffects.Add(tempRam);

                // Each pass makes its own powerlight copy, so the twelve do not share emitter
                // state.
                for (int i = 0; i < 12; i++)
                {
                    ParticleEffect temp = new ParticleEffect();
                    temp = theContentManager.Load<ParticleEffect>("Particles/powerlight").DeepCopy();
                    temp.LoadContent(theContentManager);
                    temp.Initialise();
                    frameeffects.Add(temp);
                }

                ParticleEffect tempIdle = new ParticleEffect();
                tempIdle = theContentManager.Load<ParticleEffect>("Particles/gravgunidle").DeepCopy();
                tempIdle.LoadContent(theContentManager);
                tempIdle.Initialise();
                frameeffects.Add(tempIdle);

                ParticleEffect tempPull = new ParticleEffect();
                tempPull = theContentManager.Load<ParticleEffect>("Particles/powerlight").DeepCopy();
                tempPull.LoadContent(theContentManager);
                tempPull.Initialise();
                frameeffects.Add(tempPull);
                
                ParticleEffect tempGather = new ParticleEffect();
                tempGather = theContentManager.Load<ParticleEffect>("Particles/chargegather").DeepCopy();
                tempGather.LoadContent(theContentManager);
                tempGather.Initialise();
                frameeffects.Add(tempGather);

                // Another twelve separate copies, this time of steam, take indices 16 to 27 when
                // the list started empty.
                for (int i = 0; i < 12; i++)
                {
                    ParticleEffect temp = new ParticleEffect();
                    temp = theContentManager.Load<ParticleEffect>("Particles/steam").DeepCopy();
                    temp.LoadContent(theContentManager);
                    temp.Initialise();
                    frameeffects.Add(temp);
                }
            }
            else if (FRAME_TYPE == OreSome.FrameType.Invulnerablity)
            {
                // Invulnerablity uses the same trimmed body and the same pair of jumpcore effects
                // as BlackHole, but adds nothing to frameeffects.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height - 20f, 1f, (this.Position - Global.cameraPosition));

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/jumpcore").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/jumpcore").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();
            }
            else if (FRAME_TYPE == OreSome.FrameType.Detector)
            {
                // Detector loads the affect effect twice and uses the standard 20-narrower body.
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Launcher)
            {
                // Launcher trims only 10 from the width and keeps the full height.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 10f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if(FRAME_TYPE == OreSome.FrameType.Beacon)
            {
                // Beacon holds two different effects: a ring in frameeffect1 and a cone in
                // frameeffect2.
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/beaconring").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/beaconcone").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 10f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.ConZone || FRAME_TYPE == OreSome.FrameType.AntiSpawn || FRAME_TYPE == OreSome.FrameType.AIZone)
            {
                // The three zone types share a single field effect in frameeffect1 and the
                // 10-narrower body.
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/fieldeffect").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 10f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if(FRAME_TYPE == OreSome.FrameType.Recycler)
            {
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/greenlasersmall").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/greenlasersmall").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Overloader)
            {
                // Overloader sets only frameeffect1; frameeffect2 is not assigned in this branch.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/yellowlightning").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();
            }
            else if (FRAME_TYPE == OreSome.FrameType.Wall)
            {
                // Wall pairs a beam effect in frameeffect1 with a different blow effect in
                // frameeffect2.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/bluebeamwall").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/blow").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();
            }
            else if (FRAME_TYPE == OreSome.FrameType.DataBrain || FRAME_TYPE == OreSome.FrameType.Carrier)
            {
                // DataBrain and Carrier get only a body here; no effect is loaded for them
                // anywhere in this method.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Mining)
            {
                // Mining's body is 60 shorter than the sprite, so a 120-tall frame gives a 60-tall
                // body. Its redborer effect is added after the chain.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height - 60, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Tractor)
            {
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/bonderbeam").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Catapult)
            {
                // The owner picks one of four piece textures, and any owner not listed falls back
                // to the plain one. texpiece3 and texpiece4 both receive that same texture.
                string texpieceTag = "Sprites/catapultpiece";
                if (frameOwner == BotOwner.OreQward)
                {
                    texpieceTag = "Sprites/catapultpieceqward";
                }
                else if (frameOwner == BotOwner.OreStruck)
                {
                    texpieceTag = "Sprites/catapultpiecestruck";
                }
                else if (frameOwner == BotOwner.OreFull)
                {
                    texpieceTag = "Sprites/catapultpiecefull";
                }
                texpiece3 = Global.content.Load<Texture2D>(texpieceTag);
                texpiece4 = Global.content.Load<Texture2D>(texpieceTag);

                // The catapult ignores Size: frameBody is a fixed 40 by 38 box. Two 32 by 78 side
                // pieces sit at x offsets -69 and 69 with y -19, and two 24 by 80 inner pieces sit
                // at x -36 and 36 with y 10. Each piece starts at the same offset used below as
                // its anchor on frameBody, so the joints begin satisfied.
                frameBody = BodyFactory.CreateRectangle(w, 40f, 38f, 1f, (this.Position - Global.cameraPosition));
                piece1 = BodyFactory.CreateRectangle(w, 32f, 78f, 1f, (this.Position - Global.cameraPosition + new Vector2(-69, -19)));
                piece2 = BodyFactory.CreateRectangle(w, 32f, 78f, 1f, (this.Position - Global.cameraPosition + new Vector2(69, -19)));
                piece3 = BodyFactory.CreateRectangle(w, 24f, 80f, 1f, (this.Position - Global.cameraPosition + new Vector2(-36, 10)));
                piece4 = BodyFactory.CreateRectangle(w, 24f, 80f, 1f, (this.Position - Global.cameraPosition + new Vector2(36, 10)));

                // Each side piece is both welded and held on a prismatic joint along the y axis to
                // frameBody. Each joint is anchored at the piece's own centre, local (0,0).
                WeldJoint weld1 = new WeldJoint(frameBody, piece1, new Vector2(-69, -19), new Vector2(0, 0));
                Global.world.AddJoint(weld1);
                WeldJoint weld2 = new WeldJoint(frameBody, piece2, new Vector2(69, -19), new Vector2(0, 0));
                Global.world.AddJoint(weld2);

                PrismaticJoint pj1 = new PrismaticJoint(frameBody, piece1, new Vector2(-69, -19), new Vector2(0, 0), new Vector2(0, 1));
                Global.world.AddJoint(pj1);
                PrismaticJoint pj2 = new PrismaticJoint(frameBody, piece2, new Vector2(69, -19), new Vector2(0, 0), new Vector2(0, 1));
                Global.world.AddJoint(pj2);

                // Each inner piece slides along y relative to frameBody, and the SliderJoint keeps
                // the distance between its anchors between 0 and 25.
                PrismaticJoint jump1 = new PrismaticJoint(frameBody, piece3, new Vector2(-36, 10), new Vector2(0, 0), new Vector2(0, 1));
                Global.world.AddJoint(jump1);
                SliderJoint sj1 = new SliderJoint(frameBody, piece3, new Vector2(-36, 10), new Vector2(0, 0), 0f, 25f);
                Global.world.AddJoint(sj1);

                PrismaticJoint jump2 = new PrismaticJoint(frameBody, piece4, new Vector2(36, 10), new Vector2(0, 0), new Vector2(0, 1));
                Global.world.AddJoint(jump2);
                SliderJoint sj2 = new SliderJoint(frameBody, piece4, new Vector2(36, 10), new Vector2(0, 0), 0f, 25f);
                Global.world.AddJoint(sj2);

                // The inner pieces are also joined to each other by a prismatic joint and a weld,
                // which ties the pair together.
                PrismaticJoint pj3 = new PrismaticJoint(piece3, piece4, new Vector2(36, 10), new Vector2(-36, 10), new Vector2(0, 1));
                Global.world.AddJoint(pj3);
                WeldJoint weld3 = new WeldJoint(piece3, piece4, new Vector2(36, 10), new Vector2(-36, 10));
                Global.world.AddJoint(weld3);

                // The rectangles copy the inner pieces' positions, cast to int, at 26 by 80. No
                // world step has run yet, so they hold the starting placement only.
                piece3Rec = new Rectangle((int)piece3.Position.X, (int)piece3.Position.Y, 26, 80);
                piece4Rec = new Rectangle((int)piece4.Position.X, (int)piece4.Position.Y, 26, 80);
            }
            else if (FRAME_TYPE == OreSome.FrameType.JumpDrive || FRAME_TYPE == OreSome.FrameType.Engine || FRAME_TYPE == OreSome.FrameType.Ram || FRAME_TYPE == OreSome.FrameType.Bombard)
            {
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Claw)
            {
                // Claw loads the affect effect into frameeffect1 and frameeffect2 and 22 more
                // copies into frameeffects.
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();

                for (int i = 0; i < 22; i++)
                {
                    ParticleEffect temp = new ParticleEffect();
                    temp = theContentManager.Load<ParticleEffect>("Particles/affect").DeepCopy();
                    temp.LoadContent(theContentManager);
                    temp.Initialise();
                    frameeffects.Add(temp);
                }

                // The plain arm textures load first and are replaced when the owner has its own
                // variant. Any other owner keeps the plain pair.
                texpiece1 = Global.content.Load<Texture2D>("Sprites/clawarmleft");
                texpiece2 = Global.content.Load<Texture2D>("Sprites/clawarmright");

                if (frameOwner == BotOwner.OreQward)
                {
                    texpiece1 = Global.content.Load<Texture2D>("Sprites/clawarmleftqward");
                    texpiece2 = Global.content.Load<Texture2D>("Sprites/clawarmrightqward");
                }
                else if (frameOwner == BotOwner.OreStruck)
                {
                    texpiece1 = Global.content.Load<Texture2D>("Sprites/clawarmleftstruck");
                    texpiece2 = Global.content.Load<Texture2D>("Sprites/clawarmrightstruck");
                }
                else if (frameOwner == BotOwner.OreFull)
                {
                    texpiece1 = Global.content.Load<Texture2D>("Sprites/clawarmleftfull");
                    texpiece2 = Global.content.Load<Texture2D>("Sprites/clawarmrightfull");
                }

                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height, 1f, (this.Position - Global.cameraPosition));
                // GetData copies the texture into a uint array of width times height entries, one
                // per pixel, which is the input the outline tracing needs.
                uint[] data = new uint[texpiece1.Width * texpiece1.Height];

                //### Left Arm ###//
                texpiece1.GetData(data);
                // CreatePolygon traces the pixel data into an outline of vertices; the width
                // argument lets it read the flat array as rows.
                Vertices textureVertices = PolygonTools.CreatePolygon(data, texpiece1.Width, true);
                // mid_point holds the outline's bounding-box size (upper corner minus lower
                // corner). Both axes are scaled by 280 divided by that width, so the arm becomes
                // 280 wide and keeps its aspect ratio. An outline 140 wide and 270 tall scales by
                // 2 to 280 by 540.
                Vector2 mid_point = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
                Vector2 scale = new Vector2(280.0f / mid_point.X, 280.0f / mid_point.X);
                textureVertices.Scale(ref scale);

                //Now center the polygon according to it's scaled size.
                Vector2 temp2 = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
                // The outline is shifted by minus half its scaled box size. When the lower corner
                // started at 0, this puts the box centre at the origin, so the body's position
                // refers to the middle of the arm.
                textureVertices.Translate(new Vector2(-(temp2.X / 2.0f), -(temp2.Y / 2.0f)));

                // Walking backwards means RemoveAt shifts only entries already visited. Indices
                // divisible by 2 or 3 are dropped, so of 0 to 11 only 1, 5, 7 and 11 remain, about
                // a third of the outline, before decomposition.
                for (int i = textureVertices.Count - 1; i >= 0; i--)
                {
                    if (i % 2 == 0 || i % 3 == 0)
                    {
                        textureVertices.RemoveAt(i);
                    }
                }

                // The thinned outline may be concave, so Bayazit's method splits it into convex
                // parts, because Farseer polygon fixtures must be convex. The compound body gets
                // one fixture per part at density 1.
                List<Vertices> decompLeft = BayazitDecomposer.ConvexPartition(textureVertices);
                Vector2 centroid2 = textureVertices.GetCentroid();

                // The left arm starts 400 left of frameBody and 250 toward negative y, tilted by
                // -0.5 radians. The revolute joint below links it to its hinge point.
                piece1 = BodyFactory.CreateCompoundPolygon(Global.world, decompLeft, 1, new Vector2(frameBody.Position.X - 400.0f, frameBody.Position.Y - 250.0f));
                piece1.Rotation = -0.5f;

                //### Right Arm ###//
                data = new uint[texpiece2.Width * texpiece2.Height];
                // The right arm repeats every step with its own texture and a pixel array sized
                // for it. It is placed 400 to the other side, with rotation +0.5.
                texpiece2.GetData(data);
                textureVertices = PolygonTools.CreatePolygon(data, texpiece2.Width, true);
                mid_point = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
                scale = new Vector2(280.0f / mid_point.X, 280.0f / mid_point.X);
                textureVertices.Scale(ref scale);

                //Now center the polygon according to it's scaled size.
                temp2 = textureVertices.GetCollisionBox().UpperBound - textureVertices.GetCollisionBox().LowerBound;
                textureVertices.Translate(new Vector2(-(temp2.X / 2.0f), -(temp2.Y / 2.0f)));

                for (int i = textureVertices.Count - 1; i >= 0; i--)
                {
                    if (i % 2 == 0 || i % 3 == 0)
                    {
                        textureVertices.RemoveAt(i);
                    }
                }

                List<Vertices> decompRight = BayazitDecomposer.ConvexPartition(textureVertices);
                centroid2 = textureVertices.GetCentroid();

                piece2 = BodyFactory.CreateCompoundPolygon(Global.world, decompRight, 1, new Vector2(frameBody.Position.X + 400.0f, frameBody.Position.Y - 250.0f));
                piece2.Rotation = 0.5f;

                // Both arm rectangles are fixed at 280 by 541 and take the arms' starting
                // positions cast to int.
                piece1Rec = new Rectangle((int)piece1.Position.X, (int)piece1.Position.Y, 280, 541);
                piece2Rec = new Rectangle((int)piece2.Position.X, (int)piece2.Position.Y, 280, 541);

                // The arms hinge on frameBody at mirrored local points (-60,-40) and (60,-40). The
                // matching hinge points in each arm's own coordinates are (74,252) and (-74,252).
                RevoluteJoint rjpiece1 = new RevoluteJoint(frameBody, piece1, new Vector2(-60, -40), new Vector2(74, 252));
                Global.world.AddJoint(rjpiece1);

                RevoluteJoint rjpiece2 = new RevoluteJoint(frameBody, piece2, new Vector2(60, -40), new Vector2(-74, 252));
                Global.world.AddJoint(rjpiece2);

                frameBody.Rotation = 0.0f;
            }
            else if (FRAME_TYPE == OreSome.FrameType.Freighter)
            {
                // Freighter sets a hopper size of 480, larger than the 360 Hopper gets below. It
                // keeps full width and trims 20 from the height.
                FRAME_HOPPERSIZE = 480;
                frameBody = BodyFactory.CreateRectangle(w, Size.Width, Size.Height - 20f, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.LConnect)
            {
                // LConnect trims 10 from both sides of the rectangle.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 10f, Size.Height - 10f, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.TConnect)
            {
                // TConnect trims 20 from the width and 10 from the height.
                frameBody = BodyFactory.CreateRectangle(w, Size.Width - 20f, Size.Height - 10f, 1f, (this.Position - Global.cameraPosition));
            }
            else if (FRAME_TYPE == OreSome.FrameType.Battle)
            {
                // The battle hull is a 14-point outline listed in order around its edge, spanning
                // x -78 to 78 and y -65 to 57. It is concave, with a notch between x -25 and 25
                // for y below 5, so it must be split into convex parts first.
                Vertices middlepiece = new Vertices();
                middlepiece.Add(new Vector2(-78, -38));
                middlepiece.Add(new Vector2(-52, -65));
                middlepiece.Add(new Vector2(-25, -38));
                middlepiece.Add(new Vector2(-25, 5));
                middlepiece.Add(new Vector2(25, 5));
                middlepiece.Add(new Vector2(25, -38));
                middlepiece.Add(new Vector2(52, -65));
                middlepiece.Add(new Vector2(78, -38));
                middlepiece.Add(new Vector2(78, 17));
                middlepiece.Add(new Vector2(51, 43));
                middlepiece.Add(new Vector2(19, 57));
                middlepiece.Add(new Vector2(-19, 57));
                middlepiece.Add(new Vector2(-51, 43));
                middlepiece.Add(new Vector2(-78, 17));

                // Ear clipping splits the outline into convex parts. This CreateCompoundPolygon
                // overload takes no position, so the body is made at the origin and moved to
                // Position minus the camera on the next line.
                List<Vertices> middleschematic = EarclipDecomposer.ConvexPartition(middlepiece);
                frameBody = BodyFactory.CreateCompoundPolygon(Global.world, middleschematic, 1f);
                frameBody.Position = Position - Global.cameraPosition;

                // Six turrets are placed at fixed integer offsets from the hull's camera-relative
                // position. Each is loaded, kept in turretList and pinned by a revolute joint
                // whose hull anchor is the turret body's offset from frameBody, so the anchor
                // depends on where the turret's LoadContent put its body. CollideConnected false
                // stops each turret's fixtures colliding with the hull.
                Turret turret1 = new Turret((int)(Position.X - Global.cameraPosition.X - 20), (int)(Position.Y - Global.cameraPosition.Y + 10));
                turret1.LoadContent(Global.content, Global.world, cameraPositionX, cameraPositionY);
                turretList.Add(turret1);
                Joint turretjoint1 = new RevoluteJoint(frameBody, turret1.turretBody, turret1.turretBody.Position - frameBody.Position, Vector2.Zero);
                turretjoint1.CollideConnected = false;
                Global.world.AddJoint(turretjoint1);

                Turret turret2 = new Turret((int)(Position.X - Global.cameraPosition.X - 35), (int)(Position.Y - Global.cameraPosition.Y + 48));
                turret2.LoadContent(Global.content, Global.world, cameraPositionX, cameraPositionY);
                turretList.Add(turret2);
                Joint turretjoint2 = new RevoluteJoint(frameBody, turret2.turretBody, turret2.turretBody.Position - frameBody.Position, Vector2.Zero);
                turretjoint2.CollideConnected = false;
                Global.world.AddJoint(turretjoint2);
                
                
                Turret turret3 = new Turret((int)(Position.X - Global.cameraPosition.X + 47), (int)(Position.Y - Global.cameraPosition.Y + 10));
                turret3.LoadContent(Global.content, Global.world, cameraPositionX, cameraPositionY);
                turretList.Add(turret3);
                Joint turretjoint3 = new RevoluteJoint(frameBody, turret3.turretBody, turret3.turretBody.Position - frameBody.Position, Vector2.Zero);
                turretjoint3.CollideConnected = false;
                Global.world.AddJoint(turretjoint3);

                Turret turret4 = new Turret((int)(Position.X - Global.cameraPosition.X + 62), (int)(Position.Y - Global.cameraPosition.Y + 48));
                turret4.LoadContent(Global.content, Global.world, cameraPositionX, cameraPositionY);
                turretList.Add(turret4);
                Joint turretjoint4 = new RevoluteJoint(frameBody, turret4.turretBody, turret4.turretBody.Position - frameBody.Position, Vector2.Zero);
                turretjoint4.CollideConnected = false;
                Global.world.AddJoint(turretjoint4);

                Turret turret5 = new Turret((int)(Position.X - Global.cameraPosition.X - 38), (int)(Position.Y - Global.cameraPosition.Y - 40));
                turret5.LoadContent(Global.content, Global.world, cameraPositionX, cameraPositionY);
                turretList.Add(turret5);
                Joint turretjoint5 = new RevoluteJoint(frameBody, turret5.turretBody, turret5.turretBody.Position - frameBody.Position, Vector2.Zero);
                turretjoint5.CollideConnected = false;
                Global.world.AddJoint(turretjoint5);

                Turret turret6 = new Turret((int)(Position.X - Global.cameraPosition.X + 65), (int)(Position.Y - Global.cameraPosition.Y - 40));
                turret6.LoadContent(Global.content, Global.world, cameraPositionX, cameraPositionY);
                turretList.Add(turret6);
                Joint turretjoint6 = new RevoluteJoint(frameBody, turret6.turretBody, turret6.turretBody.Position - frameBody.Position, Vector2.Zero);
                turretjoint6.CollideConnected = false;
                Global.world.AddJoint(turretjoint6);

                // The loop runs over every entry in turretList, including any added before this
                // call. It gives each turret the hull as parentFrame and a rotation of -π/2, a
                // quarter turn.
                for (int i = 0; i < turretList.Count; i++)
                {
                    turretList[i].parentFrame = frameBody;
                    turretList[i].turretBody.Rotation = (float)-(MathHelper.Pi / 2);
                }
            }
            else if (FRAME_TYPE == OreSome.FrameType.YConnect || FRAME_TYPE == OreSome.FrameType.Splitter)
            {
                // YConnect and Splitter share a powerlight effect kept in powerEffect.
                powerEffect = new ParticleEffect();
                powerEffect = theContentManager.Load<ParticleEffect>("Particles/powerlight").DeepCopy();
                powerEffect.LoadContent(theContentManager);
                powerEffect.Initialise();

                // The eight-point outline is a 15-wide bar from x -28 to -13 running y -46 to 46,
                // with a block from x -13 to 28 spanning y -21 to 21. It is concave, so it is
                // split like the battle hull.
                Vertices middlepiece = new Vertices();
                middlepiece.Add(new Vector2(-28, -46));
                middlepiece.Add(new Vector2(-13, -46));
                middlepiece.Add(new Vector2(-13, -21));
                middlepiece.Add(new Vector2(28, -21));
                middlepiece.Add(new Vector2(28, 21));
                middlepiece.Add(new Vector2(-13, 21));
                middlepiece.Add(new Vector2(-13, 46));
                middlepiece.Add(new Vector2(-28, 46));

                List<Vertices> middleschematic = EarclipDecomposer.ConvexPartition(middlepiece);
                frameBody = BodyFactory.CreateCompoundPolygon(Global.world, middleschematic, 1f);
                frameBody.Position = Position - Global.cameraPosition;
            }
            else if (FRAME_TYPE == OreSome.FrameType.FourConnect)
            {
                // This is a plus shape: two 40-wide bars, one along x and one along y, each
                // running from -70 to 70 and crossing at the origin.
                Vertices middlepiece = new Vertices();
                middlepiece.Add(new Vector2(-20, -70));
                middlepiece.Add(new Vector2(20, -70));
                middlepiece.Add(new Vector2(20, -20));
                middlepiece.Add(new Vector2(70, -20));
                middlepiece.Add(new Vector2(70, 20));
                middlepiece.Add(new Vector2(20, 20));
                middlepiece.Add(new Vector2(20, 70));
                middlepiece.Add(new Vector2(-20, 70));
                middlepiece.Add(new Vector2(-20, 20));
                middlepiece.Add(new Vector2(-70, 20));
                middlepiece.Add(new Vector2(-70, -20));
                middlepiece.Add(new Vector2(-20, -20));

                List<Vertices> middleschematic = EarclipDecomposer.ConvexPartition(middlepiece);
                frameBody = BodyFactory.CreateCompoundPolygon(Global.world, middleschematic, 1f);
                frameBody.Position = Position - Global.cameraPosition;
            }

            // These separate checks run after the chain and add effects for types that already got
            // their body there. Anchor, Solar and Nuke come from the first branch, JumpDrive,
            // Engine, Ram and Bombard from the shared four-type branch, and Mining from its own
            // branch. Each check overwrites frameeffect1, and some also frameeffect2.
            if(FRAME_TYPE == OreSome.FrameType.Anchor)
            {
                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/anchor2").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/anchor2").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();
            }

            if (FRAME_TYPE == OreSome.FrameType.Solar)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/solar").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/solar").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();
            }

            if (FRAME_TYPE == OreSome.FrameType.Nuke)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/hardpointred").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();
            }

            if (FRAME_TYPE == OreSome.FrameType.JumpDrive)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/jumpcore").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();
            }

            // Hopper gets its size here because its body came from the first branch of the chain.
            if (FRAME_TYPE == OreSome.FrameType.Hopper)
            {
                FRAME_HOPPERSIZE = 360;
            }

            if (FRAME_TYPE == OreSome.FrameType.Engine)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/afterburn3").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();

                frameeffect2 = new ParticleEffect();
                frameeffect2 = theContentManager.Load<ParticleEffect>("Particles/afterburn3").DeepCopy();
                frameeffect2.LoadContent(theContentManager);
                frameeffect2.Initialise();
            }

            if (FRAME_TYPE == OreSome.FrameType.Ram)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/ram").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();
            }

            if (FRAME_TYPE == OreSome.FrameType.Bombard)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/greenlaser").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();
            }

            if (FRAME_TYPE == OreSome.FrameType.Mining)
            {

                frameeffect1 = new ParticleEffect();
                frameeffect1 = theContentManager.Load<ParticleEffect>("Particles/redborer").DeepCopy();
                frameeffect1.LoadContent(theContentManager);
                frameeffect1.Initialise();
            }


            // Extra pieces are created in this method only for Catapult (all four) and Claw
            // (piece1 and piece2); otherwise they keep whatever value they held before the call.
            // Each piece copies frameBody's settings. Its mass uses frameBody.Mass before
            // frameBody's own tenfold increase below, so a hull of mass 2 gives each piece 20, and
            // the hull then also becomes 20.
            if (piece1 != null)
            {
                piece1.BodyType = BodyType.Dynamic;
                piece1.Restitution = 0.2f;
                piece1.LinearDamping = 0.99f;
                piece1.AngularDamping = 50f;
                piece1.Friction = 0.5f;
                piece1.Mass = frameBody.Mass * 10;
                piece1.CollisionCategories = Category.Cat8;
                // Category 8 bodies collide with categories 1 to 8, 10 and 11. This includes other
                // category 8 bodies but leaves out category 9 and any higher category not listed.
                piece1.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;
            }
            if (piece2 != null)
            {
                piece2.BodyType = BodyType.Dynamic;
                piece2.Restitution = 0.2f;
                piece2.LinearDamping = 0.99f;
                piece2.AngularDamping = 50f;
                piece2.Friction = 0.5f;
                piece2.Mass = frameBody.Mass * 10;
                piece2.CollisionCategories = Category.Cat8;
                piece2.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;
            }
            if (piece2 != null)
            {
                piece2.BodyType = BodyType.Dynamic;
                piece2.Restitution = 0.2f;
                piece2.LinearDamping = 0.99f;
                piece2.AngularDamping = 50f;
                piece2.Friction = 0.5f;
                piece2.Mass = frameBody.Mass * 10;
                piece2.CollisionCategories = Category.Cat8;
                piece2.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;
            }
            if (piece3 != null)
            {
                piece3.BodyType = BodyType.Dynamic;
                piece3.Restitution = 0.2f;
                piece3.LinearDamping = 0.99f;
                piece3.AngularDamping = 50f;
                piece3.Friction = 0.5f;
                piece3.Mass = frameBody.Mass * 10;
                piece3.CollisionCategories = Category.Cat8;
                piece3.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;
            }
            if (piece4 != null)
            {
                piece4.BodyType = BodyType.Dynamic;
                piece4.Restitution = 0.2f;
                piece4.LinearDamping = 0.99f;
                piece4.AngularDamping = 50f;
                piece4.Friction = 0.5f;
                piece4.Mass = frameBody.Mass * 10;
                piece4.CollisionCategories = Category.Cat8;
                piece4.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;
            }

            // The spawn rotation is applied only now, after every shape and joint was built
            // unrotated. Joined pieces are not rotated along with it here.
            frameBody.Rotation = rotation;
            // The body is dynamic with heavy damping (0.99 linear, 50 angular), so its motion and
            // spin die away quickly once forces stop acting on it.
            frameBody.BodyType = BodyType.Dynamic;
            frameBody.Restitution = 0.2f;
            frameBody.LinearDamping = 0.99f;
            frameBody.AngularDamping = 50f;
            frameBody.Friction = 0.5f;
            // Mass becomes ten times what the fixtures gave at density 1. An 80 by 60 rectangle
            // has area 4800, so its mass of 4800 becomes 48000.
            frameBody.Mass = frameBody.Mass * 10;
            frameBody.CollisionCategories = Category.Cat8;
            frameBody.CollidesWith = Category.Cat1 | Category.Cat2 | Category.Cat3 | Category.Cat4 | Category.Cat5 | Category.Cat6 | Category.Cat7 | Category.Cat8 | Category.Cat10 | Category.Cat11;
            // The sprite texture is read from FRAME_ASSETNAME through the passed content manager.
            tex = theContentManager.Load<Texture2D>(FRAME_ASSETNAME);
            // backgroundRectangle takes Position as is, without subtracting the camera offset the
            // body used.
            backgroundRectangle.X = (int)Position.X;
            backgroundRectangle.Y = (int)Position.Y;

            // The teleport effect fires once at spawn, at the body position with cameraPositionX
            // and cameraPositionY added back. It uses half of FRAME_2CONNECTWIDTH and the body's
            // rotation plus π, turned half a turn.
            Microsoft.Xna.Framework.Vector2 catapultvec = new Vector2(frameBody.Position.X + cameraPositionX, frameBody.Position.Y + cameraPositionY);
            ExtendedParticleEffect.Trigger(cyanteleport, ref catapultvec, FRAME_2CONNECTWIDTH / 2, frameBody.Rotation + (float)Math.PI, 0, Vector2.Zero, false);
            
        }
    }
}
