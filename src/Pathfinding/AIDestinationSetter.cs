using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Registers with the AI's path search callback.
	/// This component should be attached to a GameObject together with a movement script such as AIPath, RichAI or AILerp.
	///
	/// See: <see cref="Pathfinding.IAstarAI.destination"/>
	/// </summary>
	[UniqueComponent(tag = "ai.destination")]
	[HelpURL("http://arongranberg.com/astar/docs/class_pathfinding_1_1_a_i_destination_setter.php")]
	public class AIDestinationSetter : VersionedMonoBehaviour {
		public Transform target;
		IAstarAI ai;

		void OnEnable () {
			ai = GetComponent<IAstarAI>();
			if (ai != null) ai.onSearchPath += Update;
		}

		void OnDisable () {
			if (ai != null) ai.onSearchPath -= Update;
		}

		void Update () {
			if (target != null && ai != null) ai.destination = target.position;
		}
	}
}
