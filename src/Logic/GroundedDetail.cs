/*
 * Keeps a landed object for a limited time, then releases it and removes only this component. An
 * Init-style method must run first: it stores a type code, prepares the Projectile and Rigidbody2D
 * for certain codes, and sets the countdown justGround from the game mode, a ghost flag, a child
 * ParticleSystem and the current catapult type. Update lowers justGround by the frame time and
 * calls PoolPart once it runs out or no camera sees the renderer. The private countdown and
 * release methods repeat this pattern with other thresholds and per-type actions.
 */
using UnityEngine;

namespace Logic
{
    internal class GroundedDetail : MonoBehaviour
    {
        /// <summary>
        /// Seconds left before release. Update counts it down to zero, while the private countdown
        /// helpers stop at their own fixed thresholds instead.
        /// </summary>
        internal float justGround;
        /// <summary>
        /// Each release method switches on this and handles its own two codes; any other code only
        /// removes this component.
        /// </summary>
        private int type;

        /// <summary>
        /// Type 1 disables the Projectile and returns it with ReturnToPool(true); type 0
        /// deactivates the GameObject.
        /// </summary>
        private void Destroy()
        {
            switch (type)
            {
                case 1:
                    GetComponent<Projectile>().enabled = false;
                    GetComponent<Projectile>().ReturnToPool(true);
                    break;

                case 0:
                    gameObject.SetActive(false);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// For type 1 it clears isGO, switches the Projectile script off unless this is a ghost,
        /// and sets Rigidbody2D drag to 0.5; type 2 gets no preparation.
        /// </summary>
        public void Init(int type, bool isGhost = false)
        {
            this.type = type;

            switch (this.type)
            {
                case 1:
                    GetComponent<Projectile>().isGO = false;

                    if (!isGhost)
                        GetComponent<Projectile>().enabled = false;

                    GetComponent<Rigidbody2D>().drag = 0.5f;
                    break;

                case 2:

                    break;
            }

            // In Single mode a ghost gets 3.5; otherwise an object with a child ParticleSystem
            // gets 4, catapult type 2 gets 3.5 and any other catapult 4.5. Every other game mode
            // gets 4. Each break inside an if leaves the switch, so the assignments below it are
            // skipped.
            switch (NewDataController.Instance.GetGameMode())
            {
                case GameMode.Single:

                    if (isGhost)
                    {
                        justGround = 3.5f;
                        break;
                    }

                    if (GetComponentInChildren<ParticleSystem>() != null) justGround = 4;
                    else
                    {
                        if (NewDataController.Instance.GetCurrentCatapultType() == 2)
                        {
                            justGround = 3.5f;
                            break;
                        }

                        justGround = 4.5f;
                    }

                    break;
                default:
                    justGround = 4f;
                    break;
            }
        }

        /// <summary>
        /// Without a Renderer only the timer can release the object. Example: justGround = 4 at 60
        /// frames per second lasts about 240 frames before PoolPart runs.
        /// </summary>
        void Update()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                PoolPart();
            }

            // The timer is lowered only while positive, so it ends at or just below zero and the
            // release happens on the following frame.
            if (justGround > 0) justGround -= Time.deltaTime;
            else
            {
                PoolPart();
            }
        }

        /// <summary>
        /// Like Destroy, but type 3 activates the GameObject instead of hiding it.
        /// </summary>
        private void NormalDestroy()
        {
            switch (type)
            {
                case 1:
                    GetComponent<Projectile>().enabled = false;
                    GetComponent<Projectile>().ReturnToPool(true);
                    break;

                case 3:
                    gameObject.SetActive(true);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Type 0 disables the Projectile and calls ReturnToPool(false); type 2 activates the
        /// GameObject.
        /// </summary>
        private void NoCatapultDestroy()
        {
            switch (type)
            {
                case 0:
                    GetComponent<Projectile>().enabled = false;
                    GetComponent<Projectile>().ReturnToPool(false);
                    break;

                case 2:
                    gameObject.SetActive(true);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Performs the same actions as PoolPart.
        /// </summary>
        private void Cactus()
        {
            switch (type)
            {
                case 1:
                    GetComponent<Projectile>().enabled = true;
                    GetComponent<Projectile>().ReturnToPool(false);
                    break;

                case 2:
                    gameObject.SetActive(false);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Type 1 re-enables the Projectile, which Init switched off for non-ghosts, and returns it
        /// with ReturnToPool(false); type 2 deactivates the GameObject. Code 0 gets no action
        /// beyond removing this component.
        /// </summary>
        private void PoolPart()
        {
            switch (type)
            {
                case 1:
                    GetComponent<Projectile>().enabled = true;
                    GetComponent<Projectile>().ReturnToPool(false);
                    break;

                case 2:
                    gameObject.SetActive(false);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Counts down only while justGround is above 625, then calls ReturnPool; a renderer no
        /// camera sees triggers NoCatapultDestroy first in the same frame. Example: starting at 626
        /// with 0.02-second frames, about 50 frames pass before ReturnPool.
        /// </summary>
        private void CactusGround()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                NoCatapultDestroy();
            }

            if (justGround > 625f) justGround -= Time.deltaTime;
            else
            {
                ReturnPool();
            }
        }

        /// <summary>
        /// Type 1 disables the Projectile and calls ReturnToPool(true); type 2 deactivates the
        /// GameObject.
        /// </summary>
        private void ReturnPool()
        {
            switch (type)
            {
                case 1:
                    GetComponent<Projectile>().enabled = false;
                    GetComponent<Projectile>().ReturnToPool(true);
                    break;

                case 2:
                    gameObject.SetActive(false);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Type 1 disables the Projectile and calls ReturnToPool(false); type 8 activates the
        /// GameObject.
        /// </summary>
        private void DestroyNormal()
        {
            switch (type)
            {
                case 1:
                    GetComponent<Projectile>().enabled = false;
                    GetComponent<Projectile>().ReturnToPool(false);
                    break;

                case 8:
                    gameObject.SetActive(true);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Type 0 enables the Projectile and calls ReturnToPool(false); type 6 activates the
        /// GameObject.
        /// </summary>
        private void DestroyPart()
        {
            switch (type)
            {
                case 0:
                    GetComponent<Projectile>().enabled = true;
                    GetComponent<Projectile>().ReturnToPool(false);
                    break;

                case 6:
                    gameObject.SetActive(true);
                    break;
            }

            Object.Destroy(this);
        }

        /// <summary>
        /// Uses an if/else chain with an early return for ghosts. Type 1 clears isGO, enables the
        /// Projectile unless ghost and sets drag 402. Single mode gives ghost 1415, child
        /// ParticleSystem 171, catapult type 8 1013, otherwise 1066; other modes give 1700.
        /// </summary>
        public void InitNormal(int type, bool isGhost = false)
        {
            this.type = type;
            switch (this.type)
            {
                case 1:
                    GetComponent<Projectile>().isGO = false;

                    if (!isGhost)
                        GetComponent<Projectile>().enabled = true;

                    GetComponent<Rigidbody2D>().drag = 402f;
                    break;

                case 3:

                    break;
            }

            if (NewDataController.Instance.GetGameMode() == GameMode.Single)
            {
                if (isGhost)
                {
                    justGround = 1415f;
                    return;
                }

                if (GetComponentInChildren<ParticleSystem>() != null) justGround = 171f;
                else if (NewDataController.Instance.GetCurrentCatapultType() == 8)
                {
                    justGround = 1013f;
                }
                else
                {
                    justGround = 1066f;
                }
            }
            else
            {
                justGround = 1700f;
            }
        }

        /// <summary>
        /// Counts down while above 619, then calls Destroy; a renderer no camera sees triggers
        /// ReturnPool.
        /// </summary>
        private void CactusNormal()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                ReturnPool();
            }

            if (justGround > 619f) justGround -= Time.deltaTime;
            else
            {
                Destroy();
            }
        }

        /// <summary>
        /// Same structure as InitNormal: type 1 gets drag 186. Single mode gives ghost 1556, child
        /// ParticleSystem 1842, catapult type 2 1629, otherwise 230; other modes give 1276.
        /// </summary>
        public void InitNoCatapult(int type, bool isGhost = false)
        {
            this.type = type;
            switch (this.type)
            {
                case 1:
                    GetComponent<Projectile>().isGO = false;

                    if (!isGhost)
                        GetComponent<Projectile>().enabled = true;

                    GetComponent<Rigidbody2D>().drag = 186f;
                    break;

                case 3:

                    break;
            }

            if (NewDataController.Instance.GetGameMode() == GameMode.Single)
            {
                if (isGhost)
                {
                    justGround = 1556f;
                    return;
                }

                if (GetComponentInChildren<ParticleSystem>() != null) justGround = 1842f;
                else if (NewDataController.Instance.GetCurrentCatapultType() == 2)
                {
                    justGround = 1629f;
                }
                else
                {
                    justGround = 230f;
                }
            }
            else
            {
                justGround = 1276f;
            }
        }

        /// <summary>
        /// Prepares type 0 rather than 1: it sets isGO to true, disables the Projectile unless
        /// ghost, and sets drag 1159. Single mode gives ghost 1247, child ParticleSystem 921,
        /// catapult type 0 1390, otherwise 1297; other modes give 1750.
        /// </summary>
        public void JustGround(int type, bool isGhost = false)
        {
            this.type = type;

            switch (this.type)
            {
                case 0:
                    GetComponent<Projectile>().isGO = true;

                    if (!isGhost)
                        GetComponent<Projectile>().enabled = false;

                    GetComponent<Rigidbody2D>().drag = 1159f;
                    break;

                case 8:

                    break;
            }

            if (NewDataController.Instance.GetGameMode() == GameMode.Single)
            {
                if (isGhost)
                {
                    justGround = 1247f;
                    return;
                }

                if (GetComponentInChildren<ParticleSystem>() != null) justGround = 921f;
                else if (NewDataController.Instance.GetCurrentCatapultType() == 0)
                {
                    justGround = 1390f;
                }
                else
                {
                    justGround = 1297f;
                }
            }
            else
            {
                justGround = 1750f;
            }
        }

        /// <summary>
        /// Counts down while above 1905, then calls Destroy; a renderer no camera sees triggers
        /// Cactus.
        /// </summary>
        private void CactusDestroy()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                Cactus();
            }

            if (justGround > 1905f) justGround -= Time.deltaTime;
            else
            {
                Destroy();
            }
        }

        /// <summary>
        /// Counts down while above 1390, then calls DestroyPart; a renderer no camera sees triggers
        /// DestroyNormal.
        /// </summary>
        private void NoCatapult()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                DestroyNormal();
            }

            if (justGround > 1390f) justGround -= Time.deltaTime;
            else
            {
                DestroyPart();
            }
        }

        /// <summary>
        /// Same as NoCatapult with a threshold of 16.
        /// </summary>
        private void GroundNormal()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                DestroyNormal();
            }

            if (justGround > 16f) justGround -= Time.deltaTime;
            else
            {
                DestroyPart();
            }
        }

        /// <summary>
        /// Both the visibility check and the expired countdown (threshold 419) call DestroyNormal.
        /// </summary>
        private void NormalGround()
        {
            if (GetComponent<Renderer>() != null && !GetComponent<Renderer>().isVisible)
            {
                DestroyNormal();
            }

            if (justGround > 419f) justGround -= Time.deltaTime;
            else
            {
                DestroyNormal();
            }
        }

        /// <summary>
        /// Only type 0 is prepared: isGO cleared, Projectile disabled unless ghost, drag 1654.
        /// Single mode gives ghost 704, child ParticleSystem 532, catapult type 6 1389, otherwise
        /// 958; other modes give 1524.
        /// </summary>
        public void InitPart(int type, bool isGhost = false)
        {
            this.type = type;
            switch (this.type)
            {
                case 0:
                    GetComponent<Projectile>().isGO = false;

                    if (!isGhost)
                        GetComponent<Projectile>().enabled = false;

                    GetComponent<Rigidbody2D>().drag = 1654f;
                    break;
            }

            if (NewDataController.Instance.GetGameMode() == GameMode.Single)
            {
                if (isGhost)
                {
                    justGround = 704f;
                    return;
                }

                if (GetComponentInChildren<ParticleSystem>() != null) justGround = 532f;
                else if (NewDataController.Instance.GetCurrentCatapultType() == 6)
                {
                    justGround = 1389f;
                }
                else
                {
                    justGround = 958f;
                }
            }
            else
            {
                justGround = 1524f;
            }
        }
    }
}
