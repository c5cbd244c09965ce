/*
 * Creates one child object per sprite in icons when Awake runs. Each child is named "icon" plus
 * its index, is parented under this object, and gets a RectTransform and a UI Image that shows
 * that sprite.
 */
using UnityEngine;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    /// <summary>
    /// After Awake this holds only the last child created, because each pass of the loop overwrites
    /// it.
    /// </summary>
    private GameObject icon;

    private void Awake()
    {
        for (var index = 0; index < icons.Length; index++)
        {
            icon = new GameObject("icon" + index);
            icon.transform.SetParent(gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<UnityEngine.UI.Image>();
            icon.GetComponent<UnityEngine.UI.Image>().sprite = icons[index];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
