/*
 * Puts out any ExtinguishableFire struck by this object's particles: each collision Unity reports
 * with another object is read into a reused list and checked for that component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleCollision : MonoBehaviour {

    private ParticleSystem m_ParticleSystem;
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    void Start () {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = ParticlePhysicsExtensions.GetCollisionEvents(m_ParticleSystem, other, m_CollisionEvents);

        int i = 0;
        // One fire hit by several particles gets Extinguish called once per event.
        while (i < numCollisionEvents)
        {
            Component col = m_CollisionEvents[i].colliderComponent;

            ExtinguishableFire fire = col.GetComponent<ExtinguishableFire>();
            if (fire != null)
            {
                fire.Extinguish();
            }
           
            ++i;
        }
    }
}
