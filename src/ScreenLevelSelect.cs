/*
 * Shows thirty training rooms with each room's stored time or percent, and lets the player move a
 * cursor over them and start one. Update reads directional input through a hold timer with an
 * immediate first step and auto-repeat. It moves choice over a grid of three columns of ten plus a
 * BACK entry. A fresh A/Start press either loads the chosen unlocked room in GameTraining state or
 * returns to Play. Draw renders the screen from SaveManager data, reading choice and
 * holdButtonTimer to place and blink the cursor; both methods act only while the game state is
 * LevelSelect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Ninja_Desktop {
	/// <summary>
	/// The start, back and hud fields used below are not declared in this class, so they come from
	/// GameScreen.
	/// </summary>
	public class ScreenLevelSelect : GameScreen {

		/// <summary>
		/// Seconds between repeated cursor steps while a direction is held. Update parks
		/// holdButtonTimer at -2 × this (-0.3) when no direction is held, so the first repeat comes
		/// 0.45 s after the immediate first step: the timer must climb from -0.3 to 0.15.
		/// </summary>
		private static readonly double holdButtonLimit = 0.15;
		/// <summary>
		/// Cursor index: 0–29 are rooms in three columns of ten (column = choice / 10, row = choice
		/// % 10) and map to room choice + 1 in the SaveManager arrays; 30 is the BACK entry.
		/// Example: choice 13 is column 1, row 3, room 14.
		/// </summary>
		private int choice = 0;
		/// <summary>
		/// Seconds a direction has been held. It is negative while the initial delay runs and is
		/// reset to zero at each repeat step; Draw also reads its sign.
		/// </summary>
		private double holdButtonTimer;
		/// <summary>
		/// Scratch value written by GetTotalTimeToHudString and ScoreToHudString; each call
		/// overwrites it before reading it, so it carries nothing between frames.
		/// </summary>
		private TimeSpan time;

		public ScreenLevelSelect() {
		}

		/// <summary>
		/// Runs once per frame and does nothing outside LevelSelect. The first matching direction
		/// wins, in the order down, up, right, left, so holding two at once moves only one way.
		/// </summary>
		public override void Update(GameTime _gameTime) {
			if(GameManager.GetGameState != GameManager.GState.LevelSelect) {
				return;
			}
			// Frame time in seconds, added to the hold timer.
			float elapsed = (float)_gameTime.ElapsedGameTime.TotalSeconds;
			// Cleared each frame and set again below only if the button is held now; comparing
			// with the was* values saved at the end of the previous frame finds a fresh press.
			start1Pressed = false;
			backPressed = false;
			// Thirty rooms plus BACK. Vertical moves wrap modulo this, so down from 30 goes to 0
			// and up from 0 goes to 30.
			int choiceLength = 31;
			if(InputManager.IsAnyPressingDown()) {
				holdButtonTimer += elapsed;
				// True only on the first frame of a hold: the rest branch below left the timer at
				// exactly holdButtonLimit * -2.0, and adding the same elapsed gives the same
				// double, so the cursor moves at once. Example with elapsed 0.016: timer -0.284
				// matches and steps; later frames miss this test and wait for the limit branch.
				if(holdButtonTimer == (holdButtonLimit * -2.0) + elapsed) {
					// Down moves one row and runs on into the next column, e.g. 9 → 10, 29 → 30
					// (BACK), 30 → 0.
					choice = (choice + 1) % choiceLength;
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				} else if(holdButtonTimer >= holdButtonLimit) {
					// Repeat step once the timer reaches the limit; resetting it to zero makes the
					// next repeat come 0.15 s later, not 0.45 s.
					choice = (choice + 1) % choiceLength;
					holdButtonTimer = 0.0f;
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				}
			} else if(InputManager.IsAnyPressingUp()) {
				holdButtonTimer += elapsed;
				if(holdButtonTimer == (holdButtonLimit * -2.0) + elapsed) {
					// Up mirrors down: 10 → 9, and 0 goes to 30 (BACK).
					choice -= 1;
					if(choice < 0) {
						choice = choiceLength - 1;
					}
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				} else if(holdButtonTimer >= holdButtonLimit) {
					choice -= 1;
					if(choice < 0) {
						choice = choiceLength - 1;
					}
					holdButtonTimer = 0.0f;
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				}
			} else if(choice < 20 && InputManager.IsAnyPressingRight()) {
				holdButtonTimer += elapsed;
				if(holdButtonTimer == (holdButtonLimit * -2.0) + elapsed) {
					// One column right on the same row, e.g. 4 → 14; with choice below 20 the sum
					// is at most 29, so the modulo leaves it unchanged.
					choice = (choice + 10) % choiceLength;
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				} else if(holdButtonTimer >= holdButtonLimit) {
					choice = (choice + 10) % choiceLength;
					holdButtonTimer = 0.0f;
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				}
			} else if(choice > 9 && choice != 30 && InputManager.IsAnyPressingLeft()) {
				holdButtonTimer += elapsed;
				if(holdButtonTimer == (holdButtonLimit * -2.0) + elapsed) {
					// One column left on the same row, e.g. 23 → 13.
					choice -= 10;
					if(choice < 0) {
						choice = choiceLength + 30;
					}
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				} else if(holdButtonTimer >= holdButtonLimit) {
					choice -= 10;
					if(choice < 0) {
						choice = choiceLength + 30;
					}
					holdButtonTimer = 0.0f;
					AudioManager.Play(AudioManager.Sounds.Sound_Menu_Move);
				}
			} else {
				// No direction handled this frame: park the timer at -0.3 so the next press steps
				// at once through the equality test above.
				holdButtonTimer = (holdButtonLimit * -2.0f);
			}
			// A and Start both count as confirm.
			if(InputManager.IsAnyPressingA() || InputManager.IsAnyPressingStart()) {
				start1Pressed = true;
			}
			// Acts only on the frame the button goes from released to held; because ResetState
			// sets wasStart1Pressed true, a press carried over from a state change must be
			// released first.
			if(wasStart1Pressed == false && start1Pressed == true) {
				if(choice < 30) {
					// Rooms are 1-based in the save data, so choice 0 is room 1. A locked room
					// only plays the back sound and the cursor stays where it is.
					if(SaveManager.Data.Unlocked[choice + 1] == true) {
						// The state is switched before the level index is set and reloaded;
						// ChangeGameState also zeroes StateTimer, fades, plays a sound and calls
						// ResetState. The return skips the end-of-frame flag copy, so the flags
						// keep the values ResetState set.
						ChangeGameState(GameManager.GState.GameTraining);
						GameManager.SetCurrentLevelIndex(choice + 1);
						GameManager.ReloadCurrentLevel(true);
						// The first player is turned on for the reloaded room.
						GameManager.Players[0].TurnOn();
						// Forces a full garbage collection inside this frame, right after the
						// reload.
						GC.Collect();
						return;
					} else {
						AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);
					}
				} else {
					// Choice 30 is BACK: confirming it goes to Play, the same target as the back
					// button, and ChangeGameState plays the back sound for it.
					ChangeGameState(GameManager.GState.Play);
					return;
				}
			}
			// B or Back leaves at once on a fresh press. While the button stays held after
			// ResetState, backPressed stays true so wasBackPressed remains true; only a frame with
			// the button released clears it and arms the next press.
			if(InputManager.IsAnyPressingB() || InputManager.IsAnyPressingBack()) {
				if(wasBackPressed == false) {
					ChangeGameState(GameManager.GState.Play);
					return;
				}
				backPressed = true;
			}
			// Saved for the next frame's edge tests.
			wasStart1Pressed = start1Pressed;
			wasBackPressed = backPressed;
		}

		/// <summary>
		/// Draws only in LevelSelect. hudString and hudStringSize are reused scratch values: each
		/// is set just before the draw that uses it, so the order of these calls matters.
		/// </summary>
		public override void Draw() {
			if(GameManager.GetGameState != GameManager.GState.LevelSelect) {
				return;
			}
			// Fills the whole screen with black before any text is drawn.
			RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, RenderingManager.ScreenBounds, RenderingManager.ColorBackBlack);
			// Shifts the layout up three 16 px rows; room rows sit at y = (5 + row) * 16 + offY.
			int offY = -(3 * 16);
			// The cursor arrows blink, shown for the first 0.15 s of every 0.3 s, and are also
			// drawn while a held key repeats: Update restarts holdButtonTimer from zero at each
			// step, so it stays at or above zero then.
			if(GameManager.StateTimer % 0.3f < 0.15f || holdButtonTimer >= 0) {
				// Arrow pairs bracket the selected entry: column centres are ScreenCenter.X - 140,
				// + 0 and + 140, with arrows 64 px to either side and 4 px lower than the text.
				// Example: choice 13 gives column 1, row 3, y = 80 + 4 - 48 + 48 = 84.
				if(choice < 10) {
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X - 64 - 140, 5 * 16 + 4 + offY + (choice % 10 * 16)), RenderingManager.ColorHud0);
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X + 64 - 140, 5 * 16 + 4 + offY + (choice % 10 * 16)), RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
				} else if(choice < 20) {
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X - 64, 5 * 16 + 4 + offY + (choice % 10 * 16)), RenderingManager.ColorHud0);
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X + 64, 5 * 16 + 4 + offY + (choice % 10 * 16)), RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
				} else if(choice < 30) {
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X - 64 + 140, 5 * 16 + 4 + offY + (choice % 10 * 16)), RenderingManager.ColorHud0);
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X + 64 + 140, 5 * 16 + 4 + offY + (choice % 10 * 16)), RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
				} else {
					// BACK: arrows 32 px either side of centre on row 10, y = 15 * 16 + 4 + offY,
					// 4 px below the BACK text.
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X - 32, 5 * 16 + 4 + offY + (10 * 16)), RenderingManager.ColorHud0);
					RenderingManager.GameSheets[0].DrawSprite("Arrow", new Vector2(RenderingManager.ScreenCenter.X + 32, 5 * 16 + 4 + offY + (10 * 16)), RenderingManager.ColorHud0, SpriteEffects.FlipHorizontally);
				}
			}
			// The title is centred by subtracting half its measured width from ScreenCenter.X.
			hudStringSize = RenderingManager.HudFonts[0].MeasureString("TRAINING");
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "TRAINING", new Vector2(RenderingManager.ScreenCenter.X - (hudStringSize.X / 2.0f), 4 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);


			// The width of "R01" is measured once and reused for all thirty labels, which are
			// right-aligned by it: each ends at centre - 168, - 28 or + 112, which is 8 px left of
			// where that column's score starts (- 160, - 20, + 120).
			hudStringSize = RenderingManager.HudFonts[0].MeasureString("R01");
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R01", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 5 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R02", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 6 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R03", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 7 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R04", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 8 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R05", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 9 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R06", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 10 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R07", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 11 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R08", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 12 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R09", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 13 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R10", new Vector2(RenderingManager.ScreenCenter.X - 144 - 24 - hudStringSize.X, 14 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R11", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 5 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R12", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 6 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R13", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 7 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R14", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 8 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R15", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 9 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R16", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 10 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R17", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 11 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R18", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 12 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R19", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 13 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R20", new Vector2(RenderingManager.ScreenCenter.X - 28 - hudStringSize.X, 14 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R21", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 5 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R22", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 6 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R23", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 7 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R24", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 8 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R25", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 9 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R26", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 10 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R27", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 11 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R28", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 12 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R29", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 13 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "R30", new Vector2(RenderingManager.ScreenCenter.X + 144 - 32 - hudStringSize.X, 14 * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

			// Each room's text comes from ScoreToHudString through hudString, so each call must
			// come right before its draw. Unlocked rooms use ColorHud0, locked ones ColorHud1.
			ScoreToHudString(1);
			hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 5 * 16 + offY), SaveManager.Data.Unlocked[1] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(2);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 6 * 16 + offY), SaveManager.Data.Unlocked[2] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(3);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 7 * 16 + offY), SaveManager.Data.Unlocked[3] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(4);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 8 * 16 + offY), SaveManager.Data.Unlocked[4] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(5);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 9 * 16 + offY), SaveManager.Data.Unlocked[5] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(6);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 10 * 16 + offY), SaveManager.Data.Unlocked[6] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(7);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 11 * 16 + offY), SaveManager.Data.Unlocked[7] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(8);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 12 * 16 + offY), SaveManager.Data.Unlocked[8] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(9);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 13 * 16 + offY), SaveManager.Data.Unlocked[9] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(10);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 144 - 16, 14 * 16 + offY), SaveManager.Data.Unlocked[10] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			// Second column, rooms 11–20, starting at centre - 20.
			ScoreToHudString(11);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 5 * 16 + offY), SaveManager.Data.Unlocked[11] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(12);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 6 * 16 + offY), SaveManager.Data.Unlocked[12] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(13);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 7 * 16 + offY), SaveManager.Data.Unlocked[13] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(14);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 8 * 16 + offY), SaveManager.Data.Unlocked[14] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(15);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 9 * 16 + offY), SaveManager.Data.Unlocked[15] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(16);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 10 * 16 + offY), SaveManager.Data.Unlocked[16] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(17);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 11 * 16 + offY), SaveManager.Data.Unlocked[17] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(18);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 12 * 16 + offY), SaveManager.Data.Unlocked[18] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(19);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 13 * 16 + offY), SaveManager.Data.Unlocked[19] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(20);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - 20, 14 * 16 + offY), SaveManager.Data.Unlocked[20] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			// Third column, rooms 21–30, starting at centre + 120.
			ScoreToHudString(21);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 5 * 16 + offY), SaveManager.Data.Unlocked[21] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(22);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 6 * 16 + offY), SaveManager.Data.Unlocked[22] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(23);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 7 * 16 + offY), SaveManager.Data.Unlocked[23] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(24);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 8 * 16 + offY), SaveManager.Data.Unlocked[24] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(25);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 9 * 16 + offY), SaveManager.Data.Unlocked[25] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(26);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 10 * 16 + offY), SaveManager.Data.Unlocked[26] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(27);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 11 * 16 + offY), SaveManager.Data.Unlocked[27] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(28);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 12 * 16 + offY), SaveManager.Data.Unlocked[28] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(29);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 13 * 16 + offY), SaveManager.Data.Unlocked[29] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);
			ScoreToHudString(30);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X + 144 - 24, 14 * 16 + offY), SaveManager.Data.Unlocked[30] == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);

			// BACK is centred on row 10 (y = 15 * 16 + offY), the row where Update's choice 30
			// puts the arrows.
			hudStringSize = RenderingManager.HudFonts[0].MeasureString("BACK");
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "BACK", new Vector2(RenderingManager.ScreenCenter.X - (hudStringSize.X / 2.0f), 15f * 16 + offY), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);

			// Index 0 of Unlocked is skipped, matching the 1-based rooms; the loop stops at the
			// first locked room.
			bool allUnlocked = true;
			for(int i = 1; i < SaveManager.Data.Unlocked.Length; i++) {
				if(SaveManager.Data.Unlocked[i] == false) {
					allUnlocked = false;
					break;
				}
			}
			// The summed time shows only once every room is unlocked; otherwise the label has a
			// blank value, and the colour switches to ColorHud1 too.
			if(allUnlocked == true) {
				hudString = "TRAINING TOTAL: " + GetTotalTimeToHudString();
			} else {
				hudString = "TRAINING TOTAL:   ";
			}
			hudStringSize = RenderingManager.HudFonts[0].MeasureString(hudString);
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenCenter.X - (hudStringSize.X / 2.0f), 17 * 16 + offY), allUnlocked == true ? RenderingManager.ColorHud0 : RenderingManager.ColorHud1, RenderingManager.ColorHudShadow1);

			// Faint "0.9" string near the bottom right: multiplying the colour by 0.2 scales all
			// four channels, alpha included, and the text ends 8 px from the right edge of the
			// virtual screen.
			hudStringSize = RenderingManager.HudFonts[0].MeasureString("0.9");
			RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], "0.9", new Vector2(RenderingManager.ScreenSizeVirtual.X - hudStringSize.X - 8, RenderingManager.ScreenCenter.Y + (6 * 16) + 4 + 8), RenderingManager.ColorHud1 * 0.2f, RenderingManager.ColorHudShadow1);
			// Rounded average frame rate near the top right, only when the save data enables it.
			if(SaveManager.Data.ShowFPS == true) {
				hudString = Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond).ToString();
				RenderingManager.DrawShadowedString(RenderingManager.HudFonts[0], hudString, new Vector2(RenderingManager.ScreenSizeVirtual.X - 24, 8), RenderingManager.ColorHud0, RenderingManager.ColorHudShadow1);
			}
		}

		/// <summary>
		/// Sums the stored time of rooms 1 up to Unlocked.Length - 1, so ScoresTraining must be at
		/// least as long as Unlocked. Each time is truncated to whole milliseconds before adding.
		/// Example: 30.5 s and 45.25 s sum to 75750 ms, shown as 01:15:750.
		/// </summary>
		private string GetTotalTimeToHudString() {
			time = new TimeSpan();
			for(int i = 1; i < SaveManager.Data.Unlocked.Length; i++) {
				time = time.Add(TimeSpan.FromMilliseconds((int)(SaveManager.Data.ScoresTraining[i].Time * 1000.0f)));
			}
			// TimeSpan.Minutes only runs 0–59, so a total of an hour or more returns the single
			// string "%" instead of a time that would wrap.
			if(time.TotalHours >= 1) {
				return "%";
			}
			return time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00") + ":" + time.Milliseconds.ToString("000");
		}

		/// <summary>
		/// Sets hudString for room _room (1–30), alternating on StateTimer: for the first 6.5 s of
		/// every 10 s it shows the time, for the last 3.5 s the percent.
		/// </summary>
		private void ScoreToHudString(int _room) {
			if(GameManager.StateTimer % 10 < 6.5f) {
				// Truncated to whole milliseconds and formatted mm:ss:fff, e.g. 75.4321 s → 75432
				// ms → "01:15:432"; minutes above 59 wrap because Minutes is only a component.
				time = TimeSpan.FromMilliseconds((int)(SaveManager.Data.ScoresTraining[_room].Time * 1000.0f));
				// Locked rooms show a fixed "59:59:999" in place of their stored time.
				if(SaveManager.Data.Unlocked[_room] == false) {
					hudString = "59:59:999";
				} else {
					hudString = time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00") + ":" + time.Milliseconds.ToString("000");
				}
				return;
			}
			// Percent phase: locked rooms show "00%", unlocked ones their stored Percent followed
			// by a percent sign.
			if(SaveManager.Data.Unlocked[_room] == false) {
				hudString = "00%";
			} else {
				hudString = SaveManager.Data.ScoresTraining[_room].Percent.ToString() + "%";
			}
		}

		/// <summary>
		/// Marks both buttons as already held, so Update ignores them until a frame with them
		/// released; ChangeGameState calls this on each state switch.
		/// </summary>
		public override void ResetState() {
			wasStart1Pressed = true;
			wasBackPressed = true;
		}

		/// <summary>
		/// Switches the game state and zeroes StateTimer, the clock Draw uses for the arrow blink
		/// and the time/percent cycle. Going to Play plays the back sound, any other target the
		/// change sound; ResetState runs last.
		/// </summary>
		public override void ChangeGameState(GameManager.GState _gState) {
			GameManager.SetGameState = _gState;
			GameManager.StateTimer = 0;
			ScreenManager.FadeIn(0.2f);
			if(_gState == GameManager.GState.Play) {
				AudioManager.Play(AudioManager.Sounds.Sound_Menu_Back);
			} else {
				AudioManager.Play(AudioManager.Sounds.Sound_Menu_Change);
			}
			ResetState();
		}
	}
}
