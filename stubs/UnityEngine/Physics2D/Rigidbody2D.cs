// Stand-in for the Unity engine (UnityEngine.Rigidbody2D): plain 2D body moved by velocity and gravity each physics step.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>How a body checks for tunnelling; kept as set, the stand-in steps every body the same way.</summary>
    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1
    }

    /// <summary>A dynamic body: Physics2D moves it by velocity and gravity on every fixed step.</summary>
    public class Rigidbody2D : Component
    {
        #region Fields
        private Vector2 _force;
        private Vector2 _moveTarget;
        private bool _hasMoveTarget;
        #endregion

        #region Properties
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>A body not simulated neither moves nor takes part in contacts or queries.</summary>
        public bool simulated { get; set; } = true;
        /// <summary>Kept as set; bodies never rotate here.</summary>
        public bool freezeRotation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        #endregion

        #region Movement
        /// <summary>Moves the body to the position at the next physics step.</summary>
        public void MovePosition(Vector2 position)
        {
            _moveTarget = position;
            _hasMoveTarget = true;
        }

        /// <summary>Adds a force (unit mass) applied at the next step; used by effectors.</summary>
        internal void AddStepForce(Vector2 force)
        {
            _force += force;
        }

        /// <summary>One fixed step: MovePosition target, or velocity from gravity and forces, then position.</summary>
        internal void Integrate(float dt)
        {
            Vector3 position = transform.position;
            if (_hasMoveTarget)
            {
                _hasMoveTarget = false;
                _force = Vector2.zero;
                transform.position = new Vector3(_moveTarget.x, _moveTarget.y, position.z);
                return;
            }
            velocity += (Physics2D.gravity * gravityScale + _force) * dt;
            _force = Vector2.zero;
            transform.position = new Vector3(position.x + velocity.x * dt, position.y + velocity.y * dt, position.z);
        }
        #endregion
    }
}
