/*
 * Reconfigures every emitter of a ProjectMercury ParticleEffect for one of many numbered modes,
 * then emits particles from each emitter at a given position. Trigger walks the emitters in order
 * and keeps an index, so a mode can give the first, second and third emitter different settings.
 * For each emitter it raises the particle budget, moves live particles, applies the mode's shape,
 * scale, colour or texture settings, sets cone directions and emits. The changes are made in
 * place, so any setting a mode leaves alone keeps what an earlier call wrote.
 */
using System;
using System.Runtime.CompilerServices;

using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

using Microsoft.Xna.Framework;
using Ruminate.GUI;

namespace OreSome
{
    /// <summary>
    /// Extended functionality for Particle Effect class
    /// </summary>
    public static class ExtendedParticleEffect
    {
        /// <summary>
        /// Shared by every Trigger call on every effect. Starting from 0, the first call skips the
        /// decrement and sets it to 10 at the end. Each later call takes one off at the start (9,
        /// 8, and so on), and the call that reaches 0 sets it back to 10 at the end, so the pattern
        /// repeats every ten calls. Trigger only counts it down and resets it; it never reads it to
        /// pick any setting.
        /// </summary>
        public static int diffCounter = 0;

        /// <summary>
        /// InitialScale of each ScaleModifier as first seen by the line scaling modes.
        /// </summary>
        private static readonly ConditionalWeakTable<ScaleModifier, object> baseInitialScales = new ConditionalWeakTable<ScaleModifier, object>();

        /// <summary>
        /// Returns the InitialScale a modifier had the first time it came through here. Modes 12,
        /// 14, 15 and 48 set InitialScale to twice this value, so every call gives the same result
        /// instead of doubling again each time. For example, a modifier first seen at 3 stays
        /// cached at 3 and is set to 6 on every call. The cached value is whatever InitialScale
        /// held at that first lookup, including a value another mode wrote earlier.
        /// </summary>
        private static float BaseInitialScale(ScaleModifier modifier)
        {
            // GetValue runs the callback only when the modifier has no entry yet, and stores its
            // InitialScale boxed as an object. Later lookups return that stored box, which the
            // cast unboxes back to float. The table holds its keys weakly, so an entry does not
            // keep a discarded modifier alive.
            return (float)baseInitialScales.GetValue(modifier, m => m.InitialScale);
        }

        /// <summary>
        /// Applies the settings of the given mode to every emitter of the effect and triggers them.
        /// </summary>
        public static void Trigger(this ParticleEffect effect, ref Vector2 position, float size, float rotation, int mode, Vector2 lastPosition = new Vector2(), bool multi = false, float option = 1f)
        {
            // Steps the shared counter down at the start of the call; the block at the end of the
            // method restarts it once it reaches zero.
            if (diffCounter > 0)
            {
                diffCounter--;
            }

            // Index of the current emitter in the effect's enumeration order, raised at the bottom
            // of the loop. Modes 5, 7, 13, 14, 16 to 20, 22, 30, 55 to 62 and 76 use it to treat
            // the first, second and later emitters differently.
            int i = 0;
            // Handles one emitter per pass. Nothing restores an emitter's properties afterwards,
            // so values written here stay on it for the next call, whatever mode that call uses.
            foreach (Emitter emitter in effect)
            {
                // Outside low quality mode, each emitter gets room for at least 500 particles.
                // Budgets already at 500 or above are left alone, and low quality keeps whatever
                // budget the emitter already had.
                if (!Global.lowQuality)
                {
                    if (emitter.Budget < 500)
                    {
                        // Re-initialises with the new budget and passes back the emitter's current
                        // Term, so only the budget changes.
                        emitter.Initialise(500, emitter.Term);
                    }
                }
                // Modes 5 and 6 need at least 1000 particles whatever the quality setting. At high
                // quality, a budget under 500 is first raised to 500 above and then to 1000 here.
                if (mode == 5 || mode == 6)
                {
                    if (emitter.Budget < 1000)
                    {
                        emitter.Initialise(1000, emitter.Term);
                    }
                }
                // With multi false, every particle slot is moved so existing particles follow the
                // effect. With multi true, they stay where they are.
                if (!multi)
                {
                    // Walks the whole Particles array by its length, so every slot is moved, not
                    // only a leading part.
                    for (int j = 0; j < emitter.Particles.Length; j++)
                    {
                        // A lastPosition equal to Vector2.Zero, which is also the parameter's
                        // default, selects the camera path. A real last position of exactly (0, 0)
                        // is therefore handled the same way as an omitted one.
                        if (lastPosition == Vector2.Zero)
                        {
                            // Shifts the particle by the camera's movement since the previous
                            // frame. With the previous camera at (100, 0) and the current one at
                            // (110, 0), a particle at (50, 50) moves to (60, 50).
                            emitter.Particles[j].Position = emitter.Particles[j].Position - Global.prevCameraPosition + Global.cameraPosition;
                        }
                        else
                        {                            
                            // Keeps each particle's offset from the old emitter position and
                            // reapplies it at the new one. A particle at (12, 5) with lastPosition
                            // (10, 5) has diff (2, 0); with position (20, 8), it ends at (22, 8).
                            Vector2 diff = emitter.Particles[j].Position - lastPosition;
                            Vector2 dest = position + diff;
                            emitter.Particles[j].Position = dest;
                        }
                    }
                }
                // Sets UltimateScale to size on every modifier whose exact runtime type is
                // ScaleModifier; subclasses fail the GetType comparison. Modes 5, 11, 12, 14, 15
                // and 48 overwrite this value further down for the same modifiers.
                for (int j = 0; j < emitter.Modifiers.Count; j++)
                {
                    if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                    {
                        ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = size;
                    }
                }

                // Each branch below touches only the emitter types it checks for or casts to. A
                // mode number with no branch of its own, such as 3, 9 or any value above 93, falls
                // through to the final line and rect settings. Mode 10 matches an empty branch and
                // changes nothing here.
                if (mode == 1)
                {
                    //straight lines, rotation is in radians               
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)rotation;
                        ((LineEmitter)emitter).Length = size;
                    }
                    // For mode 1, MiddleScale becomes four times size (100 for size 25) and
                    // FinalScale is fixed at 5, on every emitter's ScaleInterpolatorModifier,
                    // whatever the emitter type.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            // MiddlePosition changes only when size is exactly 25 or 10, compared
                            // as floats. For any other size it keeps the value the modifier last
                            // held, which may come from an earlier call.
                            if (size == 25f)
                            {
                                ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddlePosition = 0.6f;
                            }
                            else if (size == 10f)
                            {
                                ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddlePosition = 0.2f;
                            }
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size * 4f;
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).FinalScale = 5f;
                        }
                    }
                }
                else if (mode == 2)
                {
                    // Mode 2 gives a CircleEmitter a radius of a third of size (30 for size 90)
                    // and sets release rotation to rotation.
                    if (emitter.GetType() == typeof(CircleEmitter))
                    {
                        ((CircleEmitter)emitter).ReleaseRotation = (float)rotation;
                        ((CircleEmitter)emitter).Radius = size / 3;
                    }
                }
                else if (mode == 4)
                {
                    // Mode 4 collapses the line to length 1, so particles leave from one point.
                    // Their release rotation is a quarter turn behind rotation.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        // Release scale grows with size: size 10 gives 16. It is computed in
                        // double and narrowed back to float.
                        float scale = (float)(size * 1.6);
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 1;
                        ((LineEmitter)emitter).ReleaseScale = scale;
                    }
                }
                else if (mode == 5)
                {
                    // Mode 5 circle emitters: the radius starts at half of size, and each index
                    // below then replaces it with its own fraction of that half.
                    if (emitter.GetType() == typeof(CircleEmitter))
                    {
                        ((CircleEmitter)emitter).Radius = size / 2;
                        // The first circle emitter uses 70 percent of half the size, so size 100
                        // gives radius 35. Its final release quantity is 3.
                        if (i == 0)
                        {
                            int quantity = (int)(Global.zoom * 10);
                            if (quantity == 0)
                            {
                                quantity = 1;
                            }
                            ((CircleEmitter)emitter).ReleaseQuantity = quantity;
                            ((CircleEmitter)emitter).Radius = (float)((size / 2) * 0.7f);
                            ((CircleEmitter)emitter).ReleaseQuantity = 3;
                            // MiddleScale is (size * 2.7 + 70) divided by (sqrt(zoom) * 2.2). Size
                            // 100 at zoom 1 gives 340 / 2.2, about 154.5. At zoom 4 the divisor
                            // doubles to 4.4, giving about 77.3. A zoom of 0 makes the divisor 0,
                            // and float division then gives infinity rather than throwing.
                            for (int j = 0; j < emitter.Modifiers.Count; j++)
                            {
                                if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                                {
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = (size * 2.7f + 70f)/((float)Math.Sqrt(Global.zoom)*2.2f);
                                }
                            }
                        }
                        else if (i == 1)
                        {
                            ((CircleEmitter)emitter).ReleaseQuantity = 8;
                            ((CircleEmitter)emitter).Radius = (float)((size / 2) * 0.75f);
                            // The second emitter releases 8 particles from 75 percent of half the
                            // size and sets MiddleScale to size / 1.2 + 10. Size 120 gives radius
                            // 45 and MiddleScale 110.
                            for (int j = 0; j < emitter.Modifiers.Count; j++)
                            {
                                if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                                {
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = (size / 1.2f) + 10f;
                                }
                            }
                        }
                        else
                        {                            
                            ((CircleEmitter)emitter).Radius = (float)((size / 2f) - 40f);
                            // From the third emitter on, the radius written above is half of size
                            // minus 40: size 200 gives 60, and any size under 80 gives a value
                            // below zero. Middle and final scale are both set to size / 1.2.
                            for (int j = 0; j < emitter.Modifiers.Count; j++)
                            {
                                if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                                {
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size / 1.2f;
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).FinalScale = size / 1.2f;
                                }
                            }
                        }

                    }
                    // Mode 5 cone emitters release one particle per trigger with a release
                    // rotation variation of 3.14. Their direction is set in the chain after the
                    // mode settings.
                    if (emitter.GetType() == typeof(ConeEmitter))
                    {
                        ((ConeEmitter)emitter).ReleaseQuantity = 1;
                        ((ConeEmitter)emitter).ReleaseRotation.Variation = 3.14f;

                        // A positive option scales release speed from 400: option 1.5 gives 600,
                        // and the default option of 1 gives 400. Zero or a negative option also
                        // falls back to 400.
                        if (option > 0)
                        {
                            ((ConeEmitter)emitter).ReleaseSpeed = option * 400;
                        }                          
                        else
                        {
                            ((ConeEmitter)emitter).ReleaseSpeed = 400;
                        }


                        // These values replace the UltimateScale of size written at the top of the
                        // loop. If this modifier later reaches mode 12, 14, 15 or 48 for the first
                        // time, 50 is the base those modes cache and double.
                        for (int j = 0; j < emitter.Modifiers.Count; j++)
                        {
                            if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                            {
                                ((ScaleModifier)emitter.Modifiers[j]).InitialScale = 50;
                                ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = 1000;
                            }
                        }
                    }
                }
                else if (mode == 6)
                {
                    // Mode 6 sets the circle radius to half of size; its budget of at least 1000
                    // was already ensured above.
                    if (emitter.GetType() == typeof(CircleEmitter))
                    {
                        ((CircleEmitter)emitter).Radius = size/2;
                    }
                }
                else if (mode == 7)
                {
                    // Mode 7 changes only the first emitter, and only when it is a CircleEmitter;
                    // every later emitter is left as it was.
                    if (emitter.GetType() == typeof(CircleEmitter))
                    {
                        if (i == 0)
                        {
                            ((CircleEmitter)emitter).Radius = (float)((size / 2));
                            // Release quantity is a third of size, truncated toward zero and
                            // capped at 20. Size 45 gives 15, size 90 gives 30 capped to 20, and
                            // any size below 3 gives 0.
                            int value = (int)(size / 3);
                            if (value > 20)
                            {
                                value = 20;
                            }
                            ((CircleEmitter)emitter).ReleaseQuantity = value;
                        }
                    }
                }
                else if (mode == 8)
                {
                    // Mode 8 turns a RectEmitter into a size-by-size square that releases 2
                    // particles per trigger.
                    if (emitter.GetType() == typeof(RectEmitter))
                    {
                        ((RectEmitter)emitter).Height = size;
                        ((RectEmitter)emitter).Width = size;
                        ((RectEmitter)emitter).ReleaseQuantity = 2;
                    }
                }
                else if (mode == 10)
                {
                }
                else if (mode == 11)
                {
                    //straight lines, rotation is in radians               
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = (float)(rotation-(Math.PI/2));
                        ((LineEmitter)emitter).ReleaseScale = 50;
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Mode 11 makes every ScaleModifier end at five times size (100 for size 20),
                    // replacing the plain size written at the top of the loop.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                        {
                            ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = (float)(size*5);
                        }
                    }
                }
                else if (mode == 12)
                {
                    //straight lines, rotation is in radians               
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = (float)(rotation - (Math.PI / 2));
                        ((LineEmitter)emitter).ReleaseScale = 25;
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Mode 12 ends particles at a twentieth of size (size 40 gives 2) and starts
                    // them at twice the cached base InitialScale. The cache keeps the starting
                    // scale from doubling again on each call.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                        {
                            ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = (float)(size * 0.5f)/10;
                            ((ScaleModifier)emitter.Modifiers[j]).InitialScale = BaseInitialScale((ScaleModifier)emitter.Modifiers[j]) * 2f;
                        }
                    }
                }
                else if (mode == 13)
                {
                    //straight lines, rotation is in radians               
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = (float)(rotation - (Math.PI / 2));
                        ((LineEmitter)emitter).ReleaseRotation = (float)((float)rotation);
                        // In mode 13, only the first emitter's release rotation is a quarter turn
                        // behind rotation; every later line emitter keeps the release rotation of
                        // rotation set just above.
                        if (i == 0)
                        {
                            ((LineEmitter)emitter).ReleaseRotation = (float)((float)rotation - (Math.PI / 2));
                        }
                        // A size of zero or below gives length 1 instead.
                        if (size > 0)
                        {
                            ((LineEmitter)emitter).Length = size;
                        }
                        else
                        {
                            ((LineEmitter)emitter).Length = 1;
                        }
                    }
                }
                else if (mode == 14)
                {
                    //straight lines, rotation is in radians               
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = (float)(rotation - (Math.PI / 2));
                        // In mode 14, only the first emitter's release scale becomes 25; later
                        // emitters keep whatever release scale they already had.
                        if (i == 0)
                        {
                            ((LineEmitter)emitter).ReleaseScale = 25;
                        }
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Same scale rule as mode 12: UltimateScale of size / 20 and InitialScale of
                    // twice the cached base.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                        {
                            ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = (float)(size * 0.5f) / 10;
                            ((ScaleModifier)emitter.Modifiers[j]).InitialScale = BaseInitialScale((ScaleModifier)emitter.Modifiers[j]) * 2f;
                        }
                    }
                }
                else if (mode == 15)
                {
                    //straight lines, rotation is in radians               
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = (float)(rotation - (Math.PI / 2));
                        ((LineEmitter)emitter).ReleaseScale = 50;
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Mode 15 matches mode 12 except that every line emitter gets release scale
                    // 50; the ScaleModifier rule is the same.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                        {
                            ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = (float)(size * 0.5f) / 10;
                            ((ScaleModifier)emitter.Modifiers[j]).InitialScale = BaseInitialScale((ScaleModifier)emitter.Modifiers[j]) * 2f;
                        }
                    }
                }
                else if (mode == 16)
                {
                    // Modes 16 to 20 cast every emitter to CircleEmitter without a type check, so
                    // an effect holding any other emitter type throws InvalidCastException. Mode
                    // 16 sets release scales of 8, 3 and 1 on the first three emitters and leaves
                    // any fourth unchanged.
                    if (i == 0)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 8;
                    }
                    else if (i == 1)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 3;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 1;
                    }
                }
                else if (mode == 17)
                {
                    // Mode 17 uses the larger release scales 30, 35 and 40 for the first three
                    // emitters.
                    if (i == 0)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 30;
                    }
                    else if (i == 1)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 35;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 40;
                    }
                }
                else if (mode == 18)
                {
                    // Mode 18 matches mode 16 for the first two emitters but disables the third.
                    // The third stays disabled in later calls until mode 20, the only branch here
                    // that sets Enabled to true.
                    if (i == 0)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 8;
                    }
                    else if (i == 1)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 3;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).Enabled = false;
                    }
                }
                else if (mode == 19)
                {
                    // Mode 19 disables the first emitter and shrinks the third to radius 1; the
                    // second is not changed.
                    if (i == 0)
                    {
                        ((CircleEmitter)emitter).Enabled = false;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).Radius = 1;
                    }
                }
                else if (mode == 20)
                {
                    ((CircleEmitter)emitter).Enabled = true;
                    // Mode 20 re-enables every emitter, reversing modes 18 and 19, and sets only
                    // the third emitter's radius to 30.
                    if (i == 2)
                    {
                        ((CircleEmitter)emitter).Radius = 30;
                    }
                }
                else if (mode == 21)
                {
                    ((PolygonEmitter)emitter).Rotation = rotation;
                }
                else if (mode == 22)
                {
                    // Mode 22 lays each line emitter along rotation at length size, with release
                    // rotation a quarter turn behind.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = size;
                    }
                    // The release scale goes through a LineEmitter cast outside the type check, so
                    // mode 22 expects every emitter to be a LineEmitter. The first gets 300 and
                    // the rest 30.
                    if (i == 0)
                    {
                        ((LineEmitter)emitter).ReleaseScale = 300;
                    }
                    else
                    {
                        ((LineEmitter)emitter).ReleaseScale = 30;
                    }
                }
                else if (mode == 23)
                {
                    // Mode 23 gives every emitter, which must be a CircleEmitter, a release colour
                    // built from this vector.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 1f, 0f);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 24)
                {
                    // Mode 24 sets a different fixed colour on the same terms as mode 23.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 0f);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 25)
                {
                    // Mode 25 points each cone along rotation with a cone angle of 0.8, and draws
                    // a fresh release speed per emitter per call.
                    if (emitter.GetType() == typeof(ConeEmitter))
                    {
                        ((ConeEmitter)emitter).Direction = rotation;
                        // A new Random instance is created for each cone emitter on every call.
                        Random random = new Random();
                        // Next excludes its upper bound, so rand runs from -100 to 299 and the
                        // release speed from 400 to 799.
                        int rand = random.Next(-100, 300);
                        ((ConeEmitter)emitter).ReleaseSpeed = (float)(500 + rand);
                        ((ConeEmitter)emitter).ConeAngle = 0.8f;
                    }
                }
                else if (mode == 26)
                {
                    // Mode 26 narrows mode 25: cone angle 0.5, and Next(-10, 30) added to 400
                    // gives speeds from 390 to 429.
                    if (emitter.GetType() == typeof(ConeEmitter))
                    {
                        ((ConeEmitter)emitter).Direction = rotation;
                        Random random = new Random();
                        int rand = random.Next(-10, 30);
                        ((ConeEmitter)emitter).ReleaseSpeed = (float)(400 + rand);
                        ((ConeEmitter)emitter).ConeAngle = 0.5f;
                    }
                }
                else if (mode == 27)
                {
                    // Mode 27 sets a colour, a release scale equal to size, and a variation of 15.
                    // The variation is written after the value because assigning the float
                    // replaces the whole ReleaseScale.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 0f);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                    ((CircleEmitter)emitter).ReleaseScale = (float)size;
                    ((CircleEmitter)emitter).ReleaseScale.Variation = 15;
                }
                else if (mode == 28)
                {
                    // Mode 28 sets the middle scale of every ScaleInterpolatorModifier to size, on
                    // emitters of any type.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size;
                        }
                    }
                }
                else if (mode == 29)
                {
                    ((CircleEmitter)emitter).ReleaseScale = (float)size;
                }
                else if (mode == 30)
                {
                    // Mode 30 matches mode 22, but with release scale 100 for the first emitter
                    // and 30 for the rest.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Like mode 22, this cast assumes every emitter is a LineEmitter.
                    if (i == 0)
                    {
                        ((LineEmitter)emitter).ReleaseScale = 100;
                    }
                    else
                    {
                        ((LineEmitter)emitter).ReleaseScale = 30;
                    }
                }
                else if (mode == 31)
                {
                    // Modes 31, 32, 45, 46, 47 and 54 share this layout: a fixed line length
                    // independent of size, release scale of half the size, and a per-mode colour.
                    // Modes 31, 32 and 45 to 47 use length 40 and release 4 particles per trigger.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.7f, 0f, 0.7f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 40;
                        ((LineEmitter)emitter).ReleaseScale = (float)size/2;
                        ((LineEmitter)emitter).ReleaseQuantity = 4;
                    }
                }
                else if (mode == 32)
                {
                    // Mode 32 is mode 31 with its own colour vector.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.8f, 0.5f, 0);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 40;
                        ((LineEmitter)emitter).ReleaseScale = (float)size / 2;
                        ((LineEmitter)emitter).ReleaseQuantity = 4;
                    }
                }
                else if (mode == 33)
                {
                    // Mode 33 keeps length 40 but scales particles to 0.8 of size (size 50 gives
                    // 40) and leaves release quantity as it was.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0, 0, 1f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 40;
                        ((LineEmitter)emitter).ReleaseScale = (float)(size * 0.8f);
                    }
                }
                else if (mode == 34)
                {
                    // Mode 34 rotates a RectEmitter, fixes its release scale at 1, and uses size
                    // as the middle scale of its ScaleInterpolatorModifier. Modifiers on other
                    // emitter types are not touched.
                    if (emitter.GetType() == typeof(RectEmitter))
                    {
                        ((RectEmitter)emitter).Rotation = rotation;
                        ((RectEmitter)emitter).ReleaseScale = 1;

                        for (int j = 0; j < emitter.Modifiers.Count; j++)
                        {
                            if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                            {
                                ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size;
                            }
                        }
                    }
                }
                else if (mode == 35)
                {
                    ((CircleEmitter)emitter).ReleaseQuantity = 4;
                    // Mode 35 casts every emitter to CircleEmitter, releases 4 particles per
                    // trigger, and uses size as the middle scale on each emitter.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size;
                        }
                    }
                }
                else if (mode == 36)
                {
                    ((CircleEmitter)emitter).ReleaseQuantity = 4;

                    // Mode 36 adds a fixed colour to mode 35's quantity and middle-scale settings.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 0, 0);
                    ((CircleEmitter)emitter).ReleaseColour = col;

                    // Same middle-scale update as mode 35.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size;
                        }
                    }
                }
                else if (mode == 37)
                {
                    // Modes 37 to 40 set only a release colour, casting every emitter to
                    // CircleEmitter.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 1, 1);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 38)
                {
                    // Mode 38 sets a different colour vector, on the same terms as 37.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0, 0, 1f);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 39)
                {
                    // Mode 39 colour, same unchecked CircleEmitter cast.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 0, 0);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 40)
                {
                    // Mode 40 colour, same unchecked CircleEmitter cast.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0, 1, 0);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 41)
                {
                    // Modes 41 to 43 add a colour and set the circle radius to the full size, not
                    // the half used by modes 6 and 7.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 0.5f, 0);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                    ((CircleEmitter)emitter).Radius = size;
                }
                else if (mode == 42)
                {
                    // Mode 42 differs from 41 only in its colour vector.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0, 1f, 1);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                    ((CircleEmitter)emitter).Radius = size;
                }
                else if (mode == 43)
                {
                    // Mode 43 differs from 41 only in its colour vector.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 1);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                    ((CircleEmitter)emitter).Radius = size;
                }
                else if (mode == 44)
                {
                    // Mode 44 is mode 2 plus a colour: radius a third of size, release rotation
                    // along rotation.
                    if (emitter.GetType() == typeof(CircleEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.5f, 0f, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseRotation = (float)rotation;
                        ((CircleEmitter)emitter).Radius = size / 3;
                    }
                }
                else if (mode == 45)
                {
                    // Mode 45 uses the mode 31 layout with its own colour.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1f, 0f, 0);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 40;
                        ((LineEmitter)emitter).ReleaseScale = (float)size / 2;
                        ((LineEmitter)emitter).ReleaseQuantity = 4;
                    }
                }
                else if (mode == 46)
                {
                    // Mode 46 uses the mode 31 layout with its own colour.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0, 1f, 0);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 40;
                        ((LineEmitter)emitter).ReleaseScale = (float)size / 2;
                        ((LineEmitter)emitter).ReleaseQuantity = 4;
                    }
                }
                else if (mode == 47)
                {
                    // Mode 47 uses the mode 31 layout with its own colour.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1, 0f, 0.6f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 40;
                        ((LineEmitter)emitter).ReleaseScale = (float)size / 2;
                        ((LineEmitter)emitter).ReleaseQuantity = 4;
                    }
                }
                else if (mode == 48)
                {
                    // Mode 48 is mode 15 with a colour and release scale 30.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.8f, 0.1f, 0);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = (float)(rotation - (Math.PI / 2));
                        ((LineEmitter)emitter).ReleaseScale = 30;
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Same scale rule as modes 12, 14 and 15: end at size / 20, start at twice the
                    // cached base.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleModifier))
                        {
                            ((ScaleModifier)emitter.Modifiers[j]).UltimateScale = (float)(size * 0.5f) / 10;
                            ((ScaleModifier)emitter.Modifiers[j]).InitialScale = BaseInitialScale((ScaleModifier)emitter.Modifiers[j]) * 2f;
                        }
                    }
                }
                else if (mode == 49)
                {
                    // Mode 49 casts every emitter to ConeEmitter and sets only its colour.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0.7f, 0.1f, 0);
                    ((ConeEmitter)emitter).ReleaseColour = col;
                }
                else if (mode == 50)
                {
                    // Mode 50 truncates size toward zero before adding 1: size 4.7 gives radius
                    // and release scale 5. Any size strictly between -1 and 1 gives 1.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0, 1f, 0);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                    ((CircleEmitter)emitter).Radius = (int)size + 1;
                    ((CircleEmitter)emitter).ReleaseScale = (int)size + 1;
                }
                else if (mode == 51)
                {
                    // Modes 51 and 52 ignore size and fix the middle scale at 160 and 40
                    // respectively, on any emitter carrying a ScaleInterpolatorModifier.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = 160;
                        }
                    }
                }
                else if (mode == 52)
                {
                    // Mode 52 fixes the middle scale at 40.
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = 40;
                        }
                    }
                }
                else if (mode == 53)
                {
                    // Mode 53 is mode 4 with a smaller factor: size 10 gives release scale 13.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        float scale = (float)(size * 1.3);
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 1;
                        ((LineEmitter)emitter).ReleaseScale = scale;
                    }
                }
                else if (mode == 54)
                {
                    // Mode 54 uses a short line of 20 that releases 15 particles at speed 180 with
                    // a variation of 25. Release scale is half of size.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1f, 0f, 0.6f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = 20;
                        ((LineEmitter)emitter).ReleaseScale = (float)size / 2;
                        ((LineEmitter)emitter).ReleaseSpeed = 180;
                        ((LineEmitter)emitter).ReleaseSpeed.Variation = 25;
                        ((LineEmitter)emitter).ReleaseQuantity = 15;
                    }
                }
                else if (mode == 55)
                {
                    // Modes 55 to 62 come in pairs that repeat modes 16 and 17 with a colour. The
                    // odd mode uses scales 8, 3 and 1, and the even mode 30, 35 and 40. Only the
                    // first two emitters get the colour, so the third keeps whatever colour it
                    // already had.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.7f, 0f, 0.7f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 8;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.7f, 0f, 0.7f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 3;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 1;
                    }
                }
                else if (mode == 56)
                {
                    // Mode 56 pairs with mode 55 and uses the larger scales.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.7f, 0f, 0.7f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 30;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.7f, 0f, 0.7f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 35;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 40;
                    }
                }
                else if (mode == 57)
                {
                    // Modes 57 and 58 repeat the 55/56 pattern with their own colour.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.8f, 0.5f, 0f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 8;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.8f, 0.5f, 0f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 3;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 1;
                    }
                }
                else if (mode == 58)
                {
                    // Mode 58 uses the larger scales of the pair.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.8f, 0.5f, 0f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 30;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.8f, 0.5f, 0f);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 35;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 40;
                    }
                }
                else if (mode == 59)
                {
                    // Modes 59 and 60 repeat the pattern with their own colour.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1, 0, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 8;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1, 0, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 3;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 1;
                    }
                }
                else if (mode == 60)
                {
                    // Mode 60 uses the larger scales of the pair.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1, 0, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 30;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1, 0, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 35;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 40;
                    }
                }
                else if (mode == 61)
                {
                    // Modes 61 and 62 repeat the pattern with their own colour.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0f, 1, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 8;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0f, 1, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 3;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 1;
                    }
                }
                else if (mode == 62)
                {
                    // Mode 62 uses the larger scales of the pair.
                    if (i == 0)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0f, 1, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 30;
                    }
                    else if (i == 1)
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0f, 1, 1);
                        ((CircleEmitter)emitter).ReleaseColour = col;
                        ((CircleEmitter)emitter).ReleaseScale = 35;
                    }
                    else if (i == 2)
                    {
                        ((CircleEmitter)emitter).ReleaseScale = 40;
                    }
                }
                else if (mode == 63)
                {
                    // Mode 63 sets only angle and length, so release rotation keeps the value the
                    // emitter last had.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).Length = size;
                    }
                }
                else if (mode == 64)
                {
                    // Mode 64 is mode 63 with a colour.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.7f, 0, 0.7f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).Length = size;
                    }
                }
                else if (mode == 65)
                {
                    // Mode 65 shortens the line to size / 1.4 and sets middle scale to size / 4 +
                    // 20. Size 80 gives a length of about 57.1 and a middle scale of 40.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).Length = size/1.4f;
                    }
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size/4 + 20;
                        }
                    }
                }
                else if (mode == 66)
                {
                    // Mode 66 touches only ScaleMergeModifier, setting its merge scale to 1.2
                    // times size (60 for size 50).
                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleMergeModifier))
                        {
                            ((ScaleMergeModifier)emitter.Modifiers[j]).MergeScale = size*1.2f;
                        }
                    }
                }
                else if (mode == 67)
                {
                    // Mode 67 sets a colour and a minimum trigger period of 0.2 on every emitter,
                    // cast to CircleEmitter.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 1f);
                    ((CircleEmitter)emitter).ReleaseColour = col;
                    ((CircleEmitter)emitter).MinimumTriggerPeriod = 0.2f;
                }
                else if (mode == 68)
                {
                    // Mode 68 is the only mode here that also sets a colour variation, together
                    // with size as the middle scale.
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 0.9f, 0.5f);
                    col.Variation = new Vector3(0, 0.2f, 0.2f);
                    ((CircleEmitter)emitter).ReleaseColour = col;

                    for (int j = 0; j < emitter.Modifiers.Count; j++)
                    {
                        if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                        {
                            ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size;
                        }
                    }
                }
                else if (mode == 69)
                {
                    // Mode 69 is mode 63 with a colour.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0f, 1f, 1f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).Length = size;
                    }
                }
                else if (mode == 70)
                {
                    // Mode 70 is mode 63 with a different colour.
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(1, 0f, 0f);
                        ((LineEmitter)emitter).ReleaseColour = col;
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).Length = size;
                    }
                }
                else if (mode == 71)
                {
                    // Mode 71 rotates PolygonEmitters and sets their scale to 1.2, leaving colour
                    // and texture as they were.
                    if (emitter.GetType() == typeof(PolygonEmitter))
                    {
                        ((PolygonEmitter)emitter).Rotation = rotation;
                        ((PolygonEmitter)emitter).Scale = 1.2f;
                    }
                }
                else if (mode == 72)
                {
                    // Global.content.Load runs on every trigger in modes 72 to 74. An XNA
                    // ContentManager returns the asset it already loaded under the same name. The
                    // new texture stays on the emitter for later calls in other modes.
                    if (emitter.GetType() == typeof(PolygonEmitter))
                    {
                        ((PolygonEmitter)emitter).ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/spray001");
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0f, 0.5f, 0f);
                        ((PolygonEmitter)emitter).ReleaseColour = col;
                        ((PolygonEmitter)emitter).Rotation = rotation;
                        ((PolygonEmitter)emitter).Scale = 1.2f;
                    }
                }
                else if (mode == 73)
                {
                    // Mode 73 swaps in a different texture and colour, with the same rotation and
                    // scale as mode 72.
                    if (emitter.GetType() == typeof(PolygonEmitter))
                    {
                        ((PolygonEmitter)emitter).ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/star");
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.4f, 0.1f, 0f);
                        ((PolygonEmitter)emitter).ReleaseColour = col;
                        ((PolygonEmitter)emitter).Rotation = rotation;
                        ((PolygonEmitter)emitter).Scale = 1.2f;
                    }
                }
                else if (mode == 74)
                {
                    // Mode 74 swaps in another texture and colour on the same terms as mode 72.
                    if (emitter.GetType() == typeof(PolygonEmitter))
                    {
                        ((PolygonEmitter)emitter).ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/softclumpy");
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.02f, 0f, 0.02f);
                        ((PolygonEmitter)emitter).ReleaseColour = col;
                        ((PolygonEmitter)emitter).Rotation = rotation;
                        ((PolygonEmitter)emitter).Scale = 1.2f;
                    }
                }
                else if (mode == 75)
                {
                    // Mode 75 uses a larger scale of 2.5 and does not change the texture, so the
                    // emitter keeps the one last assigned, possibly by modes 72 to 74.
                    if (emitter.GetType() == typeof(PolygonEmitter))
                    {
                        VariableFloat3 col = new VariableFloat3();
                        col.Value = new Vector3(0.05f, 0f, 0.05f);
                        ((PolygonEmitter)emitter).ReleaseColour = col;
                        ((PolygonEmitter)emitter).Rotation = rotation;
                        ((PolygonEmitter)emitter).Scale = 2.5f;
                    }
                }
                else if (mode == 76)
                {
                    // Mode 76 repeats mode 5's circle settings, except that emitters from the
                    // third on use half of size plus 20 (70 for size 100). It does not raise the
                    // budget to 1000 and has no cone branch of its own.
                    if (emitter.GetType() == typeof(CircleEmitter))
                    {
                        ((CircleEmitter)emitter).Radius = size/2;
                        // As in mode 5, the first emitter ends with release quantity 3 and a
                        // radius of 70 percent of half the size.
                        if (i == 0)
                        {
                            int quantity = (int)(Global.zoom * 10);
                            if (quantity == 0)
                            {
                                quantity = 1;
                            }
                            ((CircleEmitter)emitter).ReleaseQuantity = quantity;
                            ((CircleEmitter)emitter).Radius = (float)((size / 2) * 0.7f);
                            ((CircleEmitter)emitter).ReleaseQuantity = 3;
                            // Same zoom-dependent middle scale as mode 5: about 154.5 for size 100
                            // at zoom 1.
                            for (int j = 0; j < emitter.Modifiers.Count; j++)
                            {
                                if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                                {
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = (size * 2.7f + 70f) / ((float)Math.Sqrt(Global.zoom) * 2.2f);
                                }
                            }
                        }
                        else if (i == 1)
                        {
                            ((CircleEmitter)emitter).ReleaseQuantity = 8;
                            ((CircleEmitter)emitter).Radius = (float)((size / 2) * 0.75f);
                            // The second emitter matches mode 5's: 8 particles and middle scale
                            // size / 1.2 + 10.
                            for (int j = 0; j < emitter.Modifiers.Count; j++)
                            {
                                if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                                {
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = (size / 1.2f) + 10f;
                                }
                            }
                        }
                        else
                        {
                            ((CircleEmitter)emitter).Radius = (float)((size / 2f) + 20f);
                            // Middle and final scale are both size / 1.2, paired with the wider
                            // radius set just above.
                            for (int j = 0; j < emitter.Modifiers.Count; j++)
                            {
                                if (emitter.Modifiers[j].GetType() == typeof(ScaleInterpolatorModifier))
                                {
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).MiddleScale = size / 1.2f;
                                    ((ScaleInterpolatorModifier)emitter.Modifiers[j]).FinalScale = size / 1.2f;
                                }
                            }
                        }

                    }
                }          
                else if (mode == 77)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 1f, 0f);
                    // Modes 77 to 85 use the base Emitter's ReleaseColour and ParticleTexture, so
                    // they apply to every emitter without a cast.
                    emitter.ReleaseColour = col;
                    // Each of modes 77 to 85 assigns this same texture; only the colour differs
                    // between them.
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 78)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0.5f, 0.5f, 1f);
                    // Mode 78 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 79)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 1, 0.5f);
                    // Mode 79 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 80)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 0f);
                    // Mode 80 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 81)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 1f, 1f);
                    // Mode 81 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 82)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 1f);
                    // Mode 82 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 83)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 0.5f, 0f);
                    // Mode 83 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 84)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0.51f, 0.0f, 1f);
                    // Mode 84 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 85)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 1, 1f);
                    // Mode 85 colour, same texture.
                    emitter.ReleaseColour = col;
                    emitter.ParticleTexture = Global.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles/plusres");
                }
                else if (mode == 86)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 1f, 0f);
                    // Modes 86 to 93 set only the colour on every emitter. The texture stays as it
                    // was, which may be the one modes 77 to 85 assigned earlier.
                    emitter.ReleaseColour = col;
                }
                else if (mode == 87)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 0f, 1f);
                    emitter.ReleaseColour = col;
                }
                else if (mode == 88)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 1, 0.5f);
                    emitter.ReleaseColour = col;
                }
                else if (mode == 89)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 0f);
                    emitter.ReleaseColour = col;
                }
                else if (mode == 90)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0f, 1f, 1f);
                    emitter.ReleaseColour = col;
                }
                else if (mode == 91)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1f, 0f, 1f);
                    emitter.ReleaseColour = col;
                }
                else if (mode == 92)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(1, 0.5f, 0f);
                    emitter.ReleaseColour = col;
                }
                else if (mode == 93)
                {
                    VariableFloat3 col = new VariableFloat3();
                    col.Value = new Vector3(0.51f, 0.0f, 1f);
                    emitter.ReleaseColour = col;
                }
                else
                {
                    //line, rect
                    if (emitter.GetType() == typeof(LineEmitter))
                    {
                        ((LineEmitter)emitter).Angle = rotation;
                        ((LineEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((LineEmitter)emitter).Length = size;
                    }
                    // Rect emitters in the fallback branch are only rotated, with release rotation
                    // a quarter turn behind rotation; size does not change their dimensions.
                    if (emitter.GetType() == typeof(RectEmitter))
                    {
                        ((RectEmitter)emitter).ReleaseRotation = (float)(rotation - MathHelper.PiOver2);
                        ((RectEmitter)emitter).Rotation = rotation;
                    }
                }

                // Cone direction is set in a separate chain after the mode settings. In mode 5,
                // the first emitter points along rotation and the second the opposite way, by
                // adding pi. A cone at any later index keeps its old direction.
                if (mode == 5)
                {
                    if (emitter.GetType() == typeof(ConeEmitter))
                    {
                        // The index counts all emitters, so this applies only when the cone is
                        // itself the first or second emitter of the effect.
                        if (i == 0)
                        {
                            ((ConeEmitter)emitter).Direction = rotation;
                        }
                        else if (i == 1)
                        {
                            ((ConeEmitter)emitter).Direction = rotation + (float)Math.PI;
                        }
                    }
                }
                else if (mode == 9)
                {
                    // Mode 9 sets the same direction as the fallback below.
                    if (emitter.GetType() == typeof(ConeEmitter))
                    {
                        ((ConeEmitter)emitter).Direction = rotation;
                    }
                }
                else
                {
                    // For every other mode, including 76, each ConeEmitter points along rotation,
                    // overwriting modes 25 and 26 with the same value.
                    if (emitter.GetType() == typeof(ConeEmitter))
                    {
                        ((ConeEmitter)emitter).Direction = rotation;
                    }
                }

                // When Global.draw is false, settings and particle positions are still updated,
                // but no particles are released this call.
                if (Global.draw)
                {
                    // Every emitter receives the same position vector, passed by reference as the
                    // emitter's Trigger signature requires.
                    emitter.Trigger(ref position);
                }

                // The index advances for every emitter, including ones a mode skipped by type, so
                // i counts all emitters rather than only circles or lines.
                i++;
            }
            // Once the counter is at zero, whether from the decrement above or because it was
            // already zero on entry, it restarts at 10.
            if (diffCounter == 0)
            {
                diffCounter = 10;
            }
        }
    }
}
