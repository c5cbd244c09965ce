// Stand-in for the A* pathfinding package (namespace Pathfinding, and AstarPath): there is no
// graph, so AILerp moves its object straight toward its destination at its speed each frame.
using System;
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        Vector3 destination { get; set; }
        float maxSpeed { get; set; }
        bool reachedEndOfPath { get; }
        bool pathPending { get; }
        Action onSearchPath { get; set; }
        void SearchPath();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UniqueComponentAttribute : Attribute { public string tag; }

    public class VersionedMonoBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    public class AILerp : VersionedMonoBehaviour, IAstarAI
    {
        public float speed = 3f;
        public float repathRate = 0.5f;
        float nextRepath;

        public Vector3 destination { get; set; } = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        public float maxSpeed { get => speed; set => speed = value; }
        public bool reachedEndOfPath => HasDestination && Vector2.Distance(transform.position, destination) < 0.01f;
        /// <summary>
        /// Always false here, whereas in the A* package it is true while a requested path is still
        /// being calculated.
        /// </summary>
        public bool pathPending => false;
        public Action onSearchPath { get; set; }
        bool HasDestination => !float.IsInfinity(destination.x);

        public void SearchPath()
        {
            onSearchPath?.Invoke();
            nextRepath = Time.time + repathRate;
        }

        void OnEnable() => SearchPath();

        void Update()
        {
            if (Time.time >= nextRepath) SearchPath();
            if (!HasDestination) return;
            Vector2 p = Vector2.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            transform.position = new Vector3(p.x, p.y, transform.position.z);
        }
    }
}

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    void Awake() => active = this;
    /// <summary>There is no graph to scan.</summary>
    public void Scan() { }
}
