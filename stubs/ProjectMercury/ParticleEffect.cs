// Stand-in for the Mercury particle engine: a plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    /// <summary>
    /// A set of emitters, loaded from an XML asset and updated, triggered and drawn together.
    /// </summary>
    public class ParticleEffect : List<Emitter>
    {
        public ParticleEffect DeepCopy()
        {
            ParticleEffect copy = new ParticleEffect();
            foreach (Emitter emitter in this)
            {
                copy.Add(emitter.DeepCopy());
            }
            return copy;
        }

        public void LoadContent(ContentManager content)
        {
            foreach (Emitter emitter in this)
            {
                if (!string.IsNullOrEmpty(emitter.ParticleTextureAssetName))
                {
                    emitter.ParticleTexture = content.Load<Texture2D>(emitter.ParticleTextureAssetName);
                }
            }
        }

        public void Initialise()
        {
            foreach (Emitter emitter in this)
            {
                emitter.Initialise(emitter.Budget, emitter.Term);
            }
        }

        public void Update(float deltaSeconds)
        {
            foreach (Emitter emitter in this)
            {
                emitter.Update(deltaSeconds);
            }
        }

        public void Terminate()
        {
            foreach (Emitter emitter in this)
            {
                emitter.Terminate();
            }
        }
    }

    /// <summary>
    /// One particle; Position is in the same (screen) space as the trigger position.
    /// </summary>
    public struct Particle
    {
        public Vector2 Position;
        internal Vector2 Velocity;
        internal float Age;
        internal float StartScale;
        internal float Scale;
        internal float Rotation;
        internal Vector3 Colour;
    }

    /// <summary>
    /// A value with a spread: each sample lies within Value ± Variation.
    /// </summary>
    public struct VariableFloat
    {
        public float Value;
        public float Variation;

        public static implicit operator VariableFloat(float value)
        {
            return new VariableFloat { Value = value };
        }

        internal float Sample()
        {
            return Value + Variation * (float)(Rnd.Next.NextDouble() * 2 - 1);
        }
    }

    public struct VariableFloat3
    {
        public Vector3 Value;
        public Vector3 Variation;

        internal Vector3 Sample()
        {
            return Value + Variation * new Vector3((float)(Rnd.Next.NextDouble() * 2 - 1), (float)(Rnd.Next.NextDouble() * 2 - 1), (float)(Rnd.Next.NextDouble() * 2 - 1));
        }
    }

    internal static class Rnd
    {
        public static readonly Random Next = new Random();
    }
}
