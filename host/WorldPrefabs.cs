// The world templates a Unity project keeps as prefabs: stones, terrain, loot, effects, the marker,
// the tracer and the Pandaro box meshes. Art and sound are blank placeholders; the numbers a prefab
// would hold are kept as named values at the top.
using System;
using UnityEngine;

public static class WorldPrefabs
{
	//Stone shape
	const float stoneRadius = 2.5f;
	/// <summary>
	/// The health display sits 1 unit up and 3.5 forward of the rock root, while the Stone child
	/// stays at the root's origin.
	/// </summary>
	static readonly Vector3 healthDisplayOffset = new Vector3(0f, 1f, 3.5f);

	//Ability strengths (scaled by level in the ability scripts, doubled on a Mega proc)
	const int fireDamage = 20;			//Dragon: to every living enemy
	const int waterDiminishingReturns = 2;	//Penguin: "two repeated hits"
	const int earthBonusDamage = 10;		//Cow: one turn, all allies
	const int healAmount = 30;			//Pig: other allies
	const int lightningDamage = 40;		//Panther: one random enemy
	/// <summary>
	/// Picked by id % 3, the evolution step. Orc ids 15, 16 and 17 get thresholds of 30, 100 and
	/// 250.
	/// </summary>
	static readonly int[] bloodlustThresholds = { 30, 100, 250 };	//Orc, by evolution: bloodlust at or below these hit points
	const int bloodlustBonusDamage = 20;
	const float lifestealPercent = 0.3f;	//Vampire: of its damage
	const int poisonTurns = 3;			//Mummy
	const int poisonDamagePerTurn = 10;
	const int deathPulseDamage = 60;		//Skeleton: revenge on death
	/// <summary>
	/// Ability gives ids 33–35 (mineral stones) mineralSpawns. Ids 30–32 and 36–37 get
	/// resourceSpawns.
	/// </summary>
	const int resourceSpawns = 1;			//Exp and Evolve stones: loot thrown on death
	const int mineralSpawns = 3;			//Mineral stones: mineral balls thrown on death

	//Loot worth (ItemDropController splits money into gold 500, silver 300, bronze 100)
	const int bronzeMoneyValue = 100;
	/// <summary>
	/// Silver and gold values go only to the SilverMineral and GoldMineral templates.
	/// bronzeMoneyValue goes to loot[0].
	/// </summary>
	const int silverMoneyValue = 300;
	const int goldMoneyValue = 500;
	const int itemValue = 1;				//exp, evolve, key, energy and ruby drops count one each
	const float lootRadius = 1f;
	const float lootTouchRadius = 2f;		//the tap target, larger than the body
	const float lootMass = 10f;			//a drop's 150 impulse scatters it about 7 units
	const float lootDrag = 2f;
	const float lootMarkerAlpha = 0.05f;	//MarkerFadeScript pulses up from here

	//Effects
	const float freezeSeconds = 1f;
	const float deathSeconds = 2f;
	const float hitSeconds = 0.5f;
	const float abilitySeconds = 1f;

	//Terrain: a floor under the stones (placed at the stones' height) and a wall round the board
	static readonly Vector3 floorSize = new Vector3(200f, 1f, 200f);
	/// <summary>
	/// Terrain turns these into four 1-unit-thick walls. The pair at x = ±65 is 104 long, and the
	/// pair at z = ±52 is 130 wide. Each is 10 high and centred on the floor object's origin.
	/// </summary>
	const float boardHalfWidth = 65f;
	const float boardHalfLength = 52f;
	const float wallHeight = 10f;

	/// <summary>
	/// families and familyAbilities are parallel arrays indexed by id / 3, so ids 0–29 are ten
	/// families with three evolutions each. Ghost pairs with ShadowcopyAbility.
	/// </summary>
	static readonly string[] families = { "Dragon", "Penguin", "Cow", "Pig", "Panther", "Orc", "Vampire", "Ghost", "Mummy", "Skeleton" };
	static readonly Type[] familyAbilities = { typeof(FireAbility), typeof(WaterAbility), typeof(EarthAbility), typeof(HealAbility), typeof(LightningAbility),
		typeof(BloodlustAbility), typeof(LifestealAbility), typeof(ShadowcopyAbility), typeof(PoisonAbility), typeof(ResurrectionAbility) };
	/// <summary>
	/// Each template's index here is also its typeOfResource, so index 0 (Mineral) is the money
	/// type.
	/// </summary>
	static readonly string[] lootNames = { "Mineral", "BronzeExp", "SilverExp", "GoldExp", "SilverEvo", "GoldEvo", "BronzeKey", "SilverKey", "GoldKey", "Energy", "Ruby" };
	/// <summary>
	/// The ids break down as 0–29 family stones, 30–32 Exp, 33–35 Mineral, 36–37 Evolution, 38 None
	/// and 39–41 Panda.
	/// </summary>
	const int stoneCount = 42;

	public static GameObject[] rocks;
	public static GameObject[] terrain;
	public static GameObject playerResource;
	public static GameObject[] loot;
	public static GameObject silverMoney;
	public static GameObject goldMoney;
	public static GameObject inGamePopUp;
	public static GameObject stoneFreeze;
	public static GameObject stoneDeath;
	public static GameObject hitEffect;
	public static GameObject[] pandaroMeshes;

	/// <summary>
	/// Build's order matters: inGamePopUp and the freeze and death effects are made first because
	/// Rock and Loot copy those fields into their components. loot, silverMoney and goldMoney are
	/// filled before the rock loop because Ability reads them through ResourceLoot. Moving the rock
	/// loop earlier would store null references in those components.
	/// </summary>
	public static void Build()
	{
		inGamePopUp = Engine.MakeTemplate(FloatingText());
		stoneFreeze = Engine.MakeTemplate(Effect("StoneFreeze", freezeSeconds, true));
		stoneDeath = Engine.MakeTemplate(Effect("StoneDeath", deathSeconds, true));
		hitEffect = Engine.MakeTemplate(Effect("StoneHit", hitSeconds, false));

		// Both terrain templates are identical apart from their names.
		terrain = new GameObject[2];
		for(int i = 0; i < terrain.Length; i++)
		{
			terrain[i] = Engine.MakeTemplate(Terrain("Terrain_" + i));
		}

		playerResource = Engine.MakeTemplate(new GameObject("PlayerResource"));
		playerResource.AddComponent<InGameResourceController>();

		loot = new GameObject[lootNames.Length];
		for(int i = 0; i < loot.Length; i++)
		{
			// Each template gets its own index as its type. Only Mineral carries money (100); the
			// rest count 1.
			loot[i] = Engine.MakeTemplate(Loot(lootNames[i], i, i == 0 ? bronzeMoneyValue : itemValue));
		}
		// These reuse type 0 with loot[0] and differ only in name and value (300 and 500).
		silverMoney = Engine.MakeTemplate(Loot("SilverMineral", 0, silverMoneyValue));
		goldMoney = Engine.MakeTemplate(Loot("GoldMineral", 0, goldMoneyValue));

		GameObject marker = new GameObject("Primary_Marker");
		marker.AddComponent<MeshRenderer>();
		// The marker and tracer are registered by name with Engine.RegisterResource rather than
		// kept in a field here.
		Engine.RegisterResource("Primary_Marker", Engine.MakeTemplate(marker));

		GameObject tracer = new GameObject("TracerPrefab");
		tracer.AddComponent<PhotonView>();
		tracer.AddComponent<NetworkTracerScript>();
		tracer.AddComponent<Rigidbody>().useGravity = false;
		Engine.RegisterResource("TracerPrefab", Engine.MakeTemplate(tracer));

		rocks = new GameObject[stoneCount];
		pandaroMeshes = new GameObject[stoneCount];
		// rocks and pandaroMeshes share the same index, and each mesh takes the same StoneName as
		// its rock.
		for(int i = 0; i < stoneCount; i++)
		{
			rocks[i] = Engine.MakeTemplate(Rock(i));
			pandaroMeshes[i] = Engine.MakeTemplate(PandaroMesh(StoneName(i)));
		}
	}

	public static AudioClip Clip(string name, float seconds)
	{
		// The result is a silent mono clip at 44100 Hz whose sample count is truncated: 0.5
		// seconds gives 22050 samples and 1.01 gives 44541.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	//The atlas name DescriptionScript gives the id: Dragon_0 ... Exp_0, Mineral_0, Evolution_1, None, Panda_0
	static string StoneName(int id)
	{
		// For example, id 17 gives families[5] + "_2" = "Orc_2", id 34 gives "Mineral_1", and id
		// 37 gives "Evolution_2".
		if(id < 30) return families[id / 3] + "_" + (id % 3);
		if(id < 33) return "Exp_" + (id - 30);
		if(id < 36) return "Mineral_" + (id - 33);
		if(id < 38) return "Evolution_" + (id - 35);
		if(id == 38) return "None";
		return "Panda_" + (id - 39);
	}

	static GameObject Rock(int id)
	{
		GameObject root = new GameObject(StoneName(id));

		GameObject stone = Child(root, "Stone", Vector3.zero);
		RockControllerScript rock = stone.AddComponent<RockControllerScript>();
		stone.AddComponent<MarkerScript>();
		stone.AddComponent<Rigidbody>().useGravity = false;	//the turn code freezes or frees the stone's height
		// stoneRadius also sets the floor's height in Terrain, so changing it moves the floor too.
		stone.AddComponent<SphereCollider>().radius = stoneRadius;
		stone.AddComponent<MeshRenderer>();
		rock.inGamePopUp = inGamePopUp;
		rock.stoneFreezePrefab = stoneFreeze;
		rock.stoneDeathPrefab = stoneDeath;

		GameObject display = Child(root, "HealthDisplay", healthDisplayOffset);
		display.AddComponent<HealthDisplayController>();
		GameObject bar = Child(display, "HealthBar", Vector3.zero);
		bar.AddComponent<HealthDisplayBar>();
		Child(bar, "BarSprite", Vector3.zero).AddComponent<SpriteRenderer>();
		GameObject circle = Child(display, "LevelCircle", Vector3.zero);
		circle.AddComponent<HealthDisplayCircle>();
		circle.AddComponent<SpriteRenderer>();
		Child(circle, "LevelText", Vector3.zero).AddComponent<TextMesh>();

		GameObject abilityObject = Child(root, "Ability", Vector3.zero);
		// The ability lives on its own "Ability" child rather than on the Stone object, and the
		// rock keeps a reference to it.
		rock.ability = Ability(abilityObject, id);
		return root;
	}

	static Abilities Ability(GameObject go, int id)
	{
		// Ids 30–37 are resource stones, ids 38–41 (None and Panda) get NullAbility, and ids 0–29
		// fall through to a family ability.
		if(id >= 30 && id < 38)
		{
			ResourceAbility resource = go.AddComponent<ResourceAbility>();
			resource.numOfSpawns = id >= 33 && id < 36 ? mineralSpawns : resourceSpawns;
			// The loot prefab is assigned through SceneBuilder.Set by the member name
			// "resourcePrefab" instead of a direct field write.
			SceneBuilder.Set(resource, "resourcePrefab", ResourceLoot(id));
			return resource;
		}
		if(id >= 30)
		{
			return go.AddComponent<NullAbility>();
		}
		// The component is added by Type, so the result must be cast back to Abilities. Only
		// family abilities get a particle system on the Ability child.
		Abilities ability = (Abilities)go.AddComponent(familyAbilities[id / 3]);
		Particles(go, abilitySeconds);
		// Each check tunes just the ability type it names. ShadowcopyAbility (Ghost) is given no
		// values here.
		if(ability is FireAbility) ((FireAbility)ability).damageDealtAmount = fireDamage;
		if(ability is WaterAbility) ((WaterAbility)ability).diminishingReturnsCount = waterDiminishingReturns;
		if(ability is EarthAbility) ((EarthAbility)ability).bonusDamageAmount = earthBonusDamage;
		if(ability is HealAbility) ((HealAbility)ability).healAmount = healAmount;
		if(ability is LightningAbility) ((LightningAbility)ability).damageDealthAmount = lightningDamage;
		if(ability is BloodlustAbility)
		{
			((BloodlustAbility)ability).healthThreshold = bloodlustThresholds[id % 3];
			((BloodlustAbility)ability).bonusDamageAmount = bloodlustBonusDamage;
		}
		if(ability is LifestealAbility) ((LifestealAbility)ability).lifestealPercent = lifestealPercent;
		if(ability is PoisonAbility)
		{
			((PoisonAbility)ability).numOfTurnsPoisoned = poisonTurns;
			((PoisonAbility)ability).poisonDamagePerTurn = poisonDamagePerTurn;
		}
		if(ability is ResurrectionAbility) ((ResurrectionAbility)ability).deathPulseDamage = deathPulseDamage;
		return ability;
	}

	//Exp stones throw exp loot, Mineral stones mineral balls, Evolve stones evolve loot
	static GameObject ResourceLoot(int id)
	{
		// Ids 30–32 map to loot[1..3] (BronzeExp to GoldExp), ids 33–35 to the three money
		// minerals, and ids 36 and 37 to loot[4] SilverEvo and loot[5] GoldEvo.
		if(id < 33) return loot[1 + id - 30];
		if(id == 33) return loot[0];
		if(id == 34) return silverMoney;
		if(id == 35) return goldMoney;
		return loot[4 + id - 36];
	}

	static GameObject Loot(string name, int type, int value)
	{
		GameObject root = new GameObject(name);
		ResourceObjectController resource = root.AddComponent<ResourceObjectController>();
		// The type is the lootNames index, so Mineral, SilverMineral and GoldMineral all report 0.
		resource.typeOfResource = type;
		resource.value = value;
		resource.inGamePopUp = inGamePopUp;
		Rigidbody body = root.AddComponent<Rigidbody>();
		body.mass = lootMass;
		body.drag = lootDrag;
		// The body collider (radius 1) is what the physics bounces. The Touch child's larger
		// sphere (radius 2) is a separate collider for taps.
		root.AddComponent<SphereCollider>().radius = lootRadius;

		GameObject touch = Child(root, "Touch", Vector3.zero);
		touch.AddComponent<SphereCollider>().radius = lootTouchRadius;
		touch.AddComponent<MeshRenderer>();
		touch.AddComponent<ResourceObjectTouchController>();

		GameObject marker = Child(root, "Marker", Vector3.zero);
		marker.AddComponent<MeshRenderer>().sharedMaterials[0].color = new Color(1f, 1f, 1f, lootMarkerAlpha);
		marker.AddComponent<MarkerFadeScript>();
		return root;
	}

	static GameObject Terrain(string name)
	{
		GameObject floor = new GameObject(name);
		floor.tag = "Floor";
		BoxCollider box = floor.AddComponent<BoxCollider>();
		box.size = floorSize;
		// The centre sits at -2.5 - 0.5 = -3, so the 1-unit-thick box's top face lies at -2.5.
		// That is the bottom of a stone of radius 2.5 centred at height 0.
		box.center = new Vector3(0f, -stoneRadius - floorSize.y / 2f, 0f);
		floor.AddComponent<MeshRenderer>();
		Wall(floor, new Vector3(boardHalfWidth, 0f, 0f), new Vector3(1f, wallHeight, boardHalfLength * 2f));
		Wall(floor, new Vector3(-boardHalfWidth, 0f, 0f), new Vector3(1f, wallHeight, boardHalfLength * 2f));
		Wall(floor, new Vector3(0f, 0f, boardHalfLength), new Vector3(boardHalfWidth * 2f, wallHeight, 1f));
		Wall(floor, new Vector3(0f, 0f, -boardHalfLength), new Vector3(boardHalfWidth * 2f, wallHeight, 1f));
		return floor;
	}

	static void Wall(GameObject floor, Vector3 localPosition, Vector3 size)
	{
		// Every wall child is named "Wall" and has only a collider, with no renderer.
		Child(floor, "Wall", localPosition).AddComponent<BoxCollider>().size = size;
	}

	static GameObject FloatingText()
	{
		GameObject text = new GameObject("FloatingText");
		text.AddComponent<TextMesh>();
		text.AddComponent<GUITextController>();
		return text;
	}

	static GameObject Effect(string name, float seconds, bool selfDestroy)
	{
		GameObject effect = new GameObject(name);
		Particles(effect, seconds);
		// Only the freeze and death effects get a DestroyTimer, matching their particle duration.
		// The hit effect is built without one.
		if(selfDestroy)
		{
			effect.AddComponent<DestroyTimer>().timeTillDestroy = seconds;
		}
		return effect;
	}

	static GameObject PandaroMesh(string name)
	{
		GameObject mesh = new GameObject(name);
		mesh.AddComponent<EmbodifierMeshScript>();
		mesh.AddComponent<MeshRenderer>();
		return mesh;
	}

	static ParticleSystem Particles(GameObject go, float seconds)
	{
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		particles.duration = seconds;
		return particles;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		// The position is set after parenting, so it is relative to the parent: walls sit at their
		// offsets from the floor's origin.
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}
}
