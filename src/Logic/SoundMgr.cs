/*
 * A single manager lives across scenes: the first Awake claims Instance, adds three AudioSources
 * to its own object and reads the saved flag into soundOn. Every named effect method goes through
 * Play, which draws a clip with RandomClip and fires it on the shared source. Rain and whirlpool
 * go through StartLoop on their own sources. Boat engine and debris sources belong to their
 * callers and are only tracked in two lists, so SetSound can mute them along with the manager's
 * own loops. Awake must run before Play, SetSound or any loop method, since they use the sources
 * it creates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// Plays the game's sound effects, picking a random clip of the matching AudioCollection entry.
    /// One-shot effects share one source; rain, the whirlpool, boat engines and burning debris loop
    /// on their own sources. Nothing plays while the "Sound" setting is 0.
    /// </summary>
    public class SoundMgr : MonoBehaviour
    {
        /// <summary>
        /// Set only by the first manager's Awake, so it stays null until that Awake has run.
        /// </summary>
        public static SoundMgr Instance;

        /// <summary>
        /// PlayerPrefs key that stores 1 for on and 0 for off.
        /// </summary>
        private const string soundKey = "Sound";

        public AudioCollection audioCollection;

        /// <summary>
        /// At most this many burning debris pieces keep their crackle on at a time.
        /// </summary>
        public int maxDebrisSounds = 3;

        /// <summary>
        /// Shared by every one-shot effect, so overlapping effects mix on this one source.
        /// </summary>
        private AudioSource sfxSource;
        private AudioSource rainSource;
        private AudioSource whirlpoolSource;
        /// <summary>
        /// Starts true but is overwritten in Awake from the saved setting.
        /// </summary>
        private bool soundOn = true;
        /// <summary>
        /// Sources owned by boats, kept only so SetSound can mute them; destroyed ones can stay
        /// listed until they unregister.
        /// </summary>
        private readonly List<AudioSource> boatEngineSounds = new List<AudioSource>();
        /// <summary>
        /// Its count decides CanPlayDebrisSounds, so entries must leave through
        /// UnregisterFireDebris or be pruned on the next registration.
        /// </summary>
        private readonly List<AudioSource> fireDebrisSounds = new List<AudioSource>();

        private void Awake()
        {
            // The first manager survives scene loads; a later copy removes itself.
            if (Instance == null)
            {
                Instance = this;
                // Keeps the object and the sources added to it below alive across scene loads.
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
                // The duplicate stops here, so it never adds sources or reads the setting.
                return;
            }

            sfxSource = gameObject.AddComponent<AudioSource>();
            rainSource = gameObject.AddComponent<AudioSource>();
            whirlpoolSource = gameObject.AddComponent<AudioSource>();
            rainSource.loop = true;
            whirlpoolSource.loop = true;
            // A missing key reads as 1, so sound starts on; any stored value other than 1 counts
            // as off.
            soundOn = PlayerPrefs.GetInt(soundKey, 1) == 1;
        }

        #region Setting

        public bool IsSoundOn()
        {
            return soundOn;
        }

        /// <summary>
        /// Stores the setting and mutes or unmutes the loops that are already running.
        /// </summary>
        public void SetSound(bool on)
        {
            soundOn = on;
            PlayerPrefs.SetInt(soundKey, on ? 1 : 0);
            // Muting instead of stopping keeps running loops going, so turning sound back on makes
            // them audible again without a restart.
            rainSource.mute = !on;
            whirlpoolSource.mute = !on;
            for (int i = 0; i < boatEngineSounds.Count; i++)
            {
                // A destroyed source compares equal to null in Unity, so entries of removed boats
                // are skipped.
                if (boatEngineSounds[i] != null)
                {
                    boatEngineSounds[i].mute = !on;
                }
            }
            for (int i = 0; i < fireDebrisSounds.Count; i++)
            {
                if (fireDebrisSounds[i] != null)
                {
                    fireDebrisSounds[i].mute = !on;
                }
            }
        }

        public void ToggleSound()
        {
            SetSound(!soundOn);
        }

        #endregion

        /// <summary>
        /// The int overload of Random.Range excludes its upper bound: 3 clips give index 0, 1 or 2.
        /// Null or empty arrays give null, which Play ignores.
        /// </summary>
        private AudioClip RandomClip(AudioClip[] clips)
        {
            if (clips == null || clips.Length == 0)
            {
                return null;
            }
            return clips[Random.Range(0, clips.Length)];
        }

        private void Play(AudioClip[] clips, float volume = 1f)
        {
            // While sound is off, one-shots are dropped entirely, whereas loops still start but
            // muted.
            if (!soundOn)
            {
                return;
            }
            AudioClip clip = RandomClip(clips);
            if (clip != null)
            {
                // PlayOneShot does not replace what the source is already playing; the volume
                // scales only this clip.
                sfxSource.PlayOneShot(clip, volume);
            }
        }

        private void StartLoop(AudioSource source, AudioClip[] clips)
        {
            // A new random clip is picked on every start; with no clips the source gets no clip
            // and stays silent.
            source.clip = RandomClip(clips);
            source.loop = true;
            // A loop started while sound is off runs silently and becomes audible when
            // SetSound(true) unmutes it.
            source.mute = !soundOn;
            source.Play();
        }

        #region UI

        public void ButtonPress() { Play(audioCollection.click); }

        public void PurchaseSound() { Play(audioCollection.purchase); }

        public void SlotClear() { Play(audioCollection.slotClear); }

        /// <summary>
        /// The volume scales this one clip only; PlayerShop passes 1.
        /// </summary>
        public void NoCoinsSound(float volume) { Play(audioCollection.noMoneySound, volume); }

        public void LockedLevelSound() { Play(audioCollection.lockedLevel); }

        /// <summary>
        /// The punch of an already passed level on the map.
        /// </summary>
        public void PassedLevelSound() { Play(audioCollection.woop); }

        public void RecieveCoins() { Play(audioCollection.recieveCoins); }

        public void WheelRotateSound() { Play(audioCollection.wheelRotateSound); }

        public void CameraShutterSound() { Play(audioCollection.cameraShutterSound); }

        public void WinSound() { Play(audioCollection.winSound); }

        public void EvilLaughtSound() { Play(audioCollection.evilLaugh); }

        #endregion

        #region Battle

        public void CannonShoot() { Play(audioCollection.cannonShot); }

        public void CannonMetalHit() { Play(audioCollection.metalHit); }

        public void CannonExplodeSound() { Play(audioCollection.explosion); }

        public void BombExplosion() { Play(audioCollection.bombExplosion); }

        public void BigBombExplosion() { Play(audioCollection.bigBombExplosion); }

        public void BossExplosion() { Play(audioCollection.bombBossExplosion); }

        public void WatermineExplosion() { Play(audioCollection.watermineExplosion); }

        public void AcidExplode() { Play(audioCollection.acidExplode); }

        public void BarrelDestroy() { Play(audioCollection.barrelDestroy); }

        public void StoneBreak() { Play(audioCollection.stoneBroke); }

        public void StonePartHit() { Play(audioCollection.stoneHit); }

        public void StoneSplash() { Play(audioCollection.stoneSplash); }

        public void FallInWater(float volume) { Play(audioCollection.fallInWater, volume); }

        public void ShipWoodHit() { Play(audioCollection.shipWoodHit); }

        public void ShipHitAirBalloon() { Play(audioCollection.airBallonHit); }

        public void BalloonAirOut() { Play(audioCollection.airOut); }

        public void SailDown() { Play(audioCollection.parusOut); }

        public void TowerHit() { Play(audioCollection.woodHit); }

        public void TreeToHit() { Play(audioCollection.doorHit); }

        public void TreeChopSound() { Play(audioCollection.treeChop); }

        public void TowerHealSound() { Play(audioCollection.towerHeal); }

        public void HelmetHit() { Play(audioCollection.helmetHit); }

        public void ShieldHit() { Play(audioCollection.shieldHit); }

        public void ShieldHitReflect() { Play(audioCollection.shieldHitReflect); }

        public void ShieldSkillActivationSound() { Play(audioCollection.skillShieldDActivation); }

        public void ShieldSkillDestroySound() { Play(audioCollection.skillShieldDestroy); }

        public void ArrowShoot() { Play(audioCollection.arrowLaunch); }

        public void ArrowHit() { Play(audioCollection.arrowHit); }

        public void ArrowHitWater() { Play(audioCollection.arrowHitWater); }

        public void CrowScream() { Play(audioCollection.crowScream); }

        public void CrowHit() { Play(audioCollection.crowHit); }

        public void StormStart() { Play(audioCollection.stormStart); }

        public void ThunderHit() { Play(audioCollection.thunderHit); }

        public void ResinSound() { Play(audioCollection.resinSound); }

        public void WhirlpoolClose() { Play(audioCollection.whirlpoolClose); }

        #endregion

        #region Loops

        public void StartRainSound() { StartLoop(rainSource, audioCollection.rainSound); }

        /// <summary>
        /// Stop leaves the clip in place; the next StartRainSound picks a clip again.
        /// </summary>
        public void StopRainSound() { rainSource.Stop(); }

        public void StartWhirlpoolMain() { StartLoop(whirlpoolSource, audioCollection.whirlpoolMain); }

        public void StopWhirlpoolMain() { whirlpoolSource.Stop(); }

        /// <summary>
        /// The boat keeps its own source; the engine loops on it until the boat unregisters.
        /// </summary>
        public void RegisterBoatEngineSound(AudioSource engineSound)
        {
            // Each source is listed once, but registering it again still restarts its loop with a
            // freshly drawn clip.
            if (!boatEngineSounds.Contains(engineSound))
            {
                boatEngineSounds.Add(engineSound);
            }
            StartLoop(engineSound, audioCollection.boatEngine);
        }

        public void UnregisterBoatEngineSound(AudioSource engineSound)
        {
            // The entry is dropped even if the source is gone; Stop runs only on a live source.
            boatEngineSounds.Remove(engineSound);
            if (engineSound != null)
            {
                engineSound.Stop();
            }
        }

        public void RegisterFireDebris(AudioSource debrisSound)
        {
            // Destroyed sources are pruned first, so the count checked in CanPlayDebrisSounds
            // counts only live ones.
            fireDebrisSounds.RemoveAll(s => s == null);
            if (!fireDebrisSounds.Contains(debrisSound))
            {
                fireDebrisSounds.Add(debrisSound);
            }
            // The debris source is not started here; its mute is only matched to the current
            // setting.
            debrisSound.mute = !soundOn;
        }

        public void UnregisterFireDebris(AudioSource debrisSound)
        {
            fireDebrisSounds.Remove(debrisSound);
        }

        /// <summary>
        /// False once more debris pieces burn than maxDebrisSounds, or while sound is off.
        /// </summary>
        public bool CanPlayDebrisSounds()
        {
            // With maxDebrisSounds 3, three registered pieces still return true and a fourth makes
            // it false.
            return soundOn && fireDebrisSounds.Count <= maxDebrisSounds;
        }

        #endregion
    }
}
