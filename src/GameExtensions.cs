/*
 * Static helpers for a Unity 2D game, with no shared state between calls. The delay helpers start
 * their coroutines on a caller-supplied MonoBehaviour, so StopAllActions on that owner cancels
 * them along with any Invoke calls. Fades come in two forms: DOTween calls that start at once, and
 * IEnumerator routines that run only when the caller starts them. The Layers enum maps onto the
 * sorting-layer names also listed in SortingLayerNames. GameSettings classifies objects by
 * substrings of their tags, while the nested constant classes hold the tag and object-name strings
 * used elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

using UI = UnityEngine.UI;

using DG.Tweening;

public static class GameExtensions {
    #region Firmware

    /// <summary>
    /// Reads android.os.Build.VERSION.SDK_INT through JNI, so it can only work in an Android
    /// player. The using block disposes the Java class reference once the value has been read.
    /// </summary>
    public static int GetAndroidSdkVersion() {
        using (var version = new AndroidJavaClass("android.os.Build$VERSION")) {
            return version.GetStatic<int>("SDK_INT");
        }
    }

    #endregion

    #region MonoBehaviour
    /// <summary>
    /// WaitForSeconds is scaled by Time.timeScale, so a timeScale of 0 holds the action back
    /// indefinitely. The coroutine belongs to owner: disabling or destroying owner, or calling
    /// StopAllActions on it, cancels the action. The returned Coroutine can be passed to
    /// StopCoroutine.
    /// </summary>
    public static Coroutine RunDelayed(this MonoBehaviour owner, UnityAction actionToRun, float delaySeconds) {
        return owner.StartCoroutine( DelayedRoutine( actionToRun, delaySeconds));
    }
    /// <summary>
    /// Same as RunDelayed, but WaitForSecondsRealtime ignores Time.timeScale, so the action still
    /// fires while the game is paused.
    /// </summary>
    public static Coroutine RunDelayedRealtime(this MonoBehaviour owner, UnityAction actionToRun, float delaySeconds) {
        return owner.StartCoroutine( DelayedRealtimeRoutine( actionToRun, delaySeconds));
    }
    /// <summary>
    /// The action runs after the current frame has finished rendering, which is later than any
    /// Update or LateUpdate in that frame.
    /// </summary>
    public static Coroutine RunAtEndOfFrame(this MonoBehaviour owner, UnityAction actionToRun) {
        return owner.StartCoroutine( EndOfFrameRoutine( actionToRun));
    }
    private static IEnumerator DelayedRoutine(UnityAction act, float time) {
        yield return new WaitForSeconds(time);
        // A null action is allowed; the wait still happens and nothing runs afterwards.
        if (act != null) {
            act();
        }
    }
    private static IEnumerator DelayedRealtimeRoutine(UnityAction act, float time) {
        yield return new WaitForSecondsRealtime(time);
        if (act != null) {
            act();
        }
    }
    private static IEnumerator EndOfFrameRoutine(UnityAction act) {
        yield return new WaitForEndOfFrame();
        if (act != null) {
            act();
        }
    }
    /// <summary>
    /// Cancels both kinds of deferred work on this behaviour: pending Invoke calls and every
    /// coroutine it started, including those from RunDelayed, RunDelayedRealtime and
    /// RunAtEndOfFrame.
    /// </summary>
    public static void StopAllActions(this MonoBehaviour mb) {
        mb.CancelInvoke();
        mb.StopAllCoroutines();
    }
    #endregion

    #region Sorting Layers

    /// <summary>
    /// A null order leaves the current sortingOrder as it is, while an explicit 0 is applied. For
    /// example, SetSortingLayer(Layers.Front) changes only the layer, and
    /// SetSortingLayer(Layers.Front, 0) also resets the order.
    /// </summary>
    public static void SetSortingLayer(this SortingGroup self, Layers layer, int? order = null) {
        self.sortingLayerName = GetSortingLayerName( layer);

        if (order != null) {
            self.sortingOrder = (int)order;
        }
    }

    public static void SetSortingLayer(this SpriteRenderer self, Layers layer, int? order = null) {
        self.sortingLayerName = GetSortingLayerName( layer);

        if (order != null) {
            self.sortingOrder = (int)order;
        }
    }

    /// <summary>
    /// Turns the enum into the sorting-layer name Unity looks up. These names have to exist in the
    /// project's sorting layers.
    /// </summary>
    private static string GetSortingLayerName(Layers layer) {
        switch (layer) {
            case Layers.Default: return "Default";
            case Layers.Background: return "Background";
            case Layers.Back: return "Back";
            case Layers.Mid: return "Mid";
            case Layers.Front: return "Front";
            case Layers.Water: return "Water";
            case Layers.UI: return "UI";
        }
        // An enum value outside the listed cases, such as (Layers)9, falls back to "Default".
        return "Default";
    }

    #endregion

    #region Layers

    /// <summary>
    /// LayerMask.NameToLayer returns -1 for a name that is not a defined layer, and that value is
    /// passed straight back to the caller.
    /// </summary>
    public static int GetLayerNumber(string layerName) {
        int layerNumber = LayerMask.NameToLayer(layerName);
        return layerNumber;
    }

    public static Saved_bounds GetScreenBounds(float offset = 18f) {
        Saved_bounds bounds = new Saved_bounds();
        // Both screen corners are converted with z = 0, so the x values are those of an
        // orthographic camera. The horizontal range is then widened by offset on each side; with
        // the default of 18, a view spanning -10 to 10 yields left -28 and right 28.
        Vector3 bot_left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 top_right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        bounds.left = bot_left.x - offset;
        bounds.right = top_right.x + offset;
        bounds.bottom = 0;
        bounds.top = 0;

        return bounds;
    }

    /// <summary>
    /// Plain mutable holder for the values GetScreenBounds fills in.
    /// </summary>
    public class Saved_bounds {
        public float left { get; set; }
        public float right { get; set; }
        public float top { get; set; }
        public float bottom { get; set; }
    }

    /// <summary>
    /// An explicit stack walks the hierarchy depth-first without recursion, so the depth of the
    /// tree cannot exhaust the call stack. The root itself is included, and enumerating a Transform
    /// yields inactive children as well.
    /// </summary>
    public static void SetLayerRecursively(Transform t, int layer) {
        Stack<Transform> stack = new Stack<Transform>();
        stack.Push(t);

        while (stack.Count != 0) {
            Transform curr = stack.Pop();
            curr.gameObject.layer = layer;

            foreach (Transform child in curr) {
                stack.Push(child);
            }
        }
    }

    /// <summary>
    /// Same traversal as SetLayerRecursively, applied to the tag of the root and every descendant.
    /// </summary>
    public static void SetTagRecursively(Transform t, string tag) {
        Stack<Transform> stack = new Stack<Transform>();
        stack.Push(t);

        while (stack.Count != 0) {
            Transform curr = stack.Pop();
            curr.gameObject.tag = tag;

            foreach (Transform child in curr) {
                stack.Push(child);
            }
        }
    }

    #endregion

    #region Tweens

    /// <summary>
    /// DOTween fades the renderer's alpha to 0 at a constant rate. The completion callback checks
    /// act for null, so the default argument is fine.
    /// </summary>
    public static void FadeOut(this SpriteRenderer self, float time, UnityAction act = null) {
        self.DOFade(0, time)
            .SetEase(Ease.Linear)
            .OnComplete(() => { if (act != null) act(); });
    }

    /// <summary>
    /// Unlike FadeOut, this tween advances in fixed updates. The Tweener is returned so that the
    /// caller can kill or chain it.
    /// </summary>
    public static Tweener FadeOutTween(this SpriteRenderer self, float time, UnityAction act = null) {
        var tween = self.DOFade(0, time)
            .SetEase(Ease.Linear)
            .SetUpdate(UpdateType.Fixed)
            .OnComplete(() => { if (act != null) act(); });
        return tween;
    }

    /// <summary>
    /// The caller has to start this with StartCoroutine. Alpha is derived from elapsed time, so for
    /// time = 2 and 0.5 s elapsed it is 1 - 0.25 = 0.75. The clamp keeps alpha from going below 0
    /// once the time runs past the end.
    /// </summary>
    public static IEnumerator FadeOutRoutine(SpriteRenderer self, float time, UnityAction act = null) {
        float started = Time.time;

        while (Time.time <= started + time) {
            var col = self.color;
            col.a = 1f - Mathf.Clamp01((Time.time - started) / time);
            self.color = col;

            yield return new WaitForEndOfFrame();

            // The alpha is checked only after the frame wait, so act runs in the frame after alpha
            // first reaches 0.01 or less. The routine then ends at once.
            if (self.color.a <= 0.01f) {
                if (act != null) {
                    act();
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// Fades an Image to targetAlpha from whatever alpha it currently has; with the default of 0
    /// this is a fade-out.
    /// </summary>
    public static void Fade(this UI.Image self, float time, float targetAlpha = 0, UnityAction act = null) {
        self.DOFade(targetAlpha, time)
            .SetEase(Ease.Linear)
            .OnComplete(() => { if (act != null) act(); });
    }

    /// <summary>
    /// Same as the Image overload, but on a CanvasGroup, whose alpha multiplies every graphic
    /// beneath it.
    /// </summary>
    public static void Fade(this CanvasGroup self, float time, float targetAlpha = 0, UnityAction act = null) {
        self.DOFade(targetAlpha, time)
            .SetEase(Ease.Linear)
            .OnComplete(() => { if (act != null) act(); });
    }

    /// <summary>
    /// The sprites are faded one after another, each over its own time, and act runs once the last
    /// has faded. A null entry ends the whole sequence at once.
    /// </summary>
    public static IEnumerator FadeOutSequence(SpriteRenderer[] childSprites, float time, UnityAction act = null) {
        // The index is declared outside the loop, but the loop is the only place it is used.
        int childIndex;
        for (childIndex = 0; childIndex < childSprites.Length; childIndex++) {
            var childSprite = childSprites[childIndex];
            if (childSprite == null) yield break;

            // Each sprite gets its own start time, so with three sprites and time = 1 the whole
            // sequence takes about three seconds.
            float started = Time.time;
            while (Time.time <= started + time) {
                var col = childSprite.color;
                col.a = 1f - Mathf.Clamp01((Time.time - started) / time);
                childSprite.color = col;

                yield return new WaitForEndOfFrame();

                // Once the alpha is close to zero it is set to exactly 0, so no faint remainder is
                // left before the next sprite starts.
                if (childSprite.color.a <= 0.01f) {
                    var faded = childSprite.color;
                    faded.a = 0f;
                    childSprite.color = faded;
                    break;
                }
            }
        }

        if (act != null) {
            act();
        }
    }

    /// <summary>
    /// Mathf.PingPong moves t between 0 and frequency, so one cycle lasts 2 * frequency seconds.
    /// Color.Lerp clamps t to 1, so with frequency 0.5 the colour only gets halfway to targetColor,
    /// and with frequency 2 it holds at targetColor while t is above 1. The loop never ends and has
    /// to be stopped from outside.
    /// </summary>
    public static IEnumerator PulseColor(this SpriteRenderer self, Color targetColor, float frequency) {
        while (true) {
            Color newColor = Color.Lerp(Color.white, targetColor, Mathf.PingPong(Time.time, frequency));
            self.color = newColor;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Moves the material's _ShineLocation float from 0 to 1 in steps of 0.04 s. The step size 0.04
    /// / duration makes one sweep last about duration seconds; for duration 2 it adds 0.02 per
    /// step, which takes 50 steps. Going past 1 wraps it back to 0, so the shine repeats until the
    /// coroutine is stopped.
    /// </summary>
    static IEnumerator ShineRoutine(Material mat, float duration) {
        if (mat == null) yield break;

        const float shineLocationStart = 0f;
        const float shineLocationEnd = 1f;
        const float newFrequency = 0.04f;
        float deltaShine = newFrequency / duration;

        float shineLocation = shineLocationStart;
        while (true) {
            yield return new WaitForSeconds(newFrequency);

            mat.SetFloat("_ShineLocation", shineLocation);

            shineLocation += deltaShine;
            if (shineLocation > shineLocationEnd) shineLocation = shineLocationStart;
        }
    }
    /// <summary>
    /// The returned Coroutine is the only handle for stopping the endless shine, apart from
    /// stopping every coroutine on mb.
    /// </summary>
    public static Coroutine StartShine(MonoBehaviour mb, Material mat, float duration) {
        Coroutine cor = mb.StartCoroutine(ShineRoutine(mat, duration));
        return cor;
    }

    /// <summary>
    /// A short shake of self along the line from origin to self, for example a cannon mount kicked
    /// back by the shot leaving its muzzle. It ends where it started.
    /// </summary>
    public static Tweener ShakeTransform(Transform self, Transform origin) {
        // The direction vector is scaled to 0.1 world units and used as the strength of a 0.2 s
        // DOTween shake.
        Vector3 kick = (self.position - origin.position).normalized * 0.1f;
        return self.DOShakePosition(0.2f, kick);
    }



    /// <summary>
    /// Stop(true, StopEmitting) halts emission on each system and its children while existing
    /// particles live out their lifetime. Disabling the emission module as well keeps a later Play
    /// from emitting until emission is switched back on.
    /// </summary>
    public static void StopParticles(GameObject go) {
        ParticleSystem[] particleSystems = go.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem particleSystem in particleSystems) {
            particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmitting);
            var em = particleSystem.emission;
            em.enabled = false;
        }
    }

    #endregion

    #region Sprites and Renderers

    /// <summary>
    /// Only rendering is switched; the GameObjects stay active and their scripts keep running.
    /// </summary>
    public static void SetSpritesVisible(SpriteRenderer[] ss, bool show) {
        foreach (var spriteRenderer in ss) {
            spriteRenderer.enabled = show;
        }
    }

    public static void SetChildSpritesVisible(Transform tran, bool show) {
        // This GetComponentsInChildren overload skips inactive objects and includes tran's own
        // renderer.
        var sr = tran.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < sr.Length; i++) {
            sr[i].enabled = show;
        }
    }

    /// <summary>
    /// Like SetChildSpritesVisible, this covers the object itself and its active children only.
    /// </summary>
    public static void SetChildTrailsVisible(GameObject go, bool show) {
        var trails = go.GetComponentsInChildren<TrailRenderer>();

        for (int i = 0; i < trails.Length; i++) {
            trails[i].enabled = show;
        }
    }

    #endregion

    #region Colliders

    /// <summary>
    /// GetComponents looks only at each listed object, not its children, and only at 2D colliders.
    /// SetCollidersEnabled is the version that walks children and also handles 3D colliders.
    /// </summary>
    public static void DisableColliders(GameObject[] gos) {
        for (int i = 0; i < gos.Length; i++) {
            Collider2D[] cols = gos[i].GetComponents<Collider2D>();

            foreach (var c in cols) {
                c.enabled = false;
            }
        }
    }

    /// <summary>
    /// Both 2D and 3D colliders are gathered from the object and its active children, so mixed
    /// hierarchies are covered with one call.
    /// </summary>
    public static void SetCollidersEnabled(GameObject go, bool enable) {
        Collider2D[] cols = go.GetComponentsInChildren<Collider2D>();
        Collider[] cols3D = go.GetComponentsInChildren<Collider>();

        foreach (Collider2D c in cols) {
            if (c != null) {
                c.enabled = enable;
            }
        }


        foreach (Collider c in cols3D) {
            if (c != null) {
                c.enabled = enable;
            }
        }
    }

    /// <summary>
    /// Tests the collider's world-space axis-aligned box against the six frustum planes. It returns
    /// true when the box is inside the view or crosses any part of it.
    /// </summary>
    public static bool IsVisibleFrom(this Collider2D collider, Camera cam) {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);

        return GeometryUtility.TestPlanesAABB(planes, collider.bounds);
    }

    /// <summary>
    /// not fully precise, but a quick way of checking if gameobject is visible
    /// </summary>
    public static bool IsVisibleFrom(this Renderer renderer, Camera cam) {
        // Each call builds a fresh plane array from the camera.
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);

        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }

    /// <summary>
    /// All eight corners of the renderer's box must lie on the inner side of every frustum plane,
    /// so a box poking out of any edge returns false.
    /// </summary>
    public static bool IsFullyVisibleFrom(this Renderer renderer, Camera cam) {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(cam);
        Bounds bounds = renderer.bounds;
        Vector3 size = bounds.size;
        Vector3 min = bounds.min;
        // The list starts with the four bottom corners, all at min.y, going round the base in x
        // and z.
        List<Vector3> corners = new List<Vector3>(8) {
         min,
         min + new Vector3(0f, 0f, size.z),
         min + new Vector3(size.x, 0f, size.z),
         min + new Vector3(size.x, 0f, 0f),
      };
        // then extend above the bounds by all corners
        for (int i = 0; i < 4; i++) {
            // Indices 0 to 3 are the base corners, and lifting each by size.y adds the four top
            // corners, giving 8 in total.
            corners.Add(corners[i] + size.y * Vector3.up);
        }

        // for each plane on the viewing frustum
        for (int planeIndex = 0; planeIndex < planes.Length; planeIndex++) {
            // for each corner
            for (int cornerIndex = 0; cornerIndex < corners.Count; cornerIndex++) {
                // if the corner was on the hidden side of the plane
                if (!planes[planeIndex].GetSide(corners[cornerIndex])) {
                    // we know that the tested bounds is not visible in the given plane side
                    return false;
                }
            }
        }

        return true;
    }

    #endregion

    #region Lists

    /// <summary>
    /// Fisher-Yates from the end: for each n from Count down to 2, one index k in [0, n) is swapped
    /// with slot n - 1, which then stays fixed. Each call seeds a new System.Random. A list with 0
    /// or 1 items is left unchanged.
    /// </summary>
    public static void Shuffle<T>(this IList<T> values) {
        int n = values.Count;
        System.Random rnd = new System.Random();
        while (n > 1) {
            int k = (rnd.Next(0, n) % n);
            n--;
            T value = values[k];
            values[k] = values[n];
            values[n] = value;
        }
    }

    /// <summary>
    /// Divides in floating point and takes the ceiling: 23 gives 3 and then 30, 30 stays 30, and -7
    /// gives 0.
    /// </summary>
    public static int RoundUpToTen(this int n) {
        return (int)(Math.Ceiling(n / 10.0) * 10);
    }

    /// <summary>
    /// Contains uses equality, and items added earlier in the same call are checked too, so repeats
    /// inside range are also skipped. Each check scans the list, so the cost grows with list size
    /// times range size.
    /// </summary>
    public static void AddRangeUnique<T>(this IList<T> list, IEnumerable<T> range) {
        foreach (var item in range) {
            if (!list.Contains(item)) {
                list.Add(item);
            }
        }
    }

    #endregion

    #region Arrays

    /// <summary>
    /// Keeps x and y and drops z for each element, returning a new array.
    /// </summary>
    public static Vector2[] ToVector2Array(this Vector3[] vectors) {
        return Array.ConvertAll(vectors, new Converter<Vector3, Vector2>(ToVector2));
    }

    public static Vector2 ToVector2(Vector3 vector) {
        return new Vector2(vector.x, vector.y);
    }

    /// <summary>
    /// Builds a new array one element shorter. For [a, b, c, d] with index 1, the first copy takes
    /// [a], the second takes [c, d], and the result is [a, c, d]. The two guards skip an empty copy
    /// when index is the first or the last slot.
    /// </summary>
    public static T[] RemoveAt<T>(this T[] items, int index) {
        T[] b = new T[items.Length - 1];
        if (index > 0)
            Array.Copy(items, 0, b, 0, index);
        if (index < items.Length - 1)
            Array.Copy(items, index + 1, b, index, items.Length - index - 1);
        return b;
    }

    #endregion

    #region Scale

    /// <summary>
    /// Ignores z: (0, 0, 5) and (3, 4, -2) are 5 apart.
    /// </summary>
    public static float Distance2D(Vector3 pos1, Vector3 pos2) {
        float dist = 0;
        dist = Mathf.Sqrt(Mathf.Pow(pos2.x - pos1.x, 2) + Mathf.Pow(pos2.y - pos1.y, 2));
        return dist;
    }

    #endregion

    #region Colors

    public static void SetColorInChildren(Transform parent, Color color) {
        // Passing true includes inactive children. The whole colour, alpha included, is replaced.
        var sprites = parent.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sprites.Length; i++) {
            if (sprites[i] != null) {
                sprites[i].color = color;
            }
        }
    }

    public static void SetTintInChildren(Transform parent, Color color) {
        var sprites = parent.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sprites.Length; i++) {
            if (sprites[i] != null) {
                // Only r, g and b are taken from color, while each sprite keeps its own alpha, so
                // sprites that are faded stay faded.
                sprites[i].color = new Color(color.r, color.g, color.b, sprites[i].color.a);
            }
        }
    }

    #endregion

    #region Strings

    /// <summary>
    /// Traced with 3725: the hours part is 1, the rest is 125, the minutes part is 2 and 125 % 60
    /// is 5, giving "1h 02m 05s " with a trailing space. Hours are not zero-padded.
    /// </summary>
    public static string FormatTimeVerbose(float seconds) {
        string formated = string.Empty;
        formated += ((int)seconds / 3600).ToString() + "h ";
        seconds -= ((int)seconds / 3600) * 3600;
        formated += ((int)seconds / 60).ToString("00") + "m ";
        formated += (seconds % 60).ToString("00") + "s ";

        return formated;
    }

    /// <summary>
    /// Same arithmetic as FormatTimeVerbose with colons and no trailing space: 3725 gives
    /// "1:02:05".
    /// </summary>
    public static string FormatTimeCompact(float seconds) {
        string formated = string.Empty;
        formated += ((int)seconds / 3600).ToString() + ":";
        seconds -= ((int)seconds / 3600) * 3600;
        formated += ((int)seconds / 60).ToString("00") + ":";
        formated += (seconds % 60).ToString("00");

        return formated;
    }

    public static string FormatTime(float seconds) {
        var timeSpan = TimeSpan.FromSeconds(seconds);
        // TimeSpan.Hours is only the hour part, from 0 to 23, so whole days are dropped: 3725
        // gives "01:02:05", and 90000 (25 hours) gives "01:00:00".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    /// <summary>
    /// Integer division keeps all hours, so 90000 gives "25:00:00"; D2 is only a minimum width, and
    /// more than 99 hours prints extra digits.
    /// </summary>
    public static string FormatTotalSeconds(int totalSeconds) {
        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds % 3600) / 60;
        int seconds = totalSeconds % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
    }

    /// <summary>
    /// Hours are dropped, so 3725 seconds gives "02:05".
    /// </summary>
    public static string FormatMinutesSeconds(float seconds) {
        var timeSpan = TimeSpan.FromSeconds(seconds);
        return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    #endregion

    #region GameSettings

    /// <summary>
    /// Classifies objects by case-sensitive substring checks on their tag. For example,
    /// "FlyingBoss2" counts as flying, as boss and as a flying boss, but not as water.
    /// </summary>
    public static class GameSettings {
        private const string Water = "Water";
        private const string Flying = "Flying";
        private const string BigGun = "BigGun";
        private const string Boss = "Boss";
        private const string Kamikadze = "Kamikadze";

        public static bool IsWaterBoss(string tag) {
            if (IsWater( tag) && IsBoss( tag)) {
                return true;
            }

            return false;
        }

        public static bool IsFlyingBoss(string tag) {
            if (IsFlying( tag) && IsBoss( tag)) {
                return true;
            }
            return false;
        }

        public static bool IsWater(string tag) {
            if (tag.Contains(Water)) {
                return true;
            }
            return false;
        }

        public static bool IsFlying(string tag) {
            if (tag.Contains(Flying)) {
                return true;
            }
            return false;
        }

        public static bool IsFlyingBigGun(string tag) {
            if (tag.Contains(BigGun) && IsFlying( tag)) {
                return true;
            }
            return false;
        }

        public static bool IsBoss(string tag) {
            if (tag.Contains(Boss)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Passes the tag through unchanged when it contains "Boss", and returns an empty string
        /// otherwise.
        /// </summary>
        public static string GetBossTag(string tag) {
            if (tag.Contains(Boss)) {
                return tag;
            }

            return string.Empty;
        }

        public static bool IsKamikadze(string tag) {
            if (tag.Contains(Kamikadze)) {
                return true;
            }
            return false;
        }
    }

    #endregion

    #region Enums

    #region General

    #region Layers

    /// <summary>
    /// These strings match the ones returned by GetSortingLayerName for the Layers values of the
    /// same name.
    /// </summary>
    public static class SortingLayerNames {
        public const string Default = "Default";
        public const string Background = "Background";
        public const string Back = "Back";
        public const string Mid = "Mid";
        public const string Front = "Front";
        public const string Water = "Water";
        public const string UI = "UI";
    }

    /// <summary>
    /// Listed in the same order as the names in SortingLayerNames. GetSortingLayerName maps each
    /// value to its name through the switch, not through these numbers.
    /// </summary>
    public enum Layers {
        Default = 0,
        Background = 1,
        Back = 2,
        Mid = 3,
        Front = 4,
        Water = 5,
        UI = 6,
    }

    #endregion

    #region Tags

    /// <summary>
    /// The value of each constant is not always its member name, for example Shallop maps to
    /// "Shallop1" and EnemyProjectile to "ProjectileEnemy", so the string itself is what has to
    /// match the project's tags.
    /// </summary>
    public static class Tags {
        public const string Player = "Player";
        public const string Pirateship1 = "PirateShip1";
        public const string FlyingShip = "FlyingShip";
        public const string Floor = "Floor";
        public const string Enemy = "Enemy";
        public const string EnemyTop = "EnemyTop";
        public const string EnemyProjectile = "ProjectileEnemy";
        public const string IgnoreRaycast = "Ignore Raycast";
        public const string Shallop = "Shallop1";
        public const string Shallop2 = "Shallop2";
        public const string Shallop3 = "Shallop3";
        public const string Catapult = "Catapult";
        public const string Rail = "Rail";
        public const string Bullet = "Bullet";
        public const string Ship = "Ship";
        public const string Rock = "Rock";
        public const string Parus = "Parus";
        public const string Null = "Null";
        public const string Wall = "Wall";

        public const string ActiveColliders = "ActiveColliders";
        public const string CollisionScrapPart = "CollisionScrapPart";
        public const string NoCollisionScrapPart = "NoCollisionScrapPart";
        public const string Water = "Water";

        public const int CollisionScrapPartResource = 26;
        public const int NoCollisionScrapPartResource = 27;
    }

    #endregion

    #endregion

    #region Game

    /// <summary>
    /// GameObject name strings kept apart from Tags. Several names, such as "Player" and "Water",
    /// also appear as tags, but the two classes are separate and can be changed independently.
    /// </summary>
    public static class Names {
        public const string Player = "Player";
        public const string MainCanvas = "MainCanvas";
        public const string UICamera = "UICamera";
        public const string Ground = "Ground";

        public const string Catapult = "Catapult";
        public const string CatapultPart = "CatapultPart";
        public const string CatapultParticle = "CatapultParticle";

        public const string Tower = "Tower";
        public const string TowerPart = "TowerPart";
        public const string Bullet = "Bullet";

        public const string SailCollider = "SailCollider";
        public const string Projectile = "Projectile";
        public const string Watermine = "WaterMine";
        public const string ProjectileParticle = "ProjectileParticle";
        public const string ArrowProjectile = "e_arrow";
        public const string StickmanWeapon = "StickmanWeapon";
        public const string StickmanScareTrigger = "StickmanScareTrigger";

        public const string Ship = "Ship";
        public const string Sail = "Sail";
        public const string Beam = "Beam";

        // Enemy
        public const string Enemy = "Enemy";
        public const string EnemyBody = "EnemyBody";
        public const string Explosion = "Explosion";
        public const string Kamikadze = "Kamikadze";
        public const string KamikadzeBomb = "KamikadzeBomb";
        public const string ShipEnd = "ShipEnd";
        public const string Wall = "Wall";

        public const string Water = "Water";
        public const string WaterTrigger = "WaterTrigger";
        public const string ActiveColliders = "ActiveColliders";
        public const string WheelOfFortune = "WheelOfFortune";

        // Air
        public const string ShipBounding = "ShipBounding";
        public const string WaterShip = "WaterShip";
        public const string Upgrade_SpikeWall = "Upgrade_SpikeWall";
        public const string FlyingShip = "FlyingShip";
        public const string AirPosition = "AirPosition";
        public const string AirBoundingBox = "AirBoundingBox";
        public const string ScrapPart = "ScrapPart";
        public const string ScrapPart_Air = "ScrapPart_Air";

        public const string Cannon = "Cannon";
        public const string BossCannon = "BossCannon";

        public const string BossHitCollider = "BossHitCollider";
        public const string BirdBonus = "BirdBonus";

        // Particle System
        public const string ParticleDisabler = "ParticleDisabler";
        public const string WhirlpoolDestroyCollider = "WhirlpoolDestroyCollider";
        public const string ScrollBackground = "ScrollBackground";

        // Level Handling
        public const string LevelBlock = "LevelBlock";

        // PvE
        public const string PvEShield = "PvEShield";

        // Skills
        public const string Skill_WaterWhirlpool = "Skill_WaterWhirlpool";
    }

    #endregion

    #endregion
}
