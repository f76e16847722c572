/*
 * Base enemy state shared by the arrow and wheel enemies: spawn anchor and offset, sprite set,
 * behaviour, timers, life and scoring values, plus activation. Subclass constructors fill these
 * fields, call LoadSpriteSet, then reset with Default, and TurnOn later activates the enemy and
 * restarts its wake-up wait. SpriteSet must be loaded before TurnOn, which reads its born sound.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ninja_Desktop.Helpers;

namespace Ninja_Desktop
{
    public class Entity_Enemy : Entity_Base
    {
        //*********************************************************//
        #region Variables
        public Point Offset;
        public Point OffsetDefault;
        /// <summary>
        /// Camera X captured when a camera-following enemy starts moving; zero means not captured
        /// yet, and Default clears it.
        /// </summary>
        protected int camOffsetOnWake;
        public EntityType Type = EntityType.Enemy_Wheel_static;
        public EntityType DefaultType = EntityType.Enemy_Wheel_static;
        protected float angle;
        public EntitySet SpriteSet;
        protected SpriteAnimated spriteEntity;
        protected float zoom = 1;
        public Bhvr MyBehavior;
        public FaceDirection Direction = FaceDirection.Left;
        protected bool isFiring;
        protected bool wasFiring;
        protected float fireTimer1;
        protected float fireTimer2;
        /// <summary>
        /// Subclasses keep this and DefaultWaitTime negative and count it up toward zero before the
        /// enemy wakes.
        /// </summary>
        public float WaitTimer;
        public float DefaultWaitTime;
        public float HitTimer;
        public float MaxHitTime = 0.25f;
        public bool IsAlive;
        public bool HasLived;
        public bool IsInvincible;
        public bool CanOutBounds;
        public int Difficulty;
        public int Life;
        public int DefaultLife;
        public float Speed;
        public int Damages;
        public int Points;
        protected int EntID;

        #endregion

        public virtual void LoadSpriteSet(EntitySet _spriteSet)
        {
            SpriteSet = _spriteSet;
            // Starts on the idle animation when the set has one, otherwise on the move animation,
            // both drawn from the set's game sheet.
            if (SpriteSet.AnimIdle != null) { spriteEntity.PlayAnimation( SpriteSet.AnimIdle, RenderingManager.GameSheets[SpriteSet.SheetID]); }
            else { spriteEntity.PlayAnimation(SpriteSet.AnimMove, RenderingManager.GameSheets[SpriteSet.SheetID]); }
            localBoundingRectangle = SpriteSet.Bounds;
        }
        //*********************************************************//
        public virtual void SetType()
        {
        }
        //*********************************************************//
        public override void TurnOn()
        {
            IsActive = true;
            HasLived = true;
            // Restores the negative wait so a reactivated enemy waits again before moving.
            WaitTimer = DefaultWaitTime;
            AudioManager.Play(SpriteSet.SoundBorn);
        }
        //*********************************************************//
        public override void TurnOff()
        {
            IsActive = false;
        }
        //*********************************************************//
    }
}
