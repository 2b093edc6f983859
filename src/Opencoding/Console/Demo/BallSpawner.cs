/*
 * Moves the spawner to a chosen fraction of the main camera's visible width, then spawns balls on
 * request by cloning a template object. Setup must run before SpawnBalls, because the spawning
 * coroutine reads both fields. Each SpawnBalls call starts its own coroutine, so overlapping calls
 * interleave their spawns.
 */
using System.Collections;
using UnityEngine;

namespace Opencoding.Console.Demo
{
    /// <summary>
    /// Spawns balls at a horizontal fraction of the screen width.
    /// Instantiates a ball at the spawner position, waits briefly, then repeats.
    /// </summary>
    class BallSpawner : MonoBehaviour
    {
        #region Inspector
        [SerializeField] float _xFraction = 0.5f;
        #endregion

        BallGameController  _BallGameController;
        GameObject          _BallGameObject;

        /// <summary>
        /// Spawns one ball every 0.1 seconds; a count of zero or less spawns nothing.
        /// </summary>
        IEnumerator SpawnLotsOfBalls(int count)
        {
            for (int i = 0;    i < count;     i++)
            {
                var ball = Instantiate(_BallGameObject, transform.position, Quaternion.identity);
                ball.GetComponent<DemoBall>().Setup(_BallGameController);
                ball.SetActive(true);
                // The integer Random.Range excludes its upper bound, so the x velocity is a whole
                // number from -3 to 2.
                ball.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-2, -4));
                yield return new WaitForSeconds(0.1f);
            }

            yield break;
        }

        void Awake()
        {
            // Half the visible width in world units. With orthographicSize 5 and aspect 2 it is
            // 10, and a fraction of 0.25 gives x = -10 + 0.25*2*10 = -5.
            float wh = Camera.main.orthographicSize * Camera.main.aspect;
            transform.position = new Vector3(-wh + _xFraction * 2 * wh, transform.position.y, transform.position.z);
        }

        public void SpawnBalls(int count)
        {
            StartCoroutine(SpawnLotsOfBalls(count));
        }

        public void Setup(BallGameController _BallGameController, GameObject _BallGameObject)
        {
            this._BallGameController = _BallGameController;
            this._BallGameObject = _BallGameObject;
        }
    }
}
