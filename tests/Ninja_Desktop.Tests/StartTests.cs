/*
 * Tests on the shared game for its first state, the key path from the logo through the menus and
 * the briefing into room one, running to room one's exit, the options menu and how the save file
 * handles another version or a short file, the sound log, the frame-rate average and the material
 * ids given to map tile sheets. The first test reads what the fixture recorded before any test
 * ran; the rest set the state they need themselves, and the options test puts the display settings
 * back in finally for the tests after it.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Ninja_Desktop.Tests
{
    /// <summary>
    /// The same collection, so the same fixture, whose start state was recorded before any test in
    /// it ran.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        private readonly TestGame game;
        private readonly GameFixture fixture;

        public StartTests(GameFixture _fixture) { fixture = _fixture; game = _fixture.Game; }

        [Fact]
        public void TheGameStartsOnTheLogoWithTheIntroLoaded()
        {
            // The fixture's record is compared instead of the live state, because other tests may
            // already have moved the game on.
            Assert.Equal(GameManager.GState.Logo, fixture.StateAtStart);
            Assert.Equal(0, fixture.LevelAtStart);
        }

        [Fact]
        public void KeysLeadFromTheLogoThroughTheMenusAndTheBriefingToRoomOne()
        {
            SaveManager.SetDefaultScores();
            // The logo and its timer are reset so the 2.6 s wait runs from a known point to the
            // end of the logo.
            GameManager.SetGameState = GameManager.GState.Logo;
            GameManager.StateTimer = 0;
            game.StepSeconds(2.6f);

            // The title screen updates right after the logo in the same frame, so the press that
            // ends the logo goes on through the title; Back returns to it.
            game.Tap(Keys.Enter);
            Assert.Equal(GameManager.GState.MainMenu, GameManager.GetGameState);
            game.Tap(Keys.Escape);
            Assert.Equal(GameManager.GState.PressStart, GameManager.GetGameState);
            game.Tap(Keys.Enter);
            Assert.Equal(GameManager.GState.MainMenu, GameManager.GetGameState);
            game.Tap(Keys.Enter);
            Assert.Equal(GameManager.GState.Play, GameManager.GetGameState);
            // Down then X takes the play menu's second entry, which starts the briefing with the
            // intro room, index 0.
            game.Tap(Keys.Down);
            // X, not Enter: in the briefing the arcade screen takes a fresh Start as pause.
            game.Tap(Keys.X);
            Assert.Equal(GameManager.GState.Briefing, GameManager.GetGameState);
            Assert.Equal(0, GameManager.LevelIndex);
            // Page 1 covers the intro room: black where the room's left wall lies behind it.
            game.StepSeconds(2.2f);
            // Game pixel (8, 120) lies in the leftmost tiles, halfway down the 240-pixel screen; a
            // channel sum under 30 is near black.
            Color wall = game.BackBuffer()[TestGame.Pixel(8, 120)];
            Assert.True(wall.R + wall.G + wall.B < 30, wall.ToString());

            // Each poll taps X to turn the briefing's pages, with up to 30 s for room 1 to load.
            Assert.True(game.StepUntil(() => { game.Tap(Keys.X); return GameManager.LevelIndex == 1; }, 30));
            Assert.True(game.StepUntil(() => GameManager.GetGameState == GameManager.GState.GameArcade, 3));
        }

        [Fact]
        public void ThePlayerRunsInRoomOneAndItsExitShowsTheSummaryThenLeadsToRoomTwo()
        {
            game.PlayRoom(1);
            var player = GameManager.Players[0];
            float startX = player.Position.X;
            TestGame.Hold(Keys.Right);
            game.StepSeconds(0.5f);
            TestGame.Hold();
            // Half a second, 30 frames, holding Right must carry the player more than 30 pixels.
            Assert.True(player.Position.X > startX + 30);

            // The frame before the exit is kept to compare the same pixel once the summary shows.
            Color[] before = game.BackBuffer();
            var exit = GameManager.Level.Entities.First(e => e.Type == EntityType.PlayerExit);
            player.Position = exit.Position;
            Assert.True(game.StepUntil(() => GameManager.Level.ReachedExit, 1));
            game.Step(2);
            // The summary box's white frame, left of the centre of the 1280x720 window.
            Color[] after = game.BackBuffer();
            // 213 is the middle of the 426-pixel screen, so the frame is checked 95 game pixels
            // left of it at row 120.
            int frame = TestGame.Pixel(213 - 95, 120);
            Assert.True(after[frame].R > 200 && after[frame].G > 200 && after[frame].B > 200);
            // The pixel must also have changed, so the white comes from the summary box and not
            // from the room.
            Assert.NotEqual(before[frame], after[frame]);

            Assert.True(game.StepUntil(() => { game.Tap(Keys.X); return GameManager.LevelIndex == 2; }, 5));
        }

        [Fact]
        public void OptionsAreSavedOnLeavingAndAnotherVersionLoadsTheDefaults()
        {
            SaveManager.SetDefaultScores();
            // A best score of 50 for room 3 lets RESET SCORES be seen clearing it.
            SaveManager.Data.ScoresBest[3].Percent = 50;
            GameManager.SetGameState = GameManager.GState.MainMenu;
            game.Step(2);
            game.Tap(Keys.Down);
            game.Tap(Keys.X);
            Assert.Equal(GameManager.GState.Options, GameManager.GetGameState);
            try
            {
                // Filter to VGA, brightness down, SHOW FPS on, music down.
                foreach (Keys key in new[] { Keys.Down, Keys.Down, Keys.Down, Keys.Right, Keys.Down, Keys.Down, Keys.Left, Keys.Down, Keys.Right, Keys.Down, Keys.Left, Keys.Down, Keys.Down })
                    game.Tap(key);
                // RESET SCORES: the first confirm only asks.
                game.Tap(Keys.X);
                // After the first X the score is still 50; the second X clears it.
                Assert.Equal(50, SaveManager.Data.ScoresBest[3].Percent);
                game.Tap(Keys.X);
                Assert.Equal(0, SaveManager.Data.ScoresBest[3].Percent);
                game.Tap(Keys.Escape);
                Assert.Equal(GameManager.GState.MainMenu, GameManager.GetGameState);

                // Escape saved the options; Init and Load then read them back from the file, not
                // from memory.
                SaveManager.Init();
                SaveManager.Load();
                // Filter 1, brightness 2, FPS shown and music 4 are the values the key presses
                // above set.
                Assert.Equal(new object[] { 1, 2, true, 4 }, new object[] { SaveManager.Data.Filter, SaveManager.Data.Brightness, SaveManager.Data.ShowFPS, SaveManager.Data.VolumeMusic });

                string file = Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "My Games"), "Savegame.bin", SearchOption.AllDirectories).Single();
                byte[] bytes = File.ReadAllBytes(file);
                // Writes the int 10 over the first four bytes, where the file keeps the version
                // the game writes as 11, as checked below.
                BitConverter.GetBytes(10).CopyTo(bytes, 0);
                File.WriteAllBytes(file, bytes);
                SaveManager.Load();
                // Filter 2, brightness 3, FPS hidden and music 5 come back as the defaults.
                Assert.Equal(new object[] { 2, 3, false, 5 }, new object[] { SaveManager.Data.Filter, SaveManager.Data.Brightness, SaveManager.Data.ShowFPS, SaveManager.Data.VolumeMusic });
                // After loading the other version the file holds 11 again, so Load wrote it back
                // with the current version.
                Assert.Equal(11, BitConverter.ToInt32(File.ReadAllBytes(file), 0));

                // A file cut short, within its version or within its fields, loads the defaults too.
                foreach (int length in new[] { 2, 40 })
                {
                    // Filter 1 is not the default, so reading 2 after the cut file loads shows the
                    // defaults were used.
                    SaveManager.Data.Filter = 1;
                    SaveManager.Save();
                    // 2 bytes ends inside the four-byte version; 40 keeps the version and ends
                    // within the fields.
                    File.WriteAllBytes(file, File.ReadAllBytes(file).Take(length).ToArray());
                    SaveManager.Load();
                    Assert.Equal(2, SaveManager.Data.Filter);
                }
            }
            finally
            {
                // Filter 0, as the fixture sets it, keeps frames fast, and the FPS display goes
                // back off for later tests.
                SaveManager.Data.Filter = 0;
                SaveManager.Data.ShowFPS = false;
            }
        }

        [Fact]
        public void PlayedSoundsAreLogged()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is captured, and restored in finally even if Play throws.
            Console.SetOut(output);
            try
            {
                AudioManager.Play(AudioManager.Sounds.Sound_Lever);
            }
            finally
            {
                Console.SetOut(console);
            }
            // The sound's enum name must appear in what was written to the console.
            Assert.Contains("Sound_Lever", output.ToString());
        }

        [Fact]
        public void TheFrameRateIsAveragedOverTheRecentFrames()
        {
            // Each step advances 166667 ticks, about 1/60 s, so 200 steps must average out at 60
            // frames per second.
            game.Step(200);
            Assert.Equal(60, Math.Round(RenderingManager.FrameCount.AverageFramesPerSecond));
        }

        [Fact]
        public void TileSheetsThatMapsAddDoNotReplaceTheGivenMaterials()
        {
            game.PlayRoom(1);
            int tiles = MaterialManager.GetMaterialId("Tiles");
            // The Tiles sheet that room 1's map adds gets an id past all of DataMaterials'
            // entries, so none of them is replaced.
            Assert.True(tiles >= DataMaterials.Datas.Length);
            Assert.Equal(0, MaterialManager.GetMaterialId("Default"));
            // Default keeps id 0, and its bounds still match those of the Default texture.
            Assert.Equal(RenderingManager.GetTextureBounds(RenderingManager.GetTextureId("Default")), MaterialManager.GetMaterialBounds(0));
        }
    }
}
