using UnityEngine;
using Logic;
using TMPro;


/// <summary>
/// Persistent shop that forwards store buttons to Unity_PurchaiseIAP, passing a callback that
/// credits the player by the product id it receives.
/// </summary>
public class MoneyShopManager : MonoBehaviour
{
    public static MoneyShopManager instance;

    public static MoneyShopManager Instance => instance;

    public void Buy_100000coins()
    {
        Unity_PurchaiseIAP.instance.Buy_100000coins(NoAdsPurchase);
    }
    
    public void Buy_60000coins()
    {
        Unity_PurchaiseIAP.instance.Buy_60000coins(NoAdsPurchase);
    }

    public void Buy_15000coins()
    {
        Unity_PurchaiseIAP.instance.Buy_15000coins(NoAdsPurchase);
    }

    /// <summary>
    /// Each branch credits a fixed amount for one tier id. The first matching branch wins. An id
    /// that matches no tier credits nothing, saves nothing and plays no sound.
    /// </summary>
    private void SecondPurchase(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            NewDataController.instance.AddMoney(1953);
            // Add comes before save so the stored balance includes the new credit. The sound plays
            // only after both have run.
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl2)
        {
            NewDataController.instance.AddMoney(1200);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.instance.AddMoney(1542);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.instance.AddMoney(676);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl5)
        {
            NewDataController.instance.AddMoney(1879);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.instance.AddMoney(1854);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
    }

    public void Buy_Bomb()
    {
        Unity_PurchaiseIAP.instance.Buy_60000coins(SecondPurchase);
    }

    public void Buy_FiveHundred()
    {
        Unity_PurchaiseIAP.instance.Buy_5000coins(NoAdsPurchase);
    }

    public void Buy_Life_FiveHundred()
    {
        Unity_PurchaiseIAP.instance.Buy_5000coins(Gems);
    }
    /// <summary>
    /// The first instance survives scene loads. Any later copy destroys its whole GameObject, so a
    /// shop placed in several scenes leaves exactly one live instance.
    /// </summary>
    void Awake()
    {
        // Unity's bool conversion treats a destroyed instance as missing, so a replacement can
        // take over after the old one is gone.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else 
        {
            Destroy(gameObject);
        }
    }

    void Init()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else 
        {
            Destroy(gameObject);
        }
    }



    /// <summary>
    /// Coin amounts rise with tier: lvl1 gives 5000 coins and lvl6 gives 250000. These match the
    /// numbers in the Buy_*coins button names. An unknown id changes nothing.
    /// </summary>
    private void NoAdsPurchase(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            NewDataController.instance.AddMoney(5000);
            // The same add, save, sound order applies in every branch. Keep it if a tier is added.
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl2)
        {
            NewDataController.instance.AddMoney(15000);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.instance.AddMoney(35000);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.instance.AddMoney(60000);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl5)
        {
            NewDataController.instance.AddMoney(100000);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.instance.AddMoney(250000);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
    }

    public void Buy_250000coins()
    {
        Unity_PurchaiseIAP.instance.Buy_250000coins(NoAdsPurchase);
    }

    public void Buy_Life()
    {
        Unity_PurchaiseIAP.instance.Buy_250000coins(Gems);
    }

    public void Buy_35000coins()
    {
        Unity_PurchaiseIAP.instance.Buy_35000coins(NoAdsPurchase);
    }


    public void Buy_Hint()
    {
        Unity_PurchaiseIAP.instance.Buy_60000coins(NoAdsPurchase);
    }


    public void Buy_5000coins()
    {
        Unity_PurchaiseIAP.instance.Buy_5000coins(NoAdsPurchase);
    }

    void Atr()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Every tier credits coins through AddMoney. The lvl2 and lvl5 ids are read through GetLvl2() and GetLvl5() rather
    /// than the fields.
    /// </summary>
    private void Gems(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            NewDataController.instance.AddMoney(62);
            NewDataController.instance.SaveMoney();

            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.GetLvl2())
        {
            NewDataController.instance.AddMoney(766);
            NewDataController.instance.SaveMoney();

            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.instance.AddMoney(239);
            NewDataController.instance.SaveMoney();

            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.instance.AddMoney(1974);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.GetLvl5())
        {
            NewDataController.instance.AddMoney(201);
            NewDataController.instance.SaveMoney();

            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.instance.AddMoney(324);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
    }

    private void GemsPurcahse2(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            NewDataController.instance.AddMoney(1196);

            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl2)
        {
            NewDataController.instance.AddMoney(841);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();

        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.instance.AddMoney(327);
            NewDataController.instance.SaveMoney();

            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.instance.AddMoney(1837);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.GetLvl5())
        {
            NewDataController.instance.AddMoney(1220);
            NewDataController.instance.SaveMoney();

            SoundMgr.instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.instance.AddMoney(1464);
            NewDataController.instance.SaveMoney();
            SoundMgr.instance.PurchaseSound();
        }

       
    }
}
