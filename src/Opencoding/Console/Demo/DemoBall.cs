using UnityEngine;

namespace Opencoding.Console.Demo
{
    /// <summary>
    /// A ball of the console demo: counted by its controller while it exists, removed once it has
    /// fallen below the screen.
    /// </summary>
    class DemoBall : MonoBehaviour
    {
        BallGameController _controller;

        public void Setup(BallGameController controller)
        {
            _controller = controller;
            _controller.AddBall(this);
        }

        void Update()
        {
            if (transform.position.y < -Camera.main.orthographicSize - 1F)
            {
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            if (_controller != null)
            {
                _controller.RemoveBall(this);
            }
        }
    }
}
