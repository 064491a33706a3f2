/*
 * Builds Scene1 and Scene2 object by object with small helpers. Make places a named object, Box
 * and Solid give it colliders, and Add attaches a script and fills its fields by name through
 * Program.FindMember. Scripts that refer to each other are linked after both exist, by assigning a
 * public field on the one made first. Layers are the four constants below, turned into LayerMask
 * bit masks with 1 << layer. Projectile, bullet and wall templates come from GameObject.Prefab and
 * are handed to scripts through their prefab fields.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Scene1 and Scene2, built in code as their scene files would be, each object carrying the game's
/// scripts with their inspector values. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are layer numbers. As masks, 1 &lt;&lt; Wall is 256 and 1 &lt;&lt; PlayerLayer is 128.
    /// </summary>
    const int Ground = 6, PlayerLayer = 7, Wall = 8, Interactable = 9;

    /// <summary>
    /// Each name is a public field of AudioManager, filled in Scene1 with a clip of that name.
    /// GetField gives null for a name AudioManager lacks, and the SetValue call after it then
    /// throws.
    /// </summary>
    static readonly string[] Clips =
    {
        "background", "mainShooting", "teleporting", "hitMarker", "jumping", "landing", "teleProj", "cancelProj", "readNote",
        "getItem", "enemyRespawn", "enemyDeath", "gotHit", "boss1Music", "background2GreenGrass",
    };

    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        // worldPositionStays is false and the local position is set next, so the position is
        // relative to the parent, or to the world when there is none.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>Adds a component and sets its inspector fields, private [SerializeField] ones too.</summary>
    static T Add<T>(GameObject go, params (string field, object value)[] values) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        foreach (var (field, value) in values) ((FieldInfo)Program.FindMember(typeof(T), field)).SetValue(c, value);
        return c;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        box.center = center;
        return box;
    }

    /// <summary>
    /// Adds a box collider plus a Renderer, on the Ground layer unless another layer is given; used
    /// for floors, walls and other visible blocks.
    /// </summary>
    static GameObject Solid(string name, Vector3 position, Vector3 size, int layer = Ground)
    {
        var go = Make(name, position, layer: layer);
        Box(go, size);
        go.AddComponent<Renderer>();
        return go;
    }

    static T Text<T>(string name, Transform parent, string text = "") where T : TMP_Text, new()
    {
        // Creates a child object holding the text component, starting with the given text.
        var t = Make(name, Vector3.zero, parent).AddComponent<T>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent = null) => Make(name, Vector3.zero, parent).AddComponent<Image>();

    static GameObject Projectile(string name, float size, bool trigger)
    {
        // Creates a template object with a gravity-free Rigidbody and a cube collider of the given
        // size, either solid or a trigger.
        var go = GameObject.Prefab(name);
        go.AddComponent<Rigidbody>().useGravity = false;
        Box(go, Vector3.one * size, trigger);
        return go;
    }

    static GameObject EnemyBullet()
    {
        // Its obstacleLayer is the Wall mask. Scene2 makes one more of these for its two minions
        // to share.
        var bullet = Projectile("EnemyBullet", 0.3f, true);
        Add<EnemyBulletProjectile>(bullet, ("obstacleLayer", (LayerMask)(1 << Wall)));
        return bullet;
    }

    static (GameObject, Transform) Shooter(string name, Vector3 position)
    {
        var go = Make(name, position);
        Box(go, new Vector3(1, 2, 1));
        go.AddComponent<NavMeshAgent>();
        // The FirePoint child sits 0.5 above and 0.6 ahead of the body's centre in local space,
        // and is returned alongside the body.
        return (go, Make("FirePoint", new Vector3(0, 0.5f, 0.6f), go.transform).transform);
    }

    public static void Scene1()
    {
        var audio = Make("Audio", Vector3.zero, tag: "Audio");
        // The first AudioSource becomes musicSource and the second SFXSource, and the same two are
        // handed to SettingsMenu.
        var music = audio.AddComponent<AudioSource>();
        var sfx = audio.AddComponent<AudioSource>();
        var audioManager = Add<AudioManager>(audio, ("musicSource", music), ("SFXSource", sfx));
        foreach (var clip in Clips) typeof(AudioManager).GetField(clip).SetValue(audioManager, new AudioClip(clip));
        audio.AddComponent<ObjectPersistent>();

        var settings = Make("Settings", Vector3.zero);
        settings.AddComponent<PersistentSettings>();
        settings.AddComponent<FrameRateLimiter>();

        // The player, with its camera, model and HUD as children, so that they are kept with it.
        var player = Make("Player", new Vector3(0, 1, 0), tag: "Player", layer: PlayerLayer);
        // This controller is also the one PlayerSpeedUI is given.
        var controller = player.AddComponent<CharacterController>();
        var camera = Make("PlayerCamera", new Vector3(0, 0.6f, 0), player.transform);
        camera.AddComponent<Camera>();
        // Sits 0.5 ahead of the camera, which is itself 0.6 above the player's centre. Both the
        // bullet and the rat projectile shooters are given this point.
        var shootPoint = Make("ShootPoint", new Vector3(0, 0, 0.5f), camera.transform).transform;
        Add<CharacterTilt>(Make("Model", Vector3.zero, player.transform), ("cameraTransform", camera.transform));

        var hud = Make("HUD", Vector3.zero, player.transform);
        hud.AddComponent<KeepCanvas>();
        var prompt = Text<TextMeshProUGUI>("PromptText", hud.transform);
        var speed = Text<TextMeshProUGUI>("SpeedText", hud.transform);
        Add<PlayerSpeedUI>(speed.gameObject, ("speedText", speed), ("playerController", controller));
        var boost = Text<TextMeshProUGUI>("BoostText", hud.transform);
        var rats = Text<TextMeshProUGUI>("RatText", hud.transform);
        var ratIcon = Picture("RatIcon", hud.transform);
        var potions = Text<TextMeshProUGUI>("HealingText", hud.transform);
        var healingIcon = Picture("HealingIcon", hud.transform);
        var healthBar = Picture("HealthBar", hud.transform);
        var fps = Text<TextMeshProUGUI>("FPSText", hud.transform);
        Add<FPSdisplay>(fps.gameObject, ("FPStext", fps));

        var menu = Make("Menu", Vector3.zero, hud.transform);
        // The menu is inactive from the start. InputManager gets this GameObject, while PlayerLook
        // gets the SettingsMenu component on it.
        menu.SetActive(false);
        var resolutions = Make("ResolutionDropdown", Vector3.zero, menu.transform).AddComponent<TMP_Dropdown>();
        var settingsMenu = Add<SettingsMenu>(menu, ("musicSource", music), ("sfxSource", sfx),
            ("qualityDropdown", Make("QualityDropdown", Vector3.zero, menu.transform).AddComponent<TMP_Dropdown>()),
            ("resolutionDropdown", resolutions), ("sensitivitySlider", Make("SensitivitySlider", Vector3.zero, menu.transform).AddComponent<Slider>()));

        // Bullet is a solid 0.2 cube for PlayerShootingForDamage, and RatProjectile is a solid 0.3
        // cube for PlayerShoot.
        var bullet = Projectile("Bullet", 0.2f, false);
        bullet.AddComponent<BulletProjectile>();
        var ratProjectile = Projectile("RatProjectile", 0.3f, false);
        ratProjectile.AddComponent<ProjectileTele>();

        // PlayerMotor's wallLayer is the Wall mask, which is the layer of WallA and WallB below.
        var motor = Add<PlayerMotor>(player, ("wallLayer", (LayerMask)(1 << Wall)));
        Add<InputManager>(player, ("settingsMenu", menu));
        Add<PlayerLook>(player, ("cam", camera.GetComponent<Camera>()), ("settings", settingsMenu));
        // The Interactable mask matches the layer of every item in the row at z = 2.5.
        Add<PlayerInteract>(player, ("mask", (LayerMask)(1 << Interactable)));
        Add<PlayerUI>(player, ("promptText", prompt));
        // RatCounter and PlayerShoot refer to each other. The counter is made first, PlayerShoot
        // is given it, and then the counter's public playerShoot field closes the loop.
        var ratCounter = Add<RatCounter>(hud, ("ratCounter", rats), ("RatIcon", ratIcon));
        var playerShoot = Add<PlayerShoot>(player, ("projectilePrefab", ratProjectile), ("shootPoint", shootPoint), ("ratCounter", ratCounter));
        ratCounter.playerShoot = playerShoot;
        player.AddComponent<Teleporting>();
        Add<PlayerShootingForDamage>(player, ("bulletPrefab", bullet), ("firePoint", shootPoint));
        player.AddComponent<PlayerHeal>();
        // HealingStackUI and HealthManager are linked the same way, through
        // healingUI.healthManager.
        var healingUI = Add<HealingStackUI>(hud, ("pigPotions", potions), ("healingIcon", healingIcon));
        healingUI.healthManager = Add<HealthManager>(player, ("healthBar", healthBar), ("healingStackUI", healingUI),
            ("playerMotor", motor), ("playerShoot", playerShoot));
        player.AddComponent<PlayerRespawn>();
        Add<CharacterPersistent>(player, ("audioManager", audioManager));
        Add<BoostStackUI>(hud, ("boostStackText", boost), ("playerMotor", motor));

        // The level: ground, walls for wall jumps, the interactables in a row at z = 2.5, checkpoints and hazards.
        Solid("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        // An empty marker found by its StartingPoint tag; it has no collider.
        Make("StartingPoint", new Vector3(0, 0, -3), tag: "StartingPoint");
        // Two 4 by 4 walls, 10 apart on the Wall layer.
        Solid("WallA", new Vector3(40, 2, 5), new Vector3(4, 4, 0.5f), Wall);
        Solid("WallB", new Vector3(50, 2, 5), new Vector3(4, 4, 0.5f), Wall);

        var readingCanvas = Make("ReadingCanvas", Vector3.zero);
        readingCanvas.AddComponent<CanvasGroup>();
        var reading = Text<TextMeshProUGUI>("ReadingText", readingCanvas.transform);
        RespawnPoint respawnPoint = null;
        // The loop leaves respawnPoint as the last one made, RespawnPoint1 at x = 21, and that is
        // the point RespawnCube1 receives.
        foreach (var (name, x) in new[] { ("RespawnPoint2", -10f), ("RespawnPoint1", 21f) })
        {
            var point = Make(name, new Vector3(x, 1, 6));
            point.AddComponent<Renderer>();
            respawnPoint = point.AddComponent<RespawnPoint>();
        }

        // Row order is the index the switch below uses, so moving an entry changes its script.
        // Item i stands at x = 3i, so the Door at index 8 is at x = 24.
        var row = new (string name, string prompt)[]
        {
            ("TigerTag", "Tiger tag (F)"), ("RatTag", "Rat tag (F)"), ("BunnyTag", "Bunny tag (F)"), ("PigTag", "Pig tag (F)"),
            ("MonkeyTag", "Monkey tag (F)"), ("BunnyEars", "Bunny ears (F)"), ("Note", "Read note (F)"), ("RespawnCube", "Set Respawn (F)"), ("Door", "Enter (F)"),
        };
        for (int i = 0; i < row.Length; i++)
        {
            var item = Make(row[i].name, new Vector3(3 * i, 1.6f, 2.5f), layer: Interactable);
            // Each item gets a 0.8 trigger cube on the Interactable layer.
            Box(item, Vector3.one * 0.8f, true);
            // Every case yields an Interactable, so the prompt can be set on whichever script was
            // chosen. The note gives hint1 its own NoteText child along with the shared reading
            // canvas.
            Interactable script = i switch
            {
                0 => item.AddComponent<TigerTagInteract>(),
                1 => item.AddComponent<RatTagInteract>(),
                2 => item.AddComponent<BunnyTagInteract>(),
                3 => item.AddComponent<PigTagInteract>(),
                4 => item.AddComponent<MonkeyTagInteract>(),
                5 => item.AddComponent<BunnyEarsCollect>(),
                6 => Add<hint1>(item, ("canvasForReading", readingCanvas), ("daddyText", reading),
                    ("childText", Text<TextMeshProUGUI>("NoteText", item.transform, "Find the tags. Lava burns, and the bridge will not hold you."))),
                7 => Add<RespawnCube1>(item, ("respawnPoint", respawnPoint)),
                _ => item.AddComponent<MoveToScene2>(),
            };
            script.promptMessage = row[i].prompt;
            // Only the five tags, indices 0 to 4, float by 0.3 and get RotatetTag.
            if (i < 5) Add<FloatTag>(item, ("floatHeight", 0.3f)).gameObject.AddComponent<RotatetTag>();
        }
        // Hidden once the row is built, while hint1 keeps its reference to the text.
        Engine.FindAny("NoteText").SetActive(false);

        var lava = Solid("Lava", new Vector3(0, 0.25f, -20), new Vector3(6, 0.5f, 6));
        // The collider from Solid becomes a trigger, so the 6 by 6 pool does not block what moves
        // into it.
        lava.GetComponent<BoxCollider>().isTrigger = true;
        lava.AddComponent<FlowingLava>();
        var downpour = Solid("Downpour", new Vector3(10, 2, -20), new Vector3(4, 4, 4));
        downpour.GetComponent<BoxCollider>().isTrigger = true;
        // A second, solid collider 1 deep and centred 1.5 along z fills local z 1 to 2, the +z end
        // of the 4-deep trigger.
        Box(downpour, new Vector3(4, 4, 1), center: new Vector3(0, 0, 1.5f));
        downpour.AddComponent<FlowingLavaDownPour>();

        var bridge = Solid("Bridge", new Vector3(0, -0.25f, 105), new Vector3(4, 0.5f, 10));
        var bridgeBody = bridge.AddComponent<Rigidbody>();
        // Kinematic and without gravity, the bridge holds still. BridgeTrigger is given both its
        // body and its object.
        bridgeBody.isKinematic = true;
        bridgeBody.useGravity = false;
        var bridgeTrigger = Make("BridgeTrigger", new Vector3(0, 1, 101));
        // A 4 by 2 trigger across the bridge at z = 101, just past its near end at z = 100.
        Box(bridgeTrigger, new Vector3(4, 2, 1), true);
        Add<BridgeTrigger>(bridgeTrigger, ("bridgeRigidbody", bridgeBody), ("bridgeObject", bridge));

        Solid("Obstacle", new Vector3(-20, 1, 10), new Vector3(2, 2, 2)).AddComponent<ObstacleHealth>();

        var (enemy, enemyFirePoint) = Shooter("Enemy", new Vector3(0, 1, 70));
        // Sight range 20 is wider than attack range 12, and the enemy gets its own bullet template
        // from EnemyBullet.
        Add<EnemeyAITutorial>(enemy, ("whatIsGround", (LayerMask)(1 << Ground)), ("whatIsPlayer", (LayerMask)(1 << PlayerLayer)),
            ("whatIsObstacle", (LayerMask)(1 << Wall)), ("health", 30f), ("walkPointRange", 5f), ("timeBetweenAttacks", 1f),
            ("sightRange", 20f), ("attackRange", 12f), ("bulletPrefab", EnemyBullet()), ("firePoint", enemyFirePoint));

        // The slide mover on a steep slope that overhangs the edge of the ground.
        var slope = Solid("Slope", new Vector3(-110, 3, 30), new Vector3(10, 1, 4));
        // The slope is tilted 40 degrees about z. The ground spans x from -100 to 100, so a slope
        // centred at -110 lies past its edge.
        slope.transform.localRotation = Quaternion.Euler(0, 0, 40);
        // The mover starts 1.7 above the slope's centre, with its own CharacterController handed
        // to the sliding script.
        var mover = Make("Mover", new Vector3(-110, 4.7f, 30));
        Add<CharacterControllerWithSliding>(mover, ("characterController", mover.AddComponent<CharacterController>()));
        var followCamera = Make("FollowCamera", new Vector3(-110, 10, 20));
        followCamera.transform.localRotation = Quaternion.Euler(30, 0, 0);
        followCamera.AddComponent<Camera>();
        // The target's position plus this offset is (-110, 9.7, 20), close to where the camera
        // starts.
        Add<FollowCamera>(followCamera, ("target", mover.transform), ("offset", new Vector3(0, 5, -10)));

        var sample = Make("DropdownSample", Vector3.zero);
        var withoutPlaceholder = Make("DropdownWithoutPlaceholder", Vector3.zero, sample.transform).AddComponent<TMP_Dropdown>();
        var withPlaceholder = Make("DropdownWithPlaceholder", Vector3.zero, sample.transform).AddComponent<TMP_Dropdown>();
        withoutPlaceholder.options.AddRange(new[] { "Option A", "Option B", "Option C" });
        withPlaceholder.options.AddRange(new[] { "Option A", "Option B", "Option C" });
        // -1 lies outside the option indices 0 to 2, so no option is chosen on this dropdown.
        withPlaceholder.value = -1;
        Add<DropdownSample>(sample, ("text", Text<TextMeshProUGUI>("DropdownText", sample.transform)),
            ("dropdownWithoutPlaceholder", withoutPlaceholder), ("dropdownWithPlaceholder", withPlaceholder));

        Make("Helper", Vector3.zero).AddComponent<AaForTesting>();
    }

    /// <summary>Ground where the kept player lands, and the boss arena around Boss1AI's teleport positions.</summary>
    public static void Scene2()
    {
        // The top face is at y = 2, around x = 449, z = 621, where BossTrigger and the minions
        // stand.
        Solid("Ground", new Vector3(449, 1.5f, 621), new Vector3(200, 1, 200));
        var healthBar = Picture("BossHealthBar");
        var healthBar2 = Picture("BossHealthBar2");
        var healthBorder = Picture("BossHealthBorder");

        // Each pillar's 14-high box is centred 10 below its point, so its top is 3 below it; for
        // the point at 259 that is 256.
        foreach (var p in new[] { new Vector3(977, 259, 219), new Vector3(835, 258, 219), new Vector3(750, 279, 219), new Vector3(644, 258, 219) })
            Solid("Pillar", p + new Vector3(0, -10, 0), new Vector3(6, 14, 6));
        // Spans x from 610 to 1010 at y = 240, under the whole row of pillars.
        Solid("ArenaFloor", new Vector3(810, 240, 219), new Vector3(400, 1, 100));
        // NewFloor starts at z = 400, and Boss1AI is given a target at z = 219, the arena's line.
        var newFloor = Solid("NewFloor", new Vector3(810, 245, 400), new Vector3(60, 1, 60));
        // Boss1AI is given a position 15 lower for each lower wall and one 30 higher for the death
        // wall.
        var lowerWall1 = Solid("LowerWall1", new Vector3(700, 250, 260), new Vector3(20, 10, 2), Wall);
        var lowerWall2 = Solid("LowerWall2", new Vector3(920, 250, 260), new Vector3(20, 10, 2), Wall);
        var deathWall = Solid("DeathWall", new Vector3(810, 250, 180), new Vector3(40, 20, 2), Wall);
        var wallSpawnPoint = Make("WallSpawnPoint", new Vector3(810, 262, 120));

        var bossBullet = Projectile("BossBullet", 0.5f, true);
        Add<BossBulletProjectile>(bossBullet, ("obstacleLayer", (LayerMask)(1 << Wall)));
        var bossBullet2 = Projectile("BossBullet2", 0.5f, true);
        Add<BossBulletProjectile2>(bossBullet2, ("obstacleLayer", (LayerMask)(1 << Wall)));
        // The one wall template, on the Wall layer, is passed as a one-element wallPrefabs array.
        var movingWall = GameObject.Prefab("MovingWall");
        movingWall.layer = Wall;
        Box(movingWall, new Vector3(10, 1, 6));
        movingWall.AddComponent<MovingWall>();

        // The boss stands on the arena's centre line, with health and health2 of 3000 each and a
        // shoot point 2 ahead.
        var boss = Make("Boss", new Vector3(810, 262, 219));
        Box(boss, new Vector3(3, 3, 3));
        boss.AddComponent<Rigidbody>();
        boss.AddComponent<NavMeshAgent>();
        var bossAI = Add<Boss1AI>(boss, ("whatIsPlayer", (LayerMask)(1 << PlayerLayer)), ("whatIsGround", (LayerMask)(1 << Ground)),
            ("whatIsObstacle", (LayerMask)(1 << Wall)), ("health", 3000f), ("health2", 3000f),
            ("projectilePrefab", bossBullet), ("secondProjectile", bossBullet2), ("shootPoint", Make("ShootPoint", new Vector3(0, 0, 2), boss.transform).transform),
            ("healthBar", healthBar), ("healthBar2", healthBar2), ("healthBorder", healthBorder),
            ("newFloor", newFloor.transform), ("floorTargetPosition", new Vector3(810, 245, 219)),
            ("wallPrefabs", new[] { movingWall }), ("wallSpawnPoint", wallSpawnPoint.transform),
            ("lowerWall1", lowerWall1.transform), ("lowerWall2", lowerWall2.transform),
            ("lowerWall1ToThisPosition", new Vector3(700, 235, 260)), ("lowerWall2ToThisPosition", new Vector3(920, 235, 260)),
            ("BossDeathWall", deathWall.transform), ("moveBossDeathWall", new Vector3(810, 280, 180)));

        var trigger = Make("BossTrigger", new Vector3(449, 3, 627));
        // A 20 by 6 trigger 6 ahead of the ground's centre, holding a reference to bossAI.
        Box(trigger, new Vector3(20, 6, 1), true);
        Add<BossTrigger>(trigger, ("boss", bossAI));

        // One bullet template is shared by both minions, and each minion is also given the boss.
        var minionBullet = EnemyBullet();
        foreach (var (name, x) in new[] { ("Minion1", 449f), ("Minion2", 470f) })
        {
            var (minion, firePoint) = Shooter(name, new Vector3(x, 3, 660));
            Add<BossMinion>(minion, ("whatIsGround", (LayerMask)(1 << Ground)), ("whatIsPlayer", (LayerMask)(1 << PlayerLayer)),
                ("whatIsObstacle", (LayerMask)(1 << Wall)), ("health", 20f), ("walkPointRange", 5f), ("timeBetweenAttacks", 1f),
                ("sightRange", 15f), ("attackRange", 10f), ("bulletPrefab", minionBullet), ("firePoint", firePoint), ("boss", bossAI));
        }
        Make("RespawnManager", Vector3.zero).AddComponent<RespawnManager>();
    }
}
