/*
 * Lazily loads a fixed set of prefabs from Resources and offers helpers that spawn copies of them.
 * Each property checks only its own cached field, but a null there makes load() fetch all ten
 * assets again, so the first access of any property fills every field at once. A path with no
 * asset leaves its field null, and each later access of that property calls load() again.
 */
using UnityEngine;

public class Mifab {
	/// <summary>
	/// Cached prefab references, filled only by load(); Unity's null test also treats a destroyed
	/// object as null, which sends the getter back to load().
	/// </summary>
	private static GameObject s_colorCrystal;
	private static GameObject s_healthPickUp;
	private static GameObject s_exclamationMark;
	private static GameObject s_playerSounds;
	private static GameObject s_explosionEffect;
	private static GameObject s_aoeEffect;
	private static GameObject s_explosionEffectMini;
	private static GameObject s_enemySpawnEffect;
	private static GameObject s_CombatPlaythrough;
	private static GameObject s_Levels;

	public static GameObject ColorCrystal {
		get {
			if (s_colorCrystal == null)
				load();
			
			return s_colorCrystal;
		}
	}

	public static GameObject HealthPickUp {
		get {
			if (s_healthPickUp == null)
				load();
			
			return s_healthPickUp;
		}
	}

	public static GameObject ExclamationMark {
		get {
			if (s_exclamationMark == null)
				load();
			
			return s_exclamationMark;
		}
	}

	public static GameObject PlayerSounds {
		get {
			if (s_playerSounds == null)
				load();
			
			return s_playerSounds;
		}
	}

	public static GameObject ExplosionEffect {
		get {
			if (s_explosionEffect == null)
				load();
			
			return s_explosionEffect;
		}
	}

	public static GameObject AoeEffect {
		get {
			if (s_aoeEffect == null)
				load();
			
			return s_aoeEffect;
		}
	}

	public static GameObject ExplosionEffectMini {
		get {
			if (s_explosionEffectMini == null)
				load();
			
			return s_explosionEffectMini;
		}
	}

	public static GameObject EnemySpawnEffect {
		get {
			if (s_enemySpawnEffect == null)
				load();
			
			return s_enemySpawnEffect;
		}
	}

	public static GameObject CombatPlaythrough {
		get {
			if (s_CombatPlaythrough == null)
				load();
			
			return s_CombatPlaythrough;
		}
	}

	public static GameObject Levels {
		get {
			if (s_Levels == null)
				load();
			
			return s_Levels;
		}
	}
	/// <summary>
	/// Overwrites all ten fields on each call; Resources.Load with typeof(GameObject) and the as
	/// cast give null when no GameObject exists at that path.
	/// </summary>
	private static void load() {
		s_colorCrystal 			= Resources.Load("ColorCrystal", typeof(GameObject)) as GameObject;
		s_exclamationMark 		= Resources.Load("ExclamationMark", typeof(GameObject)) as GameObject;
		s_playerSounds 			= Resources.Load("PlayerSounds", typeof(GameObject)) as GameObject;

		s_explosionEffect 		= Resources.Load("psBombExplode_Resource", typeof(GameObject)) as GameObject;
		s_explosionEffectMini	= Resources.Load("psExplosionMini_Resource", typeof(GameObject)) as GameObject;
		s_enemySpawnEffect		= Resources.Load("psEnemyDrop_Resource", typeof(GameObject)) as GameObject;
		s_healthPickUp 			= Resources.Load("HealthPickUp", typeof(GameObject)) as GameObject;
		s_aoeEffect 			= Resources.Load("AoeEffect", typeof(GameObject)) as GameObject;

		s_CombatPlaythrough 	= Resources.Load("CombatPlaythrough", typeof(GameObject)) as GameObject;
		s_Levels				= Resources.Load("Levels", typeof(GameObject)) as GameObject;
	}
	/// <summary>
	/// Places the copy at the transform's world position with identity rotation; the transform's
	/// rotation and parent are not applied.
	/// </summary>
	public static GameObject instantiate(GameObject _gobj, Transform _trans) {
		return Object.Instantiate(_gobj, _trans.position, Quaternion.identity) as GameObject;
	}

	public static GameObject instantiate(GameObject _gobj, Vector3 _v3Pos, bool _bRandomRotation = false) {
		Quaternion _quaternion = Quaternion.identity;
		// Random.rotation gives a new random orientation for each spawn.
		if (_bRandomRotation) {
			_quaternion = Random.rotation;
		}
		return Object.Instantiate(_gobj, _v3Pos, _quaternion) as GameObject;
	}
}
