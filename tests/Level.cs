using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads the example's level from a cleared engine, with the menu's choice saved.</summary>
static class Level
{
    public static Scene Load(int player = 2)
    {
        Engine.Reset();
        PlayerPrefs.SetInt("player", player);
        return new Scene();
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
