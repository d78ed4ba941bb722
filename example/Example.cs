/*
 * Runs the plug-in on the stubbed game and prints the Croco body's state machine names, then its
 * primary skill's sprint-cancel flag during and after a leap.
 */
#:project ../src/Plugin.csproj
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

// Awake is called by hand, since the stub's AddComponent never runs it.
new GameObject().AddComponent<ZalveRix.Main>().Awake();
var body = Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Croco/CrocoBody.prefab").WaitForCompletion();
foreach(var i in body.GetComponent<NetworkStateMachine>().stateMachines) {
  Console.WriteLine(i.customName);
}
var skills = body.GetComponent<SkillLocator>();
var leap = new EntityStates.Croco.BaseLeap { skillLocator = skills };
leap.OnEnter();
Console.WriteLine(skills.primary.skillDef.canceledFromSprinting);
leap.OnExit();
Console.WriteLine(skills.primary.skillDef.canceledFromSprinting);
