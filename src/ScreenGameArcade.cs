using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ninja_Desktop
{
    /// <summary>
    /// Screen de juego arcade.
    /// </summary>
    public class ScreenGameArcade : GameScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenGameArcade() : base() { }




        /// <summary>
        /// Actualiza los procesos en este screen.
        /// </summary>
        /// <param name="_gameTime">El GameTime.</param>
        public override void Update(GameTime _gameTime)
        {
            // No hacer nada si el ScreenGameArcade no está activo y no se pudo hacer el update
            if (GameManager.GetGameState <= GameManager.GState.Pause) { return; }

            // Tiempo transcurrido desde el último update en segundos
            float elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            /* ------------------------------------------------------------------------------ */

            // Cosas del menú
            start1Pressed = false;
            // Cleared every frame; these are set again only while a button is held and can't act.
            backPressed = false;

            // Abrir el menú pausa
            if (!GameManager.Level.ReachedExit && GameManager.GetGameState != GameManager.GState.Frozen)
            {
                // Pause works only before the exit is reached and while play isn't frozen, so the
                // summary box can't be covered.
                if (InputManager.IsAnyPressingStart(false))
                {
                    // Abrir el menú pausa
                    if (!wasStart1Pressed)
                    {
                        // Fires only on a fresh press; a Start still held from the previous screen
                        // leaves start1Pressed set until it is released.
                        ChangeGameState(GameManager.GState.Pause);
                        return;
                    }
                    else { start1Pressed = true; }
                }

                // Volver atrás
                if (InputManager.IsAnyPressingBack(false))
                {
                    // Abrir el menú pausa
                    if (!wasBackPressed)
                    {
                        // Back also opens pause, on its own fresh press.
                        ChangeGameState(GameManager.GState.Pause);
                        return;
                    }
                    else { backPressed = true; }
                }
            }

            /* ---------------------------------------------------------------------------- */

            // Input state updater (para solo permitir los siguientes eventos de input cuando se suelt8e el botón
            // y se vuelva a presionar nuevamente
            wasStart1Pressed = start1Pressed;
            // A held button keeps its flag set, so pause reopens only after release and a new
            // press.
            wasBackPressed = backPressed;
        }




        /// <summary>
        /// Dibuja el screen.
        /// </summary>
        public override void Draw()
        {
            // No hacer el dibujado si el ScreenGameArcade no está activo y no se pudo hacer el update
            if (GameManager.GetGameState <= GameManager.GState.Pause) { return; }


            // Reached exit
            if (GameManager.Level.ReachedExit)
            {
                // Sombra
                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None,
                    RenderingManager.TextureBlank,
                    new Rectangle(RenderingManager.ScreenCenter.X - 96, RenderingManager.ScreenCenter.Y - 64, 192 , 96),
                    RenderingManager.ColorHud0);
                // Fondo
                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None,
                    RenderingManager.TextureBlank,
                    new Rectangle(RenderingManager.ScreenCenter.X - 94, RenderingManager.ScreenCenter.Y - 62, 188, 92),
                    RenderingManager.ColorBackBlack);

                // Drawn on every frame while ReachedExit holds; the text is centred by its
                // measured width.
                hudString = "YOU SUCCEED";
                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, RenderingManager.ScreenCenter.Y - 48),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

                // The torch sprite sits left of centre, and the percentage text starts at the
                // centre beside it.
                RenderingManager.GameSheets[0].DrawSprite("TorchScore 1",
                    new Vector2(RenderingManager.ScreenCenter.X - 16, RenderingManager.ScreenCenter.Y - 14),
                    RenderingManager.ColorHud0);

                // Takes X and Y from the torch counts. When Y is 0, 100f * X / 0 gives infinity or
                // NaN, not an exception, and the int cast then gives an unspecified value.
                Point porce = Level.GetTorchesCounts();
                // Shows 100 minus the truncated percentage of X over Y: 3 of 10 gives 100 - 30 =
                // 70%.
                hudString = (100 - (int)(100f * porce.X / porce.Y)) + "%";

                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenCenter.X, RenderingManager.ScreenCenter.Y - 16),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

                // Minutes drops whole hours, so times of an hour or more wrap. Example: 75.25 s
                // prints as 01:15:250.
                hudString = "TIME: " +
                    GameManager.Level.TimeLapsed.Minutes.ToString("00") + ":" +
                    GameManager.Level.TimeLapsed.Seconds.ToString("00") + ":" +
                    GameManager.Level.TimeLapsed.Milliseconds.ToString("000");

                // Centred from the measured width, so the line stays centred whatever the digits.
                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, RenderingManager.ScreenCenter.Y + 8),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }


            // Visualización de los Frames Per Second y Frame Count
            if (SaveManager.Data.ShowFPS)
            {
                // Reuses hudString as scratch, overwriting the summary text from this frame.
                hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond) + "";
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }

        }




        /// <summary>
        /// Cambia el estado del juego.
        /// </summary>
        /// <param name="_gState">El nuevo estado del juego.</param>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            // Restarts the state timer from zero; unlike the other screens, there is no fade here.
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0f;

            // Both pause paths play the change sound.
            AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);

            // The flags start as held, so the press that opened the pause can't be read again on
            // return.
            ResetState();
        }





        /// <summary>
        /// Reinicia del estado de las variables y estados de este screen.
        /// </summary>
        public override void ResetState()
        {
            // Marks both buttons as held, so a press carried over from another screen has no
            // effect.
            wasStart1Pressed = true;
            // Back must also be released once before it can pause.
            wasBackPressed = true;
        }
    }
}
