////////////////
//
//Stubbed EnemyDefensivePlayer, used to specialize defensive reactions like blocks and protects
//
////////////////
using UnityEngine;

/// <summary>
/// Base class for enemy defense. By default a hit causes no reaction.
/// </summary>
public class EnemyDefenseLogic : MonoBehaviour {
	public virtual void GotHit (GlobalValues.RunnerAttackType attackType, bool criticalHit) {
		//Pure stub class to be overriden by specialized defensive behavior
	}
}
