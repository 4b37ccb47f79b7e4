/*
 * Holds one explosion particle effect with a location and size; LoadContent must run before
 * Update, which advances the effect and counts how many times it has been updated.
 */
using Microsoft.Xna.Framework;
using ProjectMercury;
using Microsoft.Xna.Framework.Content;
namespace OreSome
{
    public class Explosion
    {
        public ParticleEffect expEffect;
        public Vector2 location;
        public int size;
        public int updateCount = 0;
        public bool exploded = false;

        public Explosion(Vector2 v, int size)
        {
            this.size = size;
            this.location = v;
        }

        public void LoadContent(ContentManager c)
        {
            expEffect = new ParticleEffect();
            // DeepCopy gives this explosion its own copy of the cached effect.
            expEffect = c.Load<ParticleEffect>("Particles/BasicExplosion").DeepCopy();
            expEffect.LoadContent(c);
            expEffect.Initialise();
        }

        public void Update(float SecondsPassed)
        {
            expEffect.Update((float)SecondsPassed);
            updateCount++;

        }
    }
}
