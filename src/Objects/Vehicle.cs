/*
 * Drives a self-steering vehicle that chases the track point of its current tile. Each update
 * measures how far the vehicle sits sideways from the line through that point. It then switches
 * between on-track and off-track limits, speeds up or brakes toward the target speed, and turns
 * toward the point. Setting CurrentTrackPoint also takes the travel direction from the tile that
 * owns the hitbox. The sprite comes from the owning player's settings and switches to the leader
 * variant while drawing.
 */
using System;
using CrashCourse.Shared.ContentManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.InputManagement;

namespace CrashCourse.Shared.Objects
{
	class Vehicle : PhysicsObject
	{
		private static int width = 70, height = 93;
		private static int hitboxRadius = 25;
		private static float rotateSpeed = (float)Math.PI;
		private static float accelaration = 120;
		private static float slowedSpeed = 100;
		private static float slowedNegativeAccelaration = accelaration * 4;
		private static float slowedRotation = rotateSpeed * .5f;
		
		//Approximation to keep track of when trackpart is passed
		private HitBox _currentTrackPoint;
		private Player _player;
		/// <summary>
		/// The hitbox's Parent must be a Tile, or the cast throws InvalidCastException.
		/// </summary>
		public HitBox CurrentTrackPoint { get { return _currentTrackPoint; } set { _currentTrackPoint = value; var tile = (Tile)_currentTrackPoint.Parent; CurrentTrackDirection = tile.InDirection; } }
		public Vector2 CurrentTrackDirection { get; private set; }
		/// <summary>
		/// The player's ControllerIndex must have an entry in PlayerSettings.Settings. Draw also
		/// uses Player, so Player must be assigned before the first Draw.
		/// </summary>
		public Player Player { get { return _player; } set { _player = value; Sprite = PlayerSettings.Settings[_player.ControllerIndex].Sprite; } }
		public bool IsOnTrack { get; private set; }

		public float Speed { get; set; } = Player.minimumSpeed;

		public Vehicle(Vector2 position, GameObjectManager manager, Tile startingTile)
			: base(position, width, height, Image.GetTexture("Spaceship"), manager, hitboxRadius, false, false, false)
		{
			// Aims at the next tile's point rather than the starting tile's.
			CurrentTrackPoint = startingTile.NextTile.TrackPoint;
			Velocity = startingTile.InDirection * Speed;
			Tag = "Vehicle";
		}

		public Vehicle(Tile startingTile, GameObjectManager manager)
			: this(startingTile.Position, manager, startingTile)
		{ }

		public override void Update(GameTime gameTime)
		{
			Vector2 relativeTrackpoint = CurrentTrackPoint.Position - Position;
			// (-y, x) turns the track direction by 90 degrees, so the result is the sideways
			// offset from the centreline. For example, direction (1,0) gives normal (0,1), and a
			// vehicle at (40,30) with the point at (100,0) is 30 units off.
			float distanceToTrack = GetDistancePointToStraight(
				new Vector2(-CurrentTrackDirection.Y, CurrentTrackDirection.X),
				CurrentTrackPoint.Position,
				Position);
			float accel;
			if (distanceToTrack > Tile.trackWidth / 2)
			{
				// The hooks fire once per transition, not every frame.
				if (IsOnTrack)
				{
					OnLeaveTrack();
					IsOnTrack = false;
				}
				accel = slowedNegativeAccelaration;
			}
			else
			{
				if (!IsOnTrack)
				{
					OnEnterTrack();
					IsOnTrack = true;
				}
				accel = accelaration;
			}

			// Off the track the target speed drops to slowedSpeed, and a vehicle above it brakes
			// at four times the normal rate. At exactly the target speed the velocity is left
			// unchanged.
			float speed = IsOnTrack ? Speed : slowedSpeed;
			if (Velocity.Length() < speed)
			{
				Velocity += Direction * (float)(accelaration * gameTime.ElapsedGameTime.TotalSeconds);
			}
			else if (Velocity.Length() > speed)
			{
				Velocity += -Direction * (float)(accel * gameTime.ElapsedGameTime.TotalSeconds);
			}

			// The sign of the cross product shows which side the track point lies on. A zero
			// result turns the negative way. Off the track the turn rate is halved.
			if (CrossProduct2D(Direction, relativeTrackpoint) > 0)
				RotationVelocity = IsOnTrack ? rotateSpeed : slowedRotation;
			else
				RotationVelocity = IsOnTrack ? -rotateSpeed : -slowedRotation;
			// Acos only returns 0 to π, so leftward directions are mirrored to 2π minus the angle
			// to cover the full circle.
			SpriteRotation = (float)Math.Acos(Vector2.Dot(PhysicsObject.standardDirection, Direction));
			if (Direction.X < 0)
				SpriteRotation = (float)(2 * Math.PI - SpriteRotation);
			base.Update(gameTime);
		}
		public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
		{
			// The sprite is chosen again every frame so that the leader look follows changes in
			// who leads.
			if (Player.IsLeader)
			{
				Sprite = PlayerSettings.Settings[Player.ControllerIndex].LeaderSprite;
			}
			else
			{
				Sprite = PlayerSettings.Settings[Player.ControllerIndex].Sprite;
			}
			base.Draw(spriteBatch, gameTime);
		}

		public override void OnCollision(GameObject other, Vector2 collisionDirection)
		{
			base.OnCollision(other, collisionDirection);
		}

		public void OnLeaveTrack()
		{
		}
		public void OnEnterTrack()
		{
		}


		public static float CrossProduct2D(Vector2 vector1, Vector2 vector2) 
		{
			return vector1.X * vector2.Y - vector1.Y * vector2.X;
		}
		public static float GetDistancePointToStraight(Vector2 straightNormal, Vector2 pointOnStraight, Vector2 point)
		{
			Vector2 pointToStraight = pointOnStraight - point;
			return GetDistancePointToStraight(straightNormal, pointToStraight);
		}
		/// <summary>
		/// The out value side is a signed cross product. Only its sign, which tells the side of the
		/// line the point is on, carries meaning.
		/// </summary>
		public static float GetDistancePointToStraight(Vector2 straightNormal, Vector2 pointOnStraight, Vector2 point, out float side)
		{
			Vector2 pointToStraight = pointOnStraight - point;
			side = CrossProduct2D(new Vector2(-straightNormal.Y, straightNormal.X), pointToStraight);
			return GetDistancePointToStraight(straightNormal, pointToStraight);
		}
		/// <summary>
		/// This equals the true distance only when the normal has unit length.
		/// </summary>
		public static float GetDistancePointToStraight(Vector2 straightNormal, Vector2 pointToStraight)
		{
			return Math.Abs(Vector2.Dot(straightNormal, pointToStraight));
		}
	}
}
