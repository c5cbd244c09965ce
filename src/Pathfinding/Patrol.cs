using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Moves an agent between a set of points.
	/// This component will set the destination of the AI to one of the points in the <see cref="targets"/> array after an amount of time
	/// defined in the <see cref="delay"/> field has passed.
	///
	/// This component is very simple, it can only handle a list of nodes to move between.
	/// A more complex script which chooses patrol points at random, supporting preset paths etc. could
	/// quite easily be implementing inheriting from the MonoBehaviour class instead of this one.
	///
	/// See: <see cref="Pathfinding.AIDestinationSetter"/>
	/// </summary>
	[UniqueComponent(tag = "ai.destination")]
	[HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_patrol.php")]
	public class Patrol : VersionedMonoBehaviour {
		/// <summary>List of points to move between</summary>
		public Transform[] targets;

		/// <summary>How long to wait before choosing a new point</summary>
		public float delay = 0;

		/// <summary>
		/// Current target index.
		/// <see cref="targets"/>
		/// </summary>
		int index = 0;

		/// <summary><see cref="Pathfinding.IAstarAI"/> component which has been attached to this game object</summary>
		IAstarAI agent;

		/// <summary>Time to wait before switching target</summary>
		float switchTime = float.PositiveInfinity;

		protected override void Awake () {
			base.Awake();

			agent = GetComponent<IAstarAI>();
		}

		void Update () {
			if (targets.Length == 0) return;

			bool search = false;

			// If the agent has reached the target and is not already waiting for the point to be switched
			if (agent.reachedEndOfPath && !agent.pathPending && float.IsPositiveInfinity(switchTime)) {
				// Schedule a patrol point switch 'delay' seconds in the future
				switchTime = Time.time + delay;
			}

			// It is time for a point switch
			if (Time.time >= switchTime) {
				// Switch patrol point
				index++;
				// Make sure to search in the next Update call
				search = true;
				// Stop scheduling another switch
				switchTime = float.PositiveInfinity;
			}

			// Make sure index is within the range
			index = index % targets.Length;
			agent.destination = targets[index].position;

			// Make sure to update the path immediately instead of at the next AIPath.Update call if a switch was scheduled
			if (search) agent.SearchPath();
		}
	}
}
