/*
 * Checks each entity kind by loading its room through the test game, moving the player into place,
 * stepping frames and watching positions, bounds, bullets and the collision grid. A few tests
 * instead build entities by hand and call Update with a fixed 60 fps frame, so no level update
 * takes part. The helpers share state through GameManager: All reads the current level's entities,
 * CollisionAt reads the cell under an entity, and Slash drives the first player with held keys.
 * Each test calls PlayRoom before relying on room state, since earlier tests leave the shared game
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Ninja_Desktop.Entities;
using Ninja_Desktop.Helpers;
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

        /// <summary>
        /// Always the first player of GameManager, the one the held keys drive in these tests.
        /// </summary>
        private static Entity_Player Player { get { return GameManager.Players[0]; } }

        /// <summary>
        /// Copies the matches into a list, so indexes into it stay fixed while later steps update
        /// the level.
        /// </summary>
        private static List<Entity_Enemy> All(EntityType _type)
        {
            return GameManager.Level.Entities.Where(e => e.Type == _type).ToList();
        }

        /// <summary>
        /// One 60 fps frame, for entities updated on their own.
        /// </summary>
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(166667));

        /// <summary>
        /// Pixels are divided by the 16-pixel tile size and truncated to a cell. For example, an
        /// entity at (72, 200) reads cell (4, 12).
        /// </summary>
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
            // Hold with no keys comes after the three steps of the slash, so the steps that follow
            // in a test are not run with Down and C still held.
            TestGame.Hold();
        }

        [Fact]
        public void ArrowTurretsFireArrowsThatKillAndThatASlashCuts()
        {
            game.PlayRoom(4);
            // A live bullet with negative X velocity must appear within 2.5 seconds, about one
            // shot from a turret that fires every two seconds.
            Assert.True(game.StepUntil(() => GameManager.Bullets.Any(b => b.IsAlive && b.Velocity.X < 0), 2.5f));
            Assert.True(game.StepUntil(() => !Player.IsAlive, 5));

            // The room is loaded again, so the second half starts with the player alive after the
            // death just checked.
            game.PlayRoom(4);
            Assert.True(game.StepUntil(() => GameManager.Bullets.Any(b => b.IsAlive && b.Position.X < 300), 5));
            Entity_Bullet arrow = GameManager.Bullets.First(b => b.IsAlive);
            // The player stands 28 pixels left of the first live bullet. That bullet must die
            // within 0.3 seconds, and the player must still be alive ten steps later.
            Slash(arrow.Position.X - 28);
            Assert.True(game.StepUntil(() => !arrow.IsAlive, 0.3f));
            game.Step(10);
            Assert.True(Player.IsAlive);
        }

        [Fact]
        public void AStandingWheelKillsOnContact()
        {
            game.PlayRoom(6);
            // Thirty steps with the player alive show the room does not kill on its own. The death
            // that follows then comes from touching the wheel.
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
            // Each of these rooms holds exactly two moving wheels.
            Assert.Equal(2, wheels.Count);
            var farthest = new float[2];
            var back = new bool[2];
            game.StepUntil(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    float offset = wheels[i].Position.X - wheels[i].PositionDefault.X;
                    if (Math.Abs(offset) > Math.Abs(farthest[i])) farthest[i] = offset;
                    // A wheel counts as back once its largest offset has reached the full line,
                    // _tiles * 16 pixels, and it is again within one pixel of its anchor.
                    if (Math.Abs(farthest[i]) >= _tiles * 16 && Math.Abs(offset) < 1) back[i] = true;
                }
                return back[0] && back[1];
            }, _tiles * 32 / 60f + 1);
            // The signs of the second path point, sorted, must be -1 and 1, so one wheel runs left
            // and the other right.
            var ways = wheels.Select(w => w.MyBehavior.PathPoints[1].X > 0 ? 1 : -1).OrderBy(w => w).ToArray();
            Assert.Equal(new[] { -1, 1 }, ways);
            for (int i = 0; i < 2; i++)
            {
                // The farthest offset must match the line's length and side within one pixel. For
                // 4 tiles to the left this is -64.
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
            // A height of 2 is the lowered box from SpriteSetBambooTrapDown's Bounds. The trap
            // must rise to 34 within one second and drop back within 3.5.
            Assert.True(game.StepUntil(() => trap.BoundingRectangle.Height == 34, 1));
            Assert.True(game.StepUntil(() => trap.BoundingRectangle.Height == 2, 3.5f));

            game.PlayRoom(11);
            trap = All(EntityType.Enemy_BambooTrap)[0];
            // After 1.3 seconds the trap in room 11 is still lowered, and it must rise within the
            // next 1.5 seconds.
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
            // Y grows downward, so after one step the ninja is more than 150 pixels below its
            // anchor.
            Assert.True(ninja.Position.Y > ninja.PositionDefault.Y + 150);
            // Its first slash comes at rest, the next one at the top of its first leap.
            Assert.True(game.StepUntil(() => ninja.BoundingRectangle.Width == 32 && Math.Abs(ninja.Position.Y - ninja.PositionDefault.Y) < 12, 7));
            // During the slash, the hit box is 32 wide and starts 28 pixels left of the anchor, as
            // the ninja faces left.
            Assert.Equal(ninja.PositionDefault.X - 28, ninja.BoundingRectangle.X);

            // A ninja given a wait of three seconds is still waiting after two and a half.
            var waiting = new Entity_Enemy_Ninja_Slash(ninja.PositionDefault, Point.Zero, new SpriteSetNinjaSlash(), new BhvrStand(), FaceDirection.Left, false, 3, 0, 1000, 1, 10, 0, 0, true, 0);
            // 150 frames of 1/60 second each make 2.5 seconds, half a second short of the wait of
            // 3 passed to the constructor.
            for (int i = 0; i < 150; i++) waiting.Update(Frame);
            Assert.True(waiting.WaitTimer < 0);
        }

        [Fact]
        public void TimedBlocksTurnSolidAndOpenInTurnAndTheSecondKindOpensFirst()
        {
            game.PlayRoom(13);
            var block = All(EntityType.BlockTimed)[0];
            // After one second the block's cell must be solid. It must then open within 4 seconds
            // and close again within 4.5 seconds.
            game.StepSeconds(1);
            Assert.Equal(TileCollision.Impassable, CollisionAt(block));
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Passable, 4));
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Impassable, 4.5f));

            game.PlayRoom(14);
            block = All(EntityType.BlockTimed)[0];
            // The block in room 14 opens within the first second, sooner than the one in room 13
            // is checked as solid.
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Passable, 1));
        }

        [Fact]
        public void ATouchedBlockOpensAndClosesAgain()
        {
            game.PlayRoom(15);
            var block = GameManager.Level.Entities.First(e => e is Entity_BlockTouched);
            game.StepSeconds(1);
            Assert.Equal(TileCollision.Impassable, CollisionAt(block));

            // One tile left of the block on the floor, so the player's push reaches the bounds
            // that stick out one pixel.
            Player.Position = new Vector2(block.Position.X - 16, 191);
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Passable, 1.5f));
            // Moved away to x 40, the player no longer touches the block, which must turn solid
            // again within 5.5 seconds.
            Player.Position = new Vector2(40, 191);
            Assert.True(game.StepUntil(() => CollisionAt(block) == TileCollision.Impassable, 5.5f));
        }

        [Fact]
        public void ASlashedLeverOpensItsDoorAndASecondSlashShutsIt()
        {
            game.PlayRoom(16);
            var door = All(EntityType.Door)[0];
            var lever = All(EntityType.Lever)[0];
            Assert.Equal(TileCollision.Impassable, CollisionAt(door));
            // Sixteen pixels left of the lever, the player's slash reaches it; after five steps
            // its door's cell must be open.
            Slash(lever.Position.X - 16);
            game.Step(5);
            Assert.Equal(TileCollision.Passable, CollisionAt(door));
            // One slash switches the lever once, however long its blade stays on it.
            game.StepSeconds(0.6f);
            Assert.Equal(TileCollision.Passable, CollisionAt(door));
            // A second slash, made well after the first, must close the door again.
            Slash(lever.Position.X - 16);
            game.Step(5);
            Assert.Equal(TileCollision.Impassable, CollisionAt(door));
        }

        [Fact]
        public void PathsSpendNoMoreThanTheSpeedEachFrameAndLoopOnASinglePoint()
        {
            game.PlayRoom(1);
            var anchor = new Point(100, 100);
            // Points 1 and 4 px on at 3 px a frame: the first frame snaps to the anchor, the next
            // reaches the first point and spends the 2 px left toward the second.
            var enemy = new Entity_Enemy_With_Parts(anchor, Point.Zero, new SpriteSetWheel(), new Bhvr { PathPoints = new[] { Point.Zero, new Point(1, 0), new Point(4, 0) } },
                FaceDirection.Right, false, 0, 0, 1000, 3, 10, 0, 0, true, 0);
            enemy.Update(Frame);
            enemy.Update(Frame);
            // Anchor 100 plus the 3 pixels of one frame gives 103, compared to three decimal
            // places.
            Assert.Equal(103, enemy.Position.X, 3);

            // A looping path of one point goes back to that point, frame after frame.
            var single = new Bhvr { PathPoints = new[] { Point.Zero }, LoopPath = true };
            var wheel = new Entity_Enemy_Wheel(anchor, Point.Zero, new SpriteSetWheel(), single, FaceDirection.Right, false, 0, 0, 1000, 1, 10, 0, 0, true, 0);
            var animation = new Entity_Animation(anchor, Point.Zero, new SpriteSetWheel(), single, FaceDirection.Right, false, 0, 0, 1000, 1, 10, 0, 0, true, 0);
            for (int i = 0; i < 10; i++)
            {
                wheel.Update(Frame);
                animation.Update(Frame);
            }
            // After ten frames, both kinds of entity must sit exactly on the anchor.
            Assert.Equal(anchor.ToVector2(), wheel.Position);
            Assert.Equal(anchor.ToVector2(), animation.Position);
        }

        [Fact]
        public void AnEnemyWithoutAWaitWakesAtOnceFollowsThePlayerAndResetsItsPartsAngle()
        {
            game.PlayRoom(1);
            var set = new SpriteSetWheel { AnimIdle = new SpriteSetArrow().AnimIdle };
            var enemy = new Entity_Enemy_With_Parts(new Point(200, 100), Point.Zero, set, new Bhvr { PathPoints = new[] { Point.Zero }, FollowPlayerX = true },
                FaceDirection.Left, false, 0, 0, 1000, 2, 10, 0, 0, true, 0);
            // Four frames at speed 2 are enough for the path to end and the follow to start.
            for (int i = 0; i < 4; i++) enemy.Update(Frame);
            // Its path ends on its only point, then it closes in on the player to its left.
            Assert.True(enemy.Position.X < 200, enemy.Position.ToString());

            var part = new EntityPart(enemy, Point.Zero, Point.Zero, 0.5f, set.AnimMove, 0, new Rectangle(-4, -4, 8, 8), 10, false, true);
            part.Angle = 2;
            // Default brings Angle back to the 0.5 given at construction, after it was changed to
            // 2.
            part.Default();
            Assert.Equal(0.5f, part.Angle);
        }

        [Fact]
        public void ABulletCircleOverlapsARectangleThatHoldsItsCentre()
        {
            var rectangle = new Rectangle(0, 0, 16, 16);
            Assert.True(new Circle(new Vector2(8, 8), 2).Intersects(rectangle));
            // A radius of 2 around x 19 reaches only to x 17, past the rectangle's right edge at
            // 16, so there is no overlap.
            Assert.False(new Circle(new Vector2(19, 8), 2).Intersects(rectangle));
        }

        [Fact]
        public void ASlashedTorchCountsTowardTheExitPercent()
        {
            game.PlayRoom(17);
            // The first count is the torches still burning, the second the torches in the room.
            Assert.Equal(new Point(3, 3), Level.GetTorchesCounts());
            Slash(All(EntityType.Torch)[0].Position.X - 16);
            game.Step(5);
            Assert.Equal(new Point(2, 3), Level.GetTorchesCounts());

            Player.Position = All(EntityType.PlayerExit)[0].Position;
            Assert.True(game.StepUntil(() => GameManager.Level.ReachedExit, 1));
            // The percent stored for room 17 after reaching the exit is 34, with one torch of
            // three put out.
            Assert.Equal(34, SaveManager.Data.ScoresCurrent[17].Percent);
        }
    }
}
