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
    public class ScreenPlay : GameScreen
    {
        
        // The limit to hold a button for continuous movement
        private static readonly double holdButtonLimit = 0.15;

        // Hold Button timer
        private double holdButtonTimer;




        // Selección del menú
        private int choice;

        /// <summary>
        /// Accumulates the summed best time across levels; rebuilt from zero on every call to
        /// GetBestsToHudString.
        /// </summary>
        private TimeSpan time;





        /// <summary>
        /// Constructor.
        /// </summary>
        public ScreenPlay() : base() { }





        /// <summary>
        /// Actualiza los procesos en esta pantalla.
        /// </summary>
        /// <param name="_gameTime">El GameTime.</param>
        public override void Update(GameTime _gameTime)
        {
            // No hacer nada si el estado del juego no es actualizado en esta pantalla
            if (GameManager.GetGameState != GameManager.GState.Play) { return; }

            // Tiempo transcurrido desde el último update en segundos e incremento del game timer
            float elapsedTime = (float)_gameTime.ElapsedGameTime.TotalSeconds;

            /* ---------------------------------------------------------------------------- */

            start1Pressed = false;
            backPressed = false;

            int choiceCount = 4;

            // Navegar por el menú arriba o abajo
            if (InputManager.IsAnyPressingDown())
            {
                // Hold button for continuous movement
                holdButtonTimer = holdButtonTimer + elapsedTime;
                // The first frame of a press lands here: released, the timer sits at -2 * limit
                // (-0.3), so adding this frame's elapsed time makes it equal -0.3 + elapsed. That
                // moves the selection at once, and the next repeat needs 0.45 s of holding. Exact
                // floating-point equality: the same double sum is rebuilt both ways.
                if (holdButtonTimer == (holdButtonLimit * -2 + elapsedTime))    // We add a little elapsedTime if the button is hold for practical purposes only
                {
                    // Wraps downward: with 4 items, 3 + 1 becomes 0.
                    choice = (choice + 1) % choiceCount;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    // Auto-repeat while held: one step every 0.15 s, and the timer restarts from
                    // zero, so later repeats come faster than the first.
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
                    // Wraps upward by hand, because % on a negative int in C# stays negative (-1 %
                    // 4 is -1).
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
                // Parks the timer below zero while no direction is held, so the next press hits
                // the first-frame branch and holding gets an initial delay.
                holdButtonTimer = holdButtonLimit * -2;
            }

            // Selección de la opción
            if (InputManager.IsAnyPressingA() || InputManager.IsAnyPressingStart())
            {
                // Set on every held frame; only the rising edge below (!wasStart1Pressed) acts, so
                // one press selects once.
                start1Pressed = true;
            }

            // Seleccionar el item del menú
            if (!wasStart1Pressed && start1Pressed)
            {
                // Arcade
                if (choice == 0)
                {
                    // Continue resumes play only for a saved level in 1..30; anything else,
                    // including 0, goes through the briefing first.
                    if (SaveManager.Data.CurrentLevel > 0 && SaveManager.Data.CurrentLevel < 31)
                    {
                        // The state is changed before the level index is set and the level
                        // reloaded, so the reload runs with the new state already active.
                        ChangeGameState(GameManager.GState.GameArcade);
                    }
                    else
                    {
                        ChangeGameState(GameManager.GState.Briefing);
                    }
                    // Continue keeps the saved index, even when it falls outside 1..30 and the
                    // briefing was chosen.
                    GameManager.SetCurrentLevelIndex(SaveManager.Data.CurrentLevel);

                    // Reload the level and manage players
                    GameManager.ReloadCurrentLevel(true);
                    GameManager.Players[0].TurnOn();

                    // Runs right after the level reload, which is when the old level's objects can
                    // go.
                    GC.Collect();    // Force to clear memory
                    return;
                }

                // New Game
                else if (choice == 1)
                {
                    ChangeGameState(GameManager.GState.Briefing);
                    // New game starts from index 0; the briefing later loads the next level from
                    // here.
                    GameManager.SetCurrentLevelIndex(0);

                    // Reload the level and manage players
                    GameManager.ReloadCurrentLevel(true);
                    GameManager.Players[0].TurnOn();

                    GC.Collect();    // Force to clear memory
                    return;
                }

                // Level Select
                else if (choice == 2)
                {
                    ChangeGameState(GameManager.GState.LevelSelect);
                    return;
                }

                // Back
                else if (choice == 3)
                {
                    // Back sends the menu-back sound, since ChangeGameState picks the sound by
                    // target state.
                    ChangeGameState(GameManager.GState.MainMenu);
                    return;
                }
            }

            /* --------------------------------- */

            // Volver al menú principal
            if (InputManager.IsAnyPressingB() || InputManager.IsAnyPressingBack())
            {
                // Only a fresh press leaves the menu; a B/Back still held from the previous screen
                // just keeps backPressed set, so it cannot fire straight through.
                if (!wasBackPressed)
                {
                    ChangeGameState(GameManager.GState.MainMenu);
                    return;
                }
                else { backPressed = true; }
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
            if (GameManager.GetGameState != GameManager.GState.Play) { return; }



            // Dibujar el fondo
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None,
                RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);

            // Dibujar el logo
            RenderingManager.GameSheets[0].DrawSprite("Chara1",
                new Vector2(RenderingManager.ScreenCenter.X + 118, RenderingManager.ScreenCenter.Y + 8),
                RenderingManager.ColorHud0);
            // The title and character sprites are drawn with fixed offsets from the screen centre,
            // so they follow resolution changes of the virtual screen.
            RenderingManager.GameSheets[0].DrawSprite("Title",
                new Vector2(RenderingManager.ScreenCenter.X - 48, RenderingManager.ScreenCenter.Y - 56),
                RenderingManager.ColorHud0);

            // Dibujar opciones del logo
            int left = -48;
            // The arrows blink, shown for 0.15 s of each 0.3 s, but stay solid while auto-repeat
            // is running so the moving cursor stays visible.
            if (GameManager.StateTimer % 0.3f < 0.15f || (holdButtonTimer >= 0))
            {
                // Each row is 16 px below the last; the arrows sit 4 px below each label's top
                // (labels start at +16, arrows at +20).
                RenderingManager.GameSheets[0].DrawSprite("Arrow",
                    new Vector2(RenderingManager.ScreenCenter.X - 48 + left, RenderingManager.ScreenCenter.Y + 20 + choice * 16),
                    RenderingManager.ColorHud0);
                RenderingManager.GameSheets[0].DrawSprite("Arrow",
                    new Vector2(RenderingManager.ScreenCenter.X + 48 + left, RenderingManager.ScreenCenter.Y + 20 + choice * 16),
                    RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
            }

            // "CONTINUE"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("CONTINUE");
            // Labels are centred on the screen centre shifted by left (-48), matching the arrows'
            // horizontal offset.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "CONTINUE",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + left, RenderingManager.ScreenCenter.Y + 16),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // "NEW GAME"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("NEW GAME");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "NEW GAME",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + left, RenderingManager.ScreenCenter.Y + 32),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // "TRAINING"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("TRAINING");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "TRAINING",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + left, RenderingManager.ScreenCenter.Y + 48),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // "BACK"
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("BACK");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "BACK",
                new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + left, RenderingManager.ScreenCenter.Y + 64),
                RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // Botones
            if (!SaveManager.Data.Unlocked[30])
            {
                // Until Unlocked[30] is set, the controls hint shows; after it, the combined bests
                // replace it.
                hudStringSize = RenderingManager.HudFonts[0].MeasureString("GAMEPADS/ARROWS+C+X+ENTER+ESC");

                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "GAMEPADS/ARROWS+C+X+ENTER+ESC",
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + left,
                    RenderingManager.ScreenCenter.Y + 96),
                    RenderingManager.ColorHud3, RenderingManager.ColorHudShadow1 * 0.2f);
            }
            else
            {
                // Rebuilt on every draw, so the bests line always reflects the current save data.
                GetBestsToHudString();

                hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);

                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f + left,
                    RenderingManager.ScreenCenter.Y + 96),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1 * 0.2f);
            }
            // Right-aligned with an 8 px margin against the virtual screen width, using the
            // measured text width.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("0.9");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "0.9",
                new Vector2(RenderingManager.ScreenSizeVirtual.X - hudStringSize.X - 8, RenderingManager.ScreenCenter.Y + 108),
                RenderingManager.ColorHud1 * 0.2f, RenderingManager.ColorHudShadow1);


            // Visualización de los Frames Per Second y Frame Count
            if (SaveManager.Data.ShowFPS)
            {
                // Uses hudString as scratch, overwriting whatever the bests line left there.
                hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond) + "";
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString,
                    new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8),
                    RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }
        }





        /// <summary>
        /// Gets the best times of all levels and equalizes to show them on the game screen Menu
        /// </summary>
        private void GetBestsToHudString()
        {
            // Entry 0 is skipped in every loop below; the totals cover entries 1 to
            // Unlocked.Length - 1.
            hudString = "BEST: ";

            // Time 
            time = new TimeSpan();
            for (int i = 1; i < SaveManager.Data.Unlocked.Length; i++)
            {
                // Each best time in seconds is truncated to whole milliseconds before summing;
                // 12.3456 s adds 12345 ms.
                time = time.Add(TimeSpan.FromMilliseconds((int)(SaveManager.Data.ScoresBest[i].Time * 1000)));
            }
            // Totals of an hour or more can't fit MM:SS:mmm, since Minutes drops whole hours, so a
            // placeholder is shown instead.
            if (time.TotalHours >= 1)
            {
                hudString += "%";
            }
            else
            {
                // Example: 83.5 s prints as 01:23:500.
                hudString += time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00") + ":" +
                    time.Milliseconds.ToString("000");
            }

            // Percent
            float percent = 0;
            for (int i = 1; i < SaveManager.Data.Unlocked.Length; i++)
            {
                percent += SaveManager.Data.ScoresBest[i].Percent;
            }
            // Divides by ScoresBest.Length - 1, not by how many entries were summed; the two
            // counts match only when both arrays are the same length.
            percent = percent / (SaveManager.Data.ScoresBest.Length - 1);
            // Truncated, not rounded, and padded to three digits: 57.9 shows as 057%.
            hudString += "  " + ((int)percent).ToString("000") + "%";

            // Lifes
            int lives = 0;
            for (int i = 1; i < SaveManager.Data.Unlocked.Length; i++)
            {
                lives += SaveManager.Data.ScoresBest[i].Life;
            }
            // The Life values summed over all levels are shown as the death count.
            hudString += "  " + lives + " DEATHS";
        }





        /// <summary>
        /// Changes the game state.
        /// </summary>
        /// <param name="_gState">The new game state.</param>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            // The timer restarts with every state change, so blink phases and timeouts on the next
            // screen count from zero.
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0f;

            // Every transition out of this menu fades in.
            ScreenManager.FadeIn(0.2f);
            if (_gState == GameManager.GState.MainMenu)
            {
                AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);
            }
            else
            {
                AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
            }
            // The new screen sees the buttons as already held, so the press that caused this
            // change can't also act there.
            ResetState();
        }





        /// <summary>
        /// Resets the state of this screen.
        /// </summary>
        public override void ResetState()
        {
            // The cursor returns to CONTINUE each time the menu is left.
            choice = 0;
            // Marked as held, so a press must be released before this screen accepts it again.
            wasStart1Pressed = true;
            wasBackPressed = true;
        }
    }
}
