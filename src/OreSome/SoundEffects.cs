/*
 * Game sounds live here as shared static state. StartGame loads them through Global.content and
 * must run before the other methods, which use the loaded instances. The engine, deep engine and
 * beam are looped instances that start silent. Calling their start or stop method each frame moves
 * volume 0.01 per call toward a target, or down to zero and a pause. One-shot effects get a fresh
 * instance on each play, and that instance stays in lEffects until CleanupEffects removes it once
 * stopped. Every volume scales with EffectVolume / 8.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ruminate.GUI.Content;
using Ruminate.GUI.Framework;
using Ruminate.Utils;

namespace OreSome
{
	public static class SoundEffects {
		public static SoundEffect engine;
		public static SoundEffectInstance engineInstance;

		public static SoundEffect enginedeep;
		public static SoundEffectInstance enginedeepInstance;

		public static SoundEffect beam;
		public static SoundEffectInstance beamInstance;

		public static SoundEffect boom;

		public static SoundEffect hardpointOn;
		public static SoundEffect hardpointOff;

		public static SoundEffect menuOpen,menuClose;

		public static SoundEffect drop;
		public static SoundEffectInstance dropInstance;

		public static SoundEffect oreTone;

		public static List<SoundEffectInstance> lEffects = new List<SoundEffectInstance>();

		/// <summary>
		/// The default 5 gives a scale of 0.625, so the deep engine peaks at 0.8 × 0.625 = 0.5. A
		/// level above 10 pushes that peak past 1.
		/// </summary>
		public static int EffectVolume=5;
		
		public static void StartGame()
		{
			// Without content, nothing loads and the instances stay as they were, which is null on
			// the first run.
			if (Global.content != null)
			{
				enginedeep = Global.content.Load<SoundEffect>("Effects/enginedeep");
				enginedeepInstance = enginedeep.CreateInstance();
				// Looped instances are not played here. Engine, EngineDeep and Beam fade them in
				// and start them.
				enginedeepInstance.Volume = 0;
				enginedeepInstance.IsLooped = true;
				
				engine = Global.content.Load<SoundEffect>("Effects/engine");
				engineInstance = engine.CreateInstance();
				engineInstance.Volume = 0;
				engineInstance.IsLooped = true;
				
				beam = Global.content.Load<SoundEffect>("Effects/beam");
				beamInstance = beam.CreateInstance();
				beamInstance.Volume = 0;
				beamInstance.IsLooped = true;


				boom = Global.content.Load<SoundEffect>("Effects/bang");

				hardpointOn = Global.content.Load<SoundEffect>("Effects/hardpointOn");
				hardpointOff = Global.content.Load<SoundEffect>("Effects/hardpointOff");

				menuOpen= Global.content.Load<SoundEffect>("Effects/openmenu");
				menuClose = Global.content.Load<SoundEffect>("Effects/closemenu");

				drop = Global.content.Load<SoundEffect>("Effects/drop");
				dropInstance = drop.CreateInstance();
				// This volume is fixed at load time, so later changes to EffectVolume do not reach
				// it.
				dropInstance.Volume = 0.9f * ((float)EffectVolume / 8);
				dropInstance.IsLooped = false;


				oreTone = Global.content.Load<SoundEffect>("Effects/oreTone");
				
				// Replacing the list drops references to any effects started before this call.
				lEffects = new List<SoundEffectInstance>();
			}
		}

		public static void Engine()
		{
			// At EffectVolume 5 the target is 0.3125, so it takes about 32 calls from 0 to reach
			// it. The else branch also lowers the volume if EffectVolume was reduced.
			if (engineInstance.Volume < 0.5f * ((float)EffectVolume / 8))
				engineInstance.Volume += 0.01f;
			else
				engineInstance.Volume = 0.5f * ((float)EffectVolume / 8);

			if (engineInstance.State == SoundState.Paused || engineInstance.State == SoundState.Stopped)
				engineInstance.Play();
		}

		public static void StopEngine()
		{
			// Once the volume falls below 0.05 of the scale (0.03125 at EffectVolume 5), it snaps
			// to 0. The loop is then paused, not stopped.
			if (engineInstance.Volume > 0.05f * ((float)EffectVolume / 8))
				engineInstance.Volume -= 0.01f;
			else
				engineInstance.Volume = 0;

			if (engineInstance.Volume == 0)
				engineInstance.Pause();
		}

		public static void EngineDeep()
		{
			if (enginedeepInstance.Volume < 0.8f * ((float)EffectVolume / 8))
				enginedeepInstance.Volume += 0.01f;
			else
				enginedeepInstance.Volume = 0.8f * ((float)EffectVolume / 8);

			if (enginedeepInstance.State == SoundState.Paused || enginedeepInstance.State == SoundState.Stopped)
				enginedeepInstance.Play();
		}

		public static void StopEngineDeep()
		{
			if (enginedeepInstance.Volume > 0.05f * ((float)EffectVolume / 8))
				enginedeepInstance.Volume -= 0.01f;
			else
				enginedeepInstance.Volume = 0;

			if (enginedeepInstance.Volume == 0)
				enginedeepInstance.Pause();
		}

		public static void Beam()
		{
			if (beamInstance.Volume < 0.3f * ((float)EffectVolume / 8))
				beamInstance.Volume += 0.01f;
			else
				beamInstance.Volume = 0.3f * ((float)EffectVolume / 8);

			if (beamInstance.State == SoundState.Paused || beamInstance.State == SoundState.Stopped)
				beamInstance.Play();
		}

		public static void StopBeam()
		{
			if (beamInstance.Volume > 0.05f * ((float)EffectVolume / 8))
				beamInstance.Volume -= 0.01f;
			else
				beamInstance.Volume = 0;

			if (beamInstance.Volume == 0)
				beamInstance.Pause();
		}

		public static void PlayEffect(SoundEffect eff, Vector2 loc)
		{
			// The effect plays only when the position, offset by the camera, is inside the
			// viewport extent divided by zoom. Otherwise nothing plays and nothing is added to
			// lEffects.
			if (loc.X + Global.cameraPosition.X > -Global.cameraPosition.X && loc.X + Global.cameraPosition.X < -Global.cameraPosition.X + Global.graphics.GraphicsDevice.Viewport.Width / Global.zoom &&
				 loc.Y + Global.cameraPosition.Y > -Global.cameraPosition.Y && loc.Y + Global.cameraPosition.Y < -Global.cameraPosition.Y + Global.graphics.GraphicsDevice.Viewport.Height / Global.zoom)
			{
				SoundEffectInstance e = eff.CreateInstance();
				e.Volume = 0.5f * ((float)EffectVolume / 8);
				e.IsLooped = false;
				e.Play();
				lEffects.Add(e);
			}

		}

		public static void PlayEffect(SoundEffect eff)
		{
			SoundEffectInstance e = eff.CreateInstance();
			e.Volume = 0.5f * ((float)EffectVolume / 8);
			e.IsLooped = false;
			e.Play();
			lEffects.Add(e);
		}

		public static void CleanupEffects()
		{
			// The loop walks backwards so that RemoveAt does not shift entries not yet checked.
			for (int i = lEffects.Count-1; i >= 0; i--)
			{
				if (lEffects[i].State == SoundState.Stopped)
				{
					lEffects.RemoveAt(i);
				}
			}
		}

	}
}
