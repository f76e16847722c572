/*
 * Runs the shared list of screens each frame and draws a stepped dark overlay over them for fade
 * transitions. Init must receive the screen array before any update or draw call. UpdateScreen
 * updates every screen and counts the fade timer down; DrawScreen draws every screen in array
 * order and then the overlay, so the fade covers all of them. FadeIn and FadeOut restart the timer
 * with a new length and direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Ninja_Desktop
{
    public static class ScreenManager
    {
        private enum FadeWays { In, Out, None }

        private static GameScreen[] MenuScreens;
        private static Color fadeColor = new Color(0.1f, 0.1f, 0.1f, 1);

        private static FadeWays fadeWay = FadeWays.None;
        private static float fadeTimer;
        private static float fadeTotal;

        public static void Init(ref GameScreen[] _gameScreens)
        {
            MenuScreens = _gameScreens;
        }

        public static void UpdateScreen(GameTime _gameTime)
        {
            for (int i = 0; i < MenuScreens.Length; i++)
            {
                MenuScreens[i].Update(_gameTime);
            }

            // When the timer runs out a fade-in stops on the next update, so the overlay disappears
            // completely; a fade-out stays dark until the next fade-in.
            if (fadeTimer > 0)
            {
                fadeTimer -= (float)_gameTime.ElapsedGameTime.TotalSeconds;
            }
            else if (fadeWay == FadeWays.In)
            {
                fadeWay = FadeWays.None;
            }
        }

        public static void DrawScreen(GameTime _gameTime)
        {
            for (int i = 0; i < MenuScreens.Length; i++)
            {
                MenuScreens[i].Draw();
            }

            DrawFader();
        }

        private static void DrawFader()
        {
            if (fadeWay != FadeWays.None)
            {
                int _steps = 4;
                float _fadeAlpha = 0;
                if (fadeWay == FadeWays.In)
                {
                    // The remaining fraction is floored into quarters, so the overlay changes in
                    // four jumps; e.g. a 1 s fade with 0.6 s left gives floor(2.4)/4 = 0.5, so a
                    // fade-in draws alpha 1 - 0.25 = 0.75 and a fade-out 0.25. Math.Max holds a
                    // timer below zero at 0.
                    double _alpha = Math.Max(0, Math.Floor(fadeTimer / fadeTotal * _steps) / _steps);
                    _fadeAlpha = 1.0f - (float)Math.Pow(1.0f - _alpha, 2);
                }
                else if (fadeWay == FadeWays.Out)
                {
                    double _alpha = Math.Max(0, Math.Floor(fadeTimer / fadeTotal * _steps) / _steps);
                    _fadeAlpha = (float)Math.Pow(1.0f - _alpha, 2);
                }

                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, RenderingManager.ScreenBounds, fadeColor * _fadeAlpha);
            }
        }

        public static void FadeIn(float _time)
        {
            fadeWay = FadeWays.In;
            fadeTimer = fadeTotal = _time;
        }

        public static void FadeOut(float _time)
        {
            fadeWay = FadeWays.Out;
            fadeTimer = fadeTotal = _time;
        }
    }
}
