/*
 * Builds the whole level in its constructor: every object comes from Make, and each script's
 * fields are filled by the tuple assignments that follow its AddComponent, as the Inspector would.
 * AddComponent sends Awake at once on an active object, so Awake sees those fields unset, and
 * Start, sent on the first step of Engine.Run, is the first call to see them wired. Order matters:
 * GameManager comes first, BuildCombat makes the Player before its turrets, and the sign and
 * pointers come last because they use the Player and the Jet made by the Build methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level as the Inspector would wire it: the player's three robots with their hero forms, the
/// jet, the UI, two web-slinging heroes before a building, two turrets, a bomb, a magnet, a warning
/// sign and two pointers. The stand-in has no ground, so bodies that stand have gravity off.
/// </summary>
public class Scene
{
    /// <summary>
    /// Parallel arrays indexed 0 to 2: robot i, its hero form i and its animation object i.
    /// </summary>
    public GameObject[] Robots = new GameObject[3], Heroes = new GameObject[3], RobotAnimations = new GameObject[3];
    public GameObject SpiderButton, RebotButton, TransformerCamera, SpiderCam, Jet, JetAnimation, WaterCannon, FireGun, WaterGun;
    public GameObject Hero, OldHero, Building, Player, Enemy, Tank, Blast, Bullet, Scrap, Magnet, WarningSign, Arrow, Turret;
    public GameObject EnemyNear, EnemyFar, Crate, Statue;
    public Material[] RobotMaterials = Materials("RobotRed", "RobotBlue", "RobotGold");
    public Material[] JetMaterials = Materials("JetRed", "JetBlue", "JetGold");
    public CanvasGroup TransformerControls, SpiderControls, JetControls;
    /// <summary>
    /// Named so that printing Changebutton.sprite shows which one it holds.
    /// </summary>
    public Sprite JetSprite = new Sprite { name = "JetSprite" }, RobotSprite = new Sprite { name = "RobotSprite" };
    public AudioClip GunSound = new AudioClip { name = "Gun" }, WebDeattach = new AudioClip { name = "WebDeattach" };
    public GameManager Game;
    public Transformation Forms;
    public TransformationA JetForm;
    public SpiderManController HeroWeb;
    public SpiderManOldController OldHeroWeb;
    public EnemyFireGrounded EnemyFire, TankFire;
    public Bomb Bomb;

    public Scene()
    {
        // Made first so that its Awake, sent inside AddComponent, sets GameManager.Instance before
        // any other script exists.
        Game = Make("GameManager").AddComponent<GameManager>();
        BuildForms();
        BuildHeroes();
        BuildCombat();
        WarningSign = Make("WarningSign", 0, 5, -20);
        WarningSign.AddComponent<Warning>();
        WarningSign.AddComponent<fireActive>();
        Arrow = Make("Arrow", 100, 3, 5);
        Arrow.AddComponent<lookat>().Target = Player.transform;
        Turret = Make("Turret", 110, 3, 0);
        lookatEnemy look = Turret.AddComponent<lookatEnemy>();
        look.Target = Player.transform;
        look.TargetFigit = Jet.transform;
    }

    void BuildForms()
    {
        TransformerControls = Make("TransformerControls").AddComponent<CanvasGroup>();
        SpiderControls = Make("SpiderControls").AddComponent<CanvasGroup>();
        JetControls = Make("JetControls").AddComponent<CanvasGroup>();
        SpiderButton = Make("SpiderButton");
        RebotButton = Make("RebotButton");
        TransformerCamera = Make("TransformerCamera");
        var orbit = TransformerCamera.AddComponent<ThirdPersonOrbitCam>();
        SpiderCam = Make("SpiderCam", active: false);
        var map = Make("MiniMap").AddComponent<bl_MiniMap>();
        var animators = new Animator[3];
        for (int i = 0; i < 3; i++)
        {
            // Robot i stands at x = 10i - 10 (so -10, 0, 10) and z -50, turned to face +x; every
            // hero starts inactive at (0, 0, -60).
            Robots[i] = Make("Robot" + (i + 1), 10 * i - 10, 0, -50);
            Robots[i].transform.rotation = Quaternion.Euler(0, 90, 0);
            Make("RobotMesh", parent: Robots[i]).AddComponent<SkinnedMeshRenderer>();
            Heroes[i] = Make("Hero" + (i + 1), 0, 0, -60, active: false);
            RobotAnimations[i] = Make("RobotAnimation" + (i + 1), active: false);
            Make("RobotAnimationMesh", parent: RobotAnimations[i]).AddComponent<SkinnedMeshRenderer>();
            animators[i] = RobotAnimations[i].AddComponent<Animator>();
        }

        // Robot 2 turns into the jet. Both scripts point the minimap at a robot in Start; the
        // player's choice, set later, wins.
        GameObject robot = Robots[1];
        // Of the three robots only robot 2 gets its own Animator and the two fly behaviours.
        robot.AddComponent<Animator>();
        robot.AddComponent<BasicBehaviour>();
        robot.AddComponent<FlyBehaviour>();
        WaterCannon = Make("WaterCannon", parent: robot, active: false);
        FireGun = Make("FireGun", parent: robot);
        WaterGun = Make("WaterGun", parent: robot, active: false);
        Jet = Make("Jet", active: false);
        JetAnimation = Make("JetAnimation", active: false);
        // GetComponentInChildren on either model returns Body's renderer, the first child.
        foreach (GameObject model in new[] { Jet, JetAnimation })
        {
            Make("Body", parent: model).AddComponent<MeshRenderer>();
            Make("Wing", parent: model).AddComponent<MeshRenderer>();
        }
        GameObject changeButton = Make("ChangeButton");
        changeButton.AddComponent<Button>();
        // Its Awake has already run when the lines below fill its fields.
        JetForm = Make("TransformationA").AddComponent<TransformationA>();
        (JetForm.Transformer, JetForm.Animation, JetForm.Jet, JetForm.Ani) = (robot, JetAnimation, Jet, JetAnimation.AddComponent<Animator>());
        (JetForm.Changebutton, JetForm.JetSprite, JetForm.RobotSprite) = (changeButton.AddComponent<Image>(), JetSprite, RobotSprite);
        (JetForm.TransformerControls, JetForm.JetControls, JetForm.TransformerCamera, JetForm.Map) = (TransformerControls, JetControls, TransformerCamera, map);
        (JetForm.RobotShoot_water, JetForm.fire_shoot_Robo, JetForm.water_shoot_Robo) = (WaterCannon, FireGun, WaterGun);
        // The arrays go over by reference, so Forms changes the same Robots and Heroes slots that
        // Program prints.
        Forms = Make("Transformation").AddComponent<Transformation>();
        (Forms.SpiderButton, Forms.RebotButton, Forms.TransformerControls, Forms.SpiderControls) = (SpiderButton, RebotButton, TransformerControls, SpiderControls);
        (Forms.TransformerCamera, Forms.SpiderCam, Forms.Map, Forms.targets) = (TransformerCamera, SpiderCam, map, orbit);
        (Forms.Players, Forms.Spider, Forms.Animation, Forms._Animator) = (Robots, Heroes, RobotAnimations, animators);

        TexturChange colours = Make("TexturChange").AddComponent<TexturChange>();
        (colours.robot, colours.robotani, colours.jet, colours.jet1) = (robot, RobotAnimations[1], Jet, JetAnimation);
        (colours.robotMaterials, colours.jetMaterials) = (RobotMaterials, JetMaterials);
    }

    void BuildHeroes()
    {
        // The building's centre lies 30 units ahead of both heroes, who stand at z 0 facing +z,
        // within their frwDistance of 40.
        Building = Make("Building", 0, 10, 30);
        Building.transform.localScale = new Vector3(40, 20, 2);
        (Building.layer, Building.tag) = (15, "Building");
        Building.AddComponent<BoxCollider>();

        Hero = MakeHero("WebHero", -5);
        HeroWeb = Hero.AddComponent<SpiderManController>();
        (HeroWeb.radius, HeroWeb.frwDistance, HeroWeb.wallMoveSpeed) = (0.5f, 40, 5);
        HeroWeb.mainCam = Make("HeroCamera", -5, 3, -4, Hero);

        OldHero = MakeHero("OldWebHero", 5);
        // Added before SpiderManOldController, so both exist when its Awake runs.
        OldHero.AddComponent<HingeJoint>();
        OldHero.AddComponent<LineRenderer>();
        OldHeroWeb = OldHero.AddComponent<SpiderManOldController>();
        (OldHeroWeb.radius, OldHeroWeb.frwDistance, OldHeroWeb.wallMoveSpeed, OldHeroWeb.smoothing) = (0.5f, 40, 5, 5);
        (OldHeroWeb.swingEndSpeed, OldHeroWeb.swingUpForce, OldHeroWeb.webDeattach) = (20, 1, WebDeattach);
        OldHeroWeb.Cam_player = Make("OldHeroCamera", 5, 3, -4, OldHero).AddComponent<Camera>();
        // With no coordinates given these sit at the world origin, not at the hero, because Make
        // keeps the world position when parenting.
        OldHeroWeb.normalCamPos = Make("NormalCamPos", parent: OldHero).transform;
        OldHeroWeb.wallCamPos = Make("WallCamPos", parent: OldHero).transform;
        OldHeroWeb.swingCamPos = Make("SwingCamPos", parent: OldHero).transform;
        // Only the swing position is pitched, 30 degrees about x, and only the other two get
        // CamTargetFollowData.
        OldHeroWeb.swingCamPos.localEulerAngles = new Vector3(30, 0, 0);
        foreach (Transform camPos in new[] { OldHeroWeb.normalCamPos, OldHeroWeb.wallCamPos })
        {
            camPos.gameObject.AddComponent<CamTargetFollowData>();
        }
    }

    GameObject MakeHero(string name, float x)
    {
        GameObject hero = Make(name, x, 1, 0);
        hero.AddComponent<Rigidbody>().useGravity = false;
        hero.AddComponent<Animator>();
        hero.AddComponent<AudioSource>();
        // Half a unit ahead of the hero along +z.
        Make("DetectionPoint", x, 1, 0.5f, hero);
        return hero;
    }

    void BuildCombat()
    {
        // The player stands 10 units in front of the first turret, which MakeEnemy puts at (100,
        // 1, 10); the tank is at (110, 1, 10).
        Player = Make("Player", 100, 1, 0);
        Player.tag = "Player";
        Player.AddComponent<BoxCollider>();

        // Engine.Prefab takes the bullet out of the scene before its scripts are added, so
        // MoverBullet is never woken or stepped on the prefab, only on copies from Instantiate;
        // Blast is handled the same way.
        Bullet = Engine.Prefab(Make("Bullet"));
        Bullet.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        Bullet.AddComponent<Rigidbody>().useGravity = false;
        Bullet.AddComponent<BoxCollider>();
        MoverBullet mover = Bullet.AddComponent<MoverBullet>();
        (mover.Speed, mover.Lifetime) = (20, 2);
        Blast = Engine.Prefab(Make("Blast"));
        Blast.AddComponent<ParticleSystem>();

        // MakeEnemy stores Bullet, Blast and Player.transform in the turret, so all three must
        // exist first.
        Enemy = MakeEnemy("Enemy", 100, out EnemyFire);
        Enemy.AddComponent<Animator>();
        Enemy.AddComponent<CapsuleCollider>();
        Tank = MakeEnemy("Tank", 110, out TankFire);
        Tank.AddComponent<Rigidbody>().useGravity = false;
        Tank.AddComponent<BoxCollider>();

        // Around the bomb at (130, 0, -30): Statue 1 unit away with no Rigidbody, EnemyNear and
        // the untagged Crate 2 units away, EnemyFar 8.
        GameObject bomb = Make("Bomb", 130, 0, -30);
        Bomb = bomb.AddComponent<Bomb>();
        (Bomb.Boomb, Bomb.exp) = (bomb, bomb.AddComponent<ParticleSystem>());
        EnemyNear = Body("EnemyNear", 132, "Enemy", true);
        EnemyFar = Body("EnemyFar", 138, "Enemy", true);
        Crate = Body("Crate", 128, "Untagged", true);
        Statue = Body("Statue", 131, "Enemy", false);

        Magnet = Make("Magnet", 130, 0, 30);
        Scrap = Body("Scrap", 140, "Untagged", true);
        // Body put Scrap at z -30; here it moves to 10 units from the magnet along x.
        Scrap.transform.position = new Vector3(140, 0, 30);
        Scrap.AddComponent<Magnatic>().Magnet = Magnet;
    }

    GameObject MakeEnemy(string name, float x, out EnemyFireGrounded fire)
    {
        // The base is made first at (x, 0, 10); the group is its child, left at the world origin,
        // and the enemy is the group's child.
        GameObject group = Make(name + "Group", parent: Make(name + "Base", x, 0, 10));
        GameObject enemy = Make(name, x, 1, 10, group);
        enemy.transform.localScale = new Vector3(1, 2, 1);
        enemy.AddComponent<AudioSource>();
        fire = enemy.AddComponent<EnemyFireGrounded>();
        (fire.bullet, fire.blast, fire.target, fire.gunSound) = (Bullet, Blast, Player.transform, GunSound);
        (fire.fireRate, fire.fireRateSound, fire.maxRange, fire.enemyHealth) = (0.5f, 0.5f, 400, 30);
        // In world terms the muzzle is 1 unit past the enemy along +z, Below is at ground level
        // under it and the canvas 2 units above it.
        fire.bulletSpawnLocation = Make("Muzzle", x, 1, 11, enemy).transform;
        fire.explosivePosition = Make("Below", x, 0, 10, enemy).transform;
        fire.mainCanvas = Make("HealthCanvas", x, 3, 10, enemy);
        fire.healthSlider = Make("HealthBar", parent: fire.mainCanvas).AddComponent<Slider>();
        // Health starts at 30 and the slider gets the same value, so the bar starts full.
        fire.healthSlider.value = fire.enemyHealth;
        return enemy;
    }

    static GameObject Body(string name, float x, string tag, bool rigid)
    {
        GameObject body = Make(name, x, 0, -30);
        body.tag = tag;
        body.AddComponent<BoxCollider>();
        if (rigid)
        {
            body.AddComponent<Rigidbody>().useGravity = false;
        }
        return body;
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // The world position is set before parenting and the parent setter keeps the world pose,
        // so x, y and z are world coordinates even for a child.
        g.transform.position = new Vector3(x, y, z);
        g.transform.parent = parent?.transform;
        // Set last; an inactive object gets no Awake until something activates it.
        g.SetActive(active);
        return g;
    }

    static Material[] Materials(params string[] names) => Array.ConvertAll(names, n => new Material { name = n });
}
