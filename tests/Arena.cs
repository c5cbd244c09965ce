using System.Linq;
using UnityEngine;

/// <summary>Loads the singlePlayer scene as the start builds it, and finds its objects.</summary>
static class Arena
{
    public static void Load(int seed = 1)
    {
        Scenes.Register();
        Time.timeScale = 1;
        Random.InitState(seed);
        Engine.Errors.Clear();
        Engine.LoadScene("singlePlayer");
        Engine.Frame();
    }

    public static GameObject Find(string name) => Engine.SceneObjects().First(g => g.name == name);
    public static T Find<T>(string name) => Find(name).GetComponent<T>();
    public static int Count(string name) => Engine.SceneObjects().Count(g => g.name == name);
    public static string Run(params string[] commands) => string.Concat(commands.Select(Commands.Run));
    public static GameObject Player => Find("Player");

    /// <summary>Drops a clone of a prefab at a point, as the game's own spawners do.</summary>
    public static GameObject Spawn(GameObject prefab, Vector3 at) => Object.Instantiate(prefab, at, Quaternion.identity);
}
