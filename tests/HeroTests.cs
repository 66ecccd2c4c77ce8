/*
 * Checks two web-shooting hero controllers, HeroWeb and the older OldHeroWeb, in a loaded scene
 * with a building ahead. forward() fires a web and stores its target in newposition; later runs
 * pull the hero there, turn its up to the wall's outward normal, set the WallRun or WallClimb
 * flag, switch gravity off and at last set stickToWall. Further tests cover jumping off with X,
 * levelling out in free flight and BreakWeb's launch and cleanup.
 */
using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Level;

public class HeroTests
{
    /// <summary>
    /// The hero's up is expected along this, out of the building's face toward -Z, while it runs on
    /// the wall.
    /// </summary>
    static readonly Vector3 WallNormal = new Vector3(0, 0, -1);

    [Fact]
    public void WebShotPullsHeroToTheBuildingAndSticksIt()
    {
        Scene s = Load();
        Rigidbody rb = s.Hero.GetComponent<Rigidbody>();
        rb.useGravity = true;
        s.HeroWeb.forward();
        Near(new Vector3(-5, 3, 29), s.HeroWeb.newposition);
        Engine.Run(0.02f);
        // One 0.02 s run moves a tenth of the way from (-5, 1, 0) to (-5, 3, 29): 0.2 up and 2.9
        // forward.
        Near(new Vector3(-5, 1.2f, 2.9f), s.Hero.transform.position);
        Engine.Run(0.2f);
        Assert.False(rb.useGravity);
        Assert.True(s.Hero.GetComponent<Animator>().GetBool("WallRun"));
        Near(WallNormal, s.Hero.transform.up);
        Assert.False(s.HeroWeb.stickToWall);
        Engine.Run(2f);
        Assert.True(s.HeroWeb.stickToWall);
        Near(s.HeroWeb.newposition, s.Hero.transform.position, 1);
        // Once stuck the hero is no longer pulled: moved to z 20 it is still there 0.1 s later.
        s.Hero.transform.position = new Vector3(-5, 3, 20);
        Engine.Run(0.1f);
        Assert.Equal(20, s.Hero.transform.position.z, 3);
    }

    [Fact]
    public void WebShotWithoutABuildingInRangeOrAfterAHitChangesNothing()
    {
        Scene s = Load();
        // Range 20 does not reach the building, and with range 100 the sign at z 10 in between
        // takes the shot, so neither gives a web point.
        s.HeroWeb.range = 20;
        s.HeroWeb.forward();
        s.HeroWeb.range = 100;
        var sign = new GameObject("Sign");
        sign.transform.position = new Vector3(-5, 3, 10);
        sign.AddComponent<BoxCollider>();
        s.HeroWeb.forward();
        Engine.Run(0.3f);
        Assert.Equal(Vector3.zero, s.HeroWeb.newposition);
        Near(new Vector3(-5, 1, 0), s.Hero.transform.position);
        Assert.False(s.Hero.GetComponent<Animator>().GetBool("WallRun"));

        sign.SetActive(false);
        s.HeroWeb.forward();
        Engine.Run(2.3f);
        Assert.True(s.HeroWeb.stickToWall);
        s.Hero.transform.position = new Vector3(-5, 1, 0);
        s.Hero.transform.rotation = Quaternion.identity;
        // After a hit a new shot keeps the first point, (-5, 3, 29), though the building has moved
        // to z 40.
        s.Building.transform.position = new Vector3(0, 10, 40);
        s.HeroWeb.forward();
        Near(new Vector3(-5, 3, 29), s.HeroWeb.newposition);
    }

    [Fact]
    public void OldControllerWebShotPullsAndSticks()
    {
        Scene s = Load();
        Rigidbody rb = s.OldHero.GetComponent<Rigidbody>();
        rb.useGravity = true;
        s.OldHeroWeb.forward();
        Near(new Vector3(5, 3, 29), s.OldHeroWeb.newposition);
        Engine.Run(0.02f);
        Near(new Vector3(5, 1.2f, 2.9f), s.OldHero.transform.position);
        Engine.Run(0.2f);
        Assert.False(rb.useGravity);
        Assert.True(s.OldHero.GetComponent<Animator>().GetBool("WallClimb"));
        Near(WallNormal, s.OldHero.transform.up);
        Assert.False(s.OldHeroWeb.stickToWall);
        Engine.Run(2f);
        Assert.True(s.OldHeroWeb.stickToWall);
        Near(s.OldHeroWeb.newposition, s.OldHero.transform.position, 1);

        CrossPlatformInputManager.SetButtonDown("X");
        Engine.Run(0.5f);
        Assert.False(s.OldHeroWeb.stickToWall || s.OldHero.GetComponent<Animator>().GetBool("WallClimb"));
        s.Building.transform.position = new Vector3(0, 10, 40);
        s.OldHero.transform.position = new Vector3(5, 1, 0);
        s.OldHeroWeb.forward();
        // After jumping off with X the old controller fires again, now at z 39 for the building at
        // z 40, one unit short of its z.
        Near(new Vector3(5, 3, 39), s.OldHeroWeb.newposition);
    }

    [Fact]
    public void XJumpsOffTheWallAndAFreeBodyLevelsOut()
    {
        Scene s = Load();
        Transform hero = s.OldHero.transform;
        // Euler(-90, 0, 0) turns up onto (0, 0, -1), the wall pose, without any web shot.
        hero.rotation = Quaternion.Euler(-90, 0, 0);
        s.OldHeroWeb.stickToWall = true;
        CrossPlatformInputManager.SetButtonDown("X");
        Engine.Run(0.02f);
        Near(Vector3.up, hero.up);
        Assert.True(s.OldHeroWeb.push);
        Assert.False(s.OldHeroWeb.stickToWall || s.OldHero.GetComponent<Animator>().GetBool("WallClimb"));
        // frwDistance stays 0 through 0.5 s and reads 40 by 0.52 s, while push holds until some
        // time before 1.02 s.
        Assert.Equal(0, s.OldHeroWeb.frwDistance);
        Engine.Run(0.48f);
        Near(new Vector3(5, 1, 2.5f), hero.position);
        Assert.Equal(0, s.OldHeroWeb.frwDistance);
        Engine.Run(0.02f);
        Assert.Equal(40, s.OldHeroWeb.frwDistance);
        Engine.Run(0.5f);
        Assert.False(s.OldHeroWeb.push);
        float z = hero.position.z;
        Engine.Run(0.2f);
        Assert.InRange(hero.position.z - z, 0, 0.1f);

        hero.rotation = Quaternion.Euler(30, 0, 0);
        Engine.Run(0.04f);
        // Pitch falls from 30 to 24.3 in 0.04 s, matching a tenth off per 0.02 s: 30 × 0.9 × 0.9 =
        // 24.3.
        Assert.Equal(24.3f, hero.eulerAngles.x, 2);
        Assert.True(Vector3.Dot(s.OldHero.GetComponent<Rigidbody>().velocity, hero.forward) > 0);
    }

    [Fact]
    public void BreakWebLaunchesTheHeroAndRemovesTheWeb()
    {
        Scene s = Load();
        Engine.Run(0.02f);
        // Console output is captured to see the delayed call, and the finally puts the old writer
        // back even when an assertion fails.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            s.OldHeroWeb.BreakWeb();
            Near(new Vector3(0, 0, 20), s.OldHero.GetComponent<Rigidbody>().velocity);
            Assert.Equal(0, s.OldHero.GetComponent<Animator>().GetLayerWeight(6));
            Assert.Equal(Vector3.zero, s.OldHeroWeb.swingCamPos.localEulerAngles);
            Assert.Same(s.WebDeattach, Assert.Single(s.OldHero.GetComponent<AudioSource>().played));
            Engine.Run(0.6f);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.False(s.OldHero.GetComponent<HingeJoint>() || s.OldHero.GetComponent<LineRenderer>());
        Assert.Contains("SpiderManOldController.UndoSwinging", log.ToString());
    }
}
