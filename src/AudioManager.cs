/*
 * Loads a fixed set of sound effects once, then plays them by enum value, scaled by the saved SFX
 * volume. Each effect is throttled by its own timer, so a request made while it is still sounding
 * is dropped unless a tolerance allows a restart. Init must run first, since it fills every SFX
 * field from the content manager. Update must then be called each frame with elapsed seconds so
 * the timers advance and the playing flags clear. Music is handled separately through the static
 * MediaPlayer, whose volume and playback state the music methods change directly.
 */
namespace Ninja_Desktop
{
    // Handles Audio
    public static class AudioManager
    {
        private static Microsoft.Xna.Framework.Content.ContentManager content;
        private static Microsoft.Xna.Framework.Media.Song music_Menu, music_Stage, music_Logo;
        /// <summary>
        /// Each SFX is a mutable struct held in its own static field. Play and Update are called on
        /// the field itself, so their changes to Timer and IsPlaying persist. Copying one into a
        /// local and calling Play there would leave the stored timer untouched.
        /// </summary>
        private static SFX
            sfx_Menu_Move, sfx_Menu_Change, sfx_Menu_Back, sfx_Menu_Error,
             sfx_Logo_BRIRIVO,
            sfx_Player_Born, sfx_Player_Die, sfx_Player_Jump, sfx_Player_Slash, sfx_Player_Roll,
            sfx_Invincible,
            sfx_Lever,
            sfx_Torch,
            sfx_Kunai,
            sfx_Finish;
        /// <summary>
        /// Sound_None is a no-op value: Play accepts it, plays nothing and only logs it.
        /// </summary>
        public enum Sounds
        {
            Music_Menu, Music_Stage, Music_Logo,
            Sound_Menu_Move, Sound_Menu_Change, Sound_Menu_Back, Sound_Menu_Error,
            Sound_Logo_BRIRIVO,
            Sound_Player_Born, Sound_Player_Die, Sound_Player_Jump, Sound_Player_Slash, Sound_Player_Roll,
            Sound_Invincible,
            Sound_Lever, Sound_Torch, Sound_Kunai,
            Sound_Finish, Sound_None
        }
        // Init.
        public static void Init(Microsoft.Xna.Framework.Content.ContentManager _content)
        {
            // Every SFX starts idle with a zero timer, so its first Play request is never
            // throttled.
            content = _content;
            // Asset names are relative to the content manager's root directory. A missing asset
            // makes Load throw, and Init stops partway, leaving the later fields unset.
            sfx_Menu_Move = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Menu_move"), Timer = 0, IsPlaying = false };
            sfx_Menu_Change = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Menu_Change"), Timer = 0, IsPlaying = false };
            sfx_Menu_Back = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Menu_back"), Timer = 0, IsPlaying = false };
            sfx_Menu_Error = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Menu_error"), Timer = 0, IsPlaying = false };

            sfx_Logo_BRIRIVO = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Logo_EvraNorStudio"), Timer = 0, IsPlaying = false };

            sfx_Player_Born = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Born0"), Timer = 0, IsPlaying = false };
            sfx_Player_Die = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Die0"), Timer = 0, IsPlaying = false };
            sfx_Player_Jump = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Jump1"), Timer = 0, IsPlaying = false };
            sfx_Player_Slash = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Slash0"), Timer = 0, IsPlaying = false };
            sfx_Player_Roll = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Roll0"), Timer = 0, IsPlaying = false };

            sfx_Invincible = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Invincible0"), Timer = 0, IsPlaying = false };
            
            sfx_Lever = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Lever0"), Timer = 0, IsPlaying = false };
            sfx_Torch = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Torch0"), Timer = 0, IsPlaying = false };

            sfx_Kunai = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Kunai0"), Timer = 0, IsPlaying = false };

            sfx_Finish = new SFX { Sound = content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sounds/Finish0"), Timer = 0, IsPlaying = false };
        }
        // Play audio
        public static void Play(Sounds? _sound, bool _restart)
        {
            // Each case multiplies the saved SFX volume by 0.2, so a VolumeSFX of 1 plays at 0.2
            // and 0.5 plays at 0.1. A volume of zero or below skips the call entirely.
            switch (_sound)
            {
                case Sounds.Sound_None:
                    {
                        break;
                    }
                // Menu sounds pass a tolerance of 1 second. Any clip 1 second long or shorter then
                // has a threshold of zero or less, so it restarts on every request. A 1.5 s clip
                // could restart 0.5 s after it began.
                case Sounds.Sound_Menu_Move:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Menu_Move.Play(0.2f * SaveManager.Data.VolumeSFX, 1f);
                        break;
                    }
                case Sounds.Sound_Menu_Change:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Menu_Change.Play(0.2f * SaveManager.Data.VolumeSFX, 1f);
                        break;
                    }
                case Sounds.Sound_Menu_Back:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Menu_Back.Play(0.2f * SaveManager.Data.VolumeSFX, 1f);
                        break;
                    }
                case Sounds.Sound_Menu_Error:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Menu_Error.Play(0.2f * SaveManager.Data.VolumeSFX, 1f);
                        break;
                    }

                // From here on the tolerance is 0, so a repeat request is ignored until the clip's
                // full duration has passed since it last started.
                case Sounds.Sound_Logo_BRIRIVO:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Logo_BRIRIVO.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }


                case Sounds.Sound_Player_Born:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Player_Born.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }
                case Sounds.Sound_Player_Die:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Player_Die.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }
                case Sounds.Sound_Player_Jump:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Player_Jump.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }
                case Sounds.Sound_Player_Slash:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Player_Slash.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }
                case Sounds.Sound_Player_Roll:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Player_Roll.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }

                case Sounds.Sound_Invincible:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Invincible.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }

                case Sounds.Sound_Lever:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Lever.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }
                case Sounds.Sound_Torch:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Torch.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }

                case Sounds.Sound_Kunai:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Kunai.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }

                case Sounds.Sound_Finish:
                    {
                        if (SaveManager.Data.VolumeSFX > 0)
                            sfx_Finish.Play(0.2f * SaveManager.Data.VolumeSFX, 0f);
                        break;
                    }
            }
            // Logging happens for every call, including Sound_None and requests that were muted or
            // throttled.
            Ninja_Desktop.Helpers.Logger.log(Helpers.Log_Type.INFO, _sound.ToString());
        }
        // Play audio
        public static void Play(Sounds? _sound)
        {
            // A null sound is dropped here without logging, unlike the two-argument overload,
            // which logs a null as an empty string.
            if (_sound != null)
                Play(_sound, false);
        }
        // Set Music Volume
        public static void SetMusicVolume(float _volume)
        {
            // The passed volume is scaled by 0.1, so a value of 5 sets MediaPlayer.Volume to 0.5
            // and 10 gives full volume.
            Microsoft.Xna.Framework.Media.MediaPlayer.Volume = 0.1f * _volume;
        }
        public static void StopMusic()
        {
            Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
        }
        public static void PauseMusic()
        {
            Microsoft.Xna.Framework.Media.MediaPlayer.Pause();
        }
        public static void ResumeMusic()
        {
            Microsoft.Xna.Framework.Media.MediaPlayer.Resume();
        }
        public static void Update(float _timeDelta)
        {
            // Every SFX must be advanced here. One left out would keep IsPlaying true forever
            // after its first play, and with tolerance 0 it could never play again.
            sfx_Menu_Move.Update(_timeDelta);
            sfx_Menu_Change.Update(_timeDelta);
            sfx_Menu_Back.Update(_timeDelta);
            sfx_Menu_Error.Update(_timeDelta);

            sfx_Logo_BRIRIVO.Update(_timeDelta);

            sfx_Player_Born.Update(_timeDelta);
            sfx_Player_Die.Update(_timeDelta);
            sfx_Player_Jump.Update(_timeDelta);
            sfx_Player_Slash.Update(_timeDelta);
            sfx_Player_Roll.Update(_timeDelta);

            sfx_Invincible.Update(_timeDelta);

            sfx_Lever.Update(_timeDelta);
            sfx_Torch.Update(_timeDelta);

            sfx_Kunai.Update(_timeDelta);

            sfx_Finish.Update(_timeDelta);
        }
        // SFX struct
        private struct SFX
        {
            public Microsoft.Xna.Framework.Audio.SoundEffect Sound;
            public float Timer;
            public bool IsPlaying;
            /// <summary>
            /// Plays when the clip is idle or its timer has reached its duration minus _tolerance.
            /// Example: a 0.4 s clip with tolerance 0, started at Timer 0, is refused until Update
            /// has added at least 0.4 s. A successful play resets Timer and sets IsPlaying.
            /// </summary>
            public void Play(float _volume, float _tolerance)
            {
                if (!IsPlaying || Timer >= (float)Sound.Duration.TotalSeconds - _tolerance)
                {
                    // Pitch and pan are fixed at 0, so only volume varies between calls. Each call
                    // starts a new fire-and-forget instance, so overlapping plays are possible
                    // whenever the throttle lets them through.
                    Sound.Play(_volume, 0, 0);
                    IsPlaying = true;
                    Timer = 0;
                }
            }
            public void Update(float _time)
            {
                // Before Init runs, every Sound is null, so calling Update then does nothing.
                if (Sound == null) return;
                Timer += _time;
                // The test is strictly greater than the duration, so IsPlaying clears on the first
                // update after the clip's length has been exceeded. Example: for a 0.4 s clip
                // updated every 0.06 s, it clears at 0.42 s.
                if (Timer > (float)Sound.Duration.TotalSeconds) IsPlaying = false;
            }
        }
    }
}
