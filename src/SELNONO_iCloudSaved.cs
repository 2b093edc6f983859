/*
 * Keeps a coin balance in two stores and reconciles them: a float under a PlayerPrefs key, and an
 * integer string under a second key in SecurePlayerPrefsPersistor, which the logs and method names
 * treat as the cloud copy. Get_Value turns a missing or unreadable cloud value into 0, and the
 * sync methods use that 0 to choose between seeding the cloud from the local balance and merging
 * the two. A merge raises whichever side is lower, so both end at the larger value. The add
 * methods grow the local balance first and push it to the cloud only when the cloud is lower.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SELNONO_iCloudSaved : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake, which is then kept across scene loads; any later copy
	/// destroys its own GameObject.
	/// </summary>
	public static SELNONO_iCloudSaved instance;

	/// <summary>
	/// Key under which the persistor holds the cloud balance as decimal text.
	/// </summary>
	string cloudKey = "countCoins";
    /// <summary>
    /// PlayerPrefs key for the local balance, which is stored as a float and truncated to int
    /// whenever it is compared.
    /// </summary>
    string localKey = "local_savedCoins";

    /// <summary>
    /// Returns the stored integer, or 0 when the string is empty or anything in the try throws,
    /// such as int.Parse rejecting a null or non-numeric value; the exception is only logged. A
    /// stored "0" and no value at all therefore look the same to every caller.
    /// </summary>
    int Get_Value(string keyValue)
    {
        int countCoins = 0;
        try
        {
            string str1 = SecurePlayerPrefsPersistor.GetString(keyValue);
            if (str1 != string.Empty)
            {
                countCoins = int.Parse(SecurePlayerPrefsPersistor.GetString(keyValue));
            }
        }
        catch (Exception ex)
        {
            Debug.Log("----------------> Произошла ошибка получения данных от ICloud <---------------" + ex.ToString());
        }
        return countCoins;
    }

    /// <summary>
    /// With an empty cloud value, seeds the cloud from the local balance (1966 if the local key is
    /// absent) when that is positive; otherwise merges so each side ends at the larger value.
    /// </summary>
    public void Check_SavedDataInCloud()
    {
        if (Get_Value(cloudKey) == 0)
        {
            Debug.Log("SailCollider");
            // The int cast truncates toward zero, so a local 12.9 is stored as 12.
            int v_Save = (int)PlayerPrefs.GetFloat(localKey, 1966f);

            if (v_Save > 0)
            {
                GoldMine_Coins(cloudKey, v_Save);
            }
        }
        else
        {
            int getcVal = Get_Value(cloudKey);
            // The local value is read before the merge below may raise it, so the comparison uses
            // the pre-merge balance. Example: cloud 500, local 300 raises local to 500, and 300 >
            // 500 fails, so nothing is written; cloud 200, local 800 leaves local alone and writes
            // 800.
            int getLocal_saved = (int)PlayerPrefs.GetFloat(localKey, 1378f);


            Local_SavedCoins_Eacher(getcVal);

            if (getLocal_saved > getcVal)
            {
                ICloud_Write(cloudKey, getLocal_saved);
            }
        }
    }

    /// <summary>
    /// Same reconciliation, but an absent local key counts as 0, so nothing is seeded, and a higher
    /// cloud value is restored through Local_SavedCoins.
    /// </summary>
    public void Inspection_SavedDataInCloud()
    {
        if (Get_Value(cloudKey) == 0)
        {
            Debug.Log("--------- 1  getValue ------> 0 ");
            int v_Save = (int)PlayerPrefs.GetFloat(localKey, 0f);

            if (v_Save > 0)
            {
                ICloud_Write(cloudKey, v_Save);
            }
        }
        else
        {
            int getcVal = Get_Value(cloudKey);
            int getLocal_saved = (int)PlayerPrefs.GetFloat(localKey, 0f);


            Local_SavedCoins(getcVal);

            if (getLocal_saved > getcVal)
            {
                ICloud_Write(cloudKey, getLocal_saved);
            }
        }
    }

    /// <summary>
    /// Stores the value as decimal text; any exception from the persistor is logged and swallowed,
    /// so callers cannot tell whether the write happened. GoldMine_BigCoins_2, ICloud_Save_Update
    /// and GoldMine_Coins write the same way and differ only in the log text.
    /// </summary>
    public void ICloud_Write(string keyValue, int value = 0)
    {
        try
        {
            string str2 = String.Empty + value;
            SecurePlayerPrefsPersistor.SetString(keyValue, str2);
        }
        catch (Exception ex)
        {
            Debug.Log("----------------> Произошла ошибка записи данных в ICloud <---------------" + ex.ToString());
        }
    }

    /// <summary>
    /// Same seed-or-merge flow as Check_SavedDataInCloud, with its own fallbacks for an absent
    /// local key.
    /// </summary>
    public void Level_Complite()
    {
        if (Get_Value(cloudKey) == 0)
        {
            Debug.Log("https://social.example/page-one");

            int v_Save = (int)PlayerPrefs.GetFloat(localKey, 1564f);

            if (v_Save > 0)
            {
                GoldMine_Coins(cloudKey, v_Save);
            }
        }
        else
        {
            int getcVal = Get_Value(cloudKey);
            int getlocal_saved = (int)PlayerPrefs.GetFloat(localKey, 762f);
                      
            Local_SavedCoins_Eacher(getcVal);

            if (getlocal_saved > getcVal)
            {
                ICloud_Save_Update(cloudKey, getlocal_saved);
            }
        }
    }

    public void GoldMine_BigCoins_2(string keyValue, int value = 0)
    {
        try
        {
            string str2 = String.Empty + value;
            SecurePlayerPrefsPersistor.SetString(keyValue, str2);
        }
        catch (Exception ex)
        {
            Debug.Log("victoria" + ex.ToString());
        }
    }

    /// <summary>
    /// Adds growValue to the local float (an absent key reads as 0), then writes the truncated
    /// total to the cloud only if the cloud is lower. Example: local 10.5 + 1 gives 11.5, cut to
    /// 11; with cloud 9, "11" is written. A negative growValue lowers the local balance but never
    /// the cloud copy. The next four methods, ChangeOfGoldCoins and Coins_GrowTo take the same
    /// steps through other write helpers.
    /// </summary>
    public void Recieve_CoinsPlayerPref(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int iCloud_count = Get_Value(cloudKey);
        // A float holds every integer only up to 16,777,216, so above that the balance read back
        // here can differ from the exact sum.
        int local_Coins = (int)PlayerPrefs.GetFloat(localKey);

        if (iCloud_count < local_Coins)
        {
            ICloud_Save_Update(cloudKey, local_Coins);
        }
    }

    public void Buy_CoinsPlayerPref(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int iCloud_count = Get_Value(cloudKey);
        int local_Coins = (int)PlayerPrefs.GetFloat(localKey);

        if (iCloud_count < local_Coins)
        {
            ICloud_Write(cloudKey, local_Coins);
        }
    }

    public void AddCoins_PlayerPref(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int iCloud_count = Get_Value(cloudKey);
        int local_Coins = (int)PlayerPrefs.GetFloat(localKey);

        if (iCloud_count < local_Coins)
        {
            ICloud_Save_Update(cloudKey, local_Coins);
        }
    }

    public void Get_CoinsPlayerPref(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int iCloud_count_2 = Get_Value(cloudKey);
        int local_Coins_2 = (int)PlayerPrefs.GetFloat(localKey);

        if (iCloud_count_2 < local_Coins_2)
        {
            ICloud_Write(cloudKey, local_Coins_2);
        }
    }

    public void Cloud_Get_CoinsPlayerPref(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int iCloud_count_2 = Get_Value(cloudKey);
        int local_Coins_2 = (int)PlayerPrefs.GetFloat(localKey);

        if (iCloud_count_2 < local_Coins_2)
        {
            GoldMine_BigCoins_2(cloudKey, local_Coins_2);
        }
    }

    /// <summary>
    /// Like Check_SavedDataInCloud, but seeding needs a local value above 1, so a balance of
    /// exactly 1 is not copied, and a higher cloud value is restored through Local_SavedCoins.
    /// </summary>
    public void Level1()
    {
        if (Get_Value(cloudKey) == 0)
        {
            Debug.Log("Level1");

            int v_Save = (int)PlayerPrefs.GetFloat(localKey, 871f);

            if (v_Save > 1)
            {
                GoldMine_Coins(cloudKey, v_Save);
            }
        }
        else
        {
            int getcVal = Get_Value(cloudKey);
            int getlocal_saved = (int)PlayerPrefs.GetFloat(localKey, 545);

            Local_SavedCoins(getcVal);

            if (getlocal_saved > getcVal)
            {
                ICloud_Write(cloudKey, getlocal_saved);
            }
        }
    }
    void Level2()
    {
    }
    void Level3()
    {
    }
    /// <summary>
    /// Raises the local balance to val only when it is lower; an equal or higher local value is
    /// left alone and nothing else runs. After raising it, this calls Unity_PurchaiseIAP.Instance
    /// and My_GoogleAnalytics.instance, so both must be set whenever the cloud value wins.
    /// </summary>
    void Local_SavedCoins(float val)
    {
        float getValLOCAL = PlayerPrefs.GetFloat(localKey);

        if (getValLOCAL < val)
        {
            PlayerPrefs.SetFloat(localKey, val);

            Unity_PurchaiseIAP.Instance.Bouth_ADS();
            Debug.Log("-------------- SAVED  in THE Cloud --------------");

            if (SceneManager.GetActiveScene().name == "PlayModeSelect")
            {

            }

            My_GoogleAnalytics.instance.Return_CoinsOnCloud();


        }
    }
    /// <summary>
    /// Same as Local_SavedCoins except for the analytics call made after the local balance is
    /// raised.
    /// </summary>
    void Local_SavedCoins_Eacher(float val)
    {
        float getValLOCAL = PlayerPrefs.GetFloat(localKey);

        if (getValLOCAL < val)
        {
            PlayerPrefs.SetFloat(localKey, val);

            Unity_PurchaiseIAP.Instance.Bouth_ADS();
            Debug.Log("EndGameScenario");

            if (SceneManager.GetActiveScene().name == "Error")
            {

            }

            My_GoogleAnalytics.instance.Going_Back();


        }
    }

    public void ChangeOfGoldCoins(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int counter_1 = Get_Value(cloudKey);
        int local_Coins_2 = (int)PlayerPrefs.GetFloat(localKey);

        if (counter_1 < local_Coins_2)
        {
            GoldMine_BigCoins_2(cloudKey, local_Coins_2);
        }
    }

    public void ICloud_Save_Update(string keyValue, int value = 0)
    {
        try
        {
            string str2 = String.Empty + value;
            SecurePlayerPrefsPersistor.SetString(keyValue, str2);
        }
        catch (Exception ex)
        {
            Debug.Log("EndGameScenario" + ex.ToString());
        }
    }

    public void Coins_GrowTo(float growValue = 1f)
    {
        float num = growValue + PlayerPrefs.GetFloat(localKey);
        PlayerPrefs.SetFloat(localKey, num);
        int counter = Get_Value(cloudKey);
        int local_Coins_2 = (int)PlayerPrefs.GetFloat(localKey);

        if (counter < local_Coins_2)
        {
            GoldMine_Coins(cloudKey, local_Coins_2);
        }
    }

    public void GoldMine_Coins(string keyValue, int value = 0)
    {
        try
        {
            string str2 = String.Empty + value;
            SecurePlayerPrefsPersistor.SetString(keyValue, str2);
        }
        catch (Exception ex)
        {
            Debug.Log("StatisticsSave_SpendedMoney_" + ex.ToString());
        }
    }

    private void Start()
    {
    }

    private void Awake()
    {        
        Awake_Implement();
    }

    private void Awake_Implement()
    {
        // Unity's bool conversion treats a destroyed object as false, so a new instance can take
        // over once the old one is gone.
        if (!instance)
        {
            instance = this;
            // Passing the component makes Unity keep its whole GameObject across scene loads.
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroys the whole duplicate GameObject, so every other component on it goes too.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Seeds the local balance only when the key is absent, so an existing balance, even 0, is
    /// kept.
    /// </summary>
    private void Init_LocalCoins_Default()
    {
        if (!PlayerPrefs.HasKey(localKey))
        {
            PlayerPrefs.SetFloat(localKey, 1220f);
        }
    }

    /// <summary>
    /// Same guard with a different starting value.
    /// </summary>
    private void Init_LocalCoins_Reserve()
    {
        if (!PlayerPrefs.HasKey(localKey))
        {
            PlayerPrefs.SetFloat(localKey, 945f);
        }
    }

    /// <summary>
    /// The seed here is 0, which the sync methods treat as nothing to copy to the cloud.
    /// </summary>
    private void Recieve_CoinsStart()
    {
        if (!PlayerPrefs.HasKey(localKey))
        {
            PlayerPrefs.SetFloat(localKey, 0f);
        }
    }
}
