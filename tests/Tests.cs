/*
 * Checks the plug-in's setup: a second Awake must add no duplicate state machines, both leap
 * skills must run on Leap, and a leap must clear the primary's sprint-cancel flag until it exits.
 * The catalog is static, so both tests share one body and its skill defs.
 */
using System.Linq;
using EntityStates.Croco;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

public class Tests {
  static T Load<T>(string key) => Addressables.LoadAssetAsync<T>("RoR2/Base/Croco/" + key).WaitForCompletion();

  [Fact]
  public void AwakeAddsMachinesOnce() {
    var main = new GameObject().AddComponent<ZalveRix.Main>();
    main.Awake();
    main.Awake();
    var list = Load<GameObject>("CrocoBody.prefab").GetComponent<NetworkStateMachine>().stateMachines;
    Assert.Equal(new[] { "Body", "Leap", "Neurotoxin" }, list.Select(i => i.customName));
    Assert.Equal("Leap", Load<SkillDef>("CrocoLeap.asset").activationStateMachineName);
    Assert.Equal("Leap", Load<SkillDef>("CrocoChainableLeap.asset").activationStateMachineName);
  }

  [Fact]
  public void LeapLiftsSprintCancelling() {
    new GameObject().AddComponent<ZalveRix.Main>().Awake();
    var skills = Load<GameObject>("CrocoBody.prefab").GetComponent<SkillLocator>();
    var leap = new BaseLeap { skillLocator = skills };
    leap.OnEnter();
    Assert.False(skills.primary.skillDef.canceledFromSprinting);
    leap.OnExit();
    Assert.True(skills.primary.skillDef.canceledFromSprinting);
    // Starting from false shows that exit restores the value seen at enter rather than forcing
    // true.
    skills.primary.skillDef.canceledFromSprinting = false;
    leap.OnEnter();
    leap.OnExit();
    Assert.False(skills.primary.skillDef.canceledFromSprinting);
    // A leap with no skill locator must enter and exit without throwing.
    leap = new BaseLeap();
    leap.OnEnter();
    leap.OnExit();
  }
}
