/*
 * Awake gives each spawner this controller and the ball prefab, then exposes two console commands.
 * Balls join _balls through AddBall and leave through RemoveBall, so BallCount follows the balls
 * that still exist.
 */
using System.Collections.Generic;
using Opencoding.CommandHandlerSystem;
using UnityEngine;

namespace Opencoding.Console.Demo
{
    /// <summary>
    /// The console demo's scene: hands the ball prefab to the spawners and registers console
    /// commands that spawn balls and clear them.
    /// </summary>
    class BallGameController : MonoBehaviour
    {
        #region Inspector
        [SerializeField] BallSpawner[] _ballSpawners = new BallSpawner[0];
        [SerializeField] GameObject _ballPrefab;
        #endregion

        readonly List<DemoBall> _balls = new List<DemoBall>();

        public int BallCount
        {
            get { return _balls.Count; }
        }

        void Awake()
        {
            foreach (var spawner in _ballSpawners)
            {
                spawner.Setup(this, _ballPrefab);
            }
            // Registers the methods marked with CommandHandler on this instance, so the console
            // can call them by name.
            CommandHandlers.RegisterCommandHandlers(this);
        }

        /// <summary>
        /// Every spawner gets the same count: three spawners with the default 10 request 30 balls.
        /// </summary>
        [CommandHandler(Name = "spawn_balls", Description = "Spawn balls from every spawner")]
        void SpawnBalls(int count = 10)
        {
            foreach (var spawner in _ballSpawners)
            {
                spawner.SpawnBalls(count);
            }
        }

        [CommandHandler(Name = "clear_balls", Description = "Remove every ball")]
        void ClearBalls()
        {
            foreach (var ball in _balls.ToArray())
            {
                Destroy(ball.gameObject);
            }
            // Destroy takes effect only at the end of the frame, so the list is emptied here at
            // once; each ball's later RemoveBall then finds nothing to remove.
            _balls.Clear();
        }

        internal void AddBall(DemoBall ball)
        {
            _balls.Add(ball);
        }

        internal void RemoveBall(DemoBall ball)
        {
            _balls.Remove(ball);
        }
    }
}
