/*
 * Adds two idle-started entity state machines, "Leap" and "Neurotoxin", to the Croco body prefab
 * at load and lists both in its network state machine. Both leap skills are moved onto the "Leap"
 * machine. Hooks on BaseLeap enter and exit keep the primary skill from being cancelled by
 * sprinting while any leap runs. The shared leaping dictionary counts these leaps per skill.
 */
using BepInEx;
using EntityStates;
using EntityStates.Croco;
using RoR2;
using RoR2.Skills;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace ZalveRix {
  [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
  public class Main : BaseUnityPlugin {
    public const string PluginGUID = PluginAuthor + "." + PluginName;
    public const string PluginAuthor = "VELREZO";
    public const string PluginName = "LeapSkills";
    public const string PluginVersion = "1.0.1";
    /// <summary>
    /// Holds, per primary SkillDef, how many running leaps have cleared its canceledFromSprinting
    /// flag; a key is only added when a leap lifted that flag.
    /// </summary>
    private Dictionary<SkillDef, int> leaping = new Dictionary<SkillDef, int>();
    public void Awake() {
      var body = Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Croco/CrocoBody.prefab").WaitForCompletion();
      foreach(var i in body.GetComponents<EntityStateMachine>()) {
        // A prefab that already has a "Leap" machine makes Awake return before any change, so no
        // machines or hooks are added.
        if(i.customName == "Leap") return;
      }
      var leapmachine = body.AddComponent<EntityStateMachine>();
      leapmachine.customName = "Leap";
      leapmachine.initialStateType = new SerializableEntityStateType(typeof(Idle));
      leapmachine.mainStateType = new SerializableEntityStateType(typeof(Idle));
      var leap = Addressables.LoadAssetAsync<SkillDef>("RoR2/Base/Croco/CrocoLeap.asset").WaitForCompletion();
      leap.activationStateMachineName = "Leap";
      var chain = Addressables.LoadAssetAsync<SkillDef>("RoR2/Base/Croco/CrocoChainableLeap.asset").WaitForCompletion();
      chain.activationStateMachineName = "Leap";
      var venommachine = body.AddComponent<EntityStateMachine>();
      venommachine.customName = "Neurotoxin";
      venommachine.initialStateType = new SerializableEntityStateType(typeof(Idle));
      venommachine.mainStateType = new SerializableEntityStateType(typeof(Idle));
      var networkmachine = body.GetComponent<NetworkStateMachine>();
      // Grows the array by two and fills the last two slots: leap at Length - 2, neurotoxin at
      // Length - 1.
      Array.Resize(ref networkmachine.stateMachines, networkmachine.stateMachines.Length + 2);
      networkmachine.stateMachines[networkmachine.stateMachines.Length - 2] = leapmachine;
      networkmachine.stateMachines[networkmachine.stateMachines.Length - 1] = venommachine;
      On.EntityStates.Croco.BaseLeap.OnEnter += BaseLeap_OnEnter;
      On.EntityStates.Croco.BaseLeap.OnExit += BaseLeap_OnExit;
    }
    private void BaseLeap_OnExit(On.EntityStates.Croco.BaseLeap.orig_OnExit orig, EntityStates.Croco.BaseLeap self) {
      var skills = self.skillLocator;
      if (skills) {
        var primary = skills.primary;
        // Restores sprint cancelling only for a skill whose flag a leap lifted, once the last such
        // leap ends.
        if (primary && leaping.GetValueOrDefault(primary.skillDef) > 0 && --leaping[primary.skillDef] == 0) {
          primary.skillDef.canceledFromSprinting = true;
        }
      }
      orig(self);
    }

    private void BaseLeap_OnEnter(On.EntityStates.Croco.BaseLeap.orig_OnEnter orig, EntityStates.Croco.BaseLeap self) {
      var skills = self.skillLocator;
      if (skills) {
        var primary = skills.primary;
        // An already-raised count also qualifies, so overlapping leaps each add one: two leaps
        // count 1 then 2, and only the second exit, reaching 0, sets the flag back. A skill whose
        // flag was false before any leap is left alone.
        if (primary && (primary.skillDef.canceledFromSprinting || leaping.GetValueOrDefault(primary.skillDef) > 0)) {
          primary.skillDef.canceledFromSprinting = false;
          leaping[primary.skillDef] = leaping.GetValueOrDefault(primary.skillDef) + 1;
        }
      }
      orig(self);
    }
  }
}
