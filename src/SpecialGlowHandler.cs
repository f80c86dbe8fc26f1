/*
 * Holds a particle system reference; DoDataExchange does nothing.
 */
using UnityEngine;

public class SpecialGlowHandler : MonoBehaviour, IWidget
{
    public ParticleSystem particle;

    public void DoDataExchange()
    {

    }    
}
