// Stand-in for the Mercury particle engine: a plain replacement written from the game's calls.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    /// <summary>
    /// Releases up to Budget particles, each living Term seconds. The live particles are the first
    /// ActiveParticlesCount entries of Particles.
    /// </summary>
    public class Emitter
    {
        public VariableFloat3 ReleaseColour;
        public VariableFloat ReleaseScale;
        public VariableFloat ReleaseRotation;
        public VariableFloat ReleaseSpeed;
        public int ReleaseQuantity;
        public bool Enabled;
        public float MinimumTriggerPeriod;
        public string ParticleTextureAssetName;
        [ContentSerializerIgnore]
        public Texture2D ParticleTexture;

        private float clock;
        private float lastTrigger = float.NegativeInfinity;

        public int Budget { get; set; }
        public float Term { get; set; }
        public ModifierCollection Modifiers { get; set; } = new ModifierCollection();
        [ContentSerializerIgnore]
        public Particle[] Particles { get; private set; } = new Particle[0];
        [ContentSerializerIgnore]
        public int ActiveParticlesCount { get; private set; }

        public void Initialise(int budget, float term)
        {
            Budget = budget;
            Term = term;
            Particles = new Particle[budget];
            ActiveParticlesCount = 0;
        }

        public void Trigger(ref Vector2 position)
        {
            if (!Enabled || clock - lastTrigger < MinimumTriggerPeriod)
            {
                return;
            }
            lastTrigger = clock;
            for (int n = 0; n < ReleaseQuantity && ActiveParticlesCount < Particles.Length; n++)
            {
                Vector2 offset, direction;
                Release(out offset, out direction);
                Particle p = new Particle();
                p.Position = position + offset;
                p.Velocity = direction * ReleaseSpeed.Sample();
                p.StartScale = p.Scale = ReleaseScale.Sample();
                p.Rotation = ReleaseRotation.Sample();
                p.Colour = ReleaseColour.Sample();
                Particles[ActiveParticlesCount++] = p;
            }
        }

        internal void Update(float seconds)
        {
            clock += seconds;
            int i = 0;
            while (i < ActiveParticlesCount)
            {
                Particles[i].Age += seconds;
                if (Particles[i].Age >= Term)
                {
                    Particles[i] = Particles[--ActiveParticlesCount];
                    continue;
                }
                Particles[i].Position += Particles[i].Velocity * seconds;
                foreach (Modifier modifier in Modifiers)
                {
                    modifier.Process(Particles[i].Age / Term, ref Particles[i]);
                }
                i++;
            }
        }

        internal void Terminate()
        {
            ActiveParticlesCount = 0;
        }

        internal virtual Emitter DeepCopy()
        {
            Emitter copy = (Emitter)MemberwiseClone();
            copy.Particles = (Particle[])Particles.Clone();
            copy.Modifiers = new ModifierCollection();
            foreach (Modifier modifier in Modifiers)
            {
                copy.Modifiers.Add(modifier.DeepCopy());
            }
            return copy;
        }

        /// <summary>
        /// Where a new particle starts relative to the trigger position, and which way it moves.
        /// </summary>
        internal virtual void Release(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = RandomDirection();
        }

        internal static Vector2 RandomDirection()
        {
            float angle = (float)(Rnd.Next.NextDouble() * MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        internal static float Spread()
        {
            return (float)Rnd.Next.NextDouble() - 0.5f;
        }
    }

    /// <summary>Releases along a line of the given length, centred on the trigger position.</summary>
    public class LineEmitter : Emitter
    {
        public float Length { get; set; }
        public float Angle { get; set; }

        internal override void Release(out Vector2 offset, out Vector2 direction)
        {
            offset = new Vector2((float)Math.Cos(Angle), (float)Math.Sin(Angle)) * Length * Spread();
            direction = RandomDirection();
        }
    }

    /// <summary>Releases on a ring of the given radius, moving outwards.</summary>
    public class CircleEmitter : Emitter
    {
        public float Radius { get; set; }

        /// <summary>
        /// Every particle here starts on the ring itself and moves straight outwards, as this stub
        /// has no setting to change either; in Mercury, CircleEmitter also has Ring and Radiate
        /// flags, so a particle can start anywhere inside the radius or move in a random direction.
        /// </summary>
        internal override void Release(out Vector2 offset, out Vector2 direction)
        {
            direction = RandomDirection();
            offset = direction * Radius;
        }
    }

    /// <summary>Releases at the trigger position, moving within ConeAngle around Direction.</summary>
    public class ConeEmitter : Emitter
    {
        public float Direction { get; set; }
        public float ConeAngle { get; set; }

        internal override void Release(out Vector2 offset, out Vector2 direction)
        {
            float angle = Direction + ConeAngle * Spread();
            offset = Vector2.Zero;
            direction = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }

    /// <summary>Releases within a rectangle centred on the trigger position and turned by Rotation.</summary>
    public class RectEmitter : Emitter
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public float Rotation { get; set; }

        internal override void Release(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Transform(new Vector2(Width * Spread(), Height * Spread()), Matrix.CreateRotationZ(Rotation));
            direction = RandomDirection();
        }
    }

    /// <summary>Releases on the outline of a closed polygon, scaled and turned about the trigger position.</summary>
    public class PolygonEmitter : Emitter
    {
        public Vector2[] Points = new Vector2[0];

        public float Rotation { get; set; }
        public float Scale { get; set; }

        internal override void Release(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            if (Points.Length > 0)
            {
                int edge = Rnd.Next.Next(Points.Length);
                Vector2 point = Vector2.Lerp(Points[edge], Points[(edge + 1) % Points.Length], (float)Rnd.Next.NextDouble());
                offset = Vector2.Transform(point * Scale, Matrix.CreateRotationZ(Rotation));
            }
            direction = RandomDirection();
        }

        internal override Emitter DeepCopy()
        {
            PolygonEmitter copy = (PolygonEmitter)base.DeepCopy();
            copy.Points = (Vector2[])Points.Clone();
            return copy;
        }
    }
}
