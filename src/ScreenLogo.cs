using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ninja_Desktop
{
    /// <summary>
    /// Pantalla del logo.
    /// </summary>
    public class ScreenLogo : GameScreen
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenLogo() : base() { }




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
            if (GameManager.GetGameState != GameManager.GState.Logo) { return; }

            // Cleared every frame, but this screen's transition reads input directly, not these
            // flags.
            start1Pressed = false;
            // Back is not read on the logo screen.
            backPressed = false;

            // Pasar a la siguiente pantalla al acabar el tiempo o al presionar un botón
            if (GameManager.StateTimer >= 8.5f ||
                (GameManager.StateTimer >= 2.5f && ((InputManager.IsAnyPressingA() || InputManager.IsAnyPressingStart()))))
            {
                // Leaves after 8.5 s, or sooner on A or Start once at least 2.5 s have passed, so
                // the splash can't be skipped on the first frames.
                ChangeGameState(GameManager.GState.PressStart);
                // Returns once the state has changed.
                return;
            }
        }




        /// <summary>
        /// Dibuja esta pantalla.
        /// </summary>
        public override void Draw()
        {
            // No hacer el dibujado si el estado del juego no es actualizado en esta pantalla
            if (GameManager.GetGameState != GameManager.GState.Logo) { return; }



            // Dibujar el fondo
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None,
                RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);

            // Efecto de transición del logo
            Color color = RenderingManager.ColorHud0;

            // Fade-in: alpha is clamp(-1 + 0.665 t). The logo stays invisible until about 1.5 s,
            // is at 0.66 by 2.5 s (the earliest skip) and about 1 by 3 s.
            if (GameManager.StateTimer <= 3f)
            {
                // Multiplying the colour by a factor scales all four channels, alpha included.
                color = RenderingManager.ColorHud0*
                    MathHelper.Clamp(-1 + 0.665f*GameManager.StateTimer, 0f, 1f);
            }
            else if (GameManager.StateTimer >= 6f)
            {
                // Fade-out: alpha is clamp(5 - 0.665 t). It is 1 at 6 s and 0.35 at the 8.5 s
                // cutoff, so it never reaches 0 before the screen leaves. Between 3 s and 6 s the
                // colour stays at full.
                color = RenderingManager.ColorHud0*
                    MathHelper.Clamp(5 - 0.665f*GameManager.StateTimer, 0f, 1f);
            }

            // Dibujar
            RenderingManager.GameSheets[0].DrawSprite("EvraNorStudio_pixel",
                new Vector2(RenderingManager.ScreenCenter.X, RenderingManager.ScreenCenter.Y - 8),
                color);
        }





        /// <summary>
        /// Reinicia del estado de las variables y estados de este screen.
        /// </summary>
        public override void ResetState()
        {
            // Both flags start as held, so a press carried into the next screen must be released
            // first.
            wasStart1Pressed = true;
            // Back is marked held as well, on the same rule.
            wasBackPressed = true;
        }





        /// <summary>
        /// Cambia el estado del juego.
        /// </summary>
        /// <param name="_gState">El nuevo estado del juego.</param>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            // Sets the new state, then restarts the state timer, which the next screen's timing
            // uses.
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0f;

            // Fades in on the way out of the logo.
            ScreenManager.FadeIn(0.2f);

            // Music stops as the logo leaves; the move to press-start is unconditional.
            AudioManager.StopMusic();

            // Resets both input flags after the state has changed.
            ResetState();
        }
    }
}
