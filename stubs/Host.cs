// Stand-ins, from what the plug-in calls, for the mod loader, the engine, its asset loading, the host game and its hook generator.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using UnityEngine;
using RoR2;
using RoR2.Skills;
using Leap = EntityStates.Croco.BaseLeap;

namespace BepInEx {
  public class BepInPlugin : Attribute {
    public BepInPlugin(string GUID, string Name, string Version) { }
  }
  public class BaseUnityPlugin : MonoBehaviour { }
}

namespace UnityEngine {
  public class Object {
    /// <summary>
    /// Only a null reference converts to false here; in Unity a destroyed object does too.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;
  }
  public class MonoBehaviour : Object { }
  public class GameObject : Object {
    List<object> components = new();
    /// <summary>
    /// This only constructs and stores the component; Unity also attaches it and calls its Awake,
    /// which this stub never does.
    /// </summary>
    public T AddComponent<T>() where T : new() {
      var component = new T();
      components.Add(component);
      return component;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
  }
}

namespace UnityEngine.AddressableAssets {
  public class Handle<T>(T asset) {
    public T WaitForCompletion() => asset;
  }
  public static class Addressables {
    static Dictionary<object, object> catalog = Build();
    static Dictionary<object, object> Build() {
      var body = new GameObject();
      var machine = body.AddComponent<EntityStateMachine>();
      machine.customName = "Body";
      body.AddComponent<NetworkStateMachine>().stateMachines = new[] { machine };
      var primary = body.AddComponent<GenericSkill>();
      primary.skillDef = new SkillDef { canceledFromSprinting = true };
      body.AddComponent<SkillLocator>().primary = primary;
      return new() {
        ["RoR2/Base/Croco/CrocoBody.prefab"] = body,
        ["RoR2/Base/Croco/CrocoLeap.asset"] = new SkillDef { activationStateMachineName = "Body" },
        ["RoR2/Base/Croco/CrocoChainableLeap.asset"] = new SkillDef { activationStateMachineName = "Body" }
      };
    }
    /// <summary>
    /// An unknown key throws here, while Addressables reports it as a failed operation.
    /// </summary>
    public static Handle<T> LoadAssetAsync<T>(object key) => new((T)catalog[key]);
  }
}

namespace EntityStates {
  public struct SerializableEntityStateType(Type stateType) {
    public Type stateType = stateType;
  }
  public class EntityState { public SkillLocator skillLocator; }
  public class Idle : EntityState { }
}

namespace EntityStates.Croco {
  public class BaseLeap : EntityState {
    public void OnEnter() => On.EntityStates.Croco.BaseLeap.enter(this);
    public void OnExit() => On.EntityStates.Croco.BaseLeap.exit(this);
  }
}

namespace RoR2 {
  public class EntityStateMachine : MonoBehaviour {
    public string customName;
    public SerializableEntityStateType initialStateType, mainStateType;
  }
  public class NetworkStateMachine : MonoBehaviour { public EntityStateMachine[] stateMachines; }
  public class SkillLocator : MonoBehaviour { public GenericSkill primary; }
  public class GenericSkill : MonoBehaviour { public SkillDef skillDef; }
}

namespace RoR2.Skills {
  public class SkillDef {
    public string activationStateMachineName;
    public bool canceledFromSprinting;
  }
}

namespace On.EntityStates.Croco {
  public static class BaseLeap {
    public delegate void orig_OnEnter(Leap self);
    public delegate void hook_OnEnter(orig_OnEnter orig, Leap self);
    public delegate void orig_OnExit(Leap self);
    public delegate void hook_OnExit(orig_OnExit orig, Leap self);
    internal static orig_OnEnter enter = self => { };
    internal static orig_OnExit exit = self => { };
    public static event hook_OnEnter OnEnter {
      add { var orig = enter; enter = self => value(orig, self); }
      // Removing a handler throws here, unlike MonoMod's generated hook events.
      remove => throw new NotSupportedException();
    }
    public static event hook_OnExit OnExit {
      add { var orig = exit; exit = self => value(orig, self); }
      remove => throw new NotSupportedException();
    }
  }
}
