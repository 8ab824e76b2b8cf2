/*
 * Represents one racer bound to a gamepad. Each frame, ProcessInput turns stick, trigger and
 * button state into speed changes, sideways thrusts, gadget activations and a pause request.
 * Update then advances energy recirculation, gadget cooldowns and overtake detection. Side thrusts
 * take energy from the EnergySystem battery and put the same amount into its condensator, which
 * recirculation later returns. While recirculation is on, speed and thrust input is ignored, but
 * gadgets still activate.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CrashCourse.Shared.StateMachine;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.Animation;
using CrashCourse.Shared.Gadgets;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.Utility;

namespace CrashCourse.Shared.PlayerManagement
{
    class Player
    {
        public PlayerIndex ControllerIndex { get; private set; }

        public GameplayState GameplayState { get; private set; }

        public PlayerManager PlayerManager { get; private set; }

        public ObjectAnimationManager ObjectAnimationManager { get; private set; }

        public Vehicle Vehicle { get; private set; }

        public EnergySystem EnergySystem { get; private set; }

        public IDictionary<Gadget.GadgetSlots, Gadget> GadgetSlots = new Dictionary<Gadget.GadgetSlots, Gadget>();

        public bool IsEnergyRecirculationActive { get; private set; }

        public bool IsProtected { get; set; }

        /// <summary>
        /// True only when this exact instance is the leader held by GameplayState.
        /// </summary>
        public bool IsLeader
        {
            get
            {
                if (GameplayState.Leader == this) { return true; }
                return false;
            }
        }

        public int Score { get; set; }

        public static float maximumSpeed = 500f;
        public static float minimumSpeed = 50f;
        private static float accelaration = 120f;
        private static double sideThrustEnergyCost = 0.5;
        private static float sideThrustForce = 400f;
        private static double sideThrustDebounceDuration = 1.5;
        private static double standardCooldownSpeed = 1;

        private Debounce sideThrustDebounce = new Debounce(sideThrustDebounceDuration);

        public bool IsOvertaking { get; private set; }
        /// <summary>
        /// True when a side thrust could fire now: the shared debounce is idle and the battery
        /// holds at least the 0.5 thrust cost.
        /// </summary>
        public bool IsSideForceActive
        {
            get
            {
                return (!sideThrustDebounce.IsRunning && !(EnergySystem.Battery < sideThrustEnergyCost));
            }
        }

        public Player(PlayerIndex controllerIndex, GameplayState gameplayState, Vehicle vehicle, PlayerManager manager, ObjectAnimationManager objectAnimationManager)
        {
            ControllerIndex = controllerIndex;
            GameplayState = gameplayState;
            ObjectAnimationManager = objectAnimationManager;
            Vehicle = vehicle;
            // Gives the vehicle its back-reference to this player as part of construction.
            Vehicle.Player = this;
            PlayerManager = manager;
            // The value RegisterPlayer returns, null for a duplicate, is not checked here.
            manager.RegisterPlayer(this);

            EnergySystem = new EnergySystem(this);

            SetGadget(Gadget.GadgetSlots.A, new SpeedBoost(this));
            SetGadget(Gadget.GadgetSlots.B, new ShootLazer(this));
            SetGadget(Gadget.GadgetSlots.X, new Shock(this));
            SetGadget(Gadget.GadgetSlots.Y, new GhostMode(this));
        }

        /// <summary>
        /// Updates the player.
        /// Includes all instances that get updated per cycle.
        /// </summary>
        /// <param name="gameTime">Reference to the current game time within the game.</param>
        public void Update(GameTime gameTime)
        {
            if (IsEnergyRecirculationActive) { EnergySystem.RecirculateEnergy(gameTime); }
            foreach (Gadget gadget in GadgetSlots.Values)
            {
                // Cooldowns tick at one unit per second of game time, so a 16 ms frame applies
                // 0.016 to each gadget.
                gadget.ApplyCooldown(standardCooldownSpeed * gameTime.ElapsedGameTime.TotalSeconds);
            }
            // Overtaking is tracked in steps against the leader's current tile. Reaching the tile
            // right behind the leader arms IsOvertaking, and falling back to two tiles behind
            // disarms it. Reaching the tile right after the leader while armed hands the lead to
            // this player. A player who passes without first sitting directly behind the leader is
            // not counted. The cast requires the leader's track point to have a Tile parent.
            if (!IsLeader && GameplayState.Leader != null)
            {
                if (Vehicle.CurrentTrackPoint == ((Tile)GameplayState.Leader.Vehicle.CurrentTrackPoint.Parent).PreviousTile.TrackPoint)
                {
                    IsOvertaking = true;
                }
                else if (Vehicle.CurrentTrackPoint == ((Tile)GameplayState.Leader.Vehicle.CurrentTrackPoint.Parent).PreviousTile.PreviousTile.TrackPoint)
                {
                    IsOvertaking = false;
                }
                if (IsOvertaking && Vehicle.CurrentTrackPoint == ((Tile)GameplayState.Leader.Vehicle.CurrentTrackPoint.Parent).NextTile.TrackPoint)
                {
                    GameplayState.OvertakeLeader(this);
                    IsOvertaking = false;
                }
            }
        }
        
        /// <summary>
        /// Keeps one gadget per slot, replacing any gadget already there.
        /// </summary>
        public void SetGadget(Gadget.GadgetSlots index, Gadget gadget)
        {
            if (GadgetSlots.ContainsKey (index))
            {
                GadgetSlots [index] = gadget;
                return;
            }
            GadgetSlots.Add (index, gadget);
        }
        
        public void ProcessInput(GamePadState state, GameTime gameTime)
        {
            // A right stick below -0.5 turns recirculation on and any value above -0.5 turns it
            // off; at exactly -0.5 neither test passes and the current mode stays.
            if (state.ThumbSticks.Right.Y < -0.5 && !IsEnergyRecirculationActive) 
            {
                TriggerEnergyRecirculation ();
            }
            if (state.ThumbSticks.Right.Y > -0.5 && IsEnergyRecirculationActive) 
            {
                TerminateEnergyRecirculation ();
            }
            // Speed changes only outside the stick deadzone, so small stick drift leaves speed
            // untouched.
            if(state.ThumbSticks.Left.Y > InputController.analogueStickDeadzone) { IncreaseSpeed(gameTime); }
            if(state.ThumbSticks.Left.Y < -InputController.analogueStickDeadzone) { DecreaseSpeed(gameTime); }

            // Both sides can be requested in one frame, but LeftThrust runs first and starts the
            // shared debounce, so RightThrust then does nothing.
            if(state.Triggers.Left > 0.5 || state.Buttons.LeftShoulder == ButtonState.Pressed) { LeftThrust (); }
            if(state.Triggers.Right > 0.5 || state.Buttons.RightShoulder == ButtonState.Pressed) { RightThrust (); }
            if(state.Buttons.A == ButtonState.Pressed) { ActivateGadget (Gadget.GadgetSlots.A); }
            if(state.Buttons.B == ButtonState.Pressed) { ActivateGadget (Gadget.GadgetSlots.B); }
            if(state.Buttons.X == ButtonState.Pressed) { ActivateGadget (Gadget.GadgetSlots.X); }
            if(state.Buttons.Y == ButtonState.Pressed) { ActivateGadget (Gadget.GadgetSlots.Y); }
            // Start pauses the race by switching the state manager to PauseState.
            if(state.IsButtonDown(Buttons.Start)) { GameplayState.StateManager.ChangeToState ("PauseState", false, true); }
        }

        /// <summary>
        /// Increases the player's vehicle's speed by "m/s".
        /// </summary>
        /// <param name="gameTime">Reference to the current game time within the game.</param>
        private void IncreaseSpeed(GameTime gameTime)
        {
            if (IsEnergyRecirculationActive) { return; }
            // Raises speed by 120 per second of elapsed time, capped at maximumSpeed: at 490 with
            // 0.1 s elapsed, 490 + 12 = 502 becomes 500.
            Vehicle.Speed = (float)System.Math.Min(maximumSpeed, Vehicle.Speed + (accelaration * gameTime.ElapsedGameTime.TotalSeconds));
        }

        /// <summary>
        /// Decreases the player's vehicle's speed by "m/s".
        /// </summary>
        /// <param name="gameTime">Reference to the current game time within the game.</param>
        private void DecreaseSpeed(GameTime gameTime)
        {
            if (IsEnergyRecirculationActive) { return; }
            // Lowers speed at the same rate with a floor of minimumSpeed: at 55 with 0.1 s
            // elapsed, 55 - 12 = 43 becomes 50.
            Vehicle.Speed = (float)System.Math.Max(minimumSpeed, Vehicle.Speed - (accelaration * gameTime.ElapsedGameTime.TotalSeconds));
        }

        private void LeftThrust()
        {
            if (IsEnergyRecirculationActive) { return; }
            // The debounce is checked first, so no battery energy is taken while a thrust is
            // blocked; energy that is taken moves straight into the condensator.
            if(!sideThrustDebounce.IsRunning && EnergySystem.GetEnergyFromBattery (sideThrustEnergyCost))
            {
                EnergySystem.PutEnergyIntoCondensator(sideThrustEnergyCost);
                // Pushes along the facing direction rotated a quarter turn: facing (1, 0) gives
                // (0, -1) times 400.
                Vehicle.AddForce(new Vector2(Vehicle.Direction.Y, -Vehicle.Direction.X) * sideThrustForce);
                sideThrustDebounce.Start ();
            }
        }

        private void RightThrust()
        {
            if (IsEnergyRecirculationActive) { return; }
            if(!sideThrustDebounce.IsRunning && EnergySystem.GetEnergyFromBattery(sideThrustEnergyCost))
            {
                EnergySystem.PutEnergyIntoCondensator(sideThrustEnergyCost);
                // Mirror of LeftThrust: facing (1, 0) gives (0, 1) times 400.
                Vehicle.AddForce(new Vector2(-Vehicle.Direction.Y, Vehicle.Direction.X) * sideThrustForce);
                sideThrustDebounce.Start ();
            }
        }

        private void TriggerEnergyRecirculation()
        {
            IsEnergyRecirculationActive = true;
        }
        
        private void TerminateEnergyRecirculation()
        {
            IsEnergyRecirculationActive = false;
        }

        private void ActivateGadget(Gadget.GadgetSlots slot)
        {
            // Slots without a gadget are ignored.
            if (GadgetSlots.ContainsKey (slot))
            {
                GadgetSlots [slot].Activate ();
            }
        }
    }
}
