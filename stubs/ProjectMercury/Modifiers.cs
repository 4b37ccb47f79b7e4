// Stand-in for the Mercury particle engine: a plain replacement written from the game's calls.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    /// <summary>
    /// Changes a live particle each update; age runs from 0 (released) to 1 (end of its term).
    /// </summary>
    public abstract class Modifier
    {
        internal abstract void Process(float age, ref Particle particle);

        internal Modifier DeepCopy()
        {
            return (Modifier)MemberwiseClone();
        }
    }

    public class ModifierCollection : List<Modifier>
    {
    }

    /// <summary>Scale goes from InitialScale to UltimateScale over the particle's life.</summary>
    public class ScaleModifier : Modifier
    {
        public float InitialScale { get; set; }
        public float UltimateScale { get; set; }

        internal override void Process(float age, ref Particle particle)
        {
            particle.Scale = MathHelper.Lerp(InitialScale, UltimateScale, age);
        }
    }

    /// <summary>Scale goes from the release scale to MiddleScale at MiddlePosition, then to FinalScale.</summary>
    public class ScaleInterpolatorModifier : Modifier
    {
        public float MiddlePosition { get; set; }
        public float MiddleScale { get; set; }
        public float FinalScale { get; set; }

        internal override void Process(float age, ref Particle particle)
        {
            if (age < MiddlePosition)
            {
                particle.Scale = MathHelper.Lerp(particle.StartScale, MiddleScale, age / MiddlePosition);
            }
            else
            {
                particle.Scale = MathHelper.Lerp(MiddleScale, FinalScale, (age - MiddlePosition) / (1f - MiddlePosition));
            }
        }
    }

    /// <summary>Scale goes from the release scale to MergeScale over the particle's life.</summary>
    public class ScaleMergeModifier : Modifier
    {
        public float MergeScale { get; set; }

        internal override void Process(float age, ref Particle particle)
        {
            particle.Scale = MathHelper.Lerp(particle.StartScale, MergeScale, age);
        }
    }
}
