/*
 * Plays the level from code: it saves 2 as the "player" pref, builds the Scene, then alternates
 * direct calls to the scripts' public methods with Engine.Run, which advances the 0.02 s loop, and
 * prints state with Show. A call made between Runs acts at once, but whatever a script does in
 * Start, Update, a coroutine or an Invoke waits for the next Run. Show prints the clock, then
 * calls each printer it is given; Forms, Heroes, Combat and Looks only read the captured scene and
 * write it out.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// The engine's part: the menu's saved choice, the level, the frame loop, the buttons and the input.
PlayerPrefs.SetInt("player", 2);
// The pref is saved first because AddComponent sends Awake during construction and Run's first
// step sends Start, so a script reading the pref in either finds 2.
var scene = new Scene();
// 0.6 s is 30 steps, and the constructor has wired every field before the first of them sends
// Start.
Engine.Run(0.6f);
Show("level loaded; the turrets open fire", Forms, Combat, Looks);

scene.Forms.RebotToSpider();
Engine.Run(2.1f);
Show("Spider button: robot 2 turned into its hero", Forms, Looks);
scene.Forms.SpiderToRobot();
Engine.Run(2.1f);
Show("Robot button: back to robot 2", Forms);
scene.JetForm.TransfomationButton();
Engine.Run(2.1f);
Show("change button: the robot turned into the jet", Forms, Looks);
scene.JetForm.TransfomationButton();
Engine.Run(2.5f);
Show("change button: the jet turned back into the robot", Forms);
// Run(0.02f) below is exactly one step, so scripts get one FixedUpdate and Update at level 9
// before the water button goes down.
scene.Game.CurrentLevel = 9;
Engine.Run(0.02f);
scene.JetForm.WaterWorkDown();
// No step runs between WaterWorkDown and this Show, so it reports only what WaterWorkDown changed
// directly.
Show("level 9, water button held", Forms);
scene.JetForm.WaterWorkUp();

scene.HeroWeb.forward();
scene.OldHeroWeb.forward();
Engine.Run(0.3f);
Show("both heroes shot a web at the building", Heroes);
Engine.Run(2.1f);
Show("2.4 s later", Heroes);
// A pressed button reads down only until the end of the next step, so of the five steps in
// Run(0.1f) only the first sees X.
CrossPlatformInputManager.SetButtonDown("X");
Engine.Run(0.1f);
Show("the older hero pressed X to jump off the wall", Heroes);
scene.OldHeroWeb.BreakWeb();
Engine.Run(0.6f);
Show("the older hero broke its web", Heroes);

scene.Player.transform.position = new Vector3(100, 1, 40);
Engine.Run(0.1f);
Show("the player ran out of the turrets' range", Combat, Looks);
scene.Player.transform.position = new Vector3(100, 1, 0);
// Both turrets start at enemyHealth 30, so Enemy takes 10 + 30 = 40 and Tank takes 30, all before
// the next step.
scene.EnemyFire.ReduceEnemyHealth(10);
scene.TankFire.ReduceEnemyHealth(30);
scene.EnemyFire.ReduceEnemyHealth(30);
Engine.Run(0.1f);
Show("both turrets shot down", Combat);
scene.Bomb.thaaa();
Engine.Run(3f);
Show("the bomb went off; three seconds later", Combat, Looks);

void Show(string what, params Action[] parts)
{
    Console.WriteLine($"\n== t={Time.time:F2}s: {what}");
    foreach (Action part in parts)
    {
        part();
    }
}

void Forms()
{
    Console.WriteLine($"player {PlayerPrefs.GetInt("player")}; minimap on {scene.Forms.Map.m_Target}; orbit camera on {scene.Forms.targets.player}; Jet {scene.Game.Jet}");
    Console.WriteLine($"active: robot2 {scene.Robots[1].activeSelf}, hero2 {scene.Heroes[1].activeSelf}, jet {scene.Jet.activeSelf}; robot camera {scene.TransformerCamera.activeSelf}, hero camera {scene.SpiderCam.activeSelf}");
    Console.WriteLine($"controls alpha: robot {scene.TransformerControls.alpha}, hero {scene.SpiderControls.alpha}, jet {scene.JetControls.alpha}; buttons: spider {scene.SpiderButton.activeSelf}, robot {scene.RebotButton.activeSelf}, change {scene.JetForm.Changebutton.sprite}");
    Console.WriteLine($"robot 2 at {scene.Robots[1].transform.position}, hero 2 at {scene.Heroes[1].transform.position}, jet at {scene.Jet.transform.position}; counter {scene.JetForm.counter}");
    Console.WriteLine($"colours: robot {scene.Robots[1].GetComponentInChildren<SkinnedMeshRenderer>().material}, jet {scene.Jet.GetComponentInChildren<MeshRenderer>().material}; water {scene.JetForm.water}, fire gun {scene.FireGun.activeSelf}, water gun {scene.WaterGun.activeSelf}, cannon {scene.WaterCannon.activeSelf}");
}

void Heroes()
{
    foreach (GameObject hero in new[] { scene.Hero, scene.OldHero })
    {
        var rb = hero.GetComponent<Rigidbody>();
        var anime = hero.GetComponent<Animator>();
        Console.WriteLine($"{hero}: at {hero.transform.position}, up {hero.transform.up}, velocity {rb.velocity}, gravity {rb.useGravity}, WallRun {anime.GetBool("WallRun")}, WallClimb {anime.GetBool("WallClimb")}");
    }
    Console.WriteLine($"web hero stuck {scene.HeroWeb.stickToWall}; older hero stuck {scene.OldHeroWeb.stickToWall}, push {scene.OldHeroWeb.push}, sphere-cast distance {scene.OldHeroWeb.frwDistance}, hinge {(bool)scene.OldHero.GetComponent<HingeJoint>()}");
}

void Combat()
{
    // Engine.Objects holds only objects in the scene, so the Bullet and Blast prefabs are not
    // counted but their copies are, named with "(Clone)" after the prefab's name.
    Console.WriteLine($"bullets in flight {Engine.Objects.Count(g => g.tag == "MissileEnemy")}, blasts {Engine.Objects.Count(g => g.name == "Blast(Clone)")}; tagged Finish: {string.Join(", ", Engine.Objects.Where(g => g.tag == "Finish"))}");
    foreach (EnemyFireGrounded fire in new[] { scene.EnemyFire, scene.TankFire })
    {
        // The implicit bool of Object turns false once a Destroy takes effect; the next line can
        // still read the turret's fields, as destroying only flags and unlinks objects.
        string state = fire ? $"facing {fire.transform.eulerAngles.y:F0} deg" : "gone";
        Console.WriteLine($"{fire.gameObject}: {state}, health {fire.enemyHealth}, slider {fire.healthSlider.value}, canvas {fire.mainCanvas.activeSelf}, shots heard {fire.GetComponent<AudioSource>().played.Count}");
    }
    Console.WriteLine($"bomb: EnemyNear {scene.EnemyNear.GetComponent<Rigidbody>().velocity}, EnemyFar {scene.EnemyFar.GetComponent<Rigidbody>().velocity}, Crate {scene.Crate.GetComponent<Rigidbody>().velocity}");
    Console.WriteLine($"magnet: scrap at {scene.Scrap.transform.position}, velocity {scene.Scrap.GetComponent<Rigidbody>().velocity}");
}

void Looks()
{
    Console.WriteLine($"warning sign scale {scene.WarningSign.transform.localScale}; arrow faces {scene.Arrow.transform.forward}; turret faces {scene.Turret.transform.forward}");
}
