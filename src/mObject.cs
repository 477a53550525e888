/*
 * Base behaviour that caches its own GameObject and Transform behind properties, records when it
 * is destroyed, and gives its instance ID as a string.
 */
using UnityEngine;

public class mObject : MonoBehaviour
{

    protected int I = 0;
    protected int Limit = 1000;

    [HideInInspector]
    public bool Started;
    [HideInInspector]
    public bool Destroid;

    private GameObject cObj;
    private Transform cTfm;

    /// <summary>
    /// The getter fills the cache on first use. The setter can replace it with any object, which
    /// later reads then return.
    /// </summary>
    public GameObject cachedGameObject
    {
        get
        {
            if (cObj == null)
            {
                cObj = this.gameObject;
            }
            return cObj;
        }
        set
        {
            cObj = value;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (cTfm == null)
            {
                cTfm = transform;
            }
            return cTfm;
        }
        set
        {
            cTfm = value;
        }
    }

    /// <summary>
    /// Each null check reads the getter, which already fills the cache, so both caches are set by
    /// the end of Awake.
    /// </summary>
    void Awake()
    {
        if (cachedGameObject != null)
        {
            cachedGameObject = this.gameObject;
        }
        if (cachedTransform != null)
        {
            cachedTransform = transform;
        }
    }

    /// <summary>
    /// Builds a string from GetInstanceID, which differs between live objects.
    /// </summary>
    public string getThisID()
    {
        return "" + GetInstanceID();
    }

    /// <summary>
    /// Destroid is set here so other code can still check the flag after Unity destroys the object.
    /// </summary>
    void OnDestroy()
    {
        Destroid = true;
    }

}
