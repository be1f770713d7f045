// Part of the headless stand-in for the Unity engine: Rigidbody2D, kept as data (nothing is moved or falls here).
namespace UnityEngine
{
    /// <summary>A force changes the velocity by what one fixed step of it would give; nothing integrates it.</summary>
    public sealed class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        [EngineState] public Vector2 velocity;
        /// <summary>Degrees per second.</summary>
        [EngineState] public float angularVelocity;

        public void AddForce(Vector2 force) { velocity += force * (Time.fixedDeltaTime / mass); }

        /// <summary>The body has no shape here, so its rotational inertia is taken as its mass.</summary>
        public void AddTorque(float torque) { angularVelocity += torque * (Time.fixedDeltaTime / mass) * Mathf.Rad2Deg; }
    }
}
