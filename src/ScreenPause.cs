using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ninja_Desktop
{
    /// <summary>
    /// Pantalla de juego.
    /// </summary>
    public class ScreenPause : GameScreen
    {
        // The limit to hold a button for continuous movement
        private static readonly double holdButtonLimit = 0.15;

        // Hold Button timer
        private double holdButtonTimer;


        // Selección del menú
        private int choice;






        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenPause() : base() { }





        /// <summary>
        /// Actualiza los procesos en esta pantalla.
        /// </summary>
        /// <param name="_gameTime">El GameTime.</param>
        public override void Update(GameTime _gameTime)
        {
            // No hacer nada si el juego no está en pausa
            if (!GameManager.GamePaused) { return; }

            // Tiempo transcurrido desde el último update en segundos e incremento del game timer
            float elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;
            // Three entries: resume, restart, quit. The arrows and labels in Draw assume this
            // count.
            int choiceCount = 3;

            /* -------------------------------- */

            start1Pressed = false;
            // Cleared every frame; set again below only while a button is held.
            backPressed = false;

            // Navegar por el menú arriba o abajo
            if (InputManager.IsAnyPressingDown())
            {
                // Hold button for continuous movement
                holdButtonTimer = holdButtonTimer + elapsedTime;
                // First frame of a press: released, the timer sits at -0.3, so this sum matches
                // exactly and the cursor moves at once. After that, holding repeats every 0.15 s,
                // following an initial 0.45 s.
                if (holdButtonTimer == (holdButtonLimit * -2 + elapsedTime))    // We add a little elapsedTime if the button is hold for practical purposes only
                {
                    // Wraps downward: 2 + 1 becomes 0 with three items.
                    choice = (choice + 1) % choiceCount;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    // Auto-repeat step; restarting from zero gives the 0.15 s period.
                    choice = (choice + 1) % choiceCount;
                    holdButtonTimer = 0.0;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
            }
            else if (InputManager.IsAnyPressingUp())
            {
                // Hold button for continuous movement
                holdButtonTimer = holdButtonTimer + elapsedTime;
                if (holdButtonTimer == (holdButtonLimit * -2 + elapsedTime))        // We add a little elapsedTime if the button is hold for practical purposes only
                {
                    // Wraps by hand, since -1 % 3 stays negative in C#.
                    choice = (choice - 1);
                    if (choice < 0) { choice = choiceCount - 1; }
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    choice = (choice - 1);
                    if (choice < 0) { choice = choiceCount - 1; }
                    holdButtonTimer = 0.0;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
            }
            else
            {
                // Parks the timer below zero so the next press moves immediately and holding first
                // waits longer.
                holdButtonTimer = holdButtonLimit * -2;
            }

            // Selección de la opción
            if (InputManager.IsAnyPressingA(false) || InputManager.IsAnyPressingStart(false))
            {
                // A or Start also marks back as held, so releasing Back can't resume the game in
                // the same gesture.
                start1Pressed = true;
                backPressed = true;
            }

            // Seleccionar el item del menú
            if (!wasStart1Pressed && start1Pressed)
            {
                // Resume
                if (choice == 0)
                {
                    // The pause menu returns to whichever play mode it was opened from, found
                    // through the last game state.
                    if (GameManager.GetLastGameState == GameManager.GState.GameTraining)
                    {
                        ChangeGameState(GameManager.GState.GameTraining);
                    }
                    else
                    {
                        ChangeGameState(GameManager.GState.GameArcade);
                    }
                    return;
                }

                // Restart
                else if (choice == 1)
                {
                    // The state is set first, then the current level is reloaded, so the restart
                    // runs in the play state it returns to.
                    if (GameManager.GetLastGameState == GameManager.GState.GameTraining)
                    {
                        ChangeGameState(GameManager.GState.GameTraining);
                    }
                    else
                    {
                        ChangeGameState(GameManager.GState.GameArcade);
                    }
                    // The reload happens after ChangeGameState, which has already reset this
                    // screen's input state.
                    GameManager.ReloadCurrentLevel(true);
                    return;
                }

                // Quit
                else if (choice == 2)
                {
                    // Quitting a training run goes back to level select; quitting any other mode
                    // goes to the main menu.
                    if (GameManager.GetLastGameState == GameManager.GState.GameTraining)
                    {
                        ChangeGameState(GameManager.GState.LevelSelect);
                    }
                    else
                    {
                        ChangeGameState(GameManager.GState.MainMenu);
                    }
                    return;
                }
            }

            /* ------------------------------- */

            // Volver al juego
            if (InputManager.IsAnyPressingBack(false))
            {
                // Back resumes the play mode that was paused, as Resume does. While held, both flags
                // stay set so neither input fires on release.
                if (!wasBackPressed) { ChangeGameState(GameManager.GetLastGameState == GameManager.GState.GameTraining ? GameManager.GState.GameTraining : GameManager.GState.GameArcade); return; }
                else { backPressed = true; start1Pressed = true; }
            }

            /* -------------------------------- */

            // Input state updater (para solo permitir los siguientes eventos de input cuando se suelte el botón
            // y se vuelva a presionar nuevamente
            wasStart1Pressed = start1Pressed;
            // Both flags carry into the next frame, so a held button has to be released before it
            // can act again.
            wasBackPressed = backPressed;
        }




        /// <summary>
        /// Dibuja esta pantalla.
        /// </summary>
        public override void Draw()
        {
            // No hacer nada si el juego no está en pausa
            if (!GameManager.GamePaused) { return; }



            // Dibujar la pausa
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None,
                RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);
            // Blinks every 0.3 s, but stays solid while auto-repeat runs. Arrows sit 4 px above
            // each label, with rows 16 px apart starting at -12.
            if (GameManager.StateTimer % 0.3f < 0.15f || (holdButtonTimer >= 0))
            {
                RenderingManager.GameSheets[0].DrawSprite("Arrow",
                    new Vector2(RenderingManager.ScreenCenter.X - 48, RenderingManager.ScreenCenter.Y - 12 + choice * 16),
                    RenderingManager.ColorHud0);
                RenderingManager.GameSheets[0].DrawSprite("Arrow",
                    new Vector2(RenderingManager.ScreenCenter.X + 48, RenderingManager.ScreenCenter.Y - 12 + choice * 16),
                    RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
            }

            // "GAME PAUSED"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("GAME PAUSED");
            // The title is centred 32 px above RESUME, which is the first selectable row.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "GAME PAUSED",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, RenderingManager.ScreenCenter.Y - 48),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // "RESUME"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("RESUME");
            // Labels at -16, 0 and +16 line up with choice 0, 1 and 2 of the arrows.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "RESUME",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, RenderingManager.ScreenCenter.Y - 16),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            
            // "RESTART"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("RESTART");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "RESTART",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, RenderingManager.ScreenCenter.Y - 0),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            
            // "QUIT"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("QUIT");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "QUIT",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, RenderingManager.ScreenCenter.Y + 16),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // Visualización de los Frames Per Second y Frame Count
            if (SaveManager.Data.ShowFPS)
            {
                // Reuses hudString as scratch for the FPS text.
                hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond) + "";
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }
        }





        /// <summary>
        /// Changes the game state.
        /// </summary>
        /// <param name="_gState">The new game state.</param>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            // Sets the new state, then restarts the state timer from zero.
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0f;

            // Returning to arcade play skips the fade; every other target fades in.
            if (_gState != GameManager.GState.GameArcade)
            {
                ScreenManager.FadeIn(0.2f);
            }
            // Every exit from the pause menu plays the back sound, including resume and restart.
            AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);

            // Both flags start as held, so the next pause doesn't react to a button still down.
            ResetState();
        }





        /// <summary>
        /// Resets the state of this screen.
        /// </summary>
        public override void ResetState()
        {
            // Each time pause opens, the cursor starts on RESUME.
            choice = 0;
            wasStart1Pressed = true;
            wasBackPressed = true;
        }
    }
}
