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
    }

    private void OnGUI()
    {
    }
}
