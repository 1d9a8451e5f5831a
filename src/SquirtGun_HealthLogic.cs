using UnityEngine;

//code to manage defeated state of squirt gun, basically just play defeated animation and do nothing else
public class SquirtGun_HealthLogic : EnemyHealthLogic 
{
	// Use this for initialization
	public override void Awake () 
	{
		base.Awake();
	}

	public override void OnEnable()
	{
		base.OnEnable();
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}

	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
	}
	
	public override void GoToDeadMode()
	{
		//disable all other logic except animation
		MonoBehaviour[] scripts = GetComponents<MonoBehaviour>();
		// Animation and shadow scripts stay enabled so the defeated animation still plays and the
		// shadow remains.
		foreach (MonoBehaviour script in scripts)
		{
			if(!(script is EnemyAnimationPlayer) && !(script is EnemyShadowLogic))
			{
				script.enabled = false;
			}
		}
		
		SquirtGun_AnimationPlayer animationPlayer = GetComponent<SquirtGun_AnimationPlayer>();
		if(animationPlayer)
		{
			animationPlayer.RequestCrossfade(SquirtGun_AnimationPlayer.SquirtGunAnimationType.SquirtGunDefeated, false);
		}
	}
}
