// The variety's prefab helpers, on top of Builder and Content's: enemy bullets, enemy weapons (free-standing
// or mounted on a boss), cannons, enemies with a behaviour, and player shots and guns. Each takes the values a
// zero would stop and leaves the rest to the class's own defaults.
using System;
using System.Reflection;
using UnityEngine;
using static Builder;
using static Content;

public static class VarietyKit
{
    /// <summary>Sets the fields the object's class has and skips the others (shared tables over several classes).</summary>
    public static T SetSome<T>(this T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            if (Has(target, (string)fields[i])) target.Set(fields[i], fields[i + 1]);
        }
        return target;
    }

    public static bool Has(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            if (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null) return true;
        }
        return false;
    }

    public static LayerMask Enemies => 1 << EnemyLayer;

    // ---- enemy bullets

    /// <summary>An enemy bullet: a trigger circle tagged EnemyBullet with a body and a sprite.</summary>
    public static T EBullet<T>(string name, BulletType_E type, float velocity, float radius, params object[] fields) where T : EnemyBullet_CS
    {
        GameObject go = Prefab(name);
        Rigidbody2D rb = Body(go, "EnemyBullet", EnemyBulletLayer, radius, false);
        Gfx(go);
        return go.Add<T>("type", type, "_velocity", velocity, "_rb", rb).Set(fields);
    }

    /// <summary>A hidden child that hurts the player when shown: an explosion of a mine, grenade or missile.</summary>
    public static GameObject Burst<T>(Component owner, BulletType_E type, float radius) where T : EnemyBullet_CS
    {
        GameObject go = Obj("Explosion", owner.gameObject);
        go.tag = "EnemyBullet";
        go.layer = EnemyBulletLayer;
        go.Add<CircleCollider2D>("radius", radius, "isTrigger", true);
        Gfx(go, "Blast");
        go.Add<T>("type", type, "dontDestroyOnCollision", true);
        go.SetActive(false);
        return go;
    }

    // ---- enemy weapons

    /// <summary>A free-standing enemy weapon; an enemy gives it its bullet and muzzle size at Init.</summary>
    public static T EWeapon<T>(string name, EnemyBullet_CS bullet, params object[] fields) where T : Base_eWeapon_CS
    {
        GameObject go = Prefab(name);
        return go.Add<T>("_bullet", bullet, "_muzzleFlahType", MuzzleFlashType.Default).Set(fields);
    }

    /// <summary>A weapon built into a boss or enemy: a child facing left (or at an angle) with its bullet.</summary>
    public static T Mount<T>(Component parent, string name, float x, float y, EnemyBullet_CS bullet, params object[] fields) where T : Base_eWeapon_CS
    {
        // On a turning cannon (tagged) the weapon looks along the cannon; on a body it faces left.
        Transform t = Child(parent.gameObject, name, new Vector3(x, y, 0), parent.CompareTag("Enemy_Cannon") ? 0f : 180f);
        return t.gameObject.Add<T>("_bullet", bullet, "_muzzleFlahType", MuzzleFlashType.Small).Set(fields);
    }

    /// <summary>A turning cannon under the enemy: its weapons spawn there; tagged when a rotating gun turns it.</summary>
    public static Transform Cannon(Base_Enemy_CS enemy, bool tagged, Vector3 position = default)
    {
        Transform cannon = Child(enemy.gameObject, "Cannon", position, 180f);
        if (tagged) cannon.tag = "Enemy_Cannon";
        Transform spawn = (Transform)enemy.Get("_spawnpoint");
        spawn.SetParent(cannon, false);
        spawn.localPosition = new Vector3(0.4f, 0, 0);
        spawn.localRotation = Quaternion.identity;
        enemy.SetSome("_cannon", cannon);
        return cannon;
    }

    // ---- enemies

    public static float Radius(EnemySize size) => size == EnemySize.Big ? 1.2f : size == EnemySize.Medium ? 0.7f : 0.4f;

    /// <summary>An enemy of a size with its weapon and bullet (a second pair for mid enemies) and its fields.</summary>
    public static T Foe<T>(string name, float life, EnemySize size, Base_eWeapon_CS weapon, EnemyBullet_CS bullet, params object[] fields) where T : Base_Enemy_CS
    {
        return Enemy<T>(name, life, size, Radius(size), weapon, bullet, fields);
    }

    /// <summary>An empty marker under an object (a bottom gun mount, a spawn point for carried enemies).</summary>
    public static Transform Spot(Component owner, string name, float x, float y, float z = 180f) => Child(owner.gameObject, name, new Vector3(x, y, 0), z);

    // ---- player shots and guns

    /// <summary>A pooled player shot: a trigger (circle, or a box of the given size along +x) tagged PlayerBullet,
    /// a sprite that reports leaving the screen, and its damage and speed.</summary>
    public static T Shot<T>(string name, float damage, float velocity, Vector2 box = default, params object[] fields) where T : Projectile_CS
    {
        GameObject go = Prefab(name);
        go.tag = "PlayerBullet";
        go.layer = PlayerBulletLayer;
        if (box == default) go.Add<CircleCollider2D>("radius", 0.15f, "isTrigger", true);
        else go.Add<BoxCollider2D>("size", box, "offset", new Vector2(box.x / 2, 0), "isTrigger", true);
        Rigidbody2D rb = go.Add<Rigidbody2D>("gravityScale", 0f);
        SpriteRenderer r = Gfx(go);
        r.gameObject.Add<Animator>();
        r.gameObject.Add<ProjectileOnBecameInvisible_CS>();
        GameObject aim = Obj("AssistedAim", go);
        Homing_CS homing = aim.Add<Homing_CS>("_mask", Enemies, "_startupDelay", 0.05f, "_findEnemyRate", 0.1f, "_overlapRadius", 6f, "_homingPrecision", 1f);
        AOEAttack_CS blast = Prefab(name + "AOE").Add<AOEAttack_CS>("_blastRadius", 1.5f, "_mask", Enemies);
        return go.Add<T>("_velocity", velocity, "_rb", rb, "_damage", damage, "_cheatShellAOE", blast, "_assistedAim", homing).Set(fields);
    }

    /// <summary>A blast that hits the enemies around a point after a delay: rockets and grenades.</summary>
    public static AOEAttack_CS Aoe(Component owner, float radius, float damage)
    {
        return owner.gameObject.Add<AOEAttack_CS>("_blastRadius", radius, "_mask", Enemies, "_blastDamage", damage, "_blastDelay", 0.2f);
    }

    /// <summary>A player weapon: its sprite, spawn and muzzle points, damage and rate; the base shot module and
    /// the shell ejector go to the classes that have those fields.</summary>
    public static T Gun<T>(string name, string label, string description, Projectile_CS projectile, float rate, MuzzleFlashType flash, params object[] fields) where T : Weapon_CS
    {
        GameObject go = Prefab(name);
        Sprite(go);
        T gun = go.Add<T>("_projectile", projectile, "spawnPoint", Child(go, "SpawnPoint", new Vector3(0.6f, 0, 0)), "name", label, "description", description,
            "_muzzleFlashType", flash, "_muzzleFlashSpawn", Child(go, "MuzzleFlashSpawn", new Vector3(0.6f, 0, 0)),
            "_damage", projectile != null ? projectile.Get("_damage") : 0f, "_weaponRate", rate, "_slowingPercentage", 0.8f);
        if (Has(gun, "_shellController")) gun.Set("_shellController", go.Add<ShellController_CS>("_shellPref", Shell));
        if (Has(gun, "_shellSpawn")) gun.Set("_shellSpawn", Child(go, "ShellSpawn", Vector3.zero));
        if (Has(gun, "baseShot")) gun.Set("baseShot", go.Add<BaseShot_CS>());
        return gun.Set(fields);
    }
}
