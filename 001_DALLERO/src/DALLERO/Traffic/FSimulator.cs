using System.Collections.Generic;
using UnityEngine;
using DALLERO.Traffic.AI;
using DALLERO.Traffic.Road;

namespace DALLERO.Traffic
{
	/// <summary>
	/// Moves the registered cars and walkers along the road points. Each fixed step every agent
	/// gives its state; agents that drive or walk by themselves (isControl) only stand in the way,
	/// the others are told how to go on toward their next point.
	/// </summary>
	[AddComponentMenu("Traffic/Simulator")]
	public class FSimulator : MonoBehaviour
	{
		public FGraphData graphData = new FGraphData();
		// km/h for cars, m/s for walkers; cars brake for what stands this far ahead.
		const float cruiseSpeed = 30.0f;
		const float brakeDistance = 12.0f;
		const float pedeSpeed = 1.0f;

		class Agent
		{
			public FIVehicle vehicle;
			public FIPede pede;
			public AIState state;
			// The point the agent came from, the one it heads for and the one it goes on to.
			public FRoadPoint from, target, after;
		}

		private List<Agent> m_agents = new List<Agent>();

		public void AddTrafficVehicle(FIVehicle vehicle, Vector3 position)
		{
			Add(new Agent { vehicle = vehicle, state = new VehicleState() }, false, position);
		}

		public void AddTrafficPede(FIPede pede, Vector3 position)
		{
			Add(new Agent { pede = pede, state = new PedeState() }, true, position);
		}

		void Add(Agent agent, bool pede, Vector3 position)
		{
			agent.state.position = position;
			// The path starts at the nearest point of the agent's kind.
			foreach (FRoadPoint p in graphData.points)
			{
				if (p.isPede == pede && (agent.target == null || Vector3.Distance(p.position, position) < Vector3.Distance(agent.target.position, position)))
					agent.target = p;
			}
			if (agent.target != null)
				agent.after = Pick(agent.target);
			m_agents.Add(agent);
		}

		public void RemoveTrafficVehicle(FIVehicle vehicle)
		{
			m_agents.RemoveAll(a => a.vehicle == vehicle);
		}

		public void RemoveTrafficPede(FIPede pede)
		{
			m_agents.RemoveAll(a => a.pede == pede);
		}

		/// <summary>
		/// False while any registered agent stands within radius of the position.
		/// </summary>
		public bool CanGameEntry(Vector3 position, float radius)
		{
			foreach (Agent a in m_agents)
			{
				if (Vector3.Distance(a.state.position, position) < radius)
					return false;
			}
			return true;
		}

		void FixedUpdate()
		{
			Agent[] agents = m_agents.ToArray();
			foreach (Agent a in agents)
			{
				if (a.vehicle != null)
					a.vehicle.GetState(a.state);
				else
					a.pede.GetState(a.state);
			}

			foreach (Agent a in agents)
			{
				if (a.state.isControl || a.target == null || !m_agents.Contains(a))
					continue;

				Vector3 to = a.target.position - a.state.position;
				to.y = 0;
				if (to.magnitude < (a.vehicle != null ? 2.0f : 0.5f))
				{
					if (a.after == null)
					{
						if (a.vehicle != null)
							a.vehicle.OnEndOfPath();
						else
							a.pede.OnEndOfPath();
						continue;
					}
					a.from = a.target;
					a.target = a.after;
					a.after = Pick(a.target);
					to = a.target.position - a.state.position;
					to.y = 0;
				}

				if (a.vehicle != null)
				{
					Drive(a, (VehicleState)a.state, to, agents);
					a.vehicle.SetState(a.state);
				}
				else
				{
					PedeState ps = (PedeState)a.state;
					ps.forward = (a.target.position - a.state.position).normalized;
					ps.ani = PedeState.PedeAnimation.run;
					ps.velocity = ps.forward * pedeSpeed;
					a.pede.SetState(ps);
				}
			}
		}

		void Drive(Agent a, VehicleState vs, Vector3 to, Agent[] agents)
		{
			vs.steer = Mathf.Clamp(SignedAngle(vs.forward, to) / 30.0f, -1, 1);
			vs.accel = vs.speed < cruiseSpeed ? 1 : 0;
			vs.brake = 0;
			foreach (Agent other in agents)
			{
				if (other == a || !m_agents.Contains(other))
					continue;
				Vector3 d = other.state.position - vs.position;
				float ahead = Vector3.Dot(d, vs.forward.normalized);
				if (ahead > 0 && ahead < brakeDistance + vs.length && (d - vs.forward.normalized * ahead).magnitude < 2.5f)
				{
					vs.brake = 1;
					vs.accel = 0;
				}
			}

			// The turn the lane makes at the point ahead gives the signal.
			float turn = 0;
			if (a.after != null)
				turn = SignedAngle(a.from != null ? a.target.position - a.from.position : to, a.after.position - a.target.position);
			vs.leftSignal = turn < -20.0f ? 1 : 0;
			vs.rightSignal = turn > 20.0f ? 1 : 0;
		}

		static FRoadPoint Pick(FRoadPoint p)
		{
			return p.next.Length > 0 ? p.next[Random.Range(0, p.next.Length)] : null;
		}

		// Degrees around the up axis from one direction to another; positive turns right.
		static float SignedAngle(Vector3 from, Vector3 to)
		{
			return Mathf.Rad2Deg * (float)System.Math.Atan2(from.z * to.x - from.x * to.z, from.x * to.x + from.z * to.z);
		}
	}
}
