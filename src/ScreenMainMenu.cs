/*
 * Runs the main menu screen: each frame Update moves a three-entry cursor from up/down input and
 * acts on a confirm or back press, and Draw renders the background, title art, entries and
 * blinking arrows around the chosen entry. Both methods do nothing unless the game is in the main
 * menu state. Update and Draw share the cursor index and the hold timer, which also decides
 * whether the arrows blink. Leaving the screen goes through ChangeGameState, which switches state,
 * restarts the state timer, fades in, plays a sound and resets the cursor and press flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Microsoft.Xna.Framework.Graphics.SpriteEffects;
using static System.Math;



namespace Ninja_Desktop
{


    public class ScreenMainMenu : GameScreen
    {
        /// <summary>
        /// Index of the highlighted entry: 0 is PLAY, 1 is OPTIONS, 2 is QUIT. Draw also uses it to
        /// place the arrows.
        /// </summary>
        int choice = 0;
        /// <summary>
        /// Seconds the current up/down hold has lasted. Releasing sets it to -0.3, so a fresh press
        /// moves once at once, then waits until the timer reaches 0.15 (0.45 s of holding) and
        /// repeats every 0.15 s after that.
        /// </summary>
        double holdButtonTimer = 0;
        /// <summary>
        /// Auto-repeat interval in seconds for a held up/down input. Its negative double is also
        /// the value the timer is set to on release.
        /// </summary>
        static readonly double holdButtonLimit = 0.15;



        public ScreenMainMenu() : base()
        {
        }




        public override void Update(GameTime _gameTime)
        {
            // Every screen's Update may run each frame, so this guard keeps menu input from acting
            // while another state is active.
            if (GameManager.GetGameState != GameManager.GState.MainMenu)
                return;


            float _elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;



            // Cleared each frame so the flags reflect only this frame's input before being
            // compared with the previous frame's.
            start1Pressed = false;
            backPressed = false;



            int _maxChoice = 3;



            if (InputManager.IsAnyPressingDown())
            {
                holdButtonTimer += _elapsedTime;
                // True only on the first held frame after a release, since the timer was exactly
                // -0.3 and has gained exactly this frame's time. If the timer is still at its
                // starting 0 because no release has happened yet, this branch does not fire and
                // the first move waits for the 0.15 limit.
                if (holdButtonTimer == (holdButtonLimit * -2) + _elapsedTime)
                {
                    // Wraps downward past the last entry: from 2, (2 + 1) % 3 gives 0.
                    choice = (choice + 1) % _maxChoice;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    choice = (choice + 1) % _maxChoice;
                    // Restarting at 0 rather than subtracting the limit makes each repeat wait a
                    // full 0.15 s from the frame it fired on.
                    holdButtonTimer = 0;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
            }
            else if (InputManager.IsAnyPressingUp())
            {
                holdButtonTimer += _elapsedTime;
                if (holdButtonTimer == (holdButtonLimit * -2) + _elapsedTime)
                {
                    // Wraps upward past the first entry: from 0, choice becomes -1 and is set to
                    // 2.
                    choice--;
                    if (choice < 0)
                        choice = _maxChoice - 1;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    choice--;
                    if (choice < 0)
                        choice = _maxChoice - 1;
                    holdButtonTimer = 0;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
            }
            else
            {
                // Arms the immediate first move for the next press. A negative timer also makes
                // Draw blink the arrows.
                holdButtonTimer = holdButtonLimit * -2;
            }



            if (InputManager.IsAnyPressingA() ||
                InputManager.IsAnyPressingStart())
            {
                start1Pressed = true;
            }



            // Acts only on the frame the confirm input goes from up to down, so holding it
            // triggers once. Each branch returns because ChangeGameState has already reset the
            // flags for the next visit.
            if (!wasStart1Pressed && start1Pressed)
            {
                if (choice == 0)
                {
                    ChangeGameState(GameManager.GState.Play);
                    return;
                }
                else if (choice == 1)
                {
                    ChangeGameState(GameManager.GState.Options);
                    return;
                }
                else if (choice == 2)
                {
                    GameManager.ExitGame();
                    return;
                }
            }



            if (InputManager.IsAnyPressingB() ||
                InputManager.IsAnyPressingBack())
            {
                // Back acts only when it was not held on the previous frame. When it was held, for
                // example carried over after ResetState set wasBackPressed, the flag stays set
                // until the input is released.
                if (!wasBackPressed)
                {
                    ChangeGameState(GameManager.GState.PressStart);
                    return;
                }
                backPressed = true;
            }



            // Stored last so the next frame's edge checks compare against this frame's input.
            wasStart1Pressed = start1Pressed;
            wasBackPressed = backPressed;
        }




        public override void Draw()
        {
            if (GameManager.GetGameState != GameManager.GState.MainMenu)
                return;



            // Fills the whole screen with the blank texture tinted black, covering whatever was
            // drawn before.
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
            int _y = 0;

            // The arrows blink on a 0.3 s cycle, visible for the first 0.15 s of each, but stay
            // solid while the hold timer is 0 or above, that is while a held input is in its
            // repeat phase.
            if (GameManager.StateTimer % 0.3f < 0.15f || holdButtonTimer >= 0)
            {
                // The arrow row is 20 + choice * 16 below center, which lines up with the entry
                // labels at +16, +32 and +48. For choice 2 that is +52, beside QUIT. The two
                // arrows sit 48 px either side of the shifted menu column.
                RenderingManager.GameSheets[0].DrawSprite(
                    "Arrow",
                    new Vector2(RenderingManager.ScreenCenter.X - 48 + _hudOffset, RenderingManager.ScreenCenter.Y + _y + 20 + choice * 16),
                    RenderingManager.ColorHud0);

                RenderingManager.GameSheets[0].DrawSprite(
                    "Arrow",
                    new Vector2(RenderingManager.ScreenCenter.X + 48 + _hudOffset, RenderingManager.ScreenCenter.Y + _y + 20 + choice * 16),
                    RenderingManager.ColorHud0,
                    SpriteEffects.FlipHorizontally);
            }

            // Subtracting half the measured width centers each label on the column shifted 48 px
            // left of screen center. The labels are spaced 16 px apart to match the arrow step.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("PLAY");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "PLAY",
                new Vector2(
                    RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                    RenderingManager.ScreenCenter.Y + 16 + _y),
                RenderingManager.ColorHud0,
                RenderingManager.ColorHudShadow1);

            hudStringSize = RenderingManager.HudFonts[0].MeasureString("OPTIONS");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "OPTIONS",
                new Vector2(
                    RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                    RenderingManager.ScreenCenter.Y + 32 + _y),
                RenderingManager.ColorHud0,
                RenderingManager.ColorHudShadow1);

            hudStringSize = RenderingManager.HudFonts[0].MeasureString("QUIT");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "QUIT",
                new Vector2(
                    RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                    RenderingManager.ScreenCenter.Y + 48 + _y),
                RenderingManager.ColorHud0,
                RenderingManager.ColorHudShadow1);

            // The controls hint is drawn below the entries in another HUD colour, with its shadow
            // faded to a fifth.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("GAMEPADS/ARROWS+C+X+ENTER+ESC");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "GAMEPADS/ARROWS+C+X+ENTER+ESC",
                new Vector2(
                    RenderingManager.ScreenCenter.X - (hudStringSize.X / 2) + _hudOffset,
                    RenderingManager.ScreenCenter.Y + 96),
                RenderingManager.ColorHud3,
                RenderingManager.ColorHudShadow1 * 0.2f);

            // The short string is right-aligned with an 8 px margin by subtracting its measured
            // width from the virtual screen width.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("0.9");
            RenderingManager.DrawShadowedString(
                RenderingManager.HudFonts[0],
                "0.9",
                new Vector2(RenderingManager.ScreenSizeVirtual.X - hudStringSize.X - 8, RenderingManager.ScreenCenter.Y + 108),
                RenderingManager.ColorHud1 * 0.2f,
                RenderingManager.ColorHudShadow1);

            if (SaveManager.Data.ShowFPS)
            {
                // The average frame rate is rounded to a whole number and drawn near the top right
                // corner, only when the saved settings ask for it.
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
            // Called on every state change from this screen, so the menu next shows with PLAY
            // selected. Setting both previous-press flags makes a confirm or back input still held
            // from the transition count as already down, so it needs a release before it acts.
            choice = 0;
            wasStart1Pressed = true;
            wasBackPressed = true;
        }




        /// <summary>
        /// Shared exit path for every menu choice and for back. Resetting the state timer restarts
        /// the blink cycles of whichever screen becomes active.
        /// </summary>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0;
            ScreenManager.FadeIn(0.2f);

            // Going back to the press-start screen plays the back sound. Every other target plays
            // the change sound.
            if (_gState == GameManager.GState.PressStart)
                AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);
            else
                AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
            
            ResetState();
        }
    }
}
