/*
 * Plays the game's music as a background track with three layers that fade in and out over it, all
 * kept in static fields. MainMenu creates the content manager and starts the opening theme.
 * StartGame must come after MainMenu, because it stops that theme and loads every in-game track
 * through the same manager. During play, Mining, Building and Speed and their Stop counterparts
 * are called repeatedly, and each call moves volumes one small step. CheckFlourish lowers the
 * background while a flourish plays and swaps in a random track when the background ends, and
 * GameOver silences every layer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;
using Microsoft.Xna.Framework.Input;

namespace OreSome{
    public static class Music{

        public static SoundEffect tadaFlourish;
        public static SoundEffectInstance tadaFlourishInstance;

        public static SoundEffect dingDongFlourish;
        public static SoundEffectInstance dingDongFlourishInstance;

        public static SoundEffect oreFlourish;
        public static SoundEffectInstance oreFlourishInstance;

        public static SoundEffect drillSong;
        public static SoundEffectInstance drillSongInstance;

        public static SoundEffect speedSong;
        public static SoundEffectInstance speedSongInstance;

        public static SoundEffect gameoverSong;
        public static SoundEffectInstance gameoverSongInstance;

        public static SoundEffect openingSong;
        public static SoundEffectInstance openingSongInstance;

        public static SoundEffect buildSong;
        public static SoundEffectInstance buildSongInstance;

        public static SoundEffect themeSong;
        public static SoundEffect clockworkSong;
        public static SoundEffect themehardSong;
        public static SoundEffect themebrightSong;
        public static SoundEffect themebackSong;
        public static SoundEffect themebrightbackSong;
        public static SoundEffect themehardbackSong;
        public static SoundEffect interludebackSong;
        public static SoundEffect themerockSong;
        public static SoundEffect themerockbackSong;

        /// <summary>
        /// CheckFlourish replaces this reference with a new instance whenever the old one stops, so
        /// a reference taken earlier may point at a finished track.
        /// </summary>
        public static SoundEffectInstance backgroundSongInstance;
        /// <summary>
        /// Every volume is a base level times MusicVolume / 8. At the default of 5 the factor is
        /// 0.625, so the 0.5 background becomes 0.3125 and the 0.75 layer target becomes 0.46875.
        /// </summary>
        public static int MusicVolume = 5;

        public static void MainMenu(ScreenManager m)
        {
            // On the first call the instance is null and the theme starts. Later, the theme is
            // skipped while the game-over song is still playing.
            if (gameoverSongInstance == null || gameoverSongInstance.State != SoundState.Playing)
            {
                // StartGame reuses Global.content to load every in-game track, so this method has
                // to run before StartGame.
                Global.content = new ContentManager(m.Game.Services, "Content");
                Global.content.RootDirectory = "Content";
                openingSong = Global.content.Load<SoundEffect>("Music/Oresome Theme");
                openingSongInstance = openingSong.CreateInstance();
                openingSongInstance.Volume = 0.8f*((float)MusicVolume / 8f);
                openingSongInstance.IsLooped = true;
                openingSongInstance.Play();
            }
        }
        public static void StartGame()
        {
            // openingSongInstance is only assigned in MainMenu, so without that call this line
            // throws. The other layers are null in the first game and are only stopped when a
            // previous game set them.
            openingSongInstance.Stop();
            if(backgroundSongInstance != null)
            {
                backgroundSongInstance.Stop();
            }
            if (drillSongInstance != null)
            {
                drillSongInstance.Stop();
            }
            if (speedSongInstance != null)
            {
                speedSongInstance.Stop();
            }
            if (buildSongInstance != null)
            {
                buildSongInstance.Stop();
            }
            tadaFlourish = Global.content.Load<SoundEffect>("Music/25 Tada");
            tadaFlourishInstance = tadaFlourish.CreateInstance();
            tadaFlourishInstance.Volume = 0.6f * ((float)MusicVolume / 8f);
            tadaFlourishInstance.IsLooped = false;

            dingDongFlourish = Global.content.Load<SoundEffect>("Music/31 Someone at the door");
            dingDongFlourishInstance = dingDongFlourish.CreateInstance();
            dingDongFlourishInstance.Volume = 0.6f * ((float)MusicVolume / 8f);
            dingDongFlourishInstance.IsLooped = false;

            oreFlourish = Global.content.Load<SoundEffect>("Music/27 Filling Up");
            oreFlourishInstance = oreFlourish.CreateInstance();
            oreFlourishInstance.Volume = 0.6f * ((float)MusicVolume / 8f);
            oreFlourishInstance.IsLooped = false;

            gameoverSong = Global.content.Load<SoundEffect>("Music/9 Game Over");
            gameoverSongInstance = gameoverSong.CreateInstance();
            // Game-over and the three layers start silent, so each layer's fade counts up from
            // zero.
            gameoverSongInstance.Volume = 0.0f;
            gameoverSongInstance.IsLooped = false;

            drillSong = Global.content.Load<SoundEffect>("Music/4 Mining Ore");
            drillSongInstance = drillSong.CreateInstance();
            drillSongInstance.Volume = 0.0f;
            drillSongInstance.IsLooped = true;

            speedSong = Global.content.Load<SoundEffect>("Music/13 Journey");
            speedSongInstance = speedSong.CreateInstance();
            speedSongInstance.Volume = 0.0f;
            speedSongInstance.IsLooped = true;

            buildSong = Global.content.Load<SoundEffect>("Music/10 Building");
            buildSongInstance = buildSong.CreateInstance();
            buildSongInstance.Volume = 0.0f;
            buildSongInstance.IsLooped = true;

            themeSong = Global.content.Load<SoundEffect>("Music/1 Theme");
            clockworkSong = Global.content.Load<SoundEffect>("Music/15 Clockwork");
            themehardSong = Global.content.Load<SoundEffect>("Music/16 Theme Hard");
            themebrightSong = Global.content.Load<SoundEffect>("Music/17 Theme Bright");
            themebackSong = Global.content.Load<SoundEffect>("Music/20 Theme Background");
            themebrightbackSong = Global.content.Load<SoundEffect>("Music/19 Theme Bright Background");
            themehardbackSong = Global.content.Load<SoundEffect>("Music/18 Theme Hard Background");
            interludebackSong = Global.content.Load<SoundEffect>("Music/21 Interlude Background");
            themerockSong = Global.content.Load<SoundEffect>("Music/23 Theme Rock");
            themerockbackSong = Global.content.Load<SoundEffect>("Music/24 Theme Rock Background");


            backgroundSongInstance = themeSong.CreateInstance();
            backgroundSongInstance.Volume = 0.5f * ((float)MusicVolume / 8f);
            // The background is not looped, so it ends on its own and CheckFlourish then replaces
            // it.
            backgroundSongInstance.IsLooped = false;
            backgroundSongInstance.Play();
        }

        public static void Mining()
        {
            // Marks mining as active so StopBuilding and StopSpeed keep the background low while
            // drilling.
            mine = true;
            // The background drops 0.01 per call until it is at or under the floor, which is
            // 0.03125 at the default setting.
            if (backgroundSongInstance.Volume > 0.05f*((float)MusicVolume / 8f))
            {
                backgroundSongInstance.Volume -= 0.01f;
            }
            // The drill rises 0.01 per call. At the default setting it passes 0.46875 after about
            // 47 calls, and the else branch then pins it to exactly that target.
            if (drillSongInstance.Volume < 0.75f * ((float)MusicVolume / 8f))
            {
                drillSongInstance.Volume += 0.01f;
            }
            else
            {
                drillSongInstance.Volume = 0.75f * ((float)MusicVolume / 8f);
            }
            if (drillSongInstance.State == SoundState.Stopped || drillSongInstance.State == SoundState.Paused)
            {
                drillSongInstance.Play();
            }
        }
        public static void StopMining()
        {
            mine = false;
            // The background comes back only when no other layer is active; otherwise that layer's
            // own stop method brings it back later.
            if(!speed && !build)
            {
                if (backgroundSongInstance.Volume < 0.5f * ((float)MusicVolume / 8f))
                {
                    backgroundSongInstance.Volume += 0.01f;
                }
            }
            // Fades 0.01 per call, and at or under the floor snaps to exactly 0 so the equality
            // test below can pause it.
            if (drillSongInstance.Volume > 0.05f * ((float)MusicVolume / 8f))
            {
                drillSongInstance.Volume -= 0.01f;
            }
            else
            {
                drillSongInstance.Volume = 0f;
            }
            if (drillSongInstance.Volume == 0f)
            {
                drillSongInstance.Pause();
            }
        }
        /// <summary>
        /// Active flags for the three layers. Each stop method reads them to decide whether the
        /// background may rise.
        /// </summary>
        private static bool mine = false;
        private static bool speed = false;
        private static bool build = false;
        public static void Building()
        {
            // Every call resets a hold of 600 that StopBuilding must drain before the build layer
            // can fade, so short gaps between calls do not cut the layer off.
            buildCount = 600;
            build = true;
            // The background falls in steps of 0.05 times the scale, 0.03125 at the default, which
            // is faster than the mining fade.
            if (backgroundSongInstance.Volume > 0.05f * ((float)MusicVolume / 8f))
            {
                backgroundSongInstance.Volume -= 0.05f * ((float)MusicVolume / 8f);
            }
            // The drill layer is cut to silence at once, not faded, and it is not paused here.
            drillSongInstance.Volume = 0f;

            // At the default the build layer climbs 0, 0.15625, 0.3125, 0.46875 over three calls.
            // These sums are exact in binary, so the fourth call's clamp leaves exactly the target
            // that StopBuilding compares with ==.
            if (buildSongInstance.Volume < 0.75f * ((float)MusicVolume / 8f))
            {
                buildSongInstance.Volume += 0.25f * ((float)MusicVolume / 8f);
            }
            else
            {
                buildSongInstance.Volume = 0.75f * ((float)MusicVolume / 8f);
            }
            if (buildSongInstance.State == SoundState.Stopped || buildSongInstance.State == SoundState.Paused)
            {
                buildSongInstance.Play();
            }
        }
        private static int buildCount = 0;
        private static int speedCount = 0;
        public static void StopBuilding()
        {
            // While the hold remains and the layer sits exactly at its target, each call takes 2
            // off the count, so a full hold of 600 lasts 300 calls. After the first fade step the
            // volume is off target, so this test fails and the fade continues whatever the count.
            if (buildCount > 0 && buildSongInstance.Volume == 0.75f * ((float)MusicVolume / 8f))
            {
                buildCount--;
                buildCount--;
            }
            else
            {
                // build is cleared only when the fade begins, so during the hold the other stop
                // methods still treat building as active.
                build = false;
                if (!mine && !speed)
                {
                    if (backgroundSongInstance.Volume < 0.5f * ((float)MusicVolume / 8f))
                    {
                        backgroundSongInstance.Volume += 0.01f;
                    }
                }
                if (buildSongInstance.Volume > 0.05f * ((float)MusicVolume / 8f))
                {
                    buildSongInstance.Volume -= 0.01f;
                }
                else
                {
                    buildSongInstance.Volume = 0f;
                }
                if (buildSongInstance.Volume == 0f)
                {
                    buildSongInstance.Pause();
                }
            }
        }
        public static void Speed()
        {
            // While its layer is silent, the first 600 calls only count up, and the layer starts
            // on call 601. Only StopSpeed lowers speedCount, so this wait returns only after
            // StopSpeed has drained the count below 600.
            if (speedCount < 600 && speedSongInstance.Volume == 0f)
            {
                speedCount++;
            }
            else
            {
                speed = true;
                if (backgroundSongInstance.Volume > 0.05f * ((float)MusicVolume / 8f))
                {
                    backgroundSongInstance.Volume -= 0.05f * ((float)MusicVolume / 8f);
                }

                if (speedSongInstance.Volume < 0.75f * ((float)MusicVolume / 8f))
                {
                    speedSongInstance.Volume += 0.01f;
                }
                else
                {
                    speedSongInstance.Volume = 0.75f * ((float)MusicVolume / 8f);
                }
                if (speedSongInstance.State == SoundState.Stopped || speedSongInstance.State == SoundState.Paused)
                {
                    speedSongInstance.Play();
                }
            }
        }
        public static void StopSpeed()
        {
            // This hold works like the one in StopBuilding: 2 comes off per call while the layer
            // is at its target, so a count of 600 takes 300 calls to drain.
            if (speedCount > 0 && speedSongInstance.Volume == 0.75f * ((float)MusicVolume / 8f))
            {
                speedCount--;
                speedCount--;
            }
            else
            {
                speed = false;
                if (!mine && !build)
                {
                    if (backgroundSongInstance.Volume < 0.5f * ((float)MusicVolume / 8f))
                    {
                        backgroundSongInstance.Volume += 0.01f;
                    }
                }
                if (speedSongInstance.Volume > 0.05f * ((float)MusicVolume / 8f))
                {
                    speedSongInstance.Volume -= 0.01f;
                }
                else
                {
                    speedSongInstance.Volume = 0f;
                }
                if (speedSongInstance.Volume == 0f)
                {
                    speedSongInstance.Pause();
                }
            }
        }
        public static void GameOver()
        {
            // The layers are silenced but not stopped or paused. The game-over song is not looped,
            // so it plays once.
            speedSongInstance.Volume = 0f;
            buildSongInstance.Volume = 0f;
            drillSongInstance.Volume = 0f;
            backgroundSongInstance.Volume = 0f;
            gameoverSongInstance.Volume = 0.75f * ((float)MusicVolume / 8f);
            if (gameoverSongInstance.State == SoundState.Stopped || gameoverSongInstance.State == SoundState.Paused)
            {
                gameoverSongInstance.Play();
            }
        }
        /// <summary>
        /// Set by the three flourish methods and read by CheckFlourish to lower the background.
        /// </summary>
        private static bool flourishing = false;
        public static void Tada()
        {
            // The flourish instances are created in StartGame, so these methods need StartGame to
            // have run first.
            tadaFlourishInstance.Play();
            flourishing = true;
        }
        public static void DingDong()
        {
            dingDongFlourishInstance.Play();
            flourishing = true;
        }
        public static void Ore()
        {
            oreFlourishInstance.Play();
            flourishing = true;
        }
        public static void CheckFlourish()
        {
            // Only the tada instance's state clears the flag, and this happens before the check
            // below in the same call.
            if (tadaFlourishInstance.State != SoundState.Playing)
                flourishing = false;
            if (flourishing)
            {
                // Holds the background at 0.2 times the scale, 0.125 at the default. Nothing here
                // raises it again; only the Stop methods' 0.01 steps do.
                backgroundSongInstance.Volume = 0.2f * ((float)MusicVolume / 8f);
            }

            if (backgroundSongInstance.State == SoundState.Stopped)
            {
                // Next(0, 10) returns 0 through 9, one value for each of the ten tracks loaded in
                // StartGame, each equally likely.
                Random r = new Random();
                int num = r.Next(0, 10);
                if (num == 0)
                {
                    backgroundSongInstance = themeSong.CreateInstance();
                }
                else if (num == 1)
                {
                    backgroundSongInstance = clockworkSong.CreateInstance();
                }
                else if (num == 2)
                {
                    backgroundSongInstance = themehardSong.CreateInstance();
                }
                else if (num == 3)
                {
                    backgroundSongInstance = themebrightSong.CreateInstance();
                }
                else if (num == 4)
                {
                    backgroundSongInstance = themebackSong.CreateInstance();
                }
                else if (num == 5)
                {
                    backgroundSongInstance = themebrightbackSong.CreateInstance();
                }
                else if (num == 6)
                {
                    backgroundSongInstance = themehardbackSong.CreateInstance();
                }
                else if (num == 7)
                {
                    backgroundSongInstance = interludebackSong.CreateInstance();
                }
                else if (num == 8)
                {
                    backgroundSongInstance = themerockSong.CreateInstance();
                }
                else if (num == 9)
                {
                    backgroundSongInstance = themerockbackSong.CreateInstance();
                }
                // The new track starts at the normal background level and is also not looped, so
                // this branch runs again when it ends.
                backgroundSongInstance.Volume = 0.5f * ((float)MusicVolume / 8f);
                backgroundSongInstance.Play();      
            }
        }
    }
}
