// The host's part: the prefabs that Unity keeps as asset files, registered under the paths the
// scripts load, with the components and inspector values the scripts get from them.
// Art is a blank placeholder: named Materials, Sprites and clips.
using System;
using UnityEngine;

static class Prefabs
{
    /// <summary>
    /// Ten wall materials named "Wall 1" to "Wall 10", filled in by Register. Every Wall component
    /// gets this same array through m_materials.
    /// </summary>
    public static readonly Material[] WallMaterials = new Material[10];
    /// <summary>
    /// Shared materials: Floor goes on every tile, and the GridSegment's Alarm takes all five.
    /// </summary>
    public static readonly Material Floor = new Material("Floor"), Alarm = new Material("Alarm"),
        FloorPreExplode = new Material("Floor Pre Explode"), AlarmPreExplode = new Material("Alarm Pre Explode"), Burnt = new Material("Burnt");

    /// <summary>
    /// The object's name is the last path segment, so "Enemys/Projectiles/CommandBot Bullet"
    /// becomes "CommandBot Bullet". With no '/', LastIndexOf gives -1 and the whole path is the
    /// name. The flag is raised only around the constructor; registration comes after it is
    /// cleared.
    /// </summary>
    static GameObject New(string path, string tag = "Untagged", int layer = 0)
    {
        Engine.BuildingPrefab = true;
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { tag = tag, layer = layer };
        Engine.BuildingPrefab = false;
        Engine.RegisterPrefab(path, go);
        return go;
    }

    /// <summary>
    /// Builds a child under the same flag but does not register it; it belongs to its parent
    /// prefab.
    /// </summary>
    static GameObject Child(GameObject parent, string name, int layer = 0)
    {
        Engine.BuildingPrefab = true;
        var go = new GameObject(name) { layer = layer };
        Engine.BuildingPrefab = false;
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Extension used by both this file and Scenes. It adds the component, runs the optional setter
    /// right away and returns the component, so chains go back through .gameObject.
    /// </summary>
    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Adds a BoxCollider of 1 by height by 1, solid or trigger, and returns the object for
    /// chaining.
    /// </summary>
    static GameObject Box(this GameObject go, bool trigger, float height = 1)
    {
        go.With<BoxCollider>(b => { b.isTrigger = trigger; b.size = new Vector3(1, height, 1); });
        return go;
    }

    /// <summary>
    /// Adds a capsule of height 1 and a kinematic Rigidbody without gravity; the default radius is
    /// 0.35.
    /// </summary>
    static GameObject Body(this GameObject go, float radius = 0.35f)
    {
        go.With<CapsuleCollider>(c => { c.radius = radius; c.height = 1; });
        go.With<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        return go;
    }

    /// <summary>
    /// A floor tile: a walkable Node, the Floor material and a trigger box of height 1.
    /// </summary>
    static void Tile(GameObject go)
    {
        go.With<Node>(n => n.walkable = true);
        go.With<MeshRenderer>(r => r.material = Floor);
        go.Box(true);
    }

    /// <summary>
    /// A wall: the shared wall materials and a solid box of height 2.
    /// </summary>
    static void Wall(GameObject go)
    {
        go.With<Wall>(w => w.m_materials = WallMaterials);
        go.With<MeshRenderer>();
        go.Box(false, 2);
    }

    /// <summary>
    /// Every enemy prefab is tagged "Enemy" and gets the same body and movement values. Subclass
    /// fields are set by the caller on the returned component.
    /// </summary>
    static T NewEnemy<T>(string path) where T : Enemy
    {
        GameObject go = New(path, "Enemy").Body();
        go.With<MeshRenderer>();
        T enemy = go.With<T>(e =>
        {
            e.m_moveSpeed = 2.5f;
            e.m_rotateSpeed = 360;
            e.m_distanceFromFloor = 0.7f;
            e.m_acceptibleTargetDistance = 0.2f;
            e.m_useRandomTarget = true;
        });
        // The "Sight" child sits on layer 8, the layer the Level scene gives the player, with a
        // trigger sphere of radius 4.
        Child(go, "Sight", 8).With<SphereCollider>(s => { s.isTrigger = true; s.radius = 4; }).gameObject.With<EnemySight>();
        return enemy;
    }

    public static void Register()
    {
        for (int i = 0; i < WallMaterials.Length; i++) WallMaterials[i] = new Material("Wall " + (i + 1));

        // The maze tile carries Node, Grid, Fire and Alarm on one object.
        GameObject tile = New("Maze/GridSegment", "GridSegment");
        Tile(tile);
        tile.With<Grid>();
        tile.With<Fire>();
        tile.With<Alarm>(a =>
        {
            a.m_undetectedTexture = Floor;
            a.m_alarmTexture = Alarm;
            a.m_undetectedTexturePreExplode = FloorPreExplode;
            a.m_alarmTexturePreExplode = AlarmPreExplode;
            a.m_destroyed = Burnt;
        });
        Wall(New("Maze/WallSegment", "WallSegment"));
        New("Maze/StartTeliport").With<ParticleSystem>();
        // The exit is tagged "Target" on layer 2 and carries a trigger box, a ParticleSystem and
        // LevelComplete.
        GameObject exit = New("Maze/EndTeliport", "Target", 2).Box(true);
        exit.With<ParticleSystem>();
        exit.With<LevelComplete>();

        // The plain pieces that the Room Setup tool builds with.
        Tile(New("GridSegment", "GridSegment"));
        Wall(New("WallSegment", "WallSegment"));
        New("EndTeliport", "Target").With<ParticleSystem>();

        New("GlowStone", "Pickup", 2).With<SphereCollider>(s => { s.isTrigger = true; s.radius = 0.5f; }).gameObject
            .With<GlowStone>(g => g.m_destroyOnCollected = true);
        // Six token prefabs, each typed by its lower-cased ability name (for example "Sheild"
        // gives "sheild") and worth 5 xp.
        foreach (string ability in new[] { "Flares", "Boost", "Blink", "Decoy", "Stun", "Sheild" })
            New("Collectables/" + ability + " Upgrade Token", "Untagged", 2).Box(true)
                .With<UpgradeToken>(t => { t.m_type = ability.ToLower(); t.m_xpValue = 5; t.m_destroyOnCollected = true; });

        GameObject orb = New("Light Orb");
        orb.With<Light>(l => { l.range = 6; l.intensity = 2; });
        orb.With<LightOrb>(o => { o.m_arms = new GameObject[0]; o.m_moveSpeed = 3; o.m_pickupDistance = 1.5f; o.m_hoverHeight = 1.5f; o.m_rotateSpeed = 90; });
        New("Ghost", "Ghost").Body().With<Ghost>(g => { g.m_moveSpeed = 1.5f; g.m_rotateSpeed = 360; });

        // These seven prefabs share the plain Enemy component. The next three use subclasses with
        // extra fields.
        foreach (string name in new[] { "Enemy Robot", "Teliport Storm", "Robot Scorpion", "Turret Master", "Replicator", "Jumper", "Gravity Bot" })
            NewEnemy<Enemy>("Enemys/" + name);
        AbsorbOrb absorb = NewEnemy<AbsorbOrb>("Enemys/Absorb Orb");
        absorb.m_speedDrain = 1.5f;
        absorb.m_range = 3;
        NewEnemy<InvisiBot>("Enemys/InvisiBot");
        CommandBot bot = NewEnemy<CommandBot>("Enemys/Command Bot");
        bot.m_bulletCount = 3;
        bot.m_forceWallCount = 2;
        bot.m_forceWallDistance = 2;
        bot.m_cooldown = 5;
        // Three "Orb" children are created under the bot and handed over as its orbs array.
        bot.m_orbs = new[] { Child(bot.gameObject, "Orb 1"), Child(bot.gameObject, "Orb 2"), Child(bot.gameObject, "Orb 3") };
        New("Enemys/Projectiles/CommandBot Bullet").Body(0.15f).With<Projectile>(p => p.m_moveSpeed = 6);
        GameObject forceWall = New("Enemys/Spawnables/Force Wall").Box(false, 2);
        forceWall.With<MeshRenderer>();
        forceWall.With<ForceWall>(f => f.m_lifeTime = 3);

        New("Player/Player Flare").With<PlayerFlare>(f => f.m_moveSpeed = 5).gameObject.With<Light>();
        New("Decoy", "Decoy").Body().With<PlayerDecoy>(d =>
        {
            d.m_moveSpeed = 3; d.m_rotateSpeed = 360; d.m_lifeTime = 10; d.m_activeDistance = 100;
            d.m_distanceFromFloor = 0.7f; d.m_acceptibleTargetDistance = 0.2f;
        });
        GameObject guide = New("PLayer/Guide Orb");
        guide.With<Light>();
        guide.With<GuideOrb>(g => { g.m_moveSpeed = 3.5f; g.m_rotateSpeed = 360; g.m_distanceFromFloor = 1; g.m_acceptibleTargetDistance = 0.2f; });
        foreach (string name in new[] { "Blink End", "Blink Start", "Storm End" }) New("Particals/" + name).With<ParticleSystem>();
        // Here the ParticleSystem sits on a child named "Particles", not on the registered root.
        Child(New("Particals/Blink Target"), "Particles").With<ParticleSystem>();
    }
}
