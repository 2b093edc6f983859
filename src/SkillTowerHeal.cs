/*
 * Heals the player's current tower once, as soon as the object starts. Heal reads the tower from
 * UpgradesControl and, only if the tower is still standing, rolls an amount for the level in uhu
 * and plays the heal sound. It then moves itself just left of the towers, passes the amount and
 * level to RecoverTower, shows one random effect and destroys itself five seconds later.
 */
using System;
using UnityEngine;

public class SkillTowerHeal : SkillsMain
{
    public int healAmount;

    public GameObject[] effects;

    private TowerLogic tower;

    public void SetPositionA()
    {
        float num = Logic.GlobalLogic.Instance.towers.position.x - 1842f;
        transform.position = new Vector3(num, 226f, 310f);
    }

    public void SetPositionB()
    {
        float num = Logic.GlobalLogic.Instance.towers.position.x - 461f;
        transform.position = new Vector3(num, 779f, 1293f);
    }

    private int RandomInclusive(int min, int max)
    {
        // Random.Range on ints excludes max, so the +1 makes both bounds reachable: (2, 3) returns
        // 2 or 3.
        return UnityEngine.Random.Range(min, max + 1);
    }

    public void SetPosition()
    {
        float num = Logic.GlobalLogic.Instance.towers.position.x - 5f;
        transform.position = new Vector3(num, 0f, 0f);
    }

    private void DestroyAfterDelay()
    {
        UnityEngine.Object.Destroy(base.gameObject, 5f);
    }
    private void Heal()
    {
        tower = UpgradesControl.Instance.currentTower;

        // For a destroyed tower none of the steps below run, including the delayed Destroy.
        if (!tower.towerDestroyed)
        {
            CalculateHealAmount();
            Logic.SoundMgr.Instance.TowerHealSound();
            Invoke("ˑ˒˚ˀ˵˫˘", 1.3f);
            SetPosition();
            tower.RecoverTower(healAmount, uhu);
            ActivateRandomEffect();
            DestroyAfterDelay();
        }
    }

    private void CalculateHealAmount()
    {
        // A uhu outside 0 to 5 leaves healAmount at its previous value. Level 5 skips the roll and
        // uses a flat 500.
        switch (uhu)
        {
            case 0:
                healAmount = RandomInclusive(2, 3);
                break;
            case 1:
                healAmount = RandomInclusive(3, 4);
                break;
            case 2:
                healAmount = RandomInclusive(4, 5);
                break;
            case 3:
                healAmount = RandomInclusive(5, 6);
                break;
            case 4:
                healAmount = RandomInclusive(7, 10);
                break;
            case 5:
                healAmount = 500;
                break;
        }
    }

    public void SetPositionC()
    {
        float num = Logic.GlobalLogic.Instance.towers.position.x - 1969f;
        transform.position = new Vector3(num, 1996f, 1453f);
    }

    public void SetPositionD()
    {
        float num = Logic.GlobalLogic.Instance.towers.position.x - 1609f;
        transform.position = new Vector3(num, 1254f, 1990f);
    }
    private void Start()
    {
        Heal();
    }

    private void ActivateRandomEffect()
    {
        // effects needs at least one slot: with an empty array the index is 0 and the lookup
        // throws. A null slot just shows nothing.
        int num = UnityEngine.Random.Range(0, effects.Length);

        if (effects[num] != null)
        {
            effects[num].SetActive(value: true);
        }
    }
}
