/*
 * Routes public Buy calls to the Unity_PurchaiseIAP singleton and, through the callback passed
 * with each request, turns a returned product id into a coin credit. Each public Buy method picks
 * a purchase method and one of the handlers NoAdsPurchase, SecondPurchase or Gems. The handler,
 * not the purchase method, decides how many coins are added. A handler compares the id against the
 * lvl1 to lvl6 ids, adds the matching amount through NewDataController, saves, and plays the
 * purchase sound via SoundMgr. Awake keeps one persistent instance in the static field.
 */
using UnityEngine;
using Logic;
using TMPro;


public class MoneyShopManager : MonoBehaviour
{
    /// <summary>
    /// Static reference to the first MoneyShopManager whose Awake ran; later copies destroy
    /// themselves, so this field points at the surviving one.
    /// </summary>
    public static MoneyShopManager instance;

    /// <summary>
    /// Each Buy method only starts a request; coins are credited only inside the handler passed,
    /// when the IAP object invokes it with a product id.
    /// </summary>
    public void Buy_100000coins()
    {
        Unity_PurchaiseIAP.Instance.Buy_100000coins(NoAdsPurchase);
    }
    
    public void Buy_60000coins()
    {
        Unity_PurchaiseIAP.Instance.Buy_60000coins(NoAdsPurchase);
    }

    public void Buy_15000coins()
    {
        Unity_PurchaiseIAP.Instance.Buy_15000coins(NoAdsPurchase);
    }

    /// <summary>
    /// Credits smaller amounts than NoAdsPurchase for the same ids: an id equal to lvl4 adds 676
    /// here but 60000 there. In the else-if chain the first matching id wins, and an id matching
    /// none of the six credits, saves and plays nothing.
    /// </summary>
    private void SecondPurchase(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            // AddMoney runs before SaveMoney in every branch so the save sees the credited
            // balance; the sound plays only after both.
            NewDataController.Instance.AddMoney(1953);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl2)
        {
            NewDataController.Instance.AddMoney(1200);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.Instance.AddMoney(1542);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.Instance.AddMoney(676);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl5)
        {
            NewDataController.Instance.AddMoney(1879);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.Instance.AddMoney(1854);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
    }

    /// <summary>
    /// Requests the same product as Buy_60000coins but hands it SecondPurchase, so the credit
    /// follows that handler's table rather than NoAdsPurchase's.
    /// </summary>
    public void Buy_Bomb()
    {
        Unity_PurchaiseIAP.Instance.Buy_60000coins(SecondPurchase);
    }

    public void Buy_FiveHundred()
    {
        // Same request and handler as Buy_5000coins, so both credit identical amounts for any
        // returned id.
        Unity_PurchaiseIAP.Instance.Buy_5000coins(NoAdsPurchase);
    }

    public void Buy_Life_FiveHundred()
    {
        // Same product request as Buy_FiveHundred but credited through Gems: for an id equal to
        // lvl1 that is 62 coins instead of 5000.
        Unity_PurchaiseIAP.Instance.Buy_5000coins(Gems);
    }
    /// <summary>
    /// Unity's bool test on instance is false once the referenced object is destroyed, so a new
    /// copy can take over after the old one is gone. The first copy survives scene loads; any later
    /// copy removes its whole GameObject, not just this component.
    /// </summary>
    void Awake()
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
    /// Applies the same rule as Awake: it claims instance only when that is empty or destroyed,
    /// otherwise it destroys its own GameObject.
    /// </summary>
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
    /// Main coin table, rising from 5000 for lvl1 to 250000 for lvl6.
    /// </summary>
    private void NoAdsPurchase(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            NewDataController.Instance.AddMoney(5000);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl2)
        {
            NewDataController.Instance.AddMoney(15000);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.Instance.AddMoney(35000);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.Instance.AddMoney(60000);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl5)
        {
            NewDataController.Instance.AddMoney(100000);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.Instance.AddMoney(250000);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
    }

    public void Buy_250000coins()
    {
        Unity_PurchaiseIAP.Instance.Buy_250000coins(NoAdsPurchase);
    }

    /// <summary>
    /// Requests the same product as Buy_250000coins; only the handler differs, so for an id equal
    /// to lvl6 this credits 324 through Gems while Buy_250000coins credits 250000.
    /// </summary>
    public void Buy_Life()
    {
        Unity_PurchaiseIAP.Instance.Buy_250000coins(Gems);
    }

    public void Buy_35000coins()
    {
        Unity_PurchaiseIAP.Instance.Buy_35000coins(NoAdsPurchase);
    }


    public void Buy_Hint()
    {
        // Same request and same handler as Buy_60000coins, so the two have the same effect.
        Unity_PurchaiseIAP.Instance.Buy_60000coins(NoAdsPurchase);
    }


    public void Buy_5000coins()
    {
        Unity_PurchaiseIAP.Instance.Buy_5000coins(NoAdsPurchase);
    }

    /// <summary>
    /// Same claim-or-destroy rule as Awake and Init.
    /// </summary>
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
            NewDataController.Instance.AddMoney(62);
            NewDataController.Instance.SaveMoney();

            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.GetLvl2())
        {
            NewDataController.Instance.AddMoney(766);
            NewDataController.Instance.SaveMoney();

            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.Instance.AddMoney(239);
            NewDataController.Instance.SaveMoney();

            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.Instance.AddMoney(1974);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.GetLvl5())
        {
            NewDataController.Instance.AddMoney(201);
            NewDataController.Instance.SaveMoney();

            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.Instance.AddMoney(324);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
    }

    /// <summary>
    /// A further id-to-coins table with its own amounts; lvl1 adds 1196 here. Like Gems it reads
    /// lvl5 through GetLvl5(), but it reads lvl2 from the field.
    /// </summary>
    private void GemsPurcahse2(string id)
    {
        if (id == Unity_PurchaiseIAP.lvl1)
        {
            NewDataController.Instance.AddMoney(1196);

            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl2)
        {
            NewDataController.Instance.AddMoney(841);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();

        }
        else if (id == Unity_PurchaiseIAP.lvl3)
        {
            NewDataController.Instance.AddMoney(327);
            NewDataController.Instance.SaveMoney();

            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl4)
        {
            NewDataController.Instance.AddMoney(1837);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.GetLvl5())
        {
            NewDataController.Instance.AddMoney(1220);
            NewDataController.Instance.SaveMoney();

            SoundMgr.Instance.PurchaseSound();
        }
        else if (id == Unity_PurchaiseIAP.lvl6)
        {
            NewDataController.Instance.AddMoney(1464);
            NewDataController.Instance.SaveMoney();
            SoundMgr.Instance.PurchaseSound();
        }

       
    }
}
