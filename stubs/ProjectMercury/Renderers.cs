// Stand-in for the Mercury particle engine: a plain replacement written from the game's calls.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public abstract class Renderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public abstract void LoadContent(ContentManager content);
    }

    /// <summary>
    /// Draws the live particles through the caller's SpriteBatch, inside its Begin/End. A particle's
    /// scale is its size in pixels.
    /// </summary>
    public class SpriteBatchRenderer : Renderer
    {
        // Drawn for emitters that have no particle texture.
        private Texture2D blank;

        public override void LoadContent(ContentManager content)
        {
            blank = new Texture2D(GraphicsDeviceService.GraphicsDevice, 1, 1);
            blank.SetData(new[] { Color.White });
        }

        public void RenderEffect(ParticleEffect effect, SpriteBatch spriteBatch)
        {
            foreach (Emitter emitter in effect)
            {
                Texture2D texture = emitter.ParticleTexture ?? blank;
                Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
                for (int i = 0; i < emitter.ActiveParticlesCount; i++)
                {
                    Particle p = emitter.Particles[i];
                    spriteBatch.Draw(texture, p.Position, null, new Color(p.Colour), p.Rotation, origin, p.Scale / texture.Width, SpriteEffects.None, 0f);
                }
            }
        }
    }
}
