// The six bosses, loaded by name (Resources.Load) by the battle manager, with their projectiles, sprays,
// puddles, shadows and effects; the VS screens loaded by VS_Manager; and, for the Main level's builder, the
// battle parts of the HUD and the runner's critical attack cameras. Clips are blank placeholders that carry
// the animation events the scripts wait for.
using UnityEngine;
using Object = UnityEngine.Object;

public static class Bosses
{
	/// <summary>
	/// BattleManagerLogic.enemyPrefabResourceNames: in the order of UserDataManager.GetUnlockedBioTypeForBoss.
	/// </summary>
	public static readonly string[] ResourceNames =
	{
		"Boss_SquirtGun", "Boss_PizzaGuy", "Boss_Carriage", "Boss_TruckHelicopter", "Boss_FoodTruck", "Boss_FinalBoss",
	};

	/// <summary>
	/// VS_Manager.enemyVsScreenResourceName, in the same order.
	/// </summary>
	public static readonly string[] VsScreenNames =
	{
		"VS_SquirtGun", "VS_PizzaGuy", "VS_Carriage", "VS_TruckHelicopter", "VS_FoodTruck", "VS_FinalBoss",
	};

	// Where the runner stands in battle (the bosses' sprays and jets reach it there).
	const float runnerX = 0f;

	// The battle camera for a boss that stands at x 7 (the truck, the food truck, the final boss): as far back
	// as the food truck's attack camera, so that the boss, its health bar and the runner are on the screen.
	static readonly Vector3 farCameraPosition = new Vector3(2.5f, 1.15f, -17f);

	public static void Register()
	{
		Engine.Build(delegate
		{
			GameObject squirtGun = Build.Prefab(SquirtGun());
			GameObject pizzaGuy = Build.Prefab(PizzaGuy());
			GameObject carriage = Build.Prefab(Carriage());
			GameObject truck = Build.Prefab(TruckHelicopter());
			GameObject foodTruck = Build.Prefab(FoodTruck());
			GameObject finalBoss = Build.Prefab(FinalBoss(squirtGun, pizzaGuy, carriage, truck, foodTruck));
			GameObject[] bosses = { squirtGun, pizzaGuy, carriage, truck, foodTruck, finalBoss };
			for (int i = 0; i < bosses.Length; i++)
			{
				Engine.RegisterResource(ResourceNames[i], bosses[i]);
				Engine.RegisterResource(VsScreenNames[i], Build.Prefab(VsScreen(VsScreenNames[i])).GetComponent<VS_Screen>());
			}
		});
	}

	#region shared parts
	static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Build.Obj(name, parent ? parent.transform : null);
		go.transform.localPosition = localPosition;
		return go;
	}

	static AnimationEvent Event(float time, string function, int intParameter)
	{
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.time = time;
		animationEvent.functionName = function;
		animationEvent.intParameter = intParameter;
		return animationEvent;
	}

	/// <summary>
	/// An Animation holding the clips; the first is its default clip.
	/// </summary>
	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
		{
			animation.AddClip(clip, clip.name);
		}
		animation.clip = clips[0];
		return animation;
	}

	static AnimationClip Clip(string name, float length, params object[] events)
	{
		return Build.Clip(name, length, WrapMode.Once, events);
	}

	/// <summary>
	/// A trigger box, with a kinematic Rigidbody so that it meets the runner's and the enemy's colliders.
	/// </summary>
	static BoxCollider Trigger(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = center;
		box.size = size;
		go.AddComponent<Rigidbody>().isKinematic = true;
		return box;
	}

	static PhysicsDelegate TriggerChild(GameObject parent, string name, Vector3 center, Vector3 size)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		Trigger(go, center, size);
		return go.AddComponent<PhysicsDelegate>();
	}

	/// <summary>
	/// A pooled effect that despawns itself when its clip ends.
	/// </summary>
	static GameObject Effect(string name, float length)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		GameObject art = Obj(name + "_Anim", go, Vector3.zero);
		Anim(art, Clip(name, length));
		go.AddComponent<SpawnPoolObject>().animationObject = art;
		go.AddComponent<KillObjectWhenAnimEnd>();
		return Build.Prefab(go);
	}

	static GameObject Effect(string name)
	{
		return Effect(name, 0.5f);
	}

	/// <summary>
	/// A spray (water, champagne, sauce) from where it is spawned to past the runner's place, as a band at
	/// the given height (relative to the spawn point); it plays its clip and goes back to its pool.
	/// </summary>
	static GameObject Spray(string name, float height)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		Trigger(go, new Vector3(-4.5f, height, 0f), new Vector3(9f, 0.4f, 1f));
		Anim(go, Clip(name, 0.4f));
		go.AddComponent<SpawnPoolObject>();
		go.AddComponent<KillObjectWhenAnimEnd>();
		return go;
	}

	/// <summary>
	/// A puddle on the ground that runs from where it is spawned to past the runner's place, as long as a
	/// spray lasts.
	/// </summary>
	static GameObject GroundPuddle(string name)
	{
		GameObject go = Obj(name, null, new Vector3(0f, 0.05f, 0f));
		Trigger(go, new Vector3(-4.5f, 0f, 0f), new Vector3(9f, 0.1f, 1f));
		GameObject art = Obj(name + "_Anim", go, Vector3.zero);
		Anim(art, Clip(name, 0.4f));
		go.AddComponent<SpawnPoolObject>().animationObject = art;
		go.AddComponent<KillObjectWhenAnimEnd>();
		return go;
	}

	/// <summary>
	/// A projectile's art: a child with a looping placeholder clip and a renderer.
	/// </summary>
	static GameObject Art(GameObject parent, string clipName)
	{
		GameObject art = Obj("Art", parent, Vector3.zero);
		Anim(art, Build.Clip(clipName, 1f, WrapMode.Loop));
		art.AddComponent<MeshRenderer>();
		return art;
	}

	/// <summary>
	/// What a thrown thing leaves where it lands: a pooled prefab with its art.
	/// </summary>
	static T GroundHit<T>(string name) where T : Component
	{
		GameObject go = Obj(name, null, Vector3.zero);
		Art(go, name);
		go.AddComponent<SpawnPoolObject>();
		return Build.Prefab(go.AddComponent<T>());
	}

	static ProjectileShadowProjector Shadow(string name)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		go.AddComponent<Projector>();
		ProjectileShadowProjector shadow = go.AddComponent<ProjectileShadowProjector>();
		return Build.Prefab(shadow);
	}

	static FallingProjectileShadowProjector FallingShadow(string name)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		go.AddComponent<Projector>();
		Obj("ShadowPlane", go, Vector3.zero).AddComponent<FallingProjectileShadowPlane>();
		FallingProjectileShadowProjector shadow = go.AddComponent<FallingProjectileShadowProjector>();
		return Build.Prefab(shadow);
	}

	static PizzaShadowProjector PizzaShadow()
	{
		GameObject go = Obj("PizzaShadowProjector", null, Vector3.zero);
		go.AddComponent<Projector>();
		Obj("ShadowPlane", go, Vector3.zero).AddComponent<PizzaShadowPlane>();
		PizzaShadowProjector shadow = go.AddComponent<PizzaShadowProjector>();
		return Build.Prefab(shadow);
	}

	/// <summary>
	/// The boss's root: its Animation, the battle info, its bio, a trigger tagged Enemy
	/// where the runner's attacks land, the health bar's anchor and the enemy's shadow.
	/// </summary>
	static GameObject BossRoot(string name, EnemyBattleManagerInfo.BossType bossType, UserDataManager.UnlockedBioType bioType,
		params AnimationClip[] clips)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		go.layer = LayerMask.NameToLayer(GlobalValues.enemyLayerName);
		Anim(go, clips);
		go.AddComponent<EnemyBattleManagerInfo>().bossType = bossType;
		go.AddComponent<UnlockCharacterBio>().bioType = bioType;
		GameObject damageArea = Obj("DamageArea", go, Vector3.zero);
		damageArea.tag = GlobalValues.enemyTag;
		damageArea.layer = go.layer;
		Trigger(damageArea, new Vector3(0f, 1f, 0f), new Vector3(1.2f, 2f, 1f));
		Obj("HealthUI_Position", go, new Vector3(0f, 2.4f, 0f));
		GameObject shadow = Obj("Shadow", go, new Vector3(0f, 3f, 0f));
		EnemyShadowLogic shadowLogic = go.AddComponent<EnemyShadowLogic>();
		shadowLogic.transformToFollow = go.transform;
		shadowLogic.shadowProjector = shadow.AddComponent<Projector>();
		return go;
	}

	static GameObject Child(GameObject boss, string name)
	{
		foreach (Transform t in boss.GetComponentsInChildren<Transform>())
		{
			if (t.name == name)
			{
				return t.gameObject;
			}
		}
		return null;
	}
	#endregion

	#region squirt gun
	static GameObject SquirtGun()
	{
		GameObject go = BossRoot("Boss_SquirtGun", EnemyBattleManagerInfo.BossType.SquirtGun, UserDataManager.UnlockedBioType.SquirtGun,
			Build.Clip("Run_Duplicated", 0.8f, WrapMode.Loop),
			Clip("Takehit_Hat_Duplicated", 0.4f),
			Clip("Takehit_Stomp_Duplicated", 0.6f),
			Clip("Dash_All_Duplicated", 2.5f, 0.1f, "AnimationEvent_SetDashFront", 1.2f, "AnimationEvent_SetDashBack"),
			Clip("Squirt_Start_Duplicated", 0.5f),
			Clip("Squirt_Up_Duplicated", 1f, 0.3f, "FireSquirtHighPrefab"),
			Clip("Squirt_Down_Duplicated", 1f, 0.3f, "FireSquirtLowPrefab"),
			Clip("Squirt_End_Duplicated", 0.5f),
			Clip("Defeated_Start_Duplicated", 1.5f));
		Obj("Bip01", go, new Vector3(0f, 1f, 0f));
		GameObject gunFx = Obj("GunFx", go, new Vector3(-0.5f, 1f, 0f));
		GameObject dashBone = Obj("DashAttackBone", go, new Vector3(-0.3f, 1f, 0f));

		go.AddComponent<SquirtGun_AnimationPlayer>();
		SquirtGun_GunAttack gun = go.AddComponent<SquirtGun_GunAttack>();
		gun.gunFxTransform = gunFx.transform;
		gun.highGunAttackPrefab = Jet("SquirtGun_HighSquirt", 0.3f, Effect("SquirtGun_WaterSplash"));
		gun.lowGunAttackPrefab = Jet("SquirtGun_LowSquirt", -0.7f, Effect("SquirtGun_WaterSplashLow"));
		gun.lowGunAttackPuddlePrefab = Puddle();
		SquirtGun_AttackLogic attack = go.AddComponent<SquirtGun_AttackLogic>();
		attack.healthUI_Position = Child(go, "HealthUI_Position");
		attack.dashAttackColliderAttachBone = dashBone.transform;
		attack.hitEffectDashFrontPrefab = Effect("SquirtGun_DashHitFront");
		attack.hitEffectDashBackPrefab = Effect("SquirtGun_DashHitBack");
		go.AddComponent<SquirtGun_DefenseLogic>().damageAreaCollider = Child(go, "DamageArea").GetComponent<Collider>();
		go.AddComponent<SquirtGun_HealthLogic>();
		// The dash runs through the runner's place twice: front, then back.
		BossArtPasses dash = go.AddComponent<BossArtPasses>();
		dash.clips = go.GetComponent<Animation>();
		dash.part = dashBone.transform;
		dash.passClips = new string[] { "Dash_All_Duplicated", "Dash_All_Duplicated" };
		dash.passFrom = new float[] { 0.3f, 0.7f };
		dash.passTo = new float[] { 0.4f, 0.8f };
		dash.passPositions = new Vector3[] { new Vector3(runnerX, 0.9f, 0f), new Vector3(runnerX, 0.9f, 0f) };
		return go;
	}

	/// <summary>
	/// A water jet from the gun to past the runner, at the given height above the gun's.
	/// </summary>
	static GameObject Jet(string name, float height, GameObject splash)
	{
		GameObject go = Spray(name, height);
		go.AddComponent<SquirtGun_GunEffectCollider>().waterSplashPrefab = splash;
		return Build.Prefab(go);
	}

	static GameObject Puddle()
	{
		GameObject go = GroundPuddle("SquirtGun_WaterPuddle");
		SquirtGun_WaterPuddle puddle = go.AddComponent<SquirtGun_WaterPuddle>();
		puddle.hitEffectPrefab = Effect("SquirtGun_PuddleHit");
		puddle.splatEffectPrefab = Effect("SquirtGun_PuddleSplat");
		return Build.Prefab(go);
	}
	#endregion

	#region pizza guy
	static GameObject PizzaGuy()
	{
		GameObject go = BossRoot("Boss_PizzaGuy", EnemyBattleManagerInfo.BossType.PizzaGuy, UserDataManager.UnlockedBioType.PizzaGuy,
			Build.Clip("Idle_Duplicated", 1f, WrapMode.Loop),
			Clip("TakeHit_Hat_Duplicated", 0.4f),
			Clip("TakeHit_Dash_Duplicated", 0.6f),
			Clip("TakeHit_Stomp_Duplicated", 0.6f),
			Clip("Attack_Throw_Start_Duplicated", 0.5f),
			Clip("Attack_Throw_Toss_Duplicated", 1f, 0.2f, "AnimationEvent_SpawnPizzaHigh", 0.5f, "AnimationEvent_ThrowPizzaHigh"),
			Clip("Attack_Throw_Roll_Duplicated", 1f, 0.2f, "AnimationEvent_SpawnPizzaLow", 0.5f, "AnimationEvent_ThrowPizzaLow"),
			Clip("Attack_Throw_End_Duplicated", 0.5f),
			Clip("Attack_SuperToss_Duplicated", 2f, 0.2f, "AnimationEvent_SpawnPizzaSuperThrow", 0.5f, "AnimationEvent_ThrowPizzaSuperThrow",
				1f, "AnimationEvent_SpawnPizzaSuperThrow", 1.3f, "AnimationEvent_ThrowPizzaSuperThrow"),
			Clip("TakeHit_Defeated_Duplicated", 1.5f));
		GameObject hand = Obj("PizzaAttachBone", go, new Vector3(-0.4f, 1.3f, 0f));

		go.AddComponent<PizzaGuyAnimationPlayer>();
		PizzaShadowProjector shadow = PizzaShadow();
		GameObject trail = Effect("Pizza_SauceTrail", 1f);
		PizzaGuyThrowAttack thrower = go.AddComponent<PizzaGuyThrowAttack>();
		thrower.pizzaAttachBone = hand.transform;
		thrower.highThrowAttackPrefab = Pizza("PizzaGuy_Pizza", shadow, trail);
		thrower.lowThrowAttackPrefab = Pizza("PizzaGuy_RollingPizza", shadow, trail);
		PizzaGuySuperThrowAttack superThrower = go.AddComponent<PizzaGuySuperThrowAttack>();
		// The super throw is thrown from over the head, above where a dodge takes the runner.
		superThrower.pizzaAttachBone = Obj("SuperThrowAttachBone", go, new Vector3(-0.4f, 2.3f, 0f)).transform;
		superThrower.pizzaPrefab = SuperThrowPizza(shadow, trail);
		go.AddComponent<PizzaGuyAttackLogic>().healthUI_Position = Child(go, "HealthUI_Position");
		go.AddComponent<PizzaGuyDefenseLogic>();
		go.AddComponent<PizzaGuyHealthLogic>();
		return go;
	}

	static GameObject Pizza(string name, PizzaShadowProjector shadow, GameObject trail)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		Art(go, name);
		TriggerChild(go, "Collider", Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f));
		PizzaGuyPizza pizza = go.AddComponent<PizzaGuyPizza>();
		pizza.pizzaShadowProjectorPrefab = shadow;
		pizza.pizzaSauceTrailPrefab = trail;
		pizza.hitEffectPrefab = Effect(name + "_Hit");
		pizza.hitSplashEffectPrefab = Effect(name + "_Splash");
		return Build.Prefab(go);
	}

	static PizzaGuySuperThrowPizza SuperThrowPizza(PizzaShadowProjector shadow, GameObject trail)
	{
		GameObject go = Obj("PizzaGuy_SuperThrowPizza", null, Vector3.zero);
		Art(go, "PizzaGuy_SuperThrowPizza");
		go.AddComponent<SpawnPoolObject>();
		Trigger(go, Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f));
		PizzaGuySuperThrowPizza pizza = go.AddComponent<PizzaGuySuperThrowPizza>();
		// Thrown up steeply, out of the runner's reach until it drops: just behind or just ahead of the
		// runner, as the food truck's bottles and pretzel do, so that a dodge forward or back clears it.
		pizza.initialYSpeed = 8f;
		pizza.leftDropInitialPosition = new Vector3(runnerX - 0.45f, 5f, 0f);
		pizza.rightDropInitialPosition = new Vector3(runnerX + 0.45f, 5f, 0f);
		pizza.pizzaShadowProjectorPrefab = shadow;
		pizza.pizzaSauceTrailPrefab = trail;
		pizza.hitEffectFrontPrefab = Effect("PizzaGuy_SuperThrowHitFront");
		pizza.hitEffectBackPrefab = Effect("PizzaGuy_SuperThrowHitBack");
		pizza.hitSplashEffectPrefab = Effect("PizzaGuy_SuperThrowSplash");
		pizza.groundHitPizzaPrefab = GroundHit<PizzaGuyGroundHit>("PizzaGuy_GroundHitPizza");
		pizza.groundHitPizzaPrefab.pizzaShadowProjectorPrefab = shadow;
		return Build.Prefab(pizza);
	}
	#endregion

	#region carriage
	static GameObject Carriage()
	{
		GameObject go = BossRoot("Boss_Carriage", EnemyBattleManagerInfo.BossType.Carriage, UserDataManager.UnlockedBioType.Carriage,
			Build.Clip("Idle_Duplicated", 1f, WrapMode.Loop),
			Clip("TakeHit_Hat_Duplicated", 0.4f),
			Clip("TakeHit_Dash_Duplicated", 0.6f),
			Clip("TakeHit_Stomp_Duplicated", 0.6f),
			Clip("FlowerCake_Start_Duplicated", 0.5f),
			Clip("FlowerCake_Flower_Duplicated", 1f, 0.2f, "AnimationEvent_SpawnFlower", 0.5f, "AnimationEvent_ThrowFlower"),
			Clip("FlowerCake_Cake_Duplicated", 1f, 0.2f, "AnimationEvent_SpawnCake", 0.5f, "AnimationEvent_ThrowCake"),
			Build.Clip("FlowerCake_Loop_Duplicated", 1f, WrapMode.Loop),
			Clip("FlowerCake_End_Duplicated", 0.5f),
			Clip("ChampBouquet_Start_Duplicated", 0.5f),
			Clip("ChampBouquet_Champagne_Duplicated", 1.5f, 0.2f, "AnimationEvent_SpawnChampagne", 0.5f, "AnimationEvent_FireChampagne",
				1.2f, "AnimationEvent_DespawnChampagne"),
			Clip("ChampBouquet_BouquetToss_Duplicated", 1f, 0.2f, "AnimationEvent_SpawnBouquet", 0.5f, "AnimationEvent_ThrowBouquet"),
			Build.Clip("ChampBouquet_Loop_Duplicated", 1f, WrapMode.Loop),
			// Long enough for the last bouquet to come down before the runner's turn.
			Clip("ChampBouquet_End_Duplicated", 3f),
			Clip("TakeHit_Defeated_Duplicated", 1.5f));
		GameObject hand = Obj("AttachBone", go, new Vector3(-0.4f, 1.3f, 0f));

		go.AddComponent<CarriageAnimationPlayer>();
		ProjectileShadowProjector shadow = Shadow("ProjectileShadowProjector");
		FallingProjectileShadowProjector fallingShadow = FallingShadow("FallingProjectileShadowProjector");
		CarriageFlowerCakeAttack flowerCake = go.AddComponent<CarriageFlowerCakeAttack>();
		flowerCake.attachBone = hand.transform;
		flowerCake.flowerAttackPrefab = Flower(shadow);
		flowerCake.cakeAttackPrefab = Cake(shadow);
		CarriageChampBouquetAttack champBouquet = go.AddComponent<CarriageChampBouquetAttack>();
		champBouquet.attachBone = hand.transform;
		champBouquet.champagneAttackPrefab = Champagne();
		champBouquet.bouquetAttackPrefab = Bouquet(fallingShadow);
		go.AddComponent<CarriageAttackLogic>().healthUI_Position = Child(go, "HealthUI_Position");
		go.AddComponent<CarriageDefenseLogic>();
		go.AddComponent<CarriageHealthLogic>();
		return go;
	}

	static GameObject Flower(ProjectileShadowProjector shadow)
	{
		GameObject go = Obj("Carriage_Flower", null, Vector3.zero);
		Art(go, "Carriage_Flower");
		TriggerChild(go, "Collider", Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f));
		CarriageFlower flower = go.AddComponent<CarriageFlower>();
		flower.shadowProjectorPrefab = shadow;
		flower.pedalTrailPrefab = Effect("Carriage_PetalTrail", 1f);
		flower.hitEffectPrefab = Effect("Carriage_FlowerHit");
		flower.hitPetalExplosionEffectPrefab = Effect("Carriage_PetalExplosion");
		return Build.Prefab(go);
	}

	static GameObject Cake(ProjectileShadowProjector shadow)
	{
		GameObject go = Obj("Carriage_Cake", null, Vector3.zero);
		GameObject original = Obj("OriginalCake", go, Vector3.zero);
		Trigger(original, Vector3.zero, new Vector3(0.5f, 0.4f, 0.5f));
		original.AddComponent<PhysicsDelegate>();
		GameObject smashed = Obj("SmashedCake", go, Vector3.zero);
		Trigger(smashed, new Vector3(0f, 0.2f, 0f), new Vector3(0.7f, 0.4f, 0.7f));
		smashed.AddComponent<PhysicsDelegate>();
		Anim(smashed, Clip("Carriage_CakeSmashed", 0.5f));
		GameObject smushed = Obj("SmushedCake", go, Vector3.zero);
		Anim(smushed, Clip("Carriage_CakeSmushed", 0.5f));
		CarriageCake cake = go.AddComponent<CarriageCake>();
		// It slides on the level's floor (its top at y -0.3): the cake's collider reaches into it.
		cake.groundPosition = -0.15f;
		cake.originalCake = original;
		cake.smashedCake = smashed;
		cake.smushedCake = smushed;
		cake.shadowProjectorPrefab = shadow;
		cake.hitEffectPrefab = Effect("Carriage_CakeHit");
		cake.hitSplatterEffectPrefab = Effect("Carriage_CakeSplatter");
		return Build.Prefab(go);
	}

	static GameObject Champagne()
	{
		GameObject spray = Spray("Carriage_ChampagneSpray", 0f);
		spray.AddComponent<CarriageChampagneCollider>().champagneSplashPrefab = Effect("Carriage_ChampagneSplash");
		Build.Prefab(spray);

		GameObject go = Obj("Carriage_Champagne", null, Vector3.zero);
		Art(go, "Carriage_Champagne");
		CarriageChampagne champagne = go.AddComponent<CarriageChampagne>();
		champagne.fxSpawnTransform = Obj("FxSpawn", go, new Vector3(-0.3f, 0f, 0f)).transform;
		champagne.champagneAttackPrefab = spray;
		return Build.Prefab(go);
	}

	static GameObject Bouquet(FallingProjectileShadowProjector shadow)
	{
		CarriageBouquetGroundHit groundHit = GroundHit<CarriageBouquetGroundHit>("Carriage_GroundHitBouquet");
		groundHit.shadowProjectorPrefab = shadow;

		GameObject go = Obj("Carriage_Bouquet", null, Vector3.zero);
		Art(go, "Carriage_Bouquet");
		TriggerChild(go, "Collider", Vector3.zero, new Vector3(0.5f, 0.4f, 0.5f));
		CarriageBouquet bouquet = go.AddComponent<CarriageBouquet>();
		bouquet.shadowProjectorPrefab = shadow;
		bouquet.hitEffectFrontPrefab = Effect("Carriage_BouquetHitFront");
		bouquet.hitEffectBackPrefab = Effect("Carriage_BouquetHitBack");
		bouquet.hitPetalExplosionEffectPrefab = Effect("Carriage_BouquetPetals");
		bouquet.pedalTrailPrefab = Effect("Carriage_BouquetTrail", 1f);
		bouquet.groundHitBouquetPrefab = groundHit;
		return Build.Prefab(go);
	}
	#endregion

	#region truck and helicopter
	static AnimationClip[] TruckClips(params object[] attackEvents)
	{
		return new AnimationClip[]
		{
			Build.Clip("Idle_Duplicated", 1f, WrapMode.Loop),
			Clip("TakeHit_Hat_Duplicated", 0.4f),
			Clip("TakeHit_Dash_Duplicated", 0.6f),
			Clip("TakeHit_Stomp_Duplicated", 0.6f),
			Clip("Back_Forward_Duplicated", 2f, attackEvents),
			Clip("Forward_Back_Duplicated", 2f, attackEvents),
			Clip("Jump_Slide_Duplicated", 2f, attackEvents),
			Clip("Slide_Jump_Duplicated", 2f, attackEvents),
			Clip("TakeHit_Defeated_Duplicated", 1.5f),
		};
	}

	static GameObject TruckHelicopter()
	{
		GameObject go = BossRoot("Boss_TruckHelicopter", EnemyBattleManagerInfo.BossType.TruckHelicopter,
			UserDataManager.UnlockedBioType.Helicopter, TruckClips());
		go.GetComponent<EnemyBattleManagerInfo>().cameraPositionAtStart = farCameraPosition;
		go.AddComponent<TruckAnimationPlayer>();
		go.AddComponent<TruckHelicopterManager>().helicopterPrefab = Helicopter();
		TruckBackForwardAttack backForward = go.AddComponent<TruckBackForwardAttack>();
		backForward.hitEffectFrontPrefab = Effect("Helicopter_HitFront");
		backForward.hitEffectBackPrefab = Effect("Helicopter_HitBack");
		TruckJumpSlideAttack jumpSlide = go.AddComponent<TruckJumpSlideAttack>();
		jumpSlide.hitEffectFrontPrefab = backForward.hitEffectFrontPrefab;
		jumpSlide.hitEffectBackPrefab = backForward.hitEffectBackPrefab;
		go.AddComponent<TruckAttackLogic>().healthUI_Position = Child(go, "HealthUI_Position");
		go.AddComponent<TruckDefenseLogic>();
		go.AddComponent<TruckHealthLogic>();
		return go;
	}

	/// <summary>
	/// The helicopter flies over the runner in its attacks: its body's trigger covers the runner's lane.
	/// </summary>
	static GameObject Helicopter()
	{
		GameObject go = Obj("Helicopter", null, Vector3.zero);
		Anim(go, TruckClips(0.5f, "AnimationEvent_AttackingFront", 1.2f, "AnimationEvent_AttackingBack"));
		go.AddComponent<HelicoperAnimationEventDelegate>();
		HelicopterAnimationPlayer player = go.AddComponent<HelicopterAnimationPlayer>();
		player.hitLocationBone = Obj("HitLocation", go, new Vector3(0f, 1.5f, 0f)).transform;
		GameObject body = TriggerChild(go, "Body", Vector3.zero, new Vector3(1f, 0.5f, 1f)).gameObject;
		body.transform.localPosition = new Vector3(0f, 2f, 0f);
		// Each attack sweeps through the runner's place twice: low (jumped over), high (slid under) or
		// at mid height (dodged).
		BossArtPasses passes = go.AddComponent<BossArtPasses>();
		passes.clips = go.GetComponent<Animation>();
		passes.part = body.transform;
		passes.passClips = new string[] { "Jump_Slide_Duplicated", "Jump_Slide_Duplicated", "Slide_Jump_Duplicated", "Slide_Jump_Duplicated",
			"Back_Forward_Duplicated", "Back_Forward_Duplicated", "Forward_Back_Duplicated", "Forward_Back_Duplicated" };
		passes.passFrom = new float[] { 0.25f, 0.65f, 0.25f, 0.65f, 0.25f, 0.65f, 0.25f, 0.65f };
		passes.passTo = new float[] { 0.35f, 0.75f, 0.35f, 0.75f, 0.35f, 0.75f, 0.35f, 0.75f };
		Vector3 low = new Vector3(runnerX, 0.3f, 0f);
		Vector3 high = new Vector3(runnerX, 1.5f, 0f);
		Vector3 middle = new Vector3(runnerX, 0.9f, 0f);
		passes.passPositions = new Vector3[] { low, high, high, low, middle, middle, middle, middle };
		return Build.Prefab(go);
	}
	#endregion

	#region food truck
	static GameObject FoodTruck()
	{
		GameObject go = BossRoot("Boss_FoodTruck", EnemyBattleManagerInfo.BossType.FoodTruck, UserDataManager.UnlockedBioType.FoodTruck,
			Build.Clip("Idle_Duplicated", 1f, WrapMode.Loop),
			Clip("TakeHit_Hat_Duplicated", 0.4f),
			Clip("TakeHit_Dash_Duplicated", 0.6f),
			// Each thrown bottle comes down (about 2.2 s after the throw) before the next thing to dodge.
			Clip("SauceAttack_Duplicated", 9f,
				0.2f, "AnimationEvent_SpawnKetchup", 0.6f, "AnimationEvent_SprayKetchupUp", 1.4f, "AnimationEvent_SprayKetchupDown",
				2.2f, "AnimationEvent_ThrowKetchup", 2.8f, "AnimationEvent_DespawnKetchup",
				4.8f, "AnimationEvent_SpawnMustard", 5.2f, "AnimationEvent_SprayMustardUp", 6f, "AnimationEvent_SprayMustardDown",
				6.8f, "AnimationEvent_ThrowMustard", 7.4f, "AnimationEvent_DespawnMustard"),
			Clip("FoodAttack_Duplicated", 4.5f,
				0.2f, "AnimationEvent_SpawnHotDog", 0.6f, "AnimationEvent_ThrowHotDog",
				1.6f, "AnimationEvent_SpawnIceCream", 2f, "AnimationEvent_ThrowIceCream",
				3f, "AnimationEvent_SpawnPretzel", 3.4f, "AnimationEvent_ThrowPretzel"),
			Clip("TakeHit_Defeated_Duplicated", 1.5f));
		go.GetComponent<EnemyBattleManagerInfo>().cameraPositionAtStart = farCameraPosition;
		// The hand reaches out of the truck's window, clear of its hit box: the hot dog goes at the first
		// trigger it meets.
		GameObject hand = Obj("AttachBone", go, new Vector3(-1f, 1.3f, 0f));

		go.AddComponent<FoodTruckAnimationPlayer>();
		ProjectileShadowProjector shadow = Shadow("FoodShadowProjector");
		FallingProjectileShadowProjector fallingShadow = FallingShadow("FoodFallingShadowProjector");
		FoodTruckSauceAttack sauce = go.AddComponent<FoodTruckSauceAttack>();
		sauce.attachBone = hand.transform;
		sauce.ketchupAttackPrefab = Ketchup(fallingShadow);
		sauce.mustardAttackPrefab = Mustard(fallingShadow);
		FoodTruckFoodAttack food = go.AddComponent<FoodTruckFoodAttack>();
		food.attachBone = hand.transform;
		food.hotDogAttackPrefab = HotDog(shadow);
		food.iceCreamAttackPrefab = IceCream(shadow);
		food.pretzelAttackPrefab = Pretzel(fallingShadow);
		go.AddComponent<FoodTruckAttackLogic>().healthUI_Position = Child(go, "HealthUI_Position");
		go.AddComponent<FoodTruckDefenseLogic>();
		go.AddComponent<FoodTruckHealthLogic>();
		return go;
	}

	static FoodTruckKetchup Ketchup(FallingProjectileShadowProjector shadow)
	{
		GameObject go = Obj("FoodTruck_Ketchup", null, Vector3.zero);
		Art(go, "FoodTruck_Ketchup");
		Trigger(go, Vector3.zero, new Vector3(0.3f, 0.5f, 0.3f));
		FoodTruckKetchup ketchup = go.AddComponent<FoodTruckKetchup>();
		ketchup.fxSpawnTransform = Obj("FxSpawn", go, new Vector3(-0.2f, 0f, 0f)).transform;
		GameObject splash = Effect("FoodTruck_KetchupSplash");
		GameObject sprayUp = Spray("FoodTruck_KetchupSpray", 0f);
		sprayUp.AddComponent<FoodTruckKetchupCollider>().ketchupSplashPrefab = splash;
		ketchup.ketchupSprayAttackPrefab = Build.Prefab(sprayUp);
		GameObject sprayDown = Spray("FoodTruck_KetchupSprayDown", -1f);
		sprayDown.AddComponent<FoodTruckKetchupCollider>().ketchupSplashPrefab = splash;
		ketchup.ketchupSprayDownAttackPrefab = Build.Prefab(sprayDown);
		GameObject puddleObject = GroundPuddle("FoodTruck_KetchupPuddle");
		FoodTruckKetchupPuddle puddle = puddleObject.AddComponent<FoodTruckKetchupPuddle>();
		puddle.hitEffectPrefab = Effect("FoodTruck_KetchupPuddleHit");
		puddle.splatEffectPrefab = Effect("FoodTruck_KetchupPuddleSplat");
		ketchup.ketchupPuddlePrefab = Build.Prefab(puddle);
		ketchup.shadowProjectorPrefab = shadow;
		return Build.Prefab(ketchup);
	}

	static FoodTruckMustard Mustard(FallingProjectileShadowProjector shadow)
	{
		GameObject go = Obj("FoodTruck_Mustard", null, Vector3.zero);
		Art(go, "FoodTruck_Mustard");
		TriggerChild(go, "Collider", Vector3.zero, new Vector3(0.3f, 0.5f, 0.3f));
		FoodTruckMustard mustard = go.AddComponent<FoodTruckMustard>();
		mustard.fxSpawnTransform = Obj("FxSpawn", go, new Vector3(-0.2f, 0f, 0f)).transform;
		GameObject splash = Effect("FoodTruck_MustardSplash");
		GameObject sprayUp = Spray("FoodTruck_MustardSpray", 0f);
		sprayUp.AddComponent<FoodTruckMustardCollider>().mustardSplashPrefab = splash;
		mustard.mustardSprayAttackPrefab = Build.Prefab(sprayUp);
		GameObject sprayDown = Spray("FoodTruck_MustardSprayDown", -1f);
		sprayDown.AddComponent<FoodTruckMustardCollider>().mustardSplashPrefab = splash;
		mustard.mustardSprayDownAttackPrefab = Build.Prefab(sprayDown);
		GameObject puddleObject = GroundPuddle("FoodTruck_MustardPuddle");
		FoodTruckMustardPuddle puddle = puddleObject.AddComponent<FoodTruckMustardPuddle>();
		puddle.hitEffectPrefab = Effect("FoodTruck_MustardPuddleHit");
		puddle.splatEffectPrefab = Effect("FoodTruck_MustardPuddleSplat");
		mustard.mustardPuddlePrefab = Build.Prefab(puddle);
		mustard.shadowProjectorPrefab = shadow;
		mustard.hitEffectFrontPrefab = Effect("FoodTruck_MustardHitFront");
		mustard.hitEffectBackPrefab = Effect("FoodTruck_MustardHitBack");
		mustard.groundHitMustardBottlePrefab = GroundHit<FoodTruckMustardGroundHit>("FoodTruck_GroundHitMustard");
		mustard.groundHitMustardBottlePrefab.shadowProjectorPrefab = shadow;
		return Build.Prefab(mustard);
	}

	static FoodTruckHotDog HotDog(ProjectileShadowProjector shadow)
	{
		GameObject go = Obj("FoodTruck_HotDog", null, Vector3.zero);
		Art(go, "FoodTruck_HotDog");
		TriggerChild(go, "Collider", Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f));
		FoodTruckHotDog hotDog = go.AddComponent<FoodTruckHotDog>();
		hotDog.shadowProjectorPrefab = shadow;
		hotDog.hitEffectPrefab = Effect("FoodTruck_HotDogHit");
		return Build.Prefab(hotDog);
	}

	static FoodTruckIceCream IceCream(ProjectileShadowProjector shadow)
	{
		GameObject go = Obj("FoodTruck_IceCream", null, Vector3.zero);
		GameObject original = Obj("OriginalIceCream", go, Vector3.zero);
		Trigger(original, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f));
		original.AddComponent<PhysicsDelegate>();
		GameObject smushed = Obj("SmushedIceCream", go, Vector3.zero);
		Trigger(smushed, new Vector3(0f, 0.2f, 0f), new Vector3(0.7f, 0.4f, 0.7f));
		smushed.AddComponent<PhysicsDelegate>();
		Anim(smushed, Clip("FoodTruck_IceCreamSmushed", 0.5f));
		FoodTruckIceCream iceCream = go.AddComponent<FoodTruckIceCream>();
		// It slides on the level's floor (its top at y -0.3): the ice cream's collider reaches into it.
		iceCream.groundPosition = -0.15f;
		iceCream.originalIceCream = original;
		iceCream.smushedIceCream = smushed;
		iceCream.shadowProjectorPrefab = shadow;
		iceCream.hitEffectPrefab = Effect("FoodTruck_IceCreamHit");
		iceCream.splatEffectPrefab = Effect("FoodTruck_IceCreamSplat");
		return Build.Prefab(iceCream);
	}

	static FoodTruckPretzel Pretzel(FallingProjectileShadowProjector shadow)
	{
		GameObject go = Obj("FoodTruck_Pretzel", null, Vector3.zero);
		Art(go, "FoodTruck_Pretzel");
		TriggerChild(go, "Collider", Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f));
		FoodTruckPretzel pretzel = go.AddComponent<FoodTruckPretzel>();
		pretzel.shadowProjectorPrefab = shadow;
		pretzel.hitEffectFrontPrefab = Effect("FoodTruck_PretzelHitFront");
		pretzel.hitEffectBackPrefab = Effect("FoodTruck_PretzelHitBack");
		pretzel.groundHitPretzelPrefab = GroundHit<FoodTruckPretzelHitGround>("FoodTruck_GroundHitPretzel");
		pretzel.groundHitPretzelPrefab.shadowProjectorPrefab = shadow;
		return Build.Prefab(pretzel);
	}
	#endregion

	#region final boss
	/// <summary>
	/// The final boss brings the five other bosses as its minions and orders them to attack in turn.
	/// </summary>
	static GameObject FinalBoss(params GameObject[] minions)
	{
		GameObject go = BossRoot("Boss_FinalBoss", EnemyBattleManagerInfo.BossType.FinalBoss, UserDataManager.UnlockedBioType.FinalBoss,
			Build.Clip("Idle_Down_Duplicated", 1f, WrapMode.Loop),
			Build.Clip("Idle_Up_Duplicated", 1f, WrapMode.Loop),
			Clip("Down_To_Up_Duplicated", 1f),
			Clip("Up_To_Down_Duplicated", 1f),
			Clip("TakeHit_Hat_Duplicated", 0.4f),
			Clip("TakeHit_Dash_Duplicated", 0.6f),
			Clip("TakeHit_Stomp_Duplicated", 0.6f),
			Clip("TakeHit_Defeated_Duplicated", 1.5f));
		go.GetComponent<EnemyBattleManagerInfo>().cameraPositionAtStart = farCameraPosition;
		go.AddComponent<FinalBossAnimationPlayer>();
		FinalBossAttackLogic attack = go.AddComponent<FinalBossAttackLogic>();
		attack.healthUI_Position = Child(go, "HealthUI_Position");
		attack.minionsPrefabs = new EnemyAttackLogic[minions.Length];
		for (int i = 0; i < minions.Length; i++)
		{
			attack.minionsPrefabs[i] = minions[i].GetComponent<EnemyAttackLogic>();
		}
		attack.idleDownAudioSource = go.AddComponent<AudioSource>();
		attack.idleUpAudioSource = Obj("IdleUpAudio", go, Vector3.zero).AddComponent<AudioSource>();
		go.AddComponent<FinalBossDefenseLogic>();
		go.AddComponent<FinalBossHealthLogic>();
		return go;
	}
	#endregion

	#region VS screens
	static GameObject VsScreen(string name)
	{
		GameObject go = Obj(name, null, Vector3.zero);
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material((Shader)null);
		VS_Screen screen = go.AddComponent<VS_Screen>();
		screen.vsBg = VsPart("VS_Background", go, atlas, new Vector3(0f, 0f, 0f));
		screen.vsCenter = VsPart("VS_Center", go, atlas, new Vector3(0f, 0f, 0f));
		screen.vsGirl = VsPart("VS_Runner", go, atlas, new Vector3(-600f, 0f, 0f));
		screen.vsEnemy = VsPart("VS_" + name.Substring(3), go, atlas, new Vector3(600f, 0f, 0f));
		GameObject lines = VsPart("VS_ActionLines", go, atlas, Vector3.zero);
		lines.AddComponent<VS_ActionLines>();
		return go;
	}

	/// <summary>
	/// A sprite that slides in from its side to the centre when the screen shows.
	/// </summary>
	static GameObject VsPart(string name, GameObject parent, UIAtlas atlas, Vector3 from)
	{
		UISprite sprite = Build.Sprite(name, parent.transform, name);
		sprite.atlas = atlas;
		if (from != Vector3.zero)
		{
			TweenPosition tween = sprite.gameObject.AddComponent<TweenPosition>();
			tween.from = from;
			tween.to = Vector3.zero;
			tween.duration = 0.3f;
		}
		return sprite.gameObject;
	}
	#endregion

	#region battle parts of the Main level
	/// <summary>
	/// PrefabContainer.enemyAttackSphereColliderDelegate: the collider an enemy's dash carries.
	/// </summary>
	static PhysicsDelegate EnemyAttackSphereCollider()
	{
		GameObject go = Obj("EnemyAttackSphereCollider", null, Vector3.zero);
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<FollowTransform>();
		PhysicsDelegate physicsDelegate = go.AddComponent<PhysicsDelegate>();
		return Build.Prefab(physicsDelegate);
	}

	/// <summary>
	/// The battle parts of the HUD under parent (the HUD's root, whose layer they take), given to the
	/// HUD's SetHudGlobalPointers: the boss's health bar, the attack buttons, the
	/// max damage popup, the throw, dash and stomp minigames and the VS screen holder.
	/// </summary>
	public static void BuildBattleHud(Transform parent, SetHudGlobalPointers hud)
	{
		UISlider healthBar = Build.Add<UISlider>("EnemyHealthBar", parent);
		healthBar.transform.localPosition = new Vector3(0f, 250f, 0f);
		UIFilledSprite trail = Build.Add<UIFilledSprite>("EnemyHealthBarTrail", healthBar.transform);
		trail.spriteName = "EnemyHealthBarTrail";
		healthBar.foreground = trail.transform;
		UIFilledSprite target = Build.Add<UIFilledSprite>("EnemyHealthBarFill", healthBar.transform);
		target.spriteName = "EnemyHealthBarFill";
		healthBar.gameObject.AddComponent<UIRelativePositionToTarget>();
		hud.enemyHealthBar = healthBar;
		hud.enemyHealthTargetBar = target;
		hud.chooseAttackButtons = AttackButtons(parent);
		hud.maxDamagePopup = Build.Add<MaxDamagePopup>("MaxDamagePopup", parent);
		Build.Sprite("MaxDamageBanner", hud.maxDamagePopup.transform, "MaxDamage");
		hud.maxDamagePopup.multiplierLabel = Build.Label("MaxDamageLabel", hud.maxDamagePopup.transform, "");
		hud.throwAttackMinigame = Build.Add<UIThrowMinigame>("ThrowMinigame", parent);
		Build.Sprite("ThrowMinigameHat", hud.throwAttackMinigame.transform, "ThrowHat");
		hud.throwAttackMinigame.throwCountLabel = Build.Label("ThrowCount", hud.throwAttackMinigame.transform, "");
		hud.dashAttackMinigame = DashMinigame(parent);
		hud.stompAttackMinigame = StompMinigame(parent);
		hud.vsManager = Build.Add<VS_Manager>("VS_Holder", parent);
		hud.vsManager.enemyVsScreenResourceName = VsScreenNames;
		// The HUD's camera is orthographic, as NGUI's is: the minigames cast rays through it at their
		// zones, which sit in front of it.
		parent.GetComponentInChildren<Camera>().orthographic = true;
	}

	static ChooseAttackButtons AttackButtons(Transform parent)
	{
		ChooseAttackButtons buttons = Build.Add<ChooseAttackButtons>("AttackButtons", parent);
		buttons.throwButton = AttackButton("ThrowButton", buttons.transform, GlobalValues.RunnerAttackType.RunnerAttackTypeThrow);
		buttons.dashButton = AttackButton("DashButton", buttons.transform, GlobalValues.RunnerAttackType.RunnerAttackTypeDash);
		buttons.stompButton = AttackButton("StompButton", buttons.transform, GlobalValues.RunnerAttackType.RunnerAttackTypeStomp);
		buttons.restButton = AttackButton("RestButton", buttons.transform, GlobalValues.RunnerAttackType.RunnerAttackTypeRest);
		buttons.throwDisabledButton = DisabledButton("ThrowButtonDisabled", buttons.transform);
		buttons.dashDisabledButton = DisabledButton("DashButtonDisabled", buttons.transform);
		buttons.stompDisabledButton = DisabledButton("StompButtonDisabled", buttons.transform);
		buttons.restButtonDisabled = Build.Sprite("RestButtonDisabled", buttons.transform, "RestButtonDisabled");
		GameObject background = Build.Sprite("AttackButtonsBackground", buttons.transform, "AttackButtonsBackground").gameObject;
		buttons.objectToActivateAtStart = new GameObject[] { background };
		return buttons;
	}

	static UIImageButton DisabledButton(string name, Transform parent)
	{
		return Build.Sprite(name, parent, name).gameObject.AddComponent<UIImageButton>();
	}

	static UIImageButton AttackButton(string name, Transform parent, GlobalValues.RunnerAttackType attackType)
	{
		GameObject go = Build.Button(name, parent);
		go.AddComponent<ChooseAttackButtonHandler>().attackType = attackType;
		return go.AddComponent<UIImageButton>();
	}

	/// <summary>
	/// The dash minigame: a thumb that moves right at 50 a second past three zones, each 50 wide (a second
	/// of the thumb's run, two seconds apart) with a critical middle 10 wide.
	/// </summary>
	static UIDashAttackMinigame DashMinigame(Transform parent)
	{
		UIDashAttackMinigame minigame = Build.Add<UIDashAttackMinigame>("DashMinigame", parent);
		Build.Sprite("DashMinigameBar", minigame.transform, "DashBar");
		minigame.thumbSprite = Build.Sprite("DashThumb", minigame.transform, "DashThumb");
		minigame.thumbSprite.transform.localScale = new Vector3(10f, 30f, 1f);
		minigame.hitZoneArray = new UIDashAttackHitZone[3];
		minigame.thumbMarkerArray = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			UIDashAttackHitZone zone = Build.Add<UIDashAttackHitZone>("DashZone" + (i + 1), minigame.transform);
			zone.transform.localPosition = new Vector3(65f + 100f * i, 0f, 0f);
			zone.safeHitCollider = ZoneBox(zone.gameObject, "DashZoneSafe", 50f);
			zone.criticalHitCollider = ZoneBox(zone.gameObject, "DashZoneCritical", 10f);
			minigame.hitZoneArray[i] = zone;
			minigame.thumbMarkerArray[i] = Build.Sprite("DashMarker" + (i + 1), minigame.transform, "DashMarker");
		}
		minigame.transform.localPosition = new Vector3(-150f, -200f, 1f);
		return minigame;
	}

	static BoxCollider ZoneBox(GameObject zone, string name, float width)
	{
		UISprite sprite = Build.Sprite(name, zone.transform, name);
		sprite.transform.localPosition = Vector3.zero;
		BoxCollider box = sprite.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(width, 60f, 1f);
		return box;
	}

	/// <summary>
	/// The stomp minigame: taps push the bar (100 long) up against its pull; its zone is 60 to 90, the
	/// critical part 72 to 78.
	/// </summary>
	static UIStompAttackMinigame StompMinigame(Transform parent)
	{
		UIStompAttackMinigame minigame = Build.Add<UIStompAttackMinigame>("StompMinigame", parent);
		minigame.progressBarIncreasePerPress = 1f;
		minigame.maxProgressBarSpeed = 1f;
		UISlider bar = Build.Add<UISlider>("StompBar", minigame.transform);
		bar.fullSize = new Vector2(100f, 20f);
		bar.foreground = Build.Sprite("StompBarFill", bar.transform, "StompBarFill").transform;
		minigame.thumbSprite = Build.Sprite("StompThumb", bar.transform, "StompThumb");
		bar.thumb = minigame.thumbSprite.transform;
		bar.sliderValue = 0f;
		minigame.progressBar = bar;
		UIStompAttackHitZone zone = Build.Add<UIStompAttackHitZone>("StompZone", bar.transform);
		zone.transform.localPosition = new Vector3(75f, 0f, 0f);
		zone.safeHitCollider = ZoneBox(zone.gameObject, "StompZoneSafe", 30f);
		zone.criticalHitCollider = ZoneBox(zone.gameObject, "StompZoneCritical", 6f);
		minigame.hitZone = zone;
		minigame.transform.localPosition = new Vector3(-50f, -200f, 1f);
		return minigame;
	}

	/// <summary>
	/// The rest of the battle in the level: the comic panel under the comic camera, the battle background
	/// under the battle camera, the enemy's dash collider in the prefab container, and the runner's attacks.
	/// </summary>
	public static void BuildBattleLevel(Camera comicCamera, GameObject runner)
	{
		GameObject comicPanel = Build.Obj("ComicPanel", comicCamera.transform);
		comicPanel.AddComponent<UIPanel>();
		comicPanel.AddComponent<ComicsPanel>();
		foreach (BackgroundViewLogic view in Object.FindObjectsOfType(typeof(BackgroundViewLogic)))
		{
			BuildBattleBackground(view.Battle_2D_Camera.transform);
		}
		foreach (PrefabContainer prefabs in Object.FindObjectsOfType(typeof(PrefabContainer)))
		{
			prefabs.enemyAttackSphereColliderDelegate = EnemyAttackSphereCollider();
		}
		BuildRunnerAttacks(runner);
	}

	/// <summary>
	/// The battle's fade and victory banner, on an interface root under the battle camera: the background
	/// view turns the camera, and with it these, on for the battles only. The fade and the banner come
	/// before BattleBackground, whose OnEnable hides them once the camera's activation has reached them.
	/// </summary>
	static void BuildBattleBackground(Transform battleCamera)
	{
		GameObject root = Build.Obj("BattleUI", battleCamera);
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		UITexture fade = Build.Add<UITexture>("BattleFade", root.transform);
		GameObject banner = Build.Sprite("VictoryBanner", root.transform, "Victory").gameObject;
		BattleBackground background = Build.Add<BattleBackground>("BattleBackground", root.transform);
		background.fadeTexture = fade;
		background.victoryTextObject = banner;
	}

	/// <summary>
	/// The runner's battle attacks: its hat projectiles, the critical throw's hat, the dash and stomp
	/// cameras, and the stomp's slow motion.
	/// </summary>
	static void BuildRunnerAttacks(GameObject runner)
	{
		Runner_Attack_Minigame_Throw thrower = runner.GetComponent<Runner_Attack_Minigame_Throw>();
		thrower.normalHatProjectilePrefab = NormalHat();
		thrower.criticalHatProjectilePrefab = CriticalHat(runner.transform.position + Vector3.up);
		runner.GetComponent<Runner_Attack_Minigame_Dash>().criticalDashAttackCameraPrefab = DashCamera();
		Runner_Attack_Minigame_Stomp stomper = runner.GetComponent<Runner_Attack_Minigame_Stomp>();
		stomper.stompCameraPrefab = StompCamera();
		// The dash attack's clip lands the blow halfway.
		AnimationClip dashAttack = runner.GetComponent<Animation>()["Dash_Attack_Duplicated"].clip;
		dashAttack.AddEvent(Event(dashAttack.length / 2f, "AnimationEvent_DashAttackHit", 0));
		stomper.timeScaleValueAnim = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.3f, 0.3f), new Keyframe(3f, 0.3f),
			new Keyframe(3.5f, 1f));
	}

	static Transform NormalHat()
	{
		GameObject go = Obj("HatProjectile", null, Vector3.zero);
		Trigger(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
		Obj("HatMesh", go, Vector3.zero).AddComponent<MeshRenderer>();
		go.AddComponent<NormalHatProjectile>().hitEffectPrefab = Effect("HatHit").transform;
		return Build.Prefab(go.transform);
	}

	static Transform CriticalHat(Vector3 position)
	{
		GameObject go = Obj("CriticalHatThrow", null, position);
		GameObject hat = Obj("CriticalHat", go, Vector3.zero);
		Trigger(hat, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
		Anim(hat, Build.Clip("Attack_Throw_Critical", 1f, WrapMode.Loop), Clip("Attack_Throw_Hit_Critical", 0.5f));
		hat.AddComponent<MeshRenderer>();
		hat.AddComponent<MessageOnTriggerEnter>();
		Critical_Trow_Attack attack = go.AddComponent<Critical_Trow_Attack>();
		attack.hatTransform = hat.transform;
		attack.initialCameraLocalPositionDelta = new Vector3(-0.5f, 0.3f, -1.5f);
		return Build.Prefab(go.transform);
	}

	/// <summary>
	/// The critical dash's camera: its clip waits at each zone until that zone is hit.
	/// </summary>
	static CriticalDashAttack DashCamera()
	{
		GameObject go = Obj("CriticalDashCamera", null, new Vector3(1.95f, 1.15f, -9.75f));
		GameObject animated = Obj("CameraAnim", go, Vector3.zero);
		animated.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		AnimationClip clip = Clip("CriticalDash_Camera", 3f, 2.6f, "AnimationEvent_UseEnemyCameraDelta",
			2.9f, "AnimationEvent_DoNotUseEnemyCameraDelta");
		clip.AddEvent(Event(1f, "AnimationEvent_PauseAnimUntilNextZoneHit", 1));
		clip.AddEvent(Event(2f, "AnimationEvent_PauseAnimUntilNextZoneHit", 2));
		Anim(animated, clip);
		CriticalDashAttack attack = go.AddComponent<CriticalDashAttack>();
		animated.AddComponent<CriticalDashAttack_AnimEvent>().criticalDashAttackParent = attack;
		return Build.Prefab(attack);
	}

	static Transform StompCamera()
	{
		GameObject go = Obj("CriticalStompCamera", null, new Vector3(1.95f, 2f, -8f));
		GameObject animated = Obj("CameraAnim", go, Vector3.zero);
		animated.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		Anim(animated, Clip("CriticalStomp_Camera", 2f, 0.1f, "AnimationEvent_FadeOutEnemyBar", 0.4f, "AnimationEvent_HideEnemyRender",
			1.6f, "AnimationEvent_UnhideEnemyRender", 1.8f, "AnimationEvent_FadeInEnemyBar"));
		animated.AddComponent<CriticalStompAttack_AnimEvent>();
		go.AddComponent<Critical_Stomp_Attack>();
		return Build.Prefab(go.transform);
	}
	#endregion
}

/// <summary>
/// Placeholder for a boss's art: its clips are blank, so this puts a part of the boss (a bone carrying a
/// collider) where the animated model would take it while a clip plays: during each pass (a clip and a
/// span of its normalized time) at that pass's world position, else back at its rest place.
/// </summary>
public class BossArtPasses : MonoBehaviour
{
	public Animation clips;
	public Transform part;
	public string[] passClips;
	public float[] passFrom;
	public float[] passTo;
	public Vector3[] passPositions;

	Vector3 restPosition;

	void Awake()
	{
		restPosition = part.localPosition;
	}

	// An animated part moves in the frame's animation step, before any LateUpdate (a follower's too): here
	// in Update, to the time that step takes the clip to.
	void Update()
	{
		for (int i = 0; i < passClips.Length; i++)
		{
			AnimationState state = clips[passClips[i]];
			if (state == null || !state.enabled)
			{
				continue;
			}
			float time = (state.time + Time.deltaTime * state.speed) / state.length;
			if (time >= passFrom[i] && time <= passTo[i])
			{
				part.position = passPositions[i];
				return;
			}
		}
		part.localPosition = restPosition;
	}
}
