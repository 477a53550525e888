/// <summary>
/// Creates a new game object carrying this component, stores the controller and parent transform,
/// then hands gameObject to mLayout.setObject with a cloned controller setting carrying ModuleName
/// and parent; the remaining hooks are empty for subclasses to override.
/// </summary>
public class GameAbilityModule : mObject {
    public GameController controller;
    public UnityEngine.Transform parent;
    public string ModuleName = "GameAbilityModule";

 public GameAbilityModule () {
}
  
    public static GameAbilityModule Initialize(UnityEngine.Transform transform, GameController controller){
        UnityEngine.GameObject @object =  new UnityEngine.GameObject ();
        GameAbilityModule rt =  @object.AddComponent<GameAbilityModule>();
        rt.controller = controller;
        rt.parent = transform;
        // Runs last because setFrame reads parent, which must already be assigned.
        rt.setFrame();
        return rt;
    }
    public virtual void setFrame(){
        mLayout.setObject (gameObject,Setting.GameCommon.Controller.clone.set (ModuleName).set(parent));
    }
    public virtual void init(){
    }
    public virtual void @set(){
    }
    public virtual void setContents(){
    }
    public virtual void setShow(){
    }
    public virtual System.Collections.IEnumerator updateProcess(){
        // The base coroutine ends at once, yielding nothing.
        yield break;
    }
}
