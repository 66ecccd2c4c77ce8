/*
 * Checks the form switches in a loaded scene: robot to chosen hero and back, robot to jet and
 * back, the level 9 water cannon and the colour choice. Each test loads with Load, optionally with
 * a player number, lets time pass with Engine.Run and checks which forms, cameras and control
 * groups are active, what Map.m_Target follows and where the new form stands. A switch hides the
 * old form at once and shows the new one about two seconds later, so checks come in pairs before
 * and after that point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Level;

public class FormTests
{
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void RobotTurnsIntoTheChosenHeroAndBack(int player)
    {
        Scene s = Load(player);
        // Players 1 to 3 pick index 0 to 2 of Robots, Heroes and the other per-player arrays.
        int i = player - 1;
        Engine.Run(0.1f);
        Assert.Same(s.Robots[i], s.Forms.Map.m_Target);
        Assert.False(s.SpiderControls.interactable || s.SpiderControls.blocksRaycasts || s.RebotButton.activeSelf);

        // The robot hides at once and the transformer controls drop to alpha 0 while the Reverse
        // animation plays; the hero shows between 1.9 and 2.1 s later.
        s.Forms.RebotToSpider();
        Assert.False(s.Robots[i].activeSelf || s.SpiderButton.activeSelf);
        Assert.Equal(0, s.TransformerControls.alpha);
        Assert.True(s.Forms._Animator[i].GetBool("Reverse"));
        Engine.Run(1.9f);
        Assert.False(s.Heroes[i].activeSelf);
        Engine.Run(0.2f);
        Assert.True(s.Heroes[i].activeSelf && s.SpiderCam.activeSelf && s.RebotButton.activeSelf && s.Game.Jet);
        Assert.False(s.TransformerCamera.activeSelf || s.RobotAnimations[i].activeSelf);
        // The hero takes over the robot's position and facing, and both the map and targets follow
        // it.
        Near(s.Robots[i].transform.position, s.Heroes[i].transform.position);
        Near(s.Robots[i].transform.forward, s.Heroes[i].transform.forward);
        Assert.Same(s.Heroes[i], s.Forms.Map.m_Target);
        Assert.Same(s.Heroes[i].transform, s.Forms.targets.player);
        Assert.Equal(1, s.SpiderControls.alpha);

        // The hero is moved first so the way back can be seen to put the robot at the hero's new
        // spot, (3, 0, -40).
        s.Heroes[i].transform.position = new Vector3(3, 0, -40);
        s.Forms.SpiderToRobot();
        Assert.False(s.Heroes[i].activeSelf || s.Game.Jet || s.SpiderControls.interactable);
        Engine.Run(2.1f);
        Assert.True(s.Robots[i].activeSelf && s.TransformerCamera.activeSelf && s.SpiderButton.activeSelf);
        Assert.False(s.SpiderCam.activeSelf || s.RobotAnimations[i].activeSelf);
        Near(new Vector3(3, 0, -40), s.Robots[i].transform.position);
        Assert.Same(s.Robots[i], s.Forms.Map.m_Target);
        Assert.Same(s.Robots[i].transform, s.Forms.targets.player);
        Assert.True(s.TransformerControls.alpha == 1 && s.TransformerControls.interactable);
    }

    [Fact]
    public void OtherPlayerValuesChangeNothing()
    {
        // Player 0 lies outside 1 to 3; after a full switch the objects at index 1, the ones
        // Load() uses when no player is given, stay as they were.
        Scene s = Load(0);
        Engine.Run(0.1f);
        s.Forms.RebotToSpider();
        Engine.Run(2.1f);
        Assert.Same(s.Robots[1], s.Forms.Map.m_Target);
        Assert.True(s.Robots[1].activeSelf && s.SpiderButton.activeSelf && s.TransformerCamera.activeSelf);
        Assert.False(s.Heroes[1].activeSelf || s.Game.Jet);
    }

    [Fact]
    public void ChangeButtonTurnsRobotIntoJetAndBack()
    {
        Scene s = Load();
        Engine.Run(0.1f);
        Button button = s.JetForm.Changebutton.GetComponent<Button>();
        // The button shows the robot sprite and stays locked until the jet appears about two
        // seconds later.
        s.JetForm.TransfomationButton();
        Assert.True(s.Game.Jet && !button.interactable && !s.Robots[1].activeSelf);
        Assert.Same(s.RobotSprite, s.JetForm.Changebutton.sprite);
        Engine.Run(2.02f);
        Assert.True(s.Jet.activeSelf && button.interactable);
        Near(new Vector3(0, 50, -50), s.Jet.transform.position);
        Assert.Same(s.Jet, s.JetForm.Map.m_Target);
        Assert.True(s.JetControls.alpha == 1 && s.TransformerControls.alpha == 0);
        Assert.Equal(0, s.JetForm.counter);

        // Turning the orbit camera off first shows that the return to robot form switches it back
        // on.
        TransformerCameraOrbit(s).enabled = false;
        s.Jet.transform.position = new Vector3(7, 20, -30);
        s.Jet.transform.rotation = Quaternion.Euler(0, 45, 0);
        s.JetForm.TransfomationButton();
        Assert.False(s.Game.Jet || s.Jet.activeSelf || button.interactable);
        Engine.Run(2.42f);
        Assert.True(s.Robots[1].activeSelf && s.TransformerCamera.activeSelf && TransformerCameraOrbit(s).enabled && button.interactable);
        // The robot comes back where the jet was and facing its way, flying in FlyBehaviour but
        // not in BasicBehaviour; counter reads 0 in jet form and 1 back in robot form.
        Near(new Vector3(7, 20, -30), s.Robots[1].transform.position);
        Near(s.Jet.transform.forward, s.Robots[1].transform.forward);
        Assert.False(s.Robots[1].GetComponent<BasicBehaviour>().flying);
        Assert.True(s.Robots[1].GetComponent<FlyBehaviour>().fly);
        Assert.Same(s.Robots[1], s.JetForm.Map.m_Target);
        Assert.True(s.TransformerControls.alpha == 1 && s.JetControls.alpha == 0);
        Assert.Equal(1, s.JetForm.counter);
    }

    static ThirdPersonOrbitCam TransformerCameraOrbit(Scene s) => s.TransformerCamera.GetComponent<ThirdPersonOrbitCam>();

    [Fact]
    public void ChangeButtonDoesNothingWhileMoving()
    {
        Scene s = Load();
        Engine.Run(0.1f);
        CrossPlatformInputManager.SetAxis("Horizontal", 0.5f);
        s.JetForm.TransfomationButton();
        Engine.Run(2.1f);
        Assert.True(s.Robots[1].activeSelf && !s.Jet.activeSelf && !s.Game.Jet);
        // With a Horizontal input of 0.5 the press is ignored: counter keeps 1, the robot-form
        // value.
        Assert.Equal(1, s.JetForm.counter);
    }

    [Fact]
    public void WaterCannonOnLevel9InRobotFormOnly()
    {
        Scene s = Load();
        Engine.Run(0.1f);
        Assert.False(s.JetForm.water);
        s.Game.CurrentLevel = 9;
        // The water gear is checked only after a further run, which picks up level 9.
        Engine.Run(0.02f);
        Assert.True(s.JetForm.water && s.WaterGun.activeSelf && !s.FireGun.activeSelf);
        Animator robot = s.Robots[1].GetComponent<Animator>();
        s.JetForm.WaterWorkDown();
        Assert.True(robot.GetBool("Shoot") && s.WaterCannon.activeSelf);
        s.JetForm.WaterWorkUp();
        Assert.False(robot.GetBool("Shoot") || s.WaterCannon.activeSelf);

        // After the switch to jet form the water controls no longer set Shoot or show the cannon.
        s.JetForm.TransfomationButton();
        Engine.Run(2.1f);
        s.JetForm.WaterWorkDown();
        Assert.False(robot.GetBool("Shoot") || s.WaterCannon.activeSelf);
    }

    [Fact]
    public void ColourChoiceRecoloursRobotAndJets()
    {
        // Player 3 picks material index 2 for the robot, its animation and all four jet renderers.
        Scene s = Load(3);
        Engine.Run(0.02f);
        Assert.Same(s.RobotMaterials[2], s.Robots[1].GetComponentInChildren<SkinnedMeshRenderer>().material);
        Assert.Same(s.RobotMaterials[2], s.RobotAnimations[1].GetComponentInChildren<SkinnedMeshRenderer>().material);
        MeshRenderer[] jets = [.. s.Jet.GetComponentsInChildren<MeshRenderer>(), .. s.JetAnimation.GetComponentsInChildren<MeshRenderer>()];
        Assert.Equal(4, jets.Length);
        Assert.All(jets, r => Assert.Same(s.JetMaterials[2], r.material));
    }
}
