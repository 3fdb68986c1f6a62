using UnityEngine;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void RotateTestTurnsAboutZ()
    {
        TestEngine.Fresh();
        GameObject go = new GameObject("rotor");
        RotateTest rotor = go.AddComponent<RotateTest>();
        rotor.rotateSpeed = 90f;
        Host.Run(1f);
        Assert.Equal(90f, go.transform.eulerAngles.z, 1);
    }
}
