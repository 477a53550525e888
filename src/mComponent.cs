/*
 * Caches Unity assets and spawned components under string names. The load dictionary holds raw
 * prefabs from Resources, resource holds a component from the prefab or its first instance,
 * component holds live instances, and atlas2d holds sprite atlases. Loaders fill these
 * dictionaries, get and instance read them, and the delete and clear methods remove entries and
 * destroy objects. The static loadAsset coroutine attaches LoadBase components and waits until
 * each name shows up in mResource.Component.load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mComponent
{
	/// <summary>
	/// Cleared only by loadAsset after every item has arrived; nothing here sets it to true.
	/// </summary>
	public static bool loadAssetFlag;
	/// <summary>
	/// Reset at the start of loadAsset and set when a loader reports an error.
	/// </summary>
	public static bool loadAssetError = false;

	/// <summary>
	/// After loadResource this holds a component on the prefab asset itself; after loadObject it
	/// holds the component on the spawned instance, and component gets the same entry.
	/// </summary>
	public Dictionary<string, Component> resource = new Dictionary<string, Component>(64);
	public Dictionary<string, Component> component = new Dictionary<string, Component>(64);
	public Dictionary<string, Object> load = new Dictionary<string, Object>(128);
	public Dictionary<string, mAtlas> atlas2d = new Dictionary<string, mAtlas>(16);

	/// <summary>
	/// T is not used; only the name is checked.
	/// </summary>
	public bool isResource<T>(string name) where T : Component
	{
		return resource.ContainsKey(name);
	}

	public void loadResource(mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			mDefine define = item[i];
			// Entries with an empty resource path are skipped without touching any dictionary.
			if (define.resource.Length < 1)
			{
				continue;
			}
			// If the asset is missing, Load gives null and the GetComponent call on the next line
			// throws.
			load[define.name] = Resources.Load(define.resource, typeof(GameObject));
			resource[define.name] = (load[define.name] as GameObject).GetComponent(define.component);
			// Atlas prefabs have their texture passed to mLayout.SetUpTexture, matched by the
			// component name string.
			if (define.component == "UIAtlas")
			{
				mLayout.SetUpTexture(((UIAtlas)resource[define.name]).texture);
			}
		}
	}

	public T loadResource<T>(mDefine item) where T : Component
	{
		if (item.resource.Length < 1)
		{
			return null;
		}
		load[item.name] = Resources.Load(item.resource, typeof(GameObject));
		resource[item.name] = (load[item.name] as GameObject).GetComponent(item.component);
		if (item.component == "UIAtlas")
		{
			mLayout.SetUpTexture(((UIAtlas)resource[item.name]).texture);
		}
		// The cast throws if the stored component is not a T.
		return (T)resource[item.name];
	}

	public T loadResource<T>(string resource) where T : Component
	{
		return loadResource<T>(new mDefine(typeof(T).Name, resource));
	}

	public T loadResource<T>(string resource, string name) where T : Component
	{
		return loadResource<T>(new mDefine(typeof(T).Name, resource, name));
	}

	public void loadObject(mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			mDefine define = item[i];
			if (define.resource.Length < 1)
			{
				continue;
			}
			load[define.name] = Resources.Load(define.resource, typeof(GameObject));
			// Each entry spawns a new instance, parented to define.parent, or to
			// mResource.Instance.parent when that is null.
			GameObject instance = Object.Instantiate(load[define.name]) as GameObject;
			mLayout.InitGameObject(instance, define.name, define.parent == null ? mResource.Instance.parent : define.parent);
			resource[define.name] = instance.GetComponent(define.component);
			component[define.name] = resource[define.name];
		}
	}

	public T loadObject<T>(mDefine item) where T : Component
	{
		if (item.resource.Length < 1)
		{
			return null;
		}
		load[item.name] = Resources.Load(item.resource, typeof(GameObject));
		GameObject instance = Object.Instantiate(load[item.name]) as GameObject;
		mLayout.InitGameObject(instance, item.name, item.parent == null ? mResource.Instance.parent : item.parent);
		// Unlike the array version, the component is looked up by typeof(T).Name, not by
		// item.component.
		resource[item.name] = instance.GetComponent(typeof(T).Name);
		component[item.name] = resource[item.name];
		return (T)component[item.name];
	}

	public T loadObject<T>(string resource) where T : Component
	{
		return loadObject<T>(new mDefine(typeof(T).Name, resource));
	}

	public T loadObject<T>(string resource, Transform parent) where T : Component
	{
		return loadObject<T>(new mDefine(typeof(T).Name, resource, parent));
	}

	public T loadObject<T>(string resource, string name) where T : Component
	{
		return loadObject<T>(new mDefine(typeof(T).Name, resource, name));
	}

	public T loadObject<T>(string resource, string name, Transform parent) where T : Component
	{
		return loadObject<T>(new mDefine(typeof(T).Name, resource, name, parent));
	}

	/// <summary>
	/// Clones the cached component's whole GameObject and replaces component[name]; a previous
	/// instance under the same name stays in the scene but is no longer tracked. It returns null
	/// when the name was never loaded.
	/// </summary>
	public T instance<T>(string name, Transform parent) where T : Component
	{
		if (!resource.ContainsKey(name))
		{
			return null;
		}
		T created = Object.Instantiate<Component>(resource[name]) as T;
		mLayout.InitGameObject(created.gameObject, name, parent);
		component[name] = created;
		return created;
	}

	public T instance<T>(string name) where T : Component
	{
		return instance<T>(name, mResource.Instance.parent);
	}

	public T instance<T>(Transform parent) where T : Component
	{
		return instance<T>(typeof(T).Name, parent);
	}

	public T instance<T>() where T : Component
	{
		return instance<T>(typeof(T).Name, mResource.Instance.parent);
	}

	/// <summary>
	/// Only stores the prefab; getParticle instantiates it later. loadAnimation below works the
	/// same way for getAnimation.
	/// </summary>
	public void loadParticle(params mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i].resource.Length < 1)
			{
				continue;
			}
			load[item[i].name] = Resources.Load<GameObject>(item[i].resource);
		}
	}

	public void loadAnimation(mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i].resource.Length < 1)
			{
				continue;
			}
			load[item[i].name] = Resources.Load<GameObject>(item[i].resource);
		}
	}

	public void load2DAtlas(mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i].resource.Length < 1)
			{
				continue;
			}
			atlas2d[item[i].name] = mAtlas.Load(item[i].resource);
			// Every sprite's texture in the atlas goes through mLayout.SetUpTexture.
			foreach (Sprite sprite in atlas2d[item[i].name].data.Values)
			{
				mLayout.SetUpTexture(sprite.texture);
			}
		}
	}

	/// <summary>
	/// Removes a name from component, resource and load in that order, destroying the tracked
	/// instance component and unloading atlas or dynamic-font textures. atlas2d is left untouched.
	/// </summary>
	public void deleteResource(string name)
	{
		if (component.ContainsKey(name))
		{
			Object.Destroy(component[name]);
			if (component[name] != null)
			{
				component[name] = null;
			}
			component.Remove(name);
		}
		if (resource.ContainsKey(name))
		{
			// The type test is exact, so subclasses of UIAtlas or UIFont don't have their textures
			// unloaded.
			if (resource[name].GetType() == typeof(UIAtlas))
			{
				Resources.UnloadAsset(((UIAtlas)resource[name]).spriteMaterial.mainTexture);
			}
			if (resource[name].GetType() == typeof(UIFont) && ((UIFont)resource[name]).isDynamic)
			{
				Resources.UnloadAsset(((UIFont)resource[name]).dynamicFont.material.mainTexture);
			}
			if (resource[name] != null)
			{
				resource[name] = null;
			}
			resource.Remove(name);
		}
		if (load.ContainsKey(name))
		{
			if (load[name] != null)
			{
				load[name] = null;
			}
			load.Remove(name);
		}
	}

	/// <summary>
	/// Uses the GameObject's name as the key, then destroys the object itself as well.
	/// </summary>
	public void deleteResource(GameObject gameObject)
	{
		deleteResource(gameObject.name);
		Object.Destroy(gameObject);
	}

	public void deleteComponent<T>() where T : Component
	{
		deleteComponent(typeof(T).Name);
	}

	/// <summary>
	/// Touches only component, so the prefab stays cached and instance can spawn it again.
	/// </summary>
	public void deleteComponent(string name)
	{
		if (component.ContainsKey(name))
		{
			if (component[name] != null)
			{
				Object.Destroy(component[name]);
			}
			component.Remove(name);
		}
	}

	public void deleteComponent(GameObject gameObject)
	{
		deleteComponent(gameObject.name);
	}

	public void destroy(GameObject gameObject)
	{
		deleteComponent(gameObject.name);
		Object.Destroy(gameObject);
	}

	public void clearResource(params mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (string.IsNullOrEmpty(item[i].name))
			{
				continue;
			}
			deleteResource(item[i].name);
		}
	}

	/// <summary>
	/// A null or empty outer array does nothing; each group goes through the single-array overload,
	/// which skips items with a null or empty name.
	/// </summary>
	public void clearResource(params mDefine[][] clearResource)
	{
		if (clearResource != null && clearResource.Length > 0)
		{
			foreach (mDefine[] group in clearResource)
			{
				this.clearResource(group);
			}
		}
	}

	public void deleteParticle(string name)
	{
		if (load.ContainsKey(name))
		{
			if (load[name] != null)
			{
				load[name] = null;
			}
			load.Remove(name);
		}
	}

	public void clearParticle(params mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i].name.Length < 1)
			{
				continue;
			}
			deleteParticle(item[i].name);
		}
	}

	/// <summary>
	/// Disposed atlases stay in atlas2d, so getAtlas still returns them afterwards.
	/// </summary>
	public void clear2DAtlas(mDefine[] item)
	{
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i].name.Length < 1)
			{
				continue;
			}
			if (atlas2d.ContainsKey(item[i].name))
			{
				atlas2d[item[i].name].Dispose();
			}
		}
	}

	public T get<T>() where T : Component
	{
		return get<T>(typeof(T).Name);
	}

	/// <summary>
	/// A live instance wins over the prefab component with the same name; a wrong T makes the cast
	/// throw.
	/// </summary>
	public T get<T>(string name) where T : Component
	{
		if (component.ContainsKey(name))
		{
			return (T)component[name];
		}
		if (resource.ContainsKey(name))
		{
			return (T)resource[name];
		}
		return null;
	}

	public bool hasParticle(string name)
	{
		return load.ContainsKey(name) && load[name] != null;
	}

	public GameObject getParticle(string name)
	{
		if (load.ContainsKey(name) && load[name] != null)
		{
			GameObject particle = Object.Instantiate(load[name]) as GameObject;
			return particle;
		}
		return null;
	}

	/// <summary>
	/// Scales startSize on the root system and on each child system once. The root check matters
	/// because GetComponentsInChildren includes the root; for example, a root at 0.5 with size 2
	/// ends at 1.0 rather than 2.0.
	/// </summary>
	public GameObject getParticle(string name, float size)
	{
		if (load.ContainsKey(name) && load[name] != null)
		{
			GameObject particle = Object.Instantiate(load[name]) as GameObject;
			ParticleSystem rootSystem = particle.GetComponent<ParticleSystem>();
			if (rootSystem != null)
			{
				rootSystem.startSize *= size;
			}
			foreach (ParticleSystem system in particle.GetComponentsInChildren<ParticleSystem>())
			{
				if (system == null || system == rootSystem)
				{
					continue;
				}
				system.startSize *= size;
			}
			return particle;
		}
		return null;
	}

	public bool hasAnimation(string name)
	{
		return load.ContainsKey(name) && load[name] != null;
	}

	public Animation getAnimation(string name)
	{
		if (load.ContainsKey(name) && load[name] != null)
		{
			return (Object.Instantiate(load[name]) as GameObject).GetComponent<Animation>();
		}
		return null;
	}

	/// <summary>
	/// Gives the default mAtlas value when the name is absent.
	/// </summary>
	public mAtlas getAtlas(string name)
	{
		if (atlas2d.ContainsKey(name))
		{
			return atlas2d[name];
		}
		return default(mAtlas);
	}

	/// <summary>
	/// Returns null for an empty name; a null parent leaves the new object at the scene root.
	/// </summary>
	public static T CreateObject<T>(mDefine item) where T : Component
	{
		if (item.name.Length < 1)
		{
			return null;
		}
		GameObject created = new GameObject();
		created.name = item.name;
		created.transform.parent = item.parent;
		return created.AddComponent<T>();
	}

	public static T CreateObject<T>() where T : Component
	{
		return CreateObject<T>(new mDefine(typeof(T).Name, (string)null));
	}

	public static T CreateObject<T>(Transform parent) where T : Component
	{
		return CreateObject<T>(new mDefine(typeof(T).Name, (string)null, parent));
	}

	public static GameObject CreateObject(mDefine item)
	{
		if (item.name.Length < 1)
		{
			return null;
		}
		GameObject created = new GameObject();
		created.name = item.name;
		created.transform.parent = item.parent;
		return created;
	}

	public static GameObject CreateObject()
	{
		return CreateObject(new mDefine("GameObject", (string)null));
	}

	public static GameObject CreateObject(Transform parent)
	{
		return CreateObject(new mDefine("GameObject", (string)null, parent));
	}

	/// <summary>
	/// Adds one LoadBase per item to mResource.Instance.gameObject, then waits frame by frame, item
	/// by item in order, until each name appears in the shared load dictionary. If the loader being
	/// waited on reports an error, it logs the name, swaps mResource.Thread.main to the error
	/// routine, sets loadAssetError and stops, leaving loadAssetFlag unchanged.
	/// </summary>
	public static IEnumerator loadAsset(mDefine[] item, IEnumerator error)
	{
		List<LoadBase> loaders = new List<LoadBase>();
		loadAssetError = false;
		for (int i = 0; i < item.Length; i++)
		{
			loaders.Add(mResource.Instance.gameObject.AddComponent<LoadBase>().init(item[i].name, item[i].component, item[i].resource, item[i].resource, Application.persistentDataPath, mLayout.AlternativeImageType.None));
		}
		for (int i = 0; i < item.Length; i++)
		{
			while (!mResource.Component.load.ContainsKey(item[i].name))
			{
				// Only the loader for the item currently awaited is checked; errors from later
				// loaders are noticed when their turn comes.
				if (loaders[i].isError)
				{
					Debug.Log(item[i].name);
					mResource.Thread.main = error;
					loadAssetError = true;
					yield break;
				}
				yield return null;
			}
		}
		loadAssetFlag = false;
	}
}
