// The host's part: Unity would load the game's scenes, which were not kept, so they are built here
// in code with the scripts' own components. Art and sound are named blank placeholders.
using System.Reflection;
using Assets;
using Assets.Script;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code and prints one line of what a player would see. Register
/// hands each scene's builder to Engine under the names that Program and Status use. MainGame links
/// the player, the Game object, the scrolling tiles, the enemy templates, the sun and the camera
/// through their public fields, using the small helpers below to make objects, colliders and
/// placeholders. Status runs after each input line and expects the objects the builders create: the
/// object named Camera in any scene, and Game.Instance with its screens, labels and icons in the
/// main game.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers for the player's hit box and shots, enemy bodies and enemy shots; they must
    /// stay within 0 to 31 because Physics indexes a 32 by 32 table with them and Raycast shifts 1
    /// by them for its mask.
    /// </summary>
    const int Weapon = 8, EnemyBody = 9, EnemyShot = 10;
    /// <summary>
    /// GroundY lets bodies rest exactly on the Mid tiles. The player's capsule is 4 high and
    /// centred 1.8 up, so its bottom is -2.88 + 1.8 - 2 = -3.08. A Mid tile at y -4.08 with height
    /// 2 has its top at -4.08 + 1 = -3.08. Enemies, 3 high and centred 1.3 up, also bottom out at
    /// -3.08. Depth is the z shared by the player, enemies, Mid tiles and sun.
    /// </summary>
    const float GroundY = -2.88f, Depth = 9.13f;

    public static void Register()
    {
        Engine.Register("intro", Intro);
        Engine.Register("mainGame", MainGame);
    }

    static void Intro()
    {
        var video = Make("Camera", 0, 0, -10).AddComponent<VideoController>();
        video.Points = new[] { Make("Point0", 0, 0, -10), Make("Point1", 10, 2, -10), Make("Point2", 20, 0, -10) };
        video.TransitionTime = 0.05f;
        video.TimePerFrame = 1;
    }

    /// <summary>
    /// Order matters in a few places. Placeholders runs before the icons read the game's sprites.
    /// All tiles exist before they are chained. The enemy shot is built before the ranged foes that
    /// take it.
    /// </summary>
    static void MainGame()
    {
        // The project's layer settings: the player's weapons meet only enemies, enemy shots pass enemies.
        for (int layer = 0; layer < 32; layer++)
            if (layer != EnemyBody) Physics.IgnoreLayerCollision(Weapon, layer);
        // With the loop above, the weapon layer is ignored against every layer but 9, itself
        // included. Each call fills both orders of the pair in the table that Physics checks.
        Physics.IgnoreLayerCollision(EnemyShot, EnemyBody);

        var player = Make("Vamkirate", -8, GroundY, Depth);
        player.tag = "Player";
        player.AddComponent<Rigidbody>().mass = 5;
        // Box sets a box size on any Collider, so the capsule is a solid 1 by 4 box raised 1.8,
        // putting its bottom at -3.08 as worked out at GroundY.
        Box<CapsuleCollider>(player, 1, 4, false, 1.8f);
        player.AddComponent<AudioSource>();
        var vam = player.AddComponent<Vamkirate>();
        // Gives each public AudioClip or Sprite field of Vamkirate a placeholder named after the
        // field, overwriting whatever it held, so any sound or sprite set by hand must come after
        // this call.
        Placeholders(vam);
        vam.JumpStrength = 1000;
        vam.MaxJumpTime = 0.1f;
        vam.SlowEffect = 3;
        vam.SlowTime = 1;
        vam.VerticalSpeed = 8;
        vam.StrongDamage = 10;
        vam.WeakDamage = 5;
        vam.AttackCoolDown = 0.3f;
        vam.RangeAttackCoolDown = 0.5f;
        vam.InitialLife = 30;
        vam.DashTime = 0.5f;
        vam.DashitSpeed = 20;
        vam.Model = Make("Model", 0, 0, 0, player);
        vam.Model.AddComponent<Animator>();
        // A trigger on the weapon layer, so the only colliders it can touch are enemy bodies; it
        // starts inactive.
        vam.Hit = Make("Hit", 1.2f, 3, 0, player);
        vam.Hit.layer = Weapon;
        Box<BoxCollider>(vam.Hit, 2, 1, true);
        vam.Hit.AddComponent<VamkirateHit>().Vamkirate = vam;
        vam.Hit.SetActive(false);
        // Unlike Hit, Dashit keeps its default layer, so the weapon-layer rules do not filter what
        // its trigger touches.
        vam.Dashit = Make("Dashit", 0.5f, 1.5f, 0, player);
        Box<BoxCollider>(vam.Dashit, 2, 3, true);
        vam.Dashit.AddComponent<DashController>();
        vam.Dashit.SetActive(false);
        // The Shot arguments are damage, speed, hits, box size and cannon flag: the player's shot
        // does 5 damage at speed 20 for 2 hits in a 0.4 box, and the cannon shot 20 damage at 15
        // for 10 hits in a 0.8 box.
        vam.Bullet = Shot<VamkirateBullet>("Bullet", 5, 20, 2, 0.4f, false);
        vam.CanonBullet = Shot<Bullet>("CanonBullet", 20, 15, 10, 0.8f, true);

        var game = Make("Game", 0, 0, 0).AddComponent<Game>();
        game.Vamkirate = player;
        game.Gravity = 30;
        // The game starts paused, with StartScreen active and EndGameScreen hidden, which Status
        // prints as paused=True start=True end=False.
        game.paused = true;
        game.StartScreen = Make("StartScreen", 0, 50, 0);
        Make("Background", 0, 0, 0, game.StartScreen).AddComponent<BackMenuController>().SpeedRotation = 30;
        Buttons(game.StartScreen);
        game.EndGameScreen = Make("EndGameScreen", 0, 50, 0);
        Buttons(game.EndGameScreen);
        game.EndGameScreen.SetActive(false);
        // Both score labels start disabled with the text "0", so Status prints "-" for them until
        // they are enabled.
        game.text = Label("Score");
        game.textFinal = Label("Final");
        game.LifeBar = Make("LifeBar", 0, 60, 0);
        game.LifeBar.AddComponent<LifeBar>();
        Placeholders(game);
        // Placeholders(game) ran just above, so any public Sprite field of Game passed here
        // already holds a placeholder. Status prints the dash and canon icons' sprite names;
        // AxeIcon has a null sprite and is not read there.
        game.DashIcon = Icon("DashIcon", game.DashOff);
        game.CanonIcon = Icon("CanonIcon", game.CanonOff);
        game.AxeIcon = Icon("AxeIcon", null);

        var layers = Make("Layers", 0, 0, 0, game.gameObject).AddComponent<LayersController>();
        layers.MidLayers = Make("MidLayers", 0, 0, 0);
        layers.FrontLayers = Make("FrontLayers", 0, 0, 0);
        Make("Front", 0, 0, 5, layers.FrontLayers).AddComponent<SpriteRenderer>();
        // tiles[s, l] holds scenario s, cast from 0 to 2 to ScenarioType, and layer kind l in the
        // order Mid, Back1, Back2, Back3. Back3 is 60 wide and sits furthest back at z 25. Only
        // scenario 0's Mid tile is placed under MidLayers.
        var tiles = new RepeaterLayer[3, 4];
        for (int s = 0; s < 3; s++)
        {
            tiles[s, 0] = Tile((ScenarioType)s, LayersEnum.Mid, 10, -4.08f, Depth, 40, player, s == 0 ? layers.MidLayers : null);
            tiles[s, 1] = Tile((ScenarioType)s, LayersEnum.Back1, 10, 0, 15, 40, player, null);
            tiles[s, 2] = Tile((ScenarioType)s, LayersEnum.Back2, 10, 0, 20, 40, player, null);
            tiles[s, 3] = Tile((ScenarioType)s, LayersEnum.Back3, 60, 0, 25, 60, player, null);
        }
        for (int s = 0; s < 3; s++)
            for (int l = 0; l < 4; l++)
            {
                // Each tile's nextLayer is the same kind of tile from the next scenario, wrapping
                // around: for s = 2 it is (2 + 1) % 3 = 0. Scenarios 1 and 2 go to Engine.Prefab,
                // while scenario 0 stays as built and is what Game receives below.
                tiles[s, l].nextLayer = tiles[(s + 1) % 3, l].gameObject;
                if (s > 0) Engine.Prefab(tiles[s, l].gameObject);
            }
        (game.Mid, game.Back1, game.Back2, game.Back3) = (tiles[0, 0], tiles[0, 1], tiles[0, 2], tiles[0, 3]);

        // The one enemy bullet template. Its layer is ignored against enemy bodies and, through
        // the weapon loop, against weapons; ranged and baby foes of every scenario share it.
        var enemyShot = Make("EnemyBullet", 0, 0, 0);
        enemyShot.layer = EnemyShot;
        enemyShot.AddComponent<Rigidbody>().useGravity = false;
        Box<BoxCollider>(enemyShot, 0.5f, 0.5f, false);
        var shotControl = enemyShot.AddComponent<EnemyBulletController>();
        shotControl.Speed = 10;
        Engine.Prefab(enemyShot);
        // Five enemy templates are built at x 0 and passed through Engine.Prefab. Each scenario's
        // list picks two of them, and the MeleeEnemy template appears in both HarborEnemies and
        // FlorestEnemies.
        GameObject melee = Engine.Prefab(Melee("MeleeEnemy", 0, player));
        GameObject ranged = Engine.Prefab(Ranged("RangedEnemy", 0, player, false, enemyShot));
        GameObject rangedCanon = Engine.Prefab(Ranged("RangedCanonEnemy", 0, player, true, enemyShot));
        GameObject baby = Engine.Prefab(Baby("BabyEnemy", 0, player, false, enemyShot));
        GameObject babyCanon = Engine.Prefab(Baby("BabyCanonEnemy", 0, player, true, enemyShot));
        layers.HarborEnemies = new[] { melee, ranged };
        layers.VillageEnemies = new[] { baby, rangedCanon };
        layers.FlorestEnemies = new[] { melee, babyCanon };
        // Three enemies placed directly at x 4, 22 and 28, ahead of the player's start at -8; only
        // the Ranged one has the cannon flag.
        Melee("Melee", 4, player);
        Ranged("Ranged", 22, player, true, enemyShot);
        Baby("Baby", 28, player, false, enemyShot);

        var sun = Make("Sun", -40, 0, Depth);
        sun.AddComponent<Rigidbody>().useGravity = false;
        // A trigger box 4 wide, 40 high and 20 deep, at x -40 behind the player's start. Centred
        // on y 0, it spans y -20 to 20 and covers z -0.87 to 19.13 around Depth, so it reaches the
        // bodies on the ground line.
        Box<BoxCollider>(sun, 4, 40, true).size.z = 20;
        sun.AddComponent<MeshRenderer>().material = new Material("Sun");
        var sunControl = sun.AddComponent<SunController>();
        sunControl.MaxSpeed = 4;
        sunControl.vam = player;
        var sunAnimation = sun.AddComponent<SunAnimation>();
        sunAnimation.TimePerFrame = 0.1f;
        sunAnimation.sunTextures = new[] { new Texture("Sun0"), new Texture("Sun1"), new Texture("Sun2") };

        Make("Camera", -5, 0, -10).AddComponent<CameraController>().Vamkirate = player;
    }

    // One line of what the player would see.
    public static string Status()
    {
        // The intro has no Game, so only the scene and the camera's position are shown. This needs
        // an object named Camera, which both scenes create.
        if (Engine.scene != "mainGame")
            return $"scene={Engine.scene} camera={GameObject.Find("Camera").transform.position}";
        Game game = Game.Instance;
        Transform player = game.Vamkirate.transform;
        // Shown gives "-" for a disabled label. Icon reads the sprite's name, so the dash and
        // canon icons must have a sprite set or Status throws.
        string Shown(Text t) => t.enabled ? t.text : "-";
        string Icon(GameObject icon) => icon.GetComponent<SpriteRenderer>().sprite.name;
        return $"scene={Engine.scene} paused={game.paused} start={game.StartScreen.activeSelf} end={game.EndGameScreen.activeSelf}"
            + $" x={player.position.x:0.00} y={player.position.y:0.00} facing={player.localScale.x} life={game.LifeBar.transform.localScale.x:0.00}"
            + $" score={Shown(game.text)} final={Shown(game.textFinal)} dash={Icon(game.DashIcon)} canon={Icon(game.CanonIcon)}"
            + $" enemies={Object.FindObjectsOfType<Enemy>().Length} sun={Object.FindObjectOfType<SunController>().transform.position.x:0.00}";
    }

    // Art and sound: a blank placeholder named after each field that wants one.
    static void Placeholders(MonoBehaviour script)
    {
        // GetFields returns public fields only, and types must match exactly, so private fields,
        // properties and fields of other types keep their values. A Sprite field named Foo, for
        // example, gets new Sprite("Foo").
        foreach (FieldInfo field in script.GetType().GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip(field.Name));
            else if (field.FieldType == typeof(Sprite)) field.SetValue(script, new Sprite(field.Name));
    }

    static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
    {
        var g = new GameObject(name);
        // A null parent leaves the object at the top level. localPosition is set after parenting,
        // so the coordinates are relative to the parent: Hit at (1.2, 3, 0) under the player at
        // (-8, -2.88, 9.13) sits at (-6.8, 0.12, 9.13) when nothing is scaled.
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Any collider type becomes a box 1 deep. Callers that need more depth change size.z on the
    /// returned collider, which works because size is a field of a class.
    /// </summary>
    static T Box<T>(GameObject g, float width, float height, bool trigger, float centerY = 0) where T : Collider, new()
    {
        var c = g.AddComponent<T>();
        c.size = new Vector3(width, height, 1);
        c.center = new Vector3(0, centerY, 0);
        c.isTrigger = trigger;
        return c;
    }

    static Text Label(string name)
    {
        var text = Make(name, 0, 60, 0).AddComponent<Text>();
        text.text = "0";
        text.enabled = false;
        return text;
    }

    static GameObject Icon(string name, Sprite sprite)
    {
        var icon = Make(name, 0, 60, 0);
        icon.AddComponent<SpriteRenderer>().sprite = sprite;
        return icon;
    }

    /// <summary>
    /// Each screen gets its own pair of trigger buttons, 2 units left and right of its centre, so
    /// the start and end screens both hold objects named LoginButton and LeaderboardButton.
    /// </summary>
    static void Buttons(GameObject screen)
    {
        var login = Make("LoginButton", -2, 0, 0, screen);
        Box<BoxCollider>(login, 2, 1, true);
        login.AddComponent<LoginButton>();
        var leaderboard = Make("LeaderboardButton", 2, 0, 0, screen);
        Box<BoxCollider>(leaderboard, 2, 1, true);
        leaderboard.AddComponent<LeaderBoarButton>();
    }

    static RepeaterLayer Tile(ScenarioType type, LayersEnum key, float x, float y, float z, float width, GameObject player, GameObject parent)
    {
        // The name joins the scenario and layer names. The renderer's bounds are set by hand,
        // centred at the origin and as wide as the tile. Only Mid tiles get a solid box, 2 high
        // and 10 deep, so bodies at Depth overlap it in z; having no Rigidbody, it counts as
        // ground in Physics.Step.
        var g = Make(type + key.ToString(), x, y, z, parent);
        g.AddComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(width, 2, 0));
        if (key == LayersEnum.Mid) Box<BoxCollider>(g, width, 2, false).size.z = 10;
        var tile = g.AddComponent<RepeaterLayer>();
        (tile.Type, tile.CurrentLayer, tile.Vamkirate) = (type, key, player);
        return tile;
    }

    static GameObject Shot<T>(string name, int damage, float speed, int hits, float size, bool cannon) where T : Bullet, new()
    {
        // Engine.Prefab gets the bare object first; the layer and components are then added to the
        // object it returns.
        var g = Engine.Prefab(Make(name, 0, 0, 0));
        g.layer = Weapon;
        g.AddComponent<Rigidbody>().useGravity = false;
        Box<BoxCollider>(g, size, size, true);
        var bullet = g.AddComponent<T>();
        (bullet.Damage, bullet.SpeedX, bullet.TotalHits, bullet.IsCannon) = (damage, speed, hits, cannon);
        return g;
    }

    static T Foe<T>(string name, float x, GameObject player, int life) where T : Enemy, new()
    {
        // Every foe is tagged Enemy and put on the enemy-body layer, the one layer the player's
        // weapons meet and enemy shots pass through. Its Model must be the first child, because
        // Melee reads it by index 0.
        var g = Make(name, x, GroundY, Depth);
        (g.tag, g.layer) = ("Enemy", EnemyBody);
        g.AddComponent<Rigidbody>().mass = 2;
        Box<BoxCollider>(g, 1, 3, false, 1.3f);
        Make("Model", 0, 0, 0, g).AddComponent<Animator>();
        var enemy = g.AddComponent<T>();
        (enemy.InitialLife, enemy.Vamkirate) = (life, player);
        return enemy;
    }

    static GameObject Melee(string name, float x, GameObject player)
    {
        // Foe's life argument gives melee foes 8, ranged foes 4 and baby foes 2.
        var melee = Foe<MeleeEnemy>(name, x, player, 8);
        (melee.MovingSpeed, melee.KnockBackTime, melee.Damage) = (4, 0.3f, 3);
        // Child 0 is the Model made in Foe, since Hit is only made on the next line.
        melee.Model = melee.transform.GetChild(0).gameObject;
        melee.Hit = Make("Hit", 1.5f, 1, 0, melee.gameObject);
        Box<BoxCollider>(melee.Hit, 2, 1, true);
        melee.Hit.AddComponent<MeleeEnemyHit>();
        return melee.gameObject;
    }

    static GameObject Ranged(string name, float x, GameObject player, bool canon, GameObject shot)
    {
        var ranged = Foe<RangedEnemyAi>(name, x, player, 4);
        (ranged.MovingSpeed, ranged.KnockBackTime, ranged.Damage, ranged.HasCanonBuff, ranged.Bullet) = (3, 0.3f, 2, canon, shot);
        return ranged.gameObject;
    }

    static GameObject Baby(string name, float x, GameObject player, bool canon, GameObject shot)
    {
        var baby = Foe<BabyRanged>(name, x, player, 2);
        (baby.MovingSpeed, baby.KnockBackTime, baby.Damage, baby.HasCanonBuff, baby.Bullet) = (3, 0.3f, 1, canon, shot);
        return baby.gameObject;
    }
}
