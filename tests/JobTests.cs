using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of src/, each played through scene ss3 as the example builds and plays it.</summary>
public class JobTests
{
    public JobTests()
    {
        // A fresh start, as a new process of the game would have.
        maskControl.Som = false;
        Ss3.Open();
    }

    static float Volume(int layer)
    {
        GameObject.Find("sound").GetComponent<SorManagar>().mixer.GetFloat("0" + layer + "_Vol", out float volume);
        return volume;
    }

    static float Scale(string name)
    {
        return GameObject.Find(name).transform.localScale.x;
    }

    [Fact]
    public void ShotOpensTheGate()
    {
        Ss3.Play(60, 0, KeyCode.Space);
        Transform gate = GameObject.Find("Gate").transform;
        Assert.Null(GameObject.FindGameObjectWithTag("bullet"));
        Assert.Contains(gate, Camera.main.GetComponent<CameraBehav>().camTarget);
        Assert.True(Volume(1) > -80);
        Assert.Null(gate.GetComponent<Collider>());
        Assert.Equal(new[] { "Path", "Open" }, Enumerable.Range(0, gate.childCount).Select(i => gate.GetChild(i).gameObject.name));
        Assert.True(gate.GetChild(1).gameObject.activeSelf);
        Ss3.Play(60, 0);
        Assert.Equal(1, Scale("Path"), 0.02);
        Assert.Equal(3, Scale("MarkBrown"), 0.02);
    }
}
