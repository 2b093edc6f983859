/*
 * Reacts to Sail-tagged triggers by lowering the sail through its SailSwapScr and recording its
 * Cloth. Outside code can later unhook the first capsule collider of recorded cloths or registered
 * projectiles. Once armed as a bomb detector, it schedules its parent for destruction after three
 * seconds and, after a short delay, moves itself along its own up axis every frame.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class SailDetector : MonoBehaviour
{
    private bool _isBombDetonaded;

    private float m_ReactionForce    = 40f;
    private float m_ReactionDistance = 0.1f;
    private List<ParusCheckProjectile> m_Parus = new List<ParusCheckProjectile>();
    public List<Cloth> m_ClothsList = new List<Cloth>();
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Sail"))
        {
            CheckOnOtherGameObject(other);
        }
    }

    private void CheckOnOtherGameObject(Collider other)
    {
        if (other.gameObject.GetComponent<SailSwapScr>() != null)
        {
            var component = other.gameObject.GetComponent<SailSwapScr>();
            component.ActivateClothSail();
            var clothComp2 = component.GetCloth();
            AddClothToList(clothComp2);
        }
    }
    
    public void InitBombDetector(ProjectileKind bombType)
    {
        // Arming lets ApplyMoving start its countdown. Destroying the parent three seconds later
        // also removes this object.
        _isBombDetonaded = true;
        var second = 3f;
        Destroy(transform.parent.gameObject, second);
    }
    public void ClearClothsList()
    {
        // An empty list needs nothing unhooked or cleared.
        if (m_ClothsList.Count > 0)
        {
            // Colliders are unhooked before clearing, because clearing first would lose the
            // cloths.
            DisableParusColliders2();
            m_ClothsList.Clear();
        }
    }
    private void ApplyMoving()
    {
        if (_isBombDetonaded)
        {
            // For example, with 0.02 s frames the 0.1 s delay runs out after about five frames,
            // and then movement begins.
            m_ReactionDistance -= Time.deltaTime;
            if (m_ReactionDistance <= 0f)
            {
                var transform1 = transform;
                // Converts world up into local space. Translate works in local space by default,
                // so the object moves along its own up axis at m_ReactionForce units per second,
                // which is 0.8 units in a 0.02 s frame at the default of 40.
                var touristComponent = transform1.InverseTransformDirection(transform1.up);
                transform1.Translate(touristComponent * (m_ReactionForce * Time.deltaTime));
            }
        }
    }
    public void DestroyBombColliderObject()
    {
        if (_isBombDetonaded)
        {
            // This has no effect until InitBombDetector has run.
            Destroy(gameObject);
        }
    }
    
    public void SetParus(ParusCheckProjectile item)
    {
        // Duplicates are skipped, so each projectile is unhooked only once.
        if (!m_Parus.Contains(item))
        {
            m_Parus.Add(item);
        }
    }
    
    
    private void Update()
    {
        ApplyMoving();
    }
    private void DisableParusColliders2()
    {
        for (var index = 0; index < m_ClothsList.Count; index++)
        {
            var capsuleColliders = m_ClothsList[index].capsuleColliders;
            // Clears only the first slot and throws if the array is empty. The array is then
            // assigned back so the Cloth uses it.
            capsuleColliders[0] = null;
            m_ClothsList[index].capsuleColliders = capsuleColliders;
        }
    }
    
    public void DisableClothParus()
    {
        for (int i = 0; i < m_Parus.Count; i++)
        {
            var parusChecks = m_Parus[i].cloth.capsuleColliders;
            parusChecks[0] = null;
            m_Parus[i].cloth.capsuleColliders = parusChecks;
        }
        // Later calls only affect projectiles registered after this one.
        m_Parus.Clear();
    }
    private void AddClothToList(Cloth item)
    {
        if (!m_ClothsList.Contains(item))
        {
            m_ClothsList.Add(item);
        }
    }
}
