using UnityEngine;
using Xunit;

[Collection("engine")]
public class EffectsTests
{
    [Fact]
    public void FloatingTextRisesByItsOffsetAndGoesAfterTwoSeconds()
    {
        Engine.RegisterScene("effects", () => { });
        Engine.LoadScene("effects");
        GameObject prefab = Engine.Prefab("FloatingText");
        prefab.AddComponent<TextMesh>();
        prefab.AddComponent<FloatingText>();
        GameObject text = Object.Instantiate(prefab, new Vector3(1, 2, 0), Quaternion.identity);
        Engine.Frame();
        Assert.Equal(new Vector3(1, 6.2f, 0), text.transform.position);
        Engine.Run(2f);
        Assert.True(text == null);
    }
}
