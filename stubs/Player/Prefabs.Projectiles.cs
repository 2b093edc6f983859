// Stand-in for the engine's prefab assets: the projectiles of the catapult's catalogue.
using Logic;
using UnityEngine;

public static partial class Scenes
{
    static GameObject[] s_Projectiles;

    // In ProjectileBehaviour.ProjectileRank order: Stone, Tripple, Bomb, StoneThorns, Steel, StoneShoot, BombThorns,
    // Barrel, BarrelAcid, StoneFire. Stones by kind; Tripple and StoneShoot split into 3 and 5 parts; the bombs blow up;
    // the barrels (kind Barren) and the fire stone burst into burning pieces, the acid barrel into acid drops.
    public static GameObject[] ProjectilePrefabs()
    {
        if (s_Projectiles != null && s_Projectiles[0] != null) return s_Projectiles;
        s_Projectiles = new[]
        {
            StonePrefab("Stone", ProjectileKind.Stone),
            ShootPrefab("Tripple", 3),
            BombPrefab("Bomb", ProjectileKind.Bomb, 2f, 60f),
            StonePrefab("StoneThorns", ProjectileKind.StoneThorns),
            StonePrefab("Steel", ProjectileKind.Steel),
            ShootPrefab("StoneShoot", 5),
            BombPrefab("BombThorns", ProjectileKind.BombThorns, 3f, 90f),
            FirePrefab("Barrel", ProjectileKind.Barren, DebrisPrefab("BarrelFire", false), 5),
            FirePrefab("BarrelAcid", ProjectileKind.Barren, DebrisPrefab("BarrelAcid", true), 5),
            FirePrefab("StoneFire", ProjectileKind.StoneFire, DebrisPrefab("StoneFireDebris", false), 3),
        };
        return s_Projectiles;
    }

    // A thrown body: tag Projectile, a body, a round collider and a sprite; the Projectile goes on before OnShipCollisions
    // (which reads it when it wakes).
    static T ProjectileAsset<T>(string name, ProjectileKind kind) where T : Projectile
    {
        var go = Engine.CreateAsset(name);
        go.tag = "Projectile";
        go.AddComponent<Rigidbody2D>().mass = 10f;
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        go.AddComponent<SpriteRenderer>();
        var projectile = go.AddComponent<T>();
        projectile.projectileKind = kind;
        go.AddComponent<OnShipCollisions>();
        return projectile;
    }

    static GameObject StonePrefab(string name, ProjectileKind kind)
    {
        var stone = ProjectileAsset<ProjectileStone>(name, kind);
        // A ship part only breaks under more than 10 (ShipModule.PartsDestruction); thorns hit twice, steel four times this.
        stone.damage = 20f;
        stone.effector = stone.gameObject.AddComponent<PointEffector2D>();
        // The hit trigger around the solid body, switched on a moment after the throw.
        var trigger = stone.gameObject.AddComponent<CircleCollider2D>();
        trigger.radius = 0.4f;
        trigger.isTrigger = true;
        stone.circleCollider = trigger;
        return stone.gameObject;
    }

    static GameObject BombPrefab(string name, ProjectileKind kind, float radius, float damage)
    {
        var bomb = ProjectileAsset<ProjectileBomb>(name, kind);
        bomb.fireParticle = Obj("Fuse", bomb.transform);
        bomb.fuseSound = bomb.gameObject.AddComponent<AudioSource>();
        bomb.explosionPrefab = ExplosionPrefab(name + "Explosion", radius, damage);
        return bomb.gameObject;
    }

    // The blast of a bomb (ProjectileBomb.explosionPrefab).
    static GameObject ExplosionPrefab(string name, float radius, float damage)
    {
        var go = Engine.CreateAsset(name);
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
        var explosion = go.AddComponent<ProjectileExplosion>();
        explosion.explosionCollider = circle;
        explosion.pointEffector = go.AddComponent<PointEffector2D>();
        explosion.forceMagnitude = 50f;
        explosion.damage = damage;
        explosion.sailDetectorsPrefab = Engine.CreateAsset(name + "SailDetectors");
        return go;
    }

    // A shot that splits into count parts (each: body, polygon collider, trail, OnShipCollisions and a graphic child).
    static GameObject ShootPrefab(string name, int count)
    {
        var shoot = ProjectileAsset<ProjectileShoot>(name, ProjectileKind.StoneShoot);
        shoot.damage = 45f;
        shoot.parts = new ProjectileShootPart[count];
        for (int i = 0; i < count; i++)
        {
            var part = Obj("Part" + i, shoot.transform);
            Obj("Graphic", part.transform);
            part.AddComponent<Rigidbody2D>();
            part.AddComponent<PolygonCollider2D>();
            part.AddComponent<TrailRenderer>();
            shoot.parts[i] = part.AddComponent<ProjectileShootPart>();
            part.AddComponent<OnShipCollisions>();
            part.SetActive(false);
        }
        return shoot.gameObject;
    }

    static GameObject FirePrefab(string name, ProjectileKind kind, GameObject debris, int debrisCount)
    {
        var fire = ProjectileAsset<ProjectileFire>(name, kind);
        fire.fireParticle = Obj("Flame", fire.transform);
        fire.fireSound = fire.gameObject.AddComponent<AudioSource>();
        fire.fireDebrisPrefab = debris;
        fire.debrisCount = debrisCount;
        return fire.gameObject;
    }

    // A holder with one burning piece (FireDebris); acid pieces carry an AcidParticle and light nothing.
    static GameObject DebrisPrefab(string name, bool acid)
    {
        var holder = Engine.CreateAsset(name);
        var piece = Obj("Piece", holder.transform, "ProjectileParticle");
        piece.AddComponent<Rigidbody2D>();
        var shape = piece.AddComponent<CircleCollider2D>();
        shape.radius = 0.2f;
        // Acid drops splash through what they meet.
        shape.isTrigger = acid;
        var debris = piece.AddComponent<FireDebris>();
        debris.firePrefab = Engine.CreateAsset(name + "Flame");
        debris.stickmanFirePrefab = Engine.CreateAsset(name + "StickmanFlame");
        debris.fireDisabled = acid;
        if (acid)
        {
            var drop = piece.AddComponent<AcidParticle>();
            drop.stickmanPosionAPP = Engine.CreateAsset(name + "StickmanPoison");
            drop.catapultPosionAPP = Engine.CreateAsset(name + "CatapultPoison");
        }
        return holder;
    }
}
