// Stand-in for the Farseer Physics engine: a plain replacement written from the game's calls.
using System;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FarseerPhysics.DebugViews
{
    /// <summary>
    /// Draws the outline of every fixture in the world, one pixel wide: dynamic bodies in green,
    /// static ones in blue, disabled ones in grey.
    /// </summary>
    public class DebugViewXNA
    {
        private const int CircleSegments = 16;

        private readonly World _world;
        private GraphicsDevice _device;
        private SpriteBatch _batch;
        private Texture2D _pixel;

        public DebugViewXNA(World world)
        {
            _world = world;
        }

        /// <summary>
        /// Makes the drawing resources; no content is loaded.
        /// </summary>
        public void LoadContent(GraphicsDevice device, ContentManager content)
        {
            _device = device;
            _batch = new SpriteBatch(device);
            _pixel = new Texture2D(device, 1, 1);
            _pixel.SetData(new[] { Color.White });
        }

        /// <summary>
        /// Draws in world coordinates seen through view and projection.
        /// </summary>
        public void RenderDebugData(ref Matrix projection, ref Matrix view)
        {
            if (_batch == null)
            {
                return;
            }
            Viewport viewport = _device.Viewport;
            // World to clip space, then clip space to pixels (y down).
            Matrix toScreen = view * projection * Matrix.CreateScale(viewport.Width / 2f, -viewport.Height / 2f, 1) *
                              Matrix.CreateTranslation(viewport.Width / 2f, viewport.Height / 2f, 0);
            _batch.Begin();
            foreach (Body body in _world.BodyList)
            {
                Color color = !body.Enabled ? Color.Gray : body.IsStatic ? Color.CornflowerBlue : Color.LimeGreen;
                foreach (Fixture fixture in body.FixtureList)
                {
                    PolygonShape polygon = fixture.Shape as PolygonShape;
                    CircleShape circle = fixture.Shape as CircleShape;
                    int count = polygon != null ? polygon.Vertices.Count : CircleSegments;
                    for (int i = 0; i < count; i++)
                    {
                        Vector2 a = polygon != null ? polygon.Vertices[i] : CirclePoint(circle, i);
                        Vector2 b = polygon != null ? polygon.Vertices[(i + 1) % count] : CirclePoint(circle, i + 1);
                        DrawLine(Vector2.Transform(MathUtils.Multiply(ref body.Xf, a), toScreen),
                                 Vector2.Transform(MathUtils.Multiply(ref body.Xf, b), toScreen), color);
                    }
                }
            }
            _batch.End();
        }

        private static Vector2 CirclePoint(CircleShape circle, int i)
        {
            double angle = MathHelper.TwoPi * i / CircleSegments;
            return circle.Position + circle.Radius * new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        private void DrawLine(Vector2 a, Vector2 b, Color color)
        {
            Vector2 d = b - a;
            _batch.Draw(_pixel, a, null, color, (float)Math.Atan2(d.Y, d.X), Vector2.Zero, new Vector2(d.Length(), 1), SpriteEffects.None, 0);
        }
    }
}
