/*
 * Loads a fresh level, steps the engine by set times, and checks the warning sign's pulsing scale
 * and where the arrow and turret point as the player and jet move.
 */
using UnityEngine;
using Xunit;
using static Level;

public class LookTests
{
    [Fact]
    public void WarningPulsesBetweenDoubleAndNormalSize()
    {
        Scene s = Load();
        Engine.Run(0.5f);
        Assert.Equal(1, s.WarningSign.transform.localScale.x);
        // The scale is still exactly 1 after half a second, then reaches about 1.5 by one second.
        Engine.Run(0.5f);
        float grown = s.WarningSign.transform.localScale.x;
        Assert.InRange(grown, 1.4f, 1.6f);
        Engine.Run(0.5f);
        float shrunk = s.WarningSign.transform.localScale.x;
        Assert.InRange(shrunk, 1.1f, grown - 0.1f);
        // It shrinks and then grows again, so the pulse repeats.
        Engine.Run(0.5f);
        Assert.True(s.WarningSign.transform.localScale.x > shrunk + 0.1f);
    }

    [Fact]
    public void PointersFaceTheirTargets()
    {
        Scene s = Load();
        Engine.Run(0.02f);
        s.Player.transform.position = new Vector3(90, 3, 5);
        Engine.Run(0.02f);
        Near(new Vector3(-1, 0, 0), s.Arrow.transform.forward);
        Near(new Vector3(-1, 0, 0.25f).normalized, s.Turret.transform.forward);
        s.Jet.transform.position = new Vector3(110, 3, 20);
        // Setting Jet makes the turret aim at the jet instead.
        s.Game.Jet = true;
        Engine.Run(0.02f);
        Near(new Vector3(0, 0, 1), s.Turret.transform.forward);
    }
}
