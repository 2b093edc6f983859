/*
 * Launches a volley of physics projectiles from pairs of points in an effect area's left and right
 * hit areas. Start builds one start/end pair per uhv and schedules that many throws at random
 * delays, then schedules self-destruction. Each throw takes a random unused pair, spawns the
 * prefab at its start, configures it by skill type and pushes it toward the end, tilted upward. In
 * the editor, the pairs are drawn as gizmos for a few seconds.
 */
using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class RainOfProjectiles : SkillsMain
{

    /// <summary>
    /// startPos and endPos are filled together, so index i in one matches index i in the other.
    /// </summary>
    private  List<Vector3> startPos = new List<Vector3>();
    private  List<Vector3> endPos = new List<Vector3>();

    public ForceMode2D force;
    public float coof = 100f;
    public float delayFrom = 0.5f, delayTo = 2f;

    /// <summary>
    /// Degrees added counter-clockwise to the launch direction. For example, 45 turns a throw
    /// direction of (10,0) into about (7.07,7.07).
    /// </summary>
    public float upperPert = 45f;    

    /// <summary>
    /// Counts projectiles thrown so far; only arrows read it, to limit shoot sounds.
    /// </summary>
    private int mode;

    
    void OnDrawGizmos()
    {
        if(!resultsAccepted)
            return;
        // Gizmos stop being drawn once about gizmosDuration (4) seconds of frame time have passed
        // in OnDrawGizmos.
        gizmosDuration -= Time.deltaTime;
        if (gizmosDuration <= 0)
        {
            resultsAccepted = false;            
        }
        
        for (int i=0;i<startPos.Count;i++)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(startPos[i], new Vector3(1,1,0));
            Gizmos.color = Color.green;
            Gizmos.DrawCube(endPos[i], new Vector3(1,1,0));
        }
    }

    private bool resultsAccepted = true;
    private float gizmosDuration = 4;

    private void Start()
    {
        mode = 0;
        PreparePoints();       
        ScheduleSelfDestroy();
    }

    private void PreparePoints()
    {
        for (int i = 0; i < uhv; i++)
        {        
            startPos.Add(effectArea.GetPointInArea(effectArea.leftHitArea, i, uhv - 1));
            endPos.Add(effectArea.GetPointInArea(effectArea.rightHitArea, i, uhv - 1));

            // Each throw has its own random delay, so the order of launches is unpredictable.
            this.RunDelayed(new UnityAction(ThrowRandomProjectile), Random.Range(delayFrom, delayTo));
        }
    }

    private void ThrowRandomProjectile()
    {
        // A result of -1 means every pair has been used, and the throw is skipped.
        int p = GetRandomFreeIndex();
        if(p == -1)
            return;

        GameObject go = Instantiate(skillProjectilePrefab, startPos[p], Quaternion.identity);
        go.transform.SetParent(transform);

        // Incremented before InitProjectile, so the first throw sees a mode value of 1.
        mode++;

        Rigidbody2D rb2D = go.GetComponent<Rigidbody2D>();
        InitProjectile(go);
        
        Vector2 dir = endPos[p] - startPos[p];
        // The push is the rotated vector times coof. With coof at 100, the example above gives a
        // force of roughly (707,707).
        Vector3 dirRotated = Quaternion.Euler(0f, 0f, upperPert) * dir;

        rb2D.AddForce(dirRotated * coof, force);
        RemoveFreeIndex(p);
        
    }

    void InitProjectile(GameObject go)
    {
        switch (playerSkillType)
        {
            case PlayerSkillsType.RainOfArrows:
                TurnOnArrow(go);
                break;
            case PlayerSkillsType.RainOfStones:
                TurnOnStoneProjectile(go);
                break;
            case PlayerSkillsType.RainOfBombs:
                TurnOnBombProjectile(go);
                break;
            case PlayerSkillsType.RainOfFireArrows:
                TurnOnFireArrow(go);
                break;
        }
    }

    void TurnOnArrow(GameObject go)
    {
        ArrowLogic arrow = go.GetComponentInChildren<ArrowLogic>();
        arrow.InitSkillArrow();
        // With mode running from 1 upward, only the first four arrows play a shoot sound.
        if (mode < 5)
        {
            SoundMgr.Instance.ArrowShoot();
        }
    }

    void TurnOnStoneProjectile(GameObject go)
    {
        Projectile projectile = go.GetComponent<Projectile>();
        projectile.isWater = true;
        projectile.InitProjectileSkill();
        projectile.shouldnt_destroy_timemode = true;
        projectile.FullDestroyDelayed(10f);
        projectile.GetComponent<ProjectileStone>().Init(null, null, true);
        // The collider and sprite are switched on after 0.1 seconds rather than immediately at
        // spawn.
        this.RunDelayed(() =>
        {
            if (projectile.spriteRenderer != null)
            {
                projectile.spriteRenderer.enabled = true;
            }
            projectile.colliderEnabled = true;
        }, 0.1f);
    }

    void TurnOnBombProjectile(GameObject go)
    {
        Projectile projectile = go.GetComponent<Projectile>();
        projectile.isWater = true;
        projectile.InitProjectileSkill();
        projectile.shouldnt_destroy_timemode = true;
        projectile.FullDestroyDelayed(10f);
        projectile.GetComponent<ProjectileBomb>().Init(null, null, true);
        this.RunDelayed(() => projectile.colliderEnabled = true, 0.1f);
    }

    void TurnOnFireArrow(GameObject go)
    {
        TurnOnArrow(go);
        if (playerSkillType == PlayerSkillsType.RainOfFireArrows)
        {
            // The fire damage per second comes from game balance data and is applied only if the
            // arrow has a FireDebris child.
            FireDebris fireDebris = go.GetComponentInChildren<FireDebris>();
            if (fireDebris != null)
            {
                float damagePerSecond = GameBalance.data.SCRAP_PART_ON_FIRE_DAMAGE;
                fireDebris.SetDamagePerSecond(damagePerSecond);
            }
        }
    }
}
