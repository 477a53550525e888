/*
 * Spawns a particle prefab under a position object, sets its start color and plays it. It destroys
 * the instance when the system stops playing or when the effect's window ends. iniEffect must run
 * before setEffect, because iniEffect creates the instance through setParticle and setEffect
 * returns early while no instance exists. With a Seek or Tick resource, updates pause and resume
 * the system to follow mResource.Time.isPause().
 */
using UnityEngine;

// パーティクル再生
public class Particle : Effect
{
    private GameObject particle = null;
    private Color color;
    private string path;
    private GameObject positionTarget;
    /// <summary>
    /// When true, positionTarget is destroyed along with the particle instance.
    /// </summary>
    private bool destroy = false;
    /// <summary>
    /// Chooses the asset source: true looks the path up in mResource.Component.load, and false
    /// loads it with Resources.Load.
    /// </summary>
    private bool prevLoad = false;

    /// <summary>
    /// Records that this effect paused the system, so Pause and Play are each called only once per
    /// change of the global pause state.
    /// </summary>
    private bool isPause = false;


    public Particle()
    {
        Inited = false;
    }
    public Particle(GameObject positionTarget, string path, Color color)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = false;
        this.prevLoad = false;
    }
    public Particle(GameObject positionTarget, string path)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = false;
        this.prevLoad = false;
    }

    public Particle(GameObject positionTarget, string path, Color color, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = destroy;
        this.prevLoad = false;
    }
    public Particle(GameObject positionTarget, string path, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = destroy;
        this.prevLoad = false;
    }

    /// <summary>
    /// Overloads that take a bool before the path set prevLoad to true; all other overloads set it
    /// to false.
    /// </summary>
    public Particle(GameObject positionTarget, bool prevLoab, string path, Color color)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = false;
        this.prevLoad = true;
    }
    public Particle(GameObject positionTarget, bool prevLoab, string path)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = false;
        this.prevLoad = true;
    }

    public Particle(GameObject positionTarget, bool prevLoab, string path, Color color, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = destroy;
        this.prevLoad = true;
    }
    public Particle(GameObject positionTarget, bool prevLoab, string path, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = destroy;
        this.prevLoad = true;
    }

    public Particle set(GameObject positionTarget, string path, Color color)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = false;
        this.prevLoad = false;

        return this;
    }
    public Particle set(GameObject positionTarget, string path)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = false;
        this.prevLoad = false;

        return this;
    }

    public Particle set(GameObject positionTarget, string path, Color color, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = destroy;
        this.prevLoad = false;

        return this;
    }
    public Particle set(GameObject positionTarget, string path, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = destroy;
        this.prevLoad = false;

        return this;
    }

    public Particle set(GameObject positionTarget, bool prevLoab, string path, Color color)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = false;
        this.prevLoad = true;

        return this;
    }
    public Particle set(GameObject positionTarget, bool prevLoab, string path)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = false;
        this.prevLoad = true;

        return this;
    }

    public Particle set(GameObject positionTarget, bool prevLoab, string path, Color color, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = color;
        this.destroy = destroy;
        this.prevLoad = true;

        return this;
    }
    public Particle set(GameObject positionTarget, bool prevLoab, string path, bool destroy)
    {
        this.path = path;
        this.positionTarget = positionTarget;
        Inited = true;
        this.color = Color.white;
        this.destroy = destroy;
        this.prevLoad = true;

        return this;
    }


    /// <summary>
    /// Instantiates the asset as a child of parent and sets its local scale and position from
    /// mLayout. The asset must be a GameObject, because the as cast yields null otherwise and the
    /// following lines would throw.
    /// </summary>
    void setParticle(string path, GameObject parent)
    {
        particle = UnityEngine.Object.Instantiate(prevLoad ? mResource.Component.load[path] : Resources.Load(path, typeof(GameObject)))
            as GameObject;
        particle.transform.parent = parent.transform;
        particle.transform.localScale = mLayout.scale();
        particle.transform.localPosition = mLayout.position();
    }
    public override void iniEffect(double time, GameObject target, Transform transform, long duration, EffectController.TimeResource resource)
    {
        base.iniEffect(time, target, transform, duration, resource);
        setParticle(path, positionTarget);
        // The prefab root must carry a ParticleSystem, because GetComponent returns null when it
        // does not.
        particle.GetComponent<ParticleSystem>().startColor = color;
    }

    public override void setEffect(double time)
    {
        if (!Inited || particle == null)
        {
            return;
        }

        mUtil.Play(particle.GetComponent<ParticleSystem>());

        Started = true;
    }

    public override void updateEffect(double time)
    {
        if (!Started)
        {
            return;
        }

        if (particle == null || !particle.activeSelf)
        {
            return;
        }

        // Only Seek and Tick resources follow the global pause. With any other resource the system
        // keeps its own playback state.
        if (resource == EffectController.TimeResource.Seek || resource == EffectController.TimeResource.Tick)
        {
            if (!isPause && mResource.Time.isPause())
            {
                particle.GetComponent<ParticleSystem>().Pause();
                isPause = true;
            }
            else if (isPause && !mResource.Time.isPause())
            {
                mUtil.Play(particle.GetComponent<ParticleSystem>());
                isPause = false;
            }
        }

        // A paused ParticleSystem reports isPlaying as false, so the isPause guard keeps a paused
        // system from being treated as finished. If the window is unset or its start equals its
        // end, only the system finishing can end the effect.
        if (
            (!isPause && !particle.GetComponent<ParticleSystem>().isPlaying)
            ||
            (this.time.isSet() && this.time.start != this.time.end && this.time.end <= time)
            )
        {
            // Started is cleared so later updates return at the first check instead of touching
            // the destroyed instance.
            UnityEngine.Object.Destroy(particle.gameObject);
            if (destroy)
            {
                UnityEngine.Object.Destroy(positionTarget);
            }
            Started = false;

        }


    }
}
