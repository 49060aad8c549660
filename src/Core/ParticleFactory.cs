using UnityEngine;
using CitrusFramework;

namespace Atlantis
{
    /// <summary>
    /// One-shot particle effects, named Particle_&lt;id&gt; among the assets.
    /// </summary>
    public static class ParticleFactory
    {
        public const float PARTICLELIFETIME = 1f;

        /// <summary>
        /// Shows the particle under the parent at the local position and takes it off the scene
        /// after PARTICLELIFETIME seconds.
        /// </summary>
        public static GameObject CreatParticle(int id, Transform parent, Vector3 localPos)
        {
            GameObject particle = AssetManager.Instance.LoadInstance("Particle_" + id, parent, localPos);
            AssetManager.Instance.DeSpawn(particle, PARTICLELIFETIME);
            return particle;
        }
    }
}
