using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Ninja_Desktop.Tests
{
    /// <summary>
    /// Each entity kind, loaded from its room's map through Level, doing what its class says.
    /// </summary>
    [Collection("Game")]
    public class EntityTests
    {
        private readonly TestGame game;

        public EntityTests(GameFixture _fixture) { game = _fixture.Game; }

        private static Entity_Player Player { get { return GameManager.Players[0]; } }

        private static List<Entity_Enemy> All(EntityType _type)
        {
            return GameManager.Level.Entities.Where(e => e.Type == _type).ToList();
        }

        private static TileCollision CollisionAt(Entity_Enemy _entity)
        {
            return Level.GetCollision((int)(_entity.Position.X / 16), (int)(_entity.Position.Y / 16));
        }

        /// <summary>
        /// Puts the player on the floor of the rooms (row 13 at y 208), crouching and slashing to
        /// the right: a crouched slash reaches down to the arrows fired along the floor.
        /// </summary>
        private void Slash(float _x)
        {
            Player.Position = new Vector2(_x, 191);
            TestGame.Hold(Keys.Down, Keys.C);
            game.Step(3);
            TestGame.Hold();
        }

        [Fact]
        public void ArrowTurretsFireArrowsThatKillAndThatASlashCuts()
        {
            game.PlayRoom(4);
            Assert.True(game.StepUntil(() => GameManager.Bullets.Any(b => b.IsAlive && b.Velocity.X < 0), 2.5f));
            Assert.True(game.StepUntil(() => !Player.IsAlive, 5));

            game.PlayRoom(4);
            Assert.True(game.StepUntil(() => GameManager.Bullets.Any(b => b.IsAlive && b.Position.X < 300), 5));
            Entity_Bullet arrow = GameManager.Bullets.First(b => b.IsAlive);
            Slash(arrow.Position.X - 28);
            Assert.True(game.StepUntil(() => !arrow.IsAlive, 0.3f));
            game.Step(10);
            Assert.True(Player.IsAlive);
        }

        [Fact]
        public void AStandingWheelKillsOnContact()
        {
            game.PlayRoom(6);
            game.Step(30);
            Assert.True(Player.IsAlive);
            Player.Position = All(EntityType.Enemy_Wheel_static)[0].Position;
            Assert.True(game.StepUntil(() => !Player.IsAlive, 0.5f));
        }

        [Theory]
        [InlineData(7, 2)]
        [InlineData(8, 4)]
        [InlineData(9, 8)]
        public void MovingWheelsTravelTheirLineBothWays(int _room, int _tiles)
        {
            game.PlayRoom(_room);
            var wheels = All(EntityType.Enemy_Wheel);
            Assert.Equal(2, wheels.Count);
            var farthest = new float[2];
            var back = new bool[2];
            game.StepUntil(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    float offset = wheels[i].Position.X - wheels[i].PositionDefault.X;
                    if (Math.Abs(offset) > Math.Abs(farthest[i])) farthest[i] = offset;
                    if (Math.Abs(farthest[i]) >= _tiles * 16 && Math.Abs(offset) < 1) back[i] = true;
                }
                return back[0] && back[1];
            }, _tiles * 32 / 60f + 1);
            var ways = wheels.Select(w => w.MyBehavior.PathPoints[1].X > 0 ? 1 : -1).OrderBy(w => w).ToArray();
            Assert.Equal(new[] { -1, 1 }, ways);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(_tiles * 16 * Math.Sign(wheels[i].MyBehavior.PathPoints[1].X), farthest[i], 1f);
                Assert.True(back[i]);
            }
            Assert.True(Player.IsAlive);
        }

        [Fact]
        public void BambooTrapsRaiseTheirSpikesAndTheSecondKindWaitsFirst()
        {
            game.PlayRoom(10);
            var trap = All(EntityType.Enemy_BambooTrap)[0];
            Assert.True(game.StepUntil(() => trap.BoundingRectangle.Height == 34, 1));
            Assert.True(game.StepUntil(() => trap.BoundingRectangle.Height == 2, 3.5f));

            game.PlayRoom(11);
            trap = All(EntityType.Enemy_BambooTrap)[0];
            game.StepSeconds(1.3f);
            Assert.Equal(2, trap.BoundingRectangle.Height);
            Assert.True(game.StepUntil(() => trap.BoundingRectangle.Height == 34, 1.5f));
        }

        [Fact]
        public void TheNinjaLeapsToItsPlaceAndSlashes()
        {
            game.PlayRoom(12);
            var ninja = All(EntityType.Enemy_Ninja_Slash)[0];
            game.Step();
            Assert.True(ninja.Position.Y > ninja.PositionDefault.Y + 150);
            // Its first slash comes at rest, the next one at the top of its first leap.
            Assert.True(game.StepUntil(() => ninja.BoundingRectangle.Width == 32 && Math.Abs(ninja.Position.Y - ninja.PositionDefault.Y) < 12, 7));
            Assert.Equal(ninja.PositionDefault.X - 28, ninja.BoundingRectangle.X);
        }

        [Fact]
        public void TimedBlocksTurnSolidAndOpenInTurnAndTheSecondKindOpensFirst()
        {
            game.PlayRoom(13);
            var block = All(EntityType.BlockTimed)[0];
            game.StepSeconds(1);
            Assert.Equal(TileCollision.Impassable, CollisionAt(block));
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Passable, 4));
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Impassable, 4.5f));

            game.PlayRoom(14);
            block = All(EntityType.BlockTimed)[0];
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Passable, 1));
        }

        [Fact]
        public void ATouchedBlockOpensAndClosesAgain()
        {
            game.PlayRoom(15);
            var block = GameManager.Level.Entities.First(e => e is Entity_BlockTouched);
            game.StepSeconds(1);
            Assert.Equal(TileCollision.Impassable, CollisionAt(block));

            Player.Position = new Vector2(block.Position.X - 16, 191);
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Passable, 1.5f));
            Player.Position = new Vector2(40, 191);
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Impassable, 5.5f));
        }

        [Fact]
        public void ASlashedLeverOpensItsDoor()
        {
            game.PlayRoom(16);
            var door = All(EntityType.Door)[0];
            var lever = All(EntityType.Lever)[0];
            Assert.Equal(TileCollision.Impassable, CollisionAt(door));
            Slash(lever.Position.X - 16);
            game.Step(5);
            Assert.Equal(TileCollision.Passable, CollisionAt(door));
        }

        [Fact]
        public void ASlashedTorchCountsTowardTheExitPercent()
        {
            game.PlayRoom(17);
            Assert.Equal(new Point(3, 3), Level.GetTorchesCounts());
            Slash(All(EntityType.Torch)[0].Position.X - 16);
            game.Step(5);
            Assert.Equal(new Point(2, 3), Level.GetTorchesCounts());

            Player.Position = All(EntityType.PlayerExit)[0].Position;
            Assert.True(game.StepUntil(() => GameManager.Level.ReachedExit, 1));
            Assert.Equal(34, SaveManager.Data.ScoresCurrent[17].Percent);
        }
    }
}
