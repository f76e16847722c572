/*
 * Runs the options menu. Each frame, Update reads menu input, moves a cursor over eleven rows and
 * writes any setting change straight into SaveManager.Data; Draw then renders the same rows from
 * that data. The two methods share choice, holdButtonTimer and the reset flags, so whatever Update
 * last set is what Draw highlights. Changes take effect through RenderingManager.ApplyChanges and
 * AudioManager.SetMusicVolume. SaveManager.Save is called only on the way out, and leaving goes
 * through ChangeGameState, which ends with ResetState so the next visit starts on the first row.
 */
using System;
using Ninja_Desktop;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ninja_Desktop
{
    public class ScreenOptions : GameScreen
    {
        /// <summary>
        /// Selected row, from 0 to 10. Rows 0-8 are settings, 9 is RESET SCORES and 10 is BACK.
        /// Update wraps it at both ends, and Draw uses it for the arrows and the highlighted value.
        /// </summary>
        private int choice;
        /// <summary>
        /// Up/down auto-repeat timer in seconds. While neither direction is held it is parked at -2
        /// * holdButtonLimit = -0.3. Draw also reads it: the arrows blink only while it is
        /// negative.
        /// </summary>
        private double holdButtonTimer;
        /// <summary>
        /// Repeat interval once auto-repeat is running: one cursor move every 0.15 s.
        /// </summary>
        private static double holdButtonLimit = 0.15;
        /// <summary>
        /// True while the RESET SCORES confirmation popup is showing. A second A/Start on row 9
        /// then resets the scores, and Back/B only closes the popup.
        /// </summary>
        private bool resetMessage;
        /// <summary>
        /// Shows DONE beside RESET SCORES after a reset, until up or down is held.
        /// </summary>
        private bool resetDone;
        /// <summary>
        /// Passed to RenderingManager.ApplyChanges: 2 after a resolution step, 1 after FullScreen
        /// is cleared, and 0 for every other change.
        /// </summary>
        private int needApplyChange;
        
        public override void Update(GameTime _gameTime)
        {
            // Frame time in seconds, used only to advance the hold timer.
            float timeDelta = (float)_gameTime.ElapsedGameTime.TotalSeconds;

			// Update and Draw both do nothing unless the game is in the Options state.
			if (GameManager.GetGameState != GameManager.GState.Options) {
				return;
			}
            
            //Buttons press
			start1Pressed = false;
			backPressed = false;
            // Step for the selected row's value: -1, 0 or +1, built from Left/Right and from
            // A/Start below.
            int direction = 0;

			if (InputManager.IsAnyPressingDown(true))
			{
				holdButtonTimer += timeDelta;
                
                // First frame of a hold: the timer was parked at -0.3 and has just gained exactly
                // timeDelta, so this equality matches and the cursor moves at once. It matches
                // only if the previous frame held neither direction. From there the timer must
                // climb to 0.15, so the first repeat comes about 0.45 s later.
                if (holdButtonTimer == holdButtonLimit * -2d + timeDelta)
                {
                    // Wraps past BACK: 10 becomes 11 % 11 = 0.
                    choice = ++choice % 11;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    // Later repeats: setting the timer back to 0 gives one move per 0.15 s while
                    // the direction stays held.
                    choice = ++choice % 11;
                    holdButtonTimer = 0d;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                // Holding up or down, even on a frame with no move, hides the reset popup and the
                // DONE label.
                resetMessage = false;
                resetDone = false;
			}
			else if (InputManager.IsAnyPressingUp(true))
			{
				holdButtonTimer += timeDelta;
                
                if (holdButtonTimer == holdButtonLimit * -2d + timeDelta)
                {
                    // Wraps above the first row: 0 becomes -1, which is then replaced by 10.
                    if (--choice < 0) { choice = 10; }
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                else if (holdButtonTimer >= holdButtonLimit)
                {
                    if (--choice < 0) { choice = 10; }
                    holdButtonTimer = 0d;
                    AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
                }
                resetMessage = false;
                resetDone = false;
			}
			else {
				// Parks the timer so the next press hits the first-frame case. Switching straight
				// from down to up without a neutral frame does not pass through here, so that
				// switch gets no immediate move.
				holdButtonTimer = holdButtonLimit * -2f;
			}
            
			// The change sound plays on every Left/Right press, even when the value is already at
			// its limit or the selected row is RESET SCORES or BACK.
			if (InputManager.IsAnyPressingLeft(false)) {
				direction--;
                AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
			}
			else if (InputManager.IsAnyPressingRight(false)) {
				direction++;
                AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
			}

			// Checked below against wasStart1Pressed, so a held button acts only once.
			if (InputManager.IsAnyPressingA(true) || InputManager.IsAnyPressingStart(true))
			{
				start1Pressed = true;
			}
            
            //Action if start button pressed
			if (!wasStart1Pressed && start1Pressed)
			{
                // Two-step reset: the first press only raises the popup and plays the error sound;
                // a press while the popup is up calls SetDefaultScores and shows DONE.
                if (choice == 9)
                {
                    if (resetMessage)
                    {
                        SaveManager.SetDefaultScores();
                        resetMessage = false;
                        resetDone = true;
                        AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
                    }
                    else
                    {
                        resetMessage = true;
                        AudioManager.Play(AudioManager.Sounds.Sound_Menu_Error);
                    }
                }
                else if (choice == 10)
                {
                    // The return skips the was* updates at the end; ResetState, called from
                    // ChangeGameState, sets those flags instead.
                    SaveManager.Save();
                    ChangeGameState(GameManager.GState.MainMenu);
                    return;
                }
                else {
                    // On rows 0-8, A/Start acts like Right, raising a value or switching a toggle
                    // on. If Left was pressed on the same frame, the two steps cancel to 0 and
                    // nothing changes.
                    direction++;
                }
			}

            //Change the settings
            if (direction != 0)
            {
                // Cleared before each change, so rows other than resolution and fullscreen pass 0.
                needApplyChange = 0;

                //Resolution
                if (choice == 0)
                {
                    if (direction > 0)
                    {
                        if (SaveManager.Data.Resolution < 5)
                        {
                            // The guard already keeps Resolution within 0 to 5. A step past either
                            // end changes nothing and leaves needApplyChange at 0.
                            SaveManager.Data.Resolution = Math.Min(SaveManager.Data.Resolution + 1, 5);
                            needApplyChange = 2;
                        }
                    }
                    else {
                        if (SaveManager.Data.Resolution > 0)
                        {
                            SaveManager.Data.Resolution = Math.Max(SaveManager.Data.Resolution - 1, 0);
                            needApplyChange = 2;
                        }
                    }
                }
                //Fullscreen
                else if (choice == 1)
                {
                    // In either direction this row only clears FullScreen; no branch in this
                    // method sets it to true.
                    if (SaveManager.Data.FullScreen)
                    {
                        SaveManager.Data.FullScreen = false;
                        needApplyChange = 1;
                    }
                }
                //Borderless
                else if (choice == 2)
                {
                    // Borderless changes leave needApplyChange at 0.
                    if (direction > 0)
                    {
                        if (SaveManager.Data.BorderLess == false)
                        {
                            SaveManager.Data.BorderLess = true;
                        }
                    }
                    else {
                        if (SaveManager.Data.BorderLess)
                        {
                            SaveManager.Data.BorderLess = false;
                        }
                    }
                }
                //Filter
                else if (choice == 3)
                {
                    if (direction > 0)
                    {
                        // Filter is clamped to 0..2, which Draw shows as NONE, VGA and CRT.
                        SaveManager.Data.Filter = Math.Min(SaveManager.Data.Filter + 1, 2);
                    }
                    else {
                        SaveManager.Data.Filter = Math.Max(SaveManager.Data.Filter - 1, 0);
                    }
                }
                //Scanlines
                else if (choice == 4)
                {
                    if (direction > 0)
                    {
                        // Left and Right set this toggle directly instead of flipping it, so
                        // repeating a press has no further effect.
                        SaveManager.Data.Scanlines = true;
                    }
                    else {
                        SaveManager.Data.Scanlines = false;
                    }
                }
                //Brightness
                else if (choice == 5)
                {
                    if (direction > 0)
                    {
                        // Brightness and both volumes are clamped to 0..5, matching the
                        // five-character bars in Draw.
                        SaveManager.Data.Brightness = Math.Min(SaveManager.Data.Brightness + 1, 5);
                    }
                    else {
                        SaveManager.Data.Brightness = Math.Max(SaveManager.Data.Brightness - 1, 0);
                    }
                }
                //FPS
                else if (choice == 6)
                {
                    if (direction > 0)
                    {
                        SaveManager.Data.ShowFPS = true;
                    }
                    else {
                        SaveManager.Data.ShowFPS = false;
                    }
                }
                //Music Volume
                else if (choice == 7)
                {
                    if (direction > 0)
                    {
                        SaveManager.Data.VolumeMusic = Math.Min(SaveManager.Data.VolumeMusic + 1, 5);
                    }
                    else {
                        SaveManager.Data.VolumeMusic = Math.Max(SaveManager.Data.VolumeMusic - 1, 0);
                    }
                    // Music volume is pushed to the audio system at once; the SFX level below is
                    // only stored in the save data.
                    AudioManager.SetMusicVolume(SaveManager.Data.VolumeMusic);
                }
                //Sounds Volume
                else if (choice == 8)
                {
                    if (direction > 0)
                    {
                        SaveManager.Data.VolumeSFX = Math.Min(SaveManager.Data.VolumeSFX + 1, 5);
                    }
                    else {
                        SaveManager.Data.VolumeSFX = Math.Max(SaveManager.Data.VolumeSFX - 1, 0);
                    }
                }
                
                // Called for every step on any settings row, even when the value did not change or
                // the row has no display effect.
                RenderingManager.ApplyChanges(SaveManager.Data.Resolution, needApplyChange);
            }


			//Quit screen
			if (InputManager.IsAnyPressingBack(true) || InputManager.IsAnyPressingB(true))
			{
				// Acts only on the edge of the press. While the popup is up, Back/B only closes it
				// and stays on this screen; otherwise it saves and leaves.
				if (!wasBackPressed)
				{
                    if (resetMessage)
                    {
                        AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);
                        resetMessage = false;
                        resetDone = false;
                    }
                    else {
                        SaveManager.Save();
                        ChangeGameState(GameManager.GState.MainMenu);
                        return;
                    }
				}
				// Marked as pressed even after the edge was used, so the button must be released
				// before Back acts again.
				backPressed = true;
			}

			// These copies feed the edge checks on the next frame.
			wasStart1Pressed = start1Pressed;
			wasBackPressed = backPressed;
        }
        

		public override void Draw()
		{
			if (GameManager.GetGameState != GameManager.GState.Options) {
				return;
			}

			// Clears the whole screen to the background colour before drawing the menu on top.
			RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);

            // Shifts every row up 16 px; for example, the first row sits at y = 64 - 16 = 48, and
            // each following row is 16 px lower.
            int lineHeight = -16;



            //Title
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("OPTIONS");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "OPTIONS", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, 32f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            
            //Arrow
            if (GameManager.StateTimer % 0.3f < 0.15f  ||  holdButtonTimer >= 0)
            {
                // The arrows blink with a 0.3 s period while holdButtonTimer is negative, which
                // covers idle and the first 0.3 s of a hold; once auto-repeat is running they stay
                // lit. Row 10 is the centred BACK label, so its arrows sit at ±32 px, while the
                // settings rows use ±96 px. Arrow y is 68 + choice * 16 - 16, which puts row 0 at
                // 52.
                if (choice == 10)
                {
                    RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X - 32, 68 + choice * 16 + lineHeight), RenderingManager.ColorHud0);
                    RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X + 32, 68 + choice * 16 + lineHeight), RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
                }
                else
                {
                    RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X - 96, 68 + choice * 16 + lineHeight), RenderingManager.ColorHud0);
                    RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X + 96, 68 + choice * 16 + lineHeight), RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
                }
            }

            
            //Resolution
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("RESOLUTION: ");
            // Labels start at center - 80. Values are right-aligned by subtracting their measured
            // width from center + 80.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "RESOLUTION: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 64f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            
            // Index 0 and any out-of-range value fall to the default case, 1280*720, so the
            // entries are not in size order: index 1 is 1024*768.
            switch(SaveManager.Data.Resolution)
            {
                case 5: hudString = "3840*2160"; break;
                case 4: hudString = "2560*1440"; break;
                case 3: hudString = "1920*1080"; break;
                case 2: hudString = "1680*1050"; break;
                case 1: hudString = "1024*768"; break;
                default: hudString = "1280*720"; break;
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            // The selected row's value is drawn in ColorHud2 and the other rows in ColorHud0;
            // labels stay ColorHud0.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 64f + lineHeight), choice == 0 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Full Screen
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("FULLSCREEN: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "FULLSCREEN: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 80f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            if (SaveManager.Data.FullScreen)
            {
                hudString = "YES";
            }
            else {
                hudString = "NO";
            }

            // Same right-aligned value column as resolution, showing YES or NO.
            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 80f + lineHeight), choice == 1 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Borderless
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("BORDERLESS: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "BORDERLESS: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 96f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            if (SaveManager.Data.BorderLess)
            {
                hudString = "YES";
            }
            else {
                hudString = "NO";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 96f + lineHeight), choice == 2 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Filter
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("FILTER: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "FILTER: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 112f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // Any value other than 1 or 2 shows NONE.
            if (SaveManager.Data.Filter == 2)
            {
                hudString = "CRT";
            }
            else if (SaveManager.Data.Filter == 1)
            {
                hudString = "VGA";
            }
            else {
                hudString = "NONE";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 112f + lineHeight), choice == 3 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            
            
            //Scanlines
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("SCANLINES: ");
            // Scanlines is greyed out with ColorHud3 while Filter is 0 (NONE), and the value stays
            // grey even when the row is selected.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "SCANLINES: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 128f + lineHeight), SaveManager.Data.Filter == 0 ? RenderingManager.ColorHud3 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            if (SaveManager.Data.Scanlines)
            {
                hudString = "YES";
            }
            else {
                hudString = "NO";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 128f + lineHeight), SaveManager.Data.Filter == 0 ? RenderingManager.ColorHud3 : choice == 4 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Brightness
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("BRIGHTNESS: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "BRIGHTNESS: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 144f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // Level n shows n carets followed by dots, five characters in all; for example, 3
            // gives ^^^.. and 0 or any out-of-range value gives .....
            if (SaveManager.Data.Brightness == 5)
            {
                hudString = "^^^^^";
            }
            else if (SaveManager.Data.Brightness == 4)
            {
                hudString = "^^^^.";
            }
            else if (SaveManager.Data.Brightness == 3)
            {
                hudString = "^^^..";
            }
            else if (SaveManager.Data.Brightness == 2)
            {
                hudString = "^^...";
            }
            else if (SaveManager.Data.Brightness == 1)
            {
                hudString = "^....";
            }
            else {
                hudString = ".....";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 144f + lineHeight), choice == 5 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //FPS
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("SHOW FPS: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "SHOW FPS: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 160f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            if (SaveManager.Data.ShowFPS)
            {
                hudString = "YES";
            }
            else {
                hudString = "NO";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 160f + lineHeight), choice == 6 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Music Volume
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("VOLUME MUSIC: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "VOLUME MUSIC: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 176f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // Same five-character bar as brightness, built from the stored music level.
            if (SaveManager.Data.VolumeMusic == 5)
            {
                hudString = "^^^^^";
            }
            else if (SaveManager.Data.VolumeMusic == 4)
            {
                hudString = "^^^^.";
            }
            else if (SaveManager.Data.VolumeMusic == 3)
            {
                hudString = "^^^..";
            }
            else if (SaveManager.Data.VolumeMusic == 2)
            {
                hudString = "^^...";
            }
            else if (SaveManager.Data.VolumeMusic == 1)
            {
                hudString = "^....";
            }
            else {
                hudString = ".....";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 176f + lineHeight), choice == 7 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Sound Volume
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("VOLUME SOUNDS: ");
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "VOLUME SOUNDS: ", new Vector2(RenderingManager.ScreenCenter.X - 80, 192f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

            // Same five-character bar, built from the stored SFX level.
            if (SaveManager.Data.VolumeSFX == 5)
            {
                hudString = "^^^^^";
            }
            else if (SaveManager.Data.VolumeSFX == 4)
            {
                hudString = "^^^^.";
            }
            else if (SaveManager.Data.VolumeSFX == 3)
            {
                hudString = "^^^..";
            }
            else if (SaveManager.Data.VolumeSFX == 2)
            {
                hudString = "^^...";
            }
            else if (SaveManager.Data.VolumeSFX == 1)
            {
                hudString = "^....";
            }
            else {
                hudString = ".....";
            }

            hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 192f + lineHeight), choice == 8 ? RenderingManager.ColorHud2 : RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            

            //Reset Scores
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("RESET SCORES");
            // RESET SCORES sits in the label column with no value, and only the label's colour
            // marks the selection.
            if (choice == 9)
            {
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "RESET SCORES", new Vector2(RenderingManager.ScreenCenter.X - 80, 208f + lineHeight), RenderingManager.ColorHud2, RenderingManager.ColorHudShadow1);
            }
            else
            {
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "RESET SCORES", new Vector2(RenderingManager.ScreenCenter.X - 80, 208f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }

            // Set only by a confirmed reset, and cleared by holding up or down or by closing the
            // popup with Back.
            if (resetDone == true)
            {
                hudStringSize = RenderingManager.HudFonts[0].MeasureString("DONE");
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "DONE", new Vector2(RenderingManager.ScreenCenter.X + 80 - hudStringSize.X, 208f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }


            //Quit
            hudStringSize = RenderingManager.HudFonts[0].MeasureString("BACK");
            // BACK is centred on the screen instead of using the label column.
            RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "BACK", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, 224f + lineHeight), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


            //Reset Popup
            if (resetMessage)
            {
                // Drawn after the rows so it covers them. The black rectangle, inset 8 px inside
                // the ColorHud2 one, leaves an 8 px frame. The popup's y values do not use
                // lineHeight.
                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, new Rectangle(RenderingManager.ScreenCenter.X - 80, 58, 160, 56), RenderingManager.ColorHud2);
                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, new Rectangle(RenderingManager.ScreenCenter.X - 72, 66, 144, 40), RenderingManager.ColorBackBlack);

                hudStringSize = RenderingManager.HudFonts[0].MeasureString("ARE YOU SURE?");
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "ARE YOU SURE?", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, 72f), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

                hudStringSize = RenderingManager.HudFonts[0].MeasureString("SLASH TO VALID");
                RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "SLASH TO VALID", new Vector2(RenderingManager.ScreenCenter.X - hudStringSize.X / 2f, 88f), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
            }


            //FPS
            if (SaveManager.Data.ShowFPS)
			{
                // Average frame rate rounded to a whole number, drawn near the top right of the
                // virtual screen.
                hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond).ToString();
				RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			}
			
		}


        
		/// <summary>
		/// Puts the cursor back on the first row and hides the popup and the DONE label.
		/// </summary>
		public override void ResetState()
		{
            choice = 0;
            resetMessage = resetDone = false;

			// Both flags start as true, so a button still held from the previous screen must be
			// released before it acts here.
			wasStart1Pressed = true;
			wasBackPressed = true;
		}
        
        
        /// <summary>
        /// Switches the game state and restarts StateTimer, which drives the arrow blink. It then
        /// calls ScreenManager.FadeIn with 0.2, plays the back sound and resets this screen's
        /// cursor and flags.
        /// </summary>
        public override void ChangeGameState(GameManager.GState _gState)
        {
            GameManager.SetGameState = _gState;
            GameManager.StateTimer = 0;
            ScreenManager.FadeIn(0.2f);
			AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);
            ResetState();
        }
    }
}
