/*
 * Keeps an ordered list of tween effects for a menu and drives them together: Init or
 * ClearAnimationObjects empties the list, AddAnimationObjects fills it from a GameObject's
 * hierarchy, and AnimateMenuItems plays every entry reversed. The first entry stands in for the
 * whole group, since the playing state is read from it, completion callbacks are attached to it,
 * and RemoveListenersFromAnimatedObject clears them from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class MenuAnimation : MonoBehaviour
{
   public List<TweenEffectBase> m_AnimatedObjects;

   /// <summary>IsInAnimation</summary>
   /// <returns>is there an animation playing</returns>
   public bool IsInAnimation()
   {
      // Only the first entry is checked, so an empty list or a null first entry reports no
      // animation even if later entries are playing.
      if (m_AnimatedObjects.Count == 0)
      {
         return false;
      }

      if (m_AnimatedObjects[0] != null)
      {
         return m_AnimatedObjects[0].isPlaying;
      }

      return false;
   }

   /// <summary>AnimateMenuItems</summary>
   public void AnimateMenuItems(UnityAction targetCompleteCallback = null, UnityAction targetReverseCompleteCallback = null)
   {
      for (var i = 0; i < m_AnimatedObjects.Count; i++)
      {
         var item = m_AnimatedObjects[i];

         if (item != null)
         {
            item.PlayReversed();
         }
      }
      // Callbacks attach to the first entry only; an empty list has nothing to attach them to.
      if (m_AnimatedObjects.Count == 0)
      {
         return;
      }

      var obj = m_AnimatedObjects[0];

      if (obj != null)
      {
         if (targetCompleteCallback != null)
         {
            // AddListener keeps earlier callbacks, so each call adds one more; unless
            // RemoveListenersFromAnimatedObject runs between calls, every earlier callback fires
            // again.
            obj.onComplete.AddListener(targetCompleteCallback);
         }

         if (targetReverseCompleteCallback != null)
         {
            obj.onReverseComplete.AddListener(targetReverseCompleteCallback);
         }
      }
   }

   public void ClearAnimationObjects()
   {
      m_AnimatedObjects.Clear();
   }

   /// <summary>AddAnimationObjects</summary>
   /// <param name="obj">animated gameobject</param>
   public void AddAnimationObjects(GameObject obj)
   {
      // Without includeInactive only active components are returned, including any on obj itself,
      // and nothing stops the same object being added twice.
      var list = obj.GetComponentsInChildren<TweenEffectBase>();

      for (var i = 0; i < list.Length; i++)
      {
         if (list[i] != null)
         {
            m_AnimatedObjects.Add(list[i]);
         }
      }
   }

   /// <summary>Init</summary>
   public void Init()
   {
      // Replaces the list instead of clearing it, so anything still holding the old list keeps its
      // entries.
      m_AnimatedObjects = new List<TweenEffectBase>();
   }

   /// <summary>Removes listeners from animated object</summary>
   public void RemoveListenersFromAnimatedObject()
   {
      if (m_AnimatedObjects.Count > 0)
      {
         m_AnimatedObjects[0].onComplete.RemoveAllListeners();
         m_AnimatedObjects[0].onReverseComplete.RemoveAllListeners();
      }
   }
}
