/*
 * Holds five inspector-set colors for death particles, trail, platforms, obstacles and shadow,
 * exposed only through getters so other code reads but cannot reassign them.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldSkin
{
    [SerializeField]
    private Color deathParticle;
    [SerializeField]
    private Color trail;
    [SerializeField]
    private Color platform;
    [SerializeField]
    private Color obstacle;
    [SerializeField]
    private Color shadow;

    public Color DeathParticle
    {
        get { return deathParticle; }
    }

    public Color Trail
    {
        get { return trail; }
    }

    public Color Platform
    {
        get { return platform; }
    }

    public Color Obstacle
    {
        get { return obstacle; }
    }

    public Color Shadow
    {
        get { return shadow; }
    }
}
