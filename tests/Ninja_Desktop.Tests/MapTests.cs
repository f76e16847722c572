/*
 * Tests on the single shared game that load all rooms 0 to 30, feed a changed copy of a map
 * through the tiled-map loader, and then drive the running game through TestGame to check
 * scrolling, the pause menu, the ending, respawning, Continue and training. The game and the
 * static GameManager and SaveManager carry over from one test to the next, so each test first sets
 * the state, room and save data it relies on, mostly through PlayRoom, and does not assume what an
 * earlier test left behind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ninja_Desktop.Helpers;
using Xunit;

namespace Ninja_Desktop.Tests
{
    /// <summary>
    /// Joining the "Game" collection gives every test here the one GameFixture, with its temporary
    /// HOME and its already started game.
    /// </summary>
    [Collection("Game")]
    public class MapTests
    {
        private readonly TestGame game;

        /// <summary>
        /// xUnit passes in the collection's shared fixture; only its game is kept here.
        /// </summary>
        public MapTests(GameFixture _fixture) { game = _fixture.Game; }

        [Fact]
        public void EveryMapLoadsWithOneStartOneExitAFullGridAndTogetherEveryKind()
        {
            // Both sets gather over all rooms, so the kind checks after the loop hold for the maps
            // taken together, not for each room on its own.
            var names = new HashSet<string>();
            var collisions = new HashSet<TileCollision>();
            // Rooms 0 to 30 inclusive, 31 maps in all.
            for (int index = 0; index <= 30; index++)
            {
                var level = new Level(index);
                // Level.Width and Level.Height are static and read right after each constructor
                // call, so they describe the room just built.
                Assert.Single(level.Entities, e => e.Type == EntityType.PlayerStart);
                Assert.Single(level.Entities, e => e.Type == EntityType.PlayerExit);
                // Only the counts must match, one lever per door; which lever opens which door is
                // not checked.
                Assert.Equal(level.Entities.Count(e => e.Type == EntityType.Door), level.Entities.Count(e => e.Type == EntityType.Lever));
                Assert.InRange(Level.Width, 27, 40);
                Assert.Equal(15, Level.Height);
                // Reading every cell of the grid shows GetCollision answers across the whole width
                // by height and fills the set of kinds seen.
                for (int x = 0; x < Level.Width; x++)
                    for (int y = 0; y < Level.Height; y++)
                        collisions.Add(Level.GetCollision(x, y));

                // The same map is read again as raw XML; the two-digit index gives, for example,
                // Level07.tmx for room 7.
                var map = XDocument.Load(Path.Combine(RenderingManager.Content.RootDirectory, "Maps", "Level" + index.ToString("00") + ".tmx"));
                foreach (XElement image in map.Descendants("tile").Elements("image"))
                    names.Add(Path.GetFileNameWithoutExtension(image.Attribute("source").Value));
            }

            // OrderBy sorts by the enum's underlying value, so this passes only if exactly these
            // four kinds appeared and they are declared in this order.
            Assert.Equal(new[] { TileCollision.Passable, TileCollision.Impassable, TileCollision.Hangable, TileCollision.Hurt }, collisions.OrderBy(c => c));
            // Each kind is matched as a prefix followed by a space, so a name like arrow_01 would
            // not count for arrow_0.
            var kinds = new[] { "player", "exit", "arrow_0", "arrow_1", "wheel_0", "bambooTrapDown_0", "bambooTrapDown_2", "ninjaSlash",
                "block_timed_0", "block_timed_2", "block_touched", "door", "lever", "torch" };
            foreach (string kind in kinds)
                Assert.Contains(names, n => n.StartsWith(kind + " "));
            // Each wheel size here needs both a left and a right image, matched by the exact name.
            foreach (string wheel in new[] { "wheel_2", "wheel_4", "wheel_8" })
            {
                Assert.Contains(wheel + " left", names);
                Assert.Contains(wheel + " right", names);
            }
        }

        [Fact]
        public void MapsMayAddImageLayersAndTilePropertiesAndDecimalsReadAlikeInAnyCulture()
        {
            string folder = Path.Combine(RenderingManager.Content.RootDirectory, "Maps");
            XDocument map = XDocument.Load(Path.Combine(folder, "Level01.tmx"));
            // A property on a tile of the sheet tileset, and an object group drawn as an image layer.
            map.Root.Element("tileset").Add(new XElement("tile", new XAttribute("id", 0), new XElement("properties")));
            // The object uses gid 1, the first tile, and is 16 by 16 at y 16.
            map.Root.Add(new XElement("objectgroup", new XAttribute("name", "Clouds"),
                new XElement("object", new XAttribute("gid", 1), new XAttribute("x", 0), new XAttribute("y", 16), new XAttribute("width", 16), new XAttribute("height", 16))));
            // Saved beside the real maps under 99, an index outside the rooms 0 to 30 loaded
            // above, and deleted in finally so a failed assert leaves no extra map in the content
            // folder.
            string file = Path.Combine(folder, "Level99.tmx");
            map.Save(file);
            try
            {
                DataLevelBase level = TiledMapManager.LoadLevel(99);
                // The added object group must come out as the third layer and draw with the Tiles
                // material, while the added tile property must not stop the load.
                Assert.Equal(3, level.LayersInfos.Length);
                Assert.Equal("Tiles", level.LayersInfos[2].Segments[0].SegmentTexture.TextureMaterial);
            }
            finally
            {
                File.Delete(file);
            }

            // Dots are decimal points whatever the culture uses, as for floats.
            CultureInfo current = CultureInfo.CurrentCulture;
            // InvariantCulture itself is read-only, so a clone is changed: with a comma for
            // decimals and a dot for groups, a culture-dependent parse would take the dot in 1.5
            // as a group separator instead of a decimal point.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                Assert.Equal(1.5, new XElement("property", new XAttribute("value", "1.5")).GetDoubleFromAttribute("value"));
            }
            finally
            {
                // CurrentCulture belongs to the thread, so without this restore later tests on
                // this thread would keep parsing with the comma culture.
                CultureInfo.CurrentCulture = current;
            }
        }

        [Fact]
        public void AWideRoomDrawsItsTilesWhereTheCameraShowsThem()
        {
            game.PlayRoom(30);
            var player = GameManager.Players[0];
            // With 16-pixel tiles the centre of column 31, row 12 is at (504, 200) in room pixels.
            player.Position = new Vector2(31 * 16 + 8, 12 * 16 + 8);
            Camera.Reset(player.Position);
            game.Step();
            // The camera must have scrolled well past the left edge; a draw that ignored its
            // offset would then show the traps in the wrong place.
            Assert.True(Camera.Position.X > 100);
            // Room 30's second pair of traps, columns 33-34 of its floor row.
            int x = (int)(33 * 16 + 8 - Camera.Position.X);
            // Row 13's centre is 13 * 16 + 8 = 216; Pixel turns the game coordinates into an index
            // into the 3x-scaled back buffer.
            Color trap = game.BackBuffer()[TestGame.Pixel(x, 13 * 16 + 8)];
            // A strong red with little green is taken as the trap; ToString puts the colour read
            // into the failure message.
            Assert.True(trap.R > 150 && trap.G < 80, trap.ToString());
        }

        [Fact]
        public void PauseResumesInPlaceRestartsTheRoomAndQuitsToTheMenuOrTheRoomList()
        {
            game.PlayRoom(2);
            var player = GameManager.Players[0];
            Vector2 start = player.Position;
            TestGame.Hold(Keys.Right);
            // Right is held for 0.4 s, 24 frames; moved is only read after half a second with no
            // key held.
            game.StepSeconds(0.4f);
            TestGame.Hold();
            game.StepSeconds(0.5f);
            Vector2 moved = player.Position;
            Assert.True(moved.X > start.X + 20);

            // Each Tap holds the key for one frame and then steps four frames with nothing held,
            // so every menu sees a single press.
            game.Tap(Keys.Enter);
            Assert.Equal(GameManager.GState.Pause, GameManager.GetGameState);
            // X on the first pause entry resumes, keeping the room and the player within a pixel
            // of where they were.
            game.Tap(Keys.X);
            Assert.Equal(GameManager.GState.GameArcade, GameManager.GetGameState);
            Assert.Equal(2, GameManager.LevelIndex);
            Assert.True(Vector2.Distance(moved, player.Position) < 1, player.Position.ToString());

            game.Tap(Keys.Enter);
            // Down then X picks restart, which reloads room 2 and puts the player back at its
            // start.
            game.Tap(Keys.Down);
            game.Tap(Keys.X);
            Assert.Equal(2, GameManager.LevelIndex);
            Assert.Equal(start.X, player.Position.X, 1f);

            // The restart begins with the same freeze PlayRoom waits out, so it is waited out here
            // before pausing again.
            game.StepSeconds(1.2f);
            game.Tap(Keys.Enter);
            // Up then X picks quit, which from arcade play returns to the main menu.
            game.Tap(Keys.Up);
            game.Tap(Keys.X);
            Assert.Equal(GameManager.GState.MainMenu, GameManager.GetGameState);

            game.PlayRoom(1, GameManager.GState.GameTraining);
            game.Tap(Keys.Enter);
            // Escape also closes the pause menu and leaves the state at GameTraining.
            game.Tap(Keys.Escape);
            Assert.Equal(GameManager.GState.GameTraining, GameManager.GetGameState);
            game.Tap(Keys.Enter);
            game.Tap(Keys.Up);
            game.Tap(Keys.X);
            // The same quit entry in training leads to the room list instead of the main menu.
            Assert.Equal(GameManager.GState.LevelSelect, GameManager.GetGameState);
        }

        [Fact]
        public void FinishingRoomThirtyLeadsToTheEndingThenThePlayMenuAndANewGame()
        {
            SaveManager.SetDefaultScores();
            game.PlayRoom(30);
            // A non-zero total makes the reset to zero checked after the ending visible.
            GameManager.TimerTotal = TimeSpan.FromMinutes(5);
            // Moving the player onto the exit entity's position must set ReachedExit within a
            // second.
            GameManager.Players[0].Position = GameManager.Level.Entities.First(e => e.Type == EntityType.PlayerExit).Position;
            Assert.True(game.StepUntil(() => GameManager.Level.ReachedExit, 1));
            // Every poll taps X, five frames, then steps one more, so the limit allows up to 300
            // polls through the summary and on into EndGame.
            Assert.True(game.StepUntil(() => { game.Tap(Keys.X); return GameManager.GetGameState == GameManager.GState.EndGame; }, 5));
            // Wrapping back to the intro starts the total play time again.
            Assert.Equal(TimeSpan.Zero, GameManager.TimerTotal);
            // More presses of X lead past the ending to the play menu.
            Assert.True(game.StepUntil(() => { game.Tap(Keys.X); return GameManager.GetGameState == GameManager.GState.Play; }, 5));

            // Continue no longer resumes at room 30: it begins with the briefing.
            game.Tap(Keys.X);
            Assert.Equal(GameManager.GState.Briefing, GameManager.GetGameState);
        }

        [Fact]
        public void DyingOnATrapRespawnsThePlayerAtTheStart()
        {
            game.PlayRoom(2);
            var player = GameManager.Players[0];
            Vector2 start = player.Position;
            // x 184 is the centre of column 11; the player is put at height 150 there and must die
            // within two seconds.
            player.Position = new Vector2(11 * 16 + 8, 150);
            Assert.True(game.StepUntil(() => !player.IsAlive, 2));
            // Up to four seconds to come back alive, then 1.5 s for the room's start to settle
            // before the X position is compared within a pixel.
            Assert.True(game.StepUntil(() => player.IsAlive, 4));
            game.StepSeconds(1.5f);
            Assert.Equal(start.X, player.Position.X, 1f);
        }

        [Fact]
        public void ContinueResumesAtTheSavedRoom()
        {
            // Room 5 is saved and then cleared in memory, so reaching room 5 can only come from
            // Load reading the file back.
            SaveManager.Data.CurrentLevel = 5;
            SaveManager.Save();
            // Save must have written exactly one Savegame.bin under the test HOME's My Games
            // folder.
            Assert.Single(Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "My Games"), "Savegame.bin", SearchOption.AllDirectories));
            SaveManager.Data.CurrentLevel = 0;
            SaveManager.Load();
            GameManager.SetGameState = GameManager.GState.Play;
            game.Step(2);
            // X on the play menu's first entry is Continue, which must open the saved room in
            // arcade play.
            game.Tap(Keys.X);
            Assert.Equal(5, GameManager.LevelIndex);
            Assert.True(game.StepUntil(() => GameManager.GetGameState == GameManager.GState.GameArcade, 1.5f));
        }

        [Fact]
        public void TrainingStartsAnUnlockedRoomAndReturnsToTheRoomListAtItsExit()
        {
            SaveManager.SetDefaultScores();
            // Room 1 is unlocked on top of the default scores.
            SaveManager.Data.Unlocked[1] = true;
            GameManager.SetGameState = GameManager.GState.LevelSelect;
            game.Step(2);
            // Down then X must not start anything: the game stays in the room list.
            game.Tap(Keys.Down);
            game.Tap(Keys.X);
            Assert.Equal(GameManager.GState.LevelSelect, GameManager.GetGameState);
            game.Tap(Keys.Up);
            game.Tap(Keys.X);
            // Up then X starts room 1, and it must open in training, not arcade.
            Assert.Equal(1, GameManager.LevelIndex);
            Assert.True(game.StepUntil(() => GameManager.GetGameState == GameManager.GState.GameTraining, 1.5f));

            var player = GameManager.Players[0];
            player.Position = GameManager.Level.Entities.First(e => e.Type == EntityType.PlayerExit).Position;
            Assert.True(game.StepUntil(() => GameManager.Level.ReachedExit, 1));
            // Tapping X through the exit's screens must lead back to the room list rather than on
            // to room 2.
            Assert.True(game.StepUntil(() => { game.Tap(Keys.X); return GameManager.GetGameState == GameManager.GState.LevelSelect; }, 5));
        }
    }
}
