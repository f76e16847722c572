/*
 * Drives the end-of-game screen as a three-step state machine. Update moves state from 0 to 1 once
 * GameManager.StateTimer reaches half a second, then on each fresh A or Start press moves it from
 * 1 to 2 and from 2 into Play. Draw shows nothing in state 0, a portrait with a closing message in
 * state 1, and totals summed from save data in state 2. Both methods do nothing unless the game
 * state is EndGame. ChangeGameState zeroes the timer, fades, plays a menu sound and calls
 * ResetState, which returns state to 0 and marks both buttons as already held.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ninja_Desktop
{
    /// <summary>
    /// Screen shown once Game is Completed to compute/give some statistics about your time and game globally.
    /// </summary>
    public class ScreenEndGame : GameScreen {
        /// <summary>
        /// Step of the screen: 0 waiting, 1 message, 2 statistics. Update is the only method that
        /// advances it, and ResetState sets it back to 0.
        /// </summary>
        int state;

        #region Base methods

        public ScreenEndGame() {
        }

        public override void Update(GameTime _gameTime) {
            // Get the time since the last Update() call.
            float _time = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            // This screen is not the current screen, exit
            if (GameManager.GetGameState != GameManager.GState.EndGame) {
                return;
            }

            // If screen is the current screen.
            if (state == 0) {
                // ChangeGameState zeroes StateTimer, so the screen ignores input and draws nothing
                // for its first 0.5 seconds. Returning here also skips updating the was-pressed
                // flags, so they keep the true values set by ResetState.
                if (GameManager.StateTimer >= 0.5f && state == 0) {
                    state = 1;
                }
                else {
                    return;
                }
            }

            /*
             * Start of menu-controlling code.
             */

            start1Pressed = false;
            // Both flags are recomputed every frame. backPressed is only cleared here, so
            // wasBackPressed ends up false after the first processed frame.
            backPressed = false;

            // A press of A and a press of Start count as the same confirm action.
            if (InputManager.IsAnyPressingA(true) || InputManager.IsAnyPressingStart(true)) {
                start1Pressed = true;
            }

            // If player has pressed start.
            if (!wasStart1Pressed && start1Pressed) {
                // Select selected.
                if (state == 1) {
                    // Edge detection: the button must be down this frame and up the last one, so a
                    // held button advances one step only. For example, holding A moves state from
                    // 1 to 2 but not on into Play.
                    state = 2;
                }
                else if (state == 2) {
                    // Leaving goes through ChangeGameState, which sets state back to 0, so the
                    // next visit to EndGame starts from the delay again.
                    ChangeGameState(GameManager.GState.Play);
                    // Returning skips the flag copy below; ResetState has already set both
                    // was-flags to true.
                    return;
                }
            }

            // Kept for the next frame's edge check.
            wasStart1Pressed = start1Pressed;
            wasBackPressed = backPressed;
            // End of menu-controlling code.
        }

        public override void Draw() {
            // This screen is not the current screen, exit
            if (GameManager.GetGameState != GameManager.GState.EndGame) {
                return;
            }

            if (state == 0) {
                return;
            }

            // Screen Overlay.
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);

            // Horizontal offset added to every message line. At 0 the lines start exactly at the
            // left edge of the centred reference line.
            int b = 0;

            if (state == 1) {
                RenderingManager.GameSheets[0].DrawSprite("portrait_master0", new Vector2(RenderingManager.ScreenCenter.X, RenderingManager.ScreenCenter.Y - 56), RenderingManager.ColorHud0);
                // The width of this reference line sets one shared left margin, so the five
                // message lines are left-aligned as a block centred on the screen rather than each
                // centred on its own.
                hudStringSize = RenderingManager.HudFonts[0].MeasureString("YOU NOW MASTER THE ART AND SKILLS OF ");

                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "IGA VILLAGE MASTER:", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2 + b, RenderingManager.ScreenCenter.Y + 0), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "CONGRATULATIONS HANZO, YOU'VE LEARNED BY", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2 + b, RenderingManager.ScreenCenter.Y + 32), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "YOURSELF THE ONLY LESSON A MASTER CANNOT ", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2 + b, RenderingManager.ScreenCenter.Y + 48), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "TEACH. YOU'VE MASTERED THE NINJUTSU'S ", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2 + b, RenderingManager.ScreenCenter.Y + 64), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "DARKEST PATH AND BECAME A TRUE WARRIOR!", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2 + b, RenderingManager.ScreenCenter.Y + 80), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
            }

            if (state == 2) {
                hudString = "CONGRATULATIONS";
                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2, RenderingManager.ScreenCenter.Y - 64), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

                // Time.
                TimeSpan time = new TimeSpan();
                // Loops from index 1, skipping slot 0, over as many slots as Unlocked has. Each
                // Time is in seconds and is cut to whole milliseconds, e.g. 12.3456 becomes 12345
                // ms.
                for (int i = 1; i < SaveManager.Data.Unlocked.Length; i++) {
                    time = time.Add(TimeSpan.FromMilliseconds((int)(SaveManager.Data.ScoresCurrent[i].Time * 1000d)));
                }
                // Shows the whole minutes, hours included, then the seconds and milliseconds
                // components. For example, 125.5 s in total reads "02:05:500".
                hudString = "TOTAL TIME: " + ((int)time.TotalMinutes).ToString("00") + ":" + time.Seconds.ToString("00") + ":" + time.Milliseconds.ToString("000");
                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2, RenderingManager.ScreenCenter.Y - 16), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

                // Torches
                float torchScore = 0;
                for (int i = 1; i < SaveManager.Data.Unlocked.Length; i++) {
                    torchScore += SaveManager.Data.ScoresCurrent[i].Percent;
                }
                // Divides by the number of ScoresCurrent slots less slot 0. For example, percents
                // 100, 50 and 0 over three slots give 150 / 3 = 50, shown as "050%" after
                // truncation.
                torchScore = torchScore / (SaveManager.Data.ScoresCurrent.Length - 1);
                hudString = "TOTAL TORCHES: " + ((int)torchScore).ToString("000") + "%";

                // Reuses the hudStringSize measured for the time line, so this line and the deaths
                // line start at the same x as the time line.
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2, RenderingManager.ScreenCenter.Y - 32), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

                // Deaths
                int deaths = 0;
                for (int i = 1; i < SaveManager.Data.Unlocked.Length; i++) {
                    // Sums Life over the same slots as the other totals and shows it as a plain
                    // integer.
                    deaths += SaveManager.Data.ScoresCurrent[i].Life;
                }
                hudString = "TOTAL DEATHS: " + deaths;
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2, RenderingManager.ScreenCenter.Y), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


                // Gracias por jugar.
                hudString = "THANK YOU FOR PLAYING";
                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2, RenderingManager.ScreenCenter.Y + 64), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }

            // Version Number.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("0.9");
            // Drawn in every state except 0. It is right-aligned with an 8-pixel margin inside the
            // virtual screen width, in ColorHud1 at 20% strength.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "0.9", new Vector2(RenderingManager.ScreenSizeVirtual.X - hudStringSize.X - 8, RenderingManager.ScreenCenter.Y + 108), RenderingManager.ColorHud1 * 0.2f, RenderingManager.ColorHudShadow1);
            // FPS
            if (SaveManager.Data.ShowFPS) {
                // Math.Round turns the average frame rate into a whole number. It is placed 24
                // pixels from the right edge without measuring its width.
                hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond).ToString();
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }
        }

        public override void ResetState() {
            // Treating both buttons as already held means a press must be released and made again
            // before it counts.
            wasStart1Pressed = true;
            wasBackPressed = true;
            state = 0;
        }

        public override void ChangeGameState(GameManager.GState _gState) {
            GameManager.SetGameState = _gState;
            // Zeroing the timer restarts the 0.5 second delay that Update checks while state is 0.
            GameManager.StateTimer = 0;
            ScreenManager.FadeIn(0.2f);

            if (_gState == GameManager.GState.PressStart) {
                // Music is stopped here only for a move to PressStart. A move to Play, which is
                // the one Update makes, does not stop it here.
                AudioManager.StopMusic();
            }

            AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);

            // Runs last, so this screen is back in state 0 with held-button flags for its next
            // visit.
            ResetState();
        }

        #endregion
    }
}
