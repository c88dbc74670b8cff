using UnityEngine;

namespace DALLERO.Traffic.AI
{
	/// <summary>
	/// What an agent tells the simulator of itself (GetState) and what it is told to do (SetState).
	/// isControl marks an agent that drives or walks by itself and only stands in the way.
	/// </summary>
	public class AIState
	{
		public Vector3 position;
		public Vector3 forward;
		public Vector3 velocity;
		public Transform transform;
		public string name;
		public float length;
		public bool isControl;
	}

	public class VehicleState : AIState
	{
		public float steer;
		public float brake;
		public float accel;
		public float leftSignal;
		public float rightSignal;
		// km/h
		public float speed;
		public float weight;
	}

	public class PedeState : AIState
	{
		public enum PedeAnimation
		{
			stand,
			run
		}

		public PedeAnimation ani = PedeAnimation.stand;
	}

	public interface FIVehicle
	{
		void SetState(AIState state);
		void GetState(AIState state);
		void OnEndOfPath();
	}

	public interface FIPede
	{
		void SetState(AIState state);
		void GetState(AIState state);
		void OnEndOfPath();
	}
}
