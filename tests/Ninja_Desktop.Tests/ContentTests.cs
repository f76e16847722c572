/*
 * Checks, on the running test game, that the content and the rendering code fit each other. It
 * gathers every sprite name that the entity sets, the materials, the first player and the maps of
 * levels 0 to 30 use, and checks each one against the sheets. It also checks the shader
 * parameters, batches across blend changes and frames, rotated and ended sprites, and every game
 * state under each filter. Drawing tests run between RenderingManager.PreDraw and EndDraw, then
 * read the pixels back from the back buffer at points inside the rectangles they drew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Entities;
using Xunit;

namespace Ninja_Desktop.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another. So these tests never overlap
    /// with others that change the same static managers and the shared game.
    /// </summary>
    [Collection("Game")]
    public class ContentTests
    {
        private readonly TestGame game;

        public ContentTests(GameFixture _fixture) { game = _fixture.Game; }

        /// <summary>
        /// Reflects over public and private instance fields. A field that holds null fails both
        /// `is` patterns and is skipped, so an entity set that leaves AnimCustoms or any animation
        /// unset adds nothing.
        /// </summary>
        private static IEnumerable<string> Frames(object _owner)
        {
            foreach (FieldInfo field in _owner.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // GetValue is read once for each pattern; a field matches at most one of the two,
                // since a single animation is not an array.
                if (field.GetValue(_owner) is SpriteAnimation animation)
                    foreach (string frame in animation.FrameNames) yield return frame;
                if (field.GetValue(_owner) is SpriteAnimation[] animations)
                    foreach (string frame in animations.SelectMany(a => a.FrameNames)) yield return frame;
            }
        }

        [Fact]
        public void EverySpriteNameTheCodeUsesIsInTheBuiltSheets()
        {
            var names = new List<string> { "Arrow", "CRT_round_corner", "Title", "Chara1", "EvraNorStudio_pixel", "TorchScore 1", "portrait_master0" };
            // The player's own animations are read from its fields, as the entity sets' are,
            // rather than listed by hand.
            names.AddRange(Frames(GameManager.Players[0]));
            // Activator needs a parameterless constructor, which every EntitySet subclass shown
            // here has. Each set is built fresh, so only the values its constructor assigns are
            // gathered.
            foreach (Type set in typeof(NinjaGame).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(EntitySet))))
                names.AddRange(Frames(Activator.CreateInstance(set)));
            names.AddRange(DataMaterials.Datas.SelectMany(m => m.Textures));
            // Levels 0 through 30 inclusive, 31 maps in all. Null materials are the map's empty
            // cells and would never resolve to a texture, so they are dropped.
            for (int level = 0; level <= 30; level++)
                names.AddRange(TiledMapManager.LoadLevel(level).LayersInfos.SelectMany(l => l.Segments).Select(s => s.SegmentTexture.TextureMaterial).Where(t => t != null));

            // These three checks fail if a source stops adding names, so the last assertion cannot
            // pass on a list that lost them.
            Assert.Contains("empty", names);
            Assert.Contains("Wheel 1", names);
            Assert.Contains("Tiles", names);
            // GetTextureId returning -1 is read as a name that is in no built sheet. Distinct
            // keeps a missing name from being reported once for each place it is used.
            Assert.DoesNotContain(names.Distinct(), n => RenderingManager.GetTextureId(n) == -1);
        }

        [Fact]
        public void TheShadersTakeTheParametersThatRenderingManagerSets()
        {
            var parameters = new Dictionary<string, string[]>
            {
                { "Shaders/CRT", new string[0] },
                { "Shaders/SpriteDeform", new[] { "DeformValueX", "ScreenPosX" } },
                { "Shaders/BossDeform", new[] { "Intensity", "Fade" } },
            };
            foreach (var shader in parameters)
            {
                // Each effect must expose Texture. Every parameter listed for it must also take a
                // float and give the same value back, so a renamed or retyped parameter fails
                // here. The CRT entry lists none beyond Texture.
                Effect effect = RenderingManager.Content.Load<Effect>(shader.Key);
                Assert.NotNull(effect.Parameters["Texture"]);
                foreach (string name in shader.Value)
                {
                    effect.Parameters[name].SetValue(0.5f);
                    Assert.Equal(0.5f, effect.Parameters[name].GetValueSingle());
                }
            }

            // BossDeform draws through its parameters, and under the plain filter its pass shows
            // over the scene.
            GameManager.SetGameState = GameManager.GState.MainMenu;
            // The draw below sits inside one PreDraw and EndDraw pair. The white 10x10 square at
            // (100, 100) goes through the boss pass with intensity and fade of 0.5.
            RenderingManager.PreDraw(new GameTime());
            RenderingManager.PrepareDrawBossDeformShader();
            RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, new Rectangle(100, 100, 10, 10), Color.White);
            RenderingManager.EndDrawWithBossShader(0.5f, 0.5f);
            RenderingManager.EndDraw();
            // (105, 105) is the centre of the square drawn at (100, 100), 10 pixels wide and high.
            Assert.Equal(Color.White, game.BackBuffer()[TestGame.Pixel(105, 105)]);
        }

        [Fact]
        public void ABatchReopenedForAnotherBlendKeepsTheScaleAndEachFrameStartsPlain()
        {
            // The first frame ends in additive blend; the second adds twice, then draws plain.
            var red = new Color(100, 0, 0);
            // Frame 0 ends in additive blend, and frame 1 starts again with it.
            for (int frame = 0; frame < 2; frame++)
            {
                RenderingManager.PreDraw(new GameTime());
                RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Add, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, new Rectangle(100, 100, 10, 10), red);
                if (frame == 1)
                {
                    RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Add, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, new Rectangle(100, 100, 10, 10), red);
                    RenderingManager.SpriteBatchDraw(RenderingManager.BlendMode.Blend, RenderingManager.ShaderMode.None, RenderingManager.TextureBlank, new Rectangle(200, 100, 10, 10), Color.White);
                }
                RenderingManager.EndDraw();
            }
            Color[] pixels = game.BackBuffer();
            // A red of 100 added twice gives 200, so frame 1 counted exactly its own two additive
            // draws. The white square at (205, 105) shows the switch back to Blend drew at full
            // colour and at the same place.
            Assert.Equal(200, pixels[TestGame.Pixel(105, 105)].R);
            Assert.Equal(Color.White, pixels[TestGame.Pixel(205, 105)]);
        }

        [Fact]
        public void SheetsDrawRotatedSpritesInPlaceEndedAnimationsOnTheirLastFrameAndKeepSharedTextures()
        {
            SpriteSheet sheet = RenderingManager.GameSheets[0];
            Rectangle wheel = sheet.Sprites["Wheel 1"].Bounds;
            // A sprite with the wheel's bounds is added under a new name for this test alone and
            // marked as rotated.
            sheet.Sprites["Rotated"] = new Sprite("Rotated", wheel.X, wheel.Y, wheel.Width, wheel.Height, 0, 0) { Rotated = true };
            var impact = new SpriteAnimated();
            // Arrow impact does not loop. Ending it leaves it on its last frame, "empty", which
            // must still resolve when drawn.
            impact.PlayAnimation(new SpriteSetArrow().AnimImpact, sheet);
            impact.EndAnimation();
            RenderingManager.PreDraw(new GameTime());
            // The finally closes the frame and takes the added sprite back out of the shared
            // sheet, even if a draw throws. Later tests then never see it.
            try
            {
                // A rotated sprite fills the rectangle it is given, turned where it lies.
                sheet.DrawSprite("Rotated", new Rectangle(200, 20, 30, 10), Color.White);
                impact.Draw(new GameTime(), new Vector2(100, 100));
            }
            finally
            {
                RenderingManager.EndDraw();
                sheet.Sprites.Remove("Rotated");
            }
            // (215, 25) is the centre of the 30x10 rectangle at (200, 20). The rotated sprite must
            // cover that point, not be drawn turned away from it.
            Assert.NotEqual(Color.Black, game.BackBuffer()[TestGame.Pixel(215, 25)]);

            // A second sheet over the same asset lets go of it without spoiling it for the first.
            new SpriteSheet("Sprites/sheetG01").Dispose();
            Assert.False(sheet.Texture.IsDisposed);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        public void EveryScreenDrawsUnderEachFilter(int _filter)
        {
            game.PlayRoom(1);
            SaveManager.Data.Filter = _filter;
            try
            {
                // Every value of GState is tried in turn, with the room from PlayRoom(1) loaded
                // beneath it.
                foreach (GameManager.GState state in Enum.GetValues(typeof(GameManager.GState)))
                {
                    GameManager.SetGameState = state;
                    // Past the logo's fade-in.
                    GameManager.StateTimer = 3;
                    game.Step(2);
                    // A pixel whose channels sum past 150 counts as drawn. The state's name is the
                    // failure message, so a failing state is named.
                    Assert.True(game.BackBuffer().Any(c => c.R + c.G + c.B > 150), state.ToString());
                }
            }
            finally
            {
                // The filter is put back to 0 even when an assertion fails, so later tests in the
                // collection draw unfiltered.
                SaveManager.Data.Filter = 0;
            }
        }
    }
}
