using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    public int fpsTarget;
    private float lastInterval;
    private int frames;
    private float fps;
    public float updateInterval = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            fps = frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 200, 40), "FPS: " + fps.ToString("f2"));
    }
}
