/*
 * Shows the press-start screen shown before the main menu: Update waits for an A or Start input
 * and then switches to the main menu, and Draw renders the same background and title art as the
 * menu with a blinking prompt and fixed text lines. Both methods return at once unless the game is
 * in the press-start state. Switching goes through ChangeGameState, which sets the new state,
 * restarts the state timer, fades in, plays a sound and marks the press flags as held.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Microsoft.Xna.Framework.Graphics.SpriteEffects;
using static System.Math;



namespace Ninja_Desktop
{


    public class ScreenPressStart : GameScreen
    {



        public ScreenPressStart() : base()
        {
        }




        public override void Update(GameTime _gameTime)
        {
            float _elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;



            // Guard so this screen ignores input whenever another state is active.
            if (GameManager.GetGameState != GameManager.GState.PressStart)
                return;



            // Cleared each frame to match the other screens, though this screen's transition below
            // reads the inputs directly.
            start1Pressed = false;
            backPressed = false;



            // Any frame with A or Start down switches screens, with no edge check. A press carried
            // into the menu does not pick PLAY at once when the menu's previous-press flag is
            // still set, as it is after the menu's own ResetState.
            if (InputManager.IsAnyPressingA() ||
                InputManager.IsAnyPressingStart())
            {
                ChangeGameState(GameManager.GState.MainMenu);
                return;
            }
        }




        public override void Draw()
        {
            if (GameManager.GetGameState != GameManager.GState.PressStart)
                return;



            // Same full-screen black fill and title art as the main menu, so the two screens line
            // up across the fade.
            RenderingManager.SpriteBatchDraw(
                RenderingManager.BlendMode.Blend,
                RenderingManager.ShaderMode.None,
                RenderingManager.TextureBlank,
                RenderingManager.ScreenBounds,
                RenderingManager.ColorBackBlack);



            RenderingManager.GameSheets[0].DrawSprite(
                "Chara1",
                new Vector2(RenderingManager.ScreenCenter.X + 118, RenderingManager.ScreenCenter.Y + 8),
                RenderingManager.ColorHud0);
            RenderingManager.GameSheets[0].DrawSprite(
                "Title",
                new Vector2(RenderingManager.ScreenCenter.X - 48, RenderingManager.ScreenCenter.Y - 56),
                RenderingManager.ColorHud0);

            int _hudOffset = -48;

            // Blinks the prompt on a cycle of about one second, shown while the remainder is under
            // 0.75. Because the timer is reset on each state change, the prompt starts visible. At
            // 0.8 s it is hidden, and at 1.1 s the remainder is about 0.1 and it shows again.
            if (GameManager.StateTimer % 0.9995f < 0.75f)
            {
                // Centered on the same column, 48 px left of screen center, that the main menu
                // uses for its entries.
                hudStringSize = RenderingManager.HudFonts[0].MeasureString("PRESS FIRE");
                RenderingManager.DrawShadowedString(
                    RenderingManager.HudFonts[0],
                    "PRESS FIRE",
                    new Vector2(
                        RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                        RenderingManager.ScreenCenter.Y + 16),
                    RenderingManager.ColorHud0,
                    RenderingManager.ColorHudShadow1);
            }

            // Two fixed lines drawn lower down with their shadows faded to a fifth, each centered
            // by half its measured width.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("#2019 PRIRETOR");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "#2019 PRIRETOR",
                new Vector2(
                    RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                    RenderingManager.ScreenCenter.Y + 80),
                RenderingManager.ColorHud0,
                RenderingManager.ColorHudShadow1 * 0.2f);

            hudStringSize = RenderingManager.HudFonts[0].MeasureString("WWW.PRIRETOR.COM");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "WWW.PRIRETOR.COM",
                new Vector2(
                    RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                    RenderingManager.ScreenCenter.Y + 96),
                RenderingManager.ColorHud0,
                RenderingManager.ColorHudShadow1 * 0.2f);

            // Right-aligned with an 8 px margin from the virtual screen's right edge.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("0.9");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "0.9",
                new Vector2(RenderingManager.ScreenSizeVirtual.X - hudStringSize.X - 8, RenderingManager.ScreenCenter.Y + 108),
                RenderingManager.ColorHud1 * 0.2f,
                RenderingManager.ColorHudShadow1);

            if (SaveManager.Data.ShowFPS)
            {
                // Optional frame-rate readout, rounded and drawn near the top right only when the
                // saved settings enable it.
                hudString = Round(RenderingManager.FrameCount.AverageFramesPerSecond).ToString();
                RenderingManager.DrawShadowedString(
                    RenderingManager.HudFonts[0],
                    hudString,
                    new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8),
                    RenderingManager.ColorHud0,
                    RenderingManager.ColorHudShadow1);
            }
        }





        public override void ResetState()
        {
            // Marking both inputs as already held means a screen that reads these flags sees the
            // fire press used for this transition as still down, rather than as a new press.
            wasStart1Pressed = true;
            wasBackPressed = true;
        }




        public override void ChangeGameState(GameManager.GState _gState)
        {
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0;
            ScreenManager.FadeIn(0.2f);

            // Music is stopped only when the target state is the press-start state itself. The
            // change sound plays for every target.
            if (_gState == GameManager.GState.PressStart)
                AudioManager.StopMusic();

            AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
            ResetState();
        }
    }
}
