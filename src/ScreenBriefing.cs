/*
 * Shows a timed two-page briefing text and then hands control to the arcade state. Update and Draw
 * both do nothing unless the game state is Briefing. They share the private state field: Update
 * moves it from 0 (hidden, waiting) to 1 and 2 when StateTimer passes a threshold or on a fresh
 * A/Start press, and Draw picks the text page from it. Leaving goes through ChangeGameState, which
 * zeroes StateTimer and calls ResetState, so state is back to 0 for the next visit before
 * GameManager.LoadNextLevel runs.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ninja_Desktop
{
    /// <summary>
    /// Pantalla del briefing.
    /// </summary>
    public class ScreenBriefing : GameScreen
    {
        /// <summary>
        /// Briefing step shared by Update and Draw: 0 draws nothing and ignores input, while 1 and
        /// 2 select which text page is drawn. ResetState puts it back to 0.
        /// </summary>
        private int state;






        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenBriefing() : base() { }





        /// <summary>
        /// Actualiza los procesos en esta pantalla.
        /// </summary>
        /// <param name="_gameTime">El GameTime.</param>
        public override void Update(GameTime _gameTime)
        {
            // Tiempo transcurrido desde el último update en segundos
            float elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            /* ---------------------------------------------------------------------------- */

            // No hacer nada si el estado del juego no es actualizado en esta pantalla
            if (GameManager.GetGameState != GameManager.GState.Briefing) { return; }


            // scan the time of each state of briefing selection//
            if (state == 0)
            {
                // StateTimer is not reset between steps, so all thresholds (2, 16, 30) count from
                // entering Briefing. Once the timer reaches 2 the step becomes 1, and the same
                // frame goes on into the input check below.
                if (GameManager.StateTimer >=2 && state == 0){
                    state = 1;
                }else
                {
                    // Returning here also skips the edge-tracking update at the end, so
                    // wasStart1Pressed keeps the true set by ResetState. A button held since the
                    // previous screen therefore cannot skip page 1 as soon as it appears.
                    return;
                }
            }
            else if(GameManager.StateTimer >= 16 && state == 1)
            {
                // Timed advance. If this same frame also brings a fresh press, the check below
                // already sees step 2 and leaves the screen at once.
                state = 2;
            }else if (GameManager.StateTimer >= 30 && state == 2){
                // Step 2 ends 30 seconds after entry, not 30 seconds after it began: a press at 5
                // seconds that opened page 2 leaves it on screen for up to 25 seconds.
                ChangeGameState(GameManager.GState.GameArcade);
                // Called after ChangeGameState, which has already reset this screen to step 0.
                GameManager.LoadNextLevel();
                return;
            }

            // Flags are rebuilt each frame from current input and compared with last frame's
            // values to detect a new press.
            start1Pressed = false;
            backPressed = false;

            
            // Selección de la opción
            if ( InputManager.IsAnyPressingA() || InputManager.IsAnyPressingStart())
            {
                start1Pressed = true;
            }

            // Seleccionar el item del menú
            if (!wasStart1Pressed && start1Pressed)
            {
                // A press only moves forward one page. The step is never 0 here, because step 0
                // either returned above or was just set to 1.
                if (state == 1)
                {
                    state = 2;
                }
                else if(state == 2){
                    ChangeGameState(GameManager.GState.GameArcade);
                    GameManager.LoadNextLevel();
                    return;
                }
            }

            /* ---------------------------------------------------------------------------- */
            // Input state updater (para solo permitir los siguientes eventos de input cuando se suelt8e el botón
            // y se vuelva a presionar nuevamente
            wasStart1Pressed = start1Pressed;
            wasBackPressed = backPressed;
        }





        /// <summary>
        /// Dibuja esta pantalla.
        /// </summary>
        public override void Draw()
        {
            // No hacer el dibujado si el estado del juego no es actualizado en esta pantalla
            if (GameManager.GetGameState != GameManager.GState.Briefing) { return; }
            // Step 0 draws nothing, so the screen stays blank for the first two seconds of
            // Briefing.
            if (state == 0) { return;  }



            // Dibujar el fondo
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None,
                RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);

            // Dibujar el logo
            RenderingManager.GameSheets[0].DrawSprite("portrait_master0",
                new Vector2(RenderingManager.ScreenCenter.X, RenderingManager.ScreenCenter.Y - 56),
                RenderingManager.ColorHud0);

            // Dibujar opciones del logo
            int left = 0;
            string titleString = "YOU NOW MASTER THE ART AND SKILLS OF ";
            // The width of this first body line sets one shared left edge for every line on both
            // pages. Each line is placed at ScreenCenter.X minus half this width, so this line is
            // centered and the others align left with it; for a width of 296, x is ScreenCenter.X
            // - 148.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString(titleString);
            if (state == 1)
            {
                // The header sits on the centre line, and the body rows start 32 below it and step
                // down by 16. left is 0, so it shifts nothing.
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "IGA VILLAGE MASTER:",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 0),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1* 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "YOU NOW MASTER THE ART AND SKILLS OF ",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 32),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "SHINOBI-NO-JUTSU. THE TIME HAS COME FOR ",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 48),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "YOUR LAST SPECIAL TRAINING TO BECOME ",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 64),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "A JONIN OF IGA CLAN...",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 80),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                
            }
            else if (state == 2)
            {
                // Page 2 repeats the page 1 layout with the same measured left edge.
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "IGA VILLAGE MASTER:",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 0),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "ENTER THE SECRET CAVE'S ENTRANCE AND ",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 32),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "GOES THROUGH EACH DEADLY ROOM. YOU WILL ",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 48),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "FACE YOUR OWN SHADOWS AMONG MANY TRAPS ",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 64),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "THAT AWAIT YOU. NOW GO HANZO.",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + 0 + left, RenderingManager.ScreenCenter.Y + 80),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
            }



            // Visualización de los Frames Per Second y Frame Count
            if (SaveManager.Data.ShowFPS)
            {
                // Rounded average frame rate, drawn 24 units in from the right edge of the virtual
                // screen.
                hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond) + "";
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }
        }





        /// <summary>
        /// Resets the state of this screen.
        /// </summary>
        public override void ResetState()
        {
            // Setting both flags to true treats the buttons as already held on entry, so a press
            // carried over from the previous screen is ignored until it is released.
            wasStart1Pressed = true;
            wasBackPressed = true;
            // Back to the hidden waiting step, so the next visit to Briefing starts again from
            // page 1.
            state = 0;
        }





        /// <summary>
        /// Changes the game state.
        /// </summary>
        /// <param name="_gState">The new game state.</param>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            GameManager.SetGameState = _gState;
            // Time in the new state counts from here. Update's 2, 16 and 30 second checks rely on
            // the timer being zeroed when a state change happens.
            GameManager.StateTimer = 0f;

            ScreenManager.FadeIn(0.2f);

            // Music is stopped only for a move to PressStart; it is not stopped here for
            // GameArcade.
            if (_gState == GameManager.GState.PressStart)
            {
                AudioManager.StopMusic();
            }

            AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);

            // Runs last so that step 0 and the held-button flags are in place before the next
            // Update.
            ResetState();
        }
    }
}
