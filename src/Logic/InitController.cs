using Model;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// Persistent start-up object of the first scene: holds the shop's init data (prefabs, sprites,
    /// prices), the input flags the UI sets while a finger is on a button, the god-mode check, the
    /// FPS setting and the points of the current level.
    /// </summary>
    public class InitController : MonoBehaviour
    {
        public static InitController Instance;

        /// <summary>
        /// The UpgradeShopData on the same object; set in Awake.
        /// </summary>
        public static UpgradeShopData InitData;

        /// <summary>
        /// Above 1 the ads panel and the promo banner are in use.
        /// </summary>
        public int GameVersion = 2;

        public bool FPS_ENABLED;

        // Set while a finger holds a UI control, so gameplay input can ignore that touch.
        public bool isInputBlocked;
        public int uiFingerId = -1;
        public int fingerId = -1;
        public bool isTouching;
        public int ButtonPressed = -1;
        public bool IsButtonPressed;
        public int resinFinger = -1;
        public bool resinSlotDowned;

        public bool isSeatBossSuccess;
        public bool canSpawnShipFromPool = true;

        private int levelPoints;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                InitData = GetComponent<UpgradeShopData>();
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public bool IsInGodMode()
        {
            return GameBalance.data.GOD_MODE == 1;
        }

        public void ToggleFps()
        {
            FPS_ENABLED = !FPS_ENABLED;
        }

        public void AddPoint()
        {
            levelPoints++;
        }

        public void ResetPoint()
        {
            levelPoints = 0;
        }

        public int GetPoint()
        {
            return levelPoints;
        }

        public void AppRated()
        {
            PlayerPrefs.SetInt("AppRated", 1);
        }

        /// <summary>
        /// Price of the next level of the current catapult; the price table gives -1 past its last
        /// level, which marks the maximum.
        /// </summary>
        public float GetCurrentCost()
        {
            int catapult = NewDataController.Instance.GetCurrentCatapultType();
            int level = NewDataController.Instance.GetCurrentCatapultLevel();
            return InitData.AskCatapultCost(catapult, level);
        }
    }
}
