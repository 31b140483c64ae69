/*
 * Builds small scenes around one GameZone and checks its queries and the combat that runs through
 * it. The scenes cover cover choice for enemies and for the player, range and nearest-enemy
 * searches, delayed facts, dropped ammo clips, a proximity mine, and a spawned two-phase turret.
 * Every test gets a fresh engine, a zone and a Mission. The helpers place components on new
 * objects at given positions and yaws. Humans join the zone's enemies unless told otherwise, and
 * Gunner builds a player whose one weapon has a given damage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZoneTests
{
	GameZone m_Zone;

	public ZoneTests()
	{
		Engine.Reset();
		m_Zone = new GameObject("zone").AddComponent<GameZone>();
		new GameObject("mission").AddComponent<Mission>();
	}

	static T Add<T>(Component parent, float x, float y, float z, float yaw = 0) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		// The parent is set before the position, so the position given stays the world position.
		if (parent)
			go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		go.transform.rotation = Quaternion.Euler(0, yaw, 0);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Covers are created under the zone, and the tests run a frame after making them before
	/// querying.
	/// </summary>
	Cover Cov(float x, float z, float yaw) { return Add<Cover>(m_Zone, x, 0, z, yaw); }

	AgentHuman Human(float x, float z, bool enemy = true, bool player = false, float y = 0)
	{
		var go = new GameObject("human", typeof(NavMeshAgent), typeof(CharacterController));
		go.transform.position = new Vector3(x, y, z);
		var a = go.AddComponent<AgentHuman>();
		if (player)
			go.AddComponent<Player>();
		// Only agents flagged as enemies are added to the zone, so the querying agent and
		// attackers stay out of enemy searches.
		if (enemy)
			m_Zone.AddEnemy(a);
		return a;
	}

	static Vector3 Dir(float yaw) { return Quaternion.Euler(0, yaw, 0) * Vector3.forward; }

	// the player with a gun of that damage, its hit zone at its feet
	AgentHuman Gunner(float x, float z, float damage)
	{
		var go = new GameObject("player");
		go.transform.position = new Vector3(x, 0, z);
		var smg = Add<WeaponBase>(go.AddComponent<ComponentWeapons>(), x, 0, z);
		// The clip holds ten rounds, so one shot leaves 9.
		smg.Clip = 10;
		smg.Damage = damage;
		AgentHuman agent = go.AddComponent<AgentHuman>();
		Add<HitZone>(agent, x, 0, z);
		go.AddComponent<Player>();
		return agent;
	}

	// as the Player hands its attack: from the chest, level, toward the point
	static void Shoot(AgentHuman agent, float x, float z)
	{
		// The direction runs from the agent's position to the point at ground height.
		agent.HandleAction(new AgentActionAttack { AttackDir = (new Vector3(x, 0, z) - agent.Position).normalized });
	}

	[Fact]
	public void ZoneFindsCoversAroundAnEnemy()
	{
		// far and near face the enemy at the origin from z 15 and z 12. back sits 1.5 m behind far
		// and faces the other way. behind lies further back at z 26, and side is off at x -10.
		Cover far = Cov(0, 15, 180), near = Cov(0, 12, 180), back = Cov(0, 16.5f, 0), behind = Cov(0, 26, 180), side = Cov(-10, 10, 135);
		far.CoverFlags.Value = Cover.E_CoverFlags.UpCrouch;
		AgentHuman agent = Human(0, 20), other = Human(5, 30), enemy = Human(0, 0, false);
		Engine.Frame();

		Assert.Same(back, m_Zone.GetOppositeCover(far));
		Assert.Null(m_Zone.GetOppositeCover(near));
		Assert.Same(far, m_Zone.GetCoverAgainst(agent, enemy, Vector3.back, 10));
		Assert.Same(far, m_Zone.GetCoverForAdvance(agent, enemy, 4, 5));
		// a cover an enemy shares is still free for enemies, but an unlocked one is preferred
		far.Locks[E_CoverDirection.Left] = other;
		Assert.True(far.IsAvailableForEnemy());
		Assert.Same(near, m_Zone.GetCoverForAdvance(agent, enemy, 4, 5));
		Assert.Same(behind, m_Zone.GetCoverForFallback(agent, enemy, 3, 30));
		Assert.Same(side, m_Zone.GetCoverForFlank(agent, false, enemy, 5, 20));
		Assert.Null(m_Zone.GetCoverForFlank(agent, true, enemy, 5, 20));
	}

	[Fact]
	public void PlayerCoverNeedsTheBackSideTheEdgesTheAngleAndNoEnemyLock()
	{
		Cover cover = Cov(0, 0, 0);
		Engine.Frame();
		AgentHuman player = Human(0, -3, false, true), enemy = Human(0, 5);

		// The cover at the origin faces +z, and the player is accepted only behind it, at negative
		// z.
		Assert.Same(cover, m_Zone.GetCoverForPlayer(new Vector3(0, 0, -0.5f), Vector3.forward, 1));
		Assert.Null(m_Zone.GetCoverForPlayer(new Vector3(0, 0, 0.5f), Vector3.forward, 1));
		// 30 cm beyond the edges
		Assert.Same(cover, m_Zone.GetCoverForPlayer(new Vector3(1.29f, 0, -0.5f), Vector3.forward, 1));
		Assert.Null(m_Zone.GetCoverForPlayer(new Vector3(1.31f, 0, -0.5f), Vector3.forward, 1));
		Assert.Null(m_Zone.GetCoverForPlayer(new Vector3(-1.31f, 0, -0.5f), Vector3.forward, 1));
		// The facing limit lies between 59 and 61 degrees from the cover's forward.
		Assert.Same(cover, m_Zone.GetCoverForPlayer(new Vector3(0, 0, -0.5f), Dir(59), 1));
		Assert.Null(m_Zone.GetCoverForPlayer(new Vector3(0, 0, -0.5f), Dir(61), 1));

		cover.Locks[E_CoverDirection.Middle] = player;
		// The player's own lock does not stop the player, but it takes the cover away from
		// enemies.
		Assert.Same(cover, m_Zone.GetCoverForPlayer(new Vector3(0, 0, -0.5f), Vector3.forward, 1));
		Assert.False(cover.IsAvailableForEnemy());
		cover.Locks[E_CoverDirection.Middle] = enemy;
		Assert.Null(m_Zone.GetCoverForPlayer(new Vector3(0, 0, -0.5f), Vector3.forward, 1));
	}

	[Fact]
	public void EnemyCoverIsTheNearestWithTiesToTheLaterOne()
	{
		Cover a = Cov(0, 0, 0), b = Cov(0, 2, 0), c = Cov(0, 5, 0);
		Engine.Frame();

		// From z 0.8, a is 0.8 m away and b is 1.2 m, so a wins. From z 1 both are 1 m away, and
		// the later b wins.
		Assert.Same(a, m_Zone.GetCoverForEnemy(new Vector3(0, 0, 0.8f), Vector3.forward, 10, null));
		Assert.Same(b, m_Zone.GetCoverForEnemy(new Vector3(0, 0, 1), Vector3.forward, 10, null));
		Assert.Same(a, m_Zone.GetCoverForEnemy(new Vector3(0, 0, 1), Vector3.forward, 10, b));
		// For enemies the facing limit lies between 74 and 76 degrees.
		Assert.Same(b, m_Zone.GetCoverForEnemy(new Vector3(0, 0, 1), Dir(74), 10, null));
		Assert.Null(m_Zone.GetCoverForEnemy(new Vector3(0, 0, 1), Dir(76), 10, null));
		// From z 10 the nearest cover, c, is 5 m away, beyond the 4 m given.
		Assert.Null(m_Zone.GetCoverForEnemy(new Vector3(0, 0, 10), Vector3.forward, 4, null));
		b.Locks[E_CoverDirection.Right] = Human(0, 2);
		Assert.Same(a, m_Zone.GetCoverForEnemy(new Vector3(0, 0, 1), Vector3.forward, 10, null));
	}

	[Fact]
	public void EnemiesInRangeAndTheNearestSkipTheDeadAndGoBackOnReset()
	{
		AgentHuman me = Human(0, 0, false), dead = Human(1, 0), first = Human(3, 0), second = Human(5, 0);
		dead.BlackBoard.Health = 0;

		// first sits exactly 3 m away and counts only once the range exceeds 3. dead, at 1 m, is
		// skipped.
		Assert.False(m_Zone.IsEnemyInRange(Vector3.zero, 3));
		Assert.True(m_Zone.IsEnemyInRange(Vector3.zero, 3.1f));
		// With first excluded and dead skipped, the nearest is second at 5 m.
		Assert.Equal(5, m_Zone.GetDistanceToNearestEnemy(Vector3.zero, first));
		// me faces +z: right probes x from 1 to 3
		Assert.Same(first, m_Zone.GetNearestAliveEnemy(me, E_Direction.Right, 1));
		Assert.Null(m_Zone.GetNearestAliveEnemy(me, E_Direction.Left, 3));
		// second, at x 5, is 1 m from (6, 0, 0). first is 3 m away and me is excluded.
		Assert.Same(second, m_Zone.GetNearestAliveEnemy(new Vector3(6, 0, 0), new Vector3(9, 0, 0), 2, me));

		// the reset hands the humans back to the mission too, without a Deactivate of their own
		m_Zone.Reset();
		// Reset deactivates the enemies the zone held.
		Assert.False(first.gameObject.activeSelf);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void FactsReachEnemiesInTheRadiusAfterTheirDelayAndExpire()
	{
		AgentHuman owner = Human(0, 0), near = Human(3, 0), far = Human(6, 0), attacker = Human(0, 20, false);
		Cover cover = Cov(3, 2, 0);
		near.BlackBoard.Cover = cover;
		Engine.Frame();

		// The fact is sent from owner about attacker. It reaches near at 3 m, but not far at 6 m
		// and not owner itself.
		m_Zone.SendFactToEnemies(owner, attacker, E_EventTypes.CoverCompromised, 5, 2, false);
		Engine.RunFor(0.25f);
		Assert.Null(near.Memory.GetValidFact(E_EventTypes.CoverCompromised));
		// The fact is absent at 0.25 s and present by 0.65 s, so it arrives after a delay.
		Engine.RunFor(0.4f);
		Fact fact = near.Memory.GetValidFact(E_EventTypes.CoverCompromised);
		Assert.Same(attacker, fact.Causer);
		// The fact records the cover that near held.
		Assert.Same(cover, fact.Cover);
		Assert.Null(near.Memory.GetValidFact(E_EventTypes.EnemyFire));
		Assert.Null(far.Memory.GetValidFact(E_EventTypes.CoverCompromised));
		Assert.Null(owner.Memory.GetValidFact(E_EventTypes.CoverCompromised));

		// out of it again, the agent keeps away from the compromised cover while the fact holds
		near.BlackBoard.Cover = null;
		Assert.Null(m_Zone.GetCoverAgainst(near, attacker, Vector3.forward, 10));
		Engine.RunFor(2);
		// About 2.65 s after sending, the fact has expired and the cover is offered again.
		Assert.Null(near.Memory.GetValidFact(E_EventTypes.CoverCompromised));
		Assert.Same(cover, m_Zone.GetCoverAgainst(near, attacker, Vector3.forward, 10));
	}

	[Fact]
	public void DroppedClipIsFoundReturnedAndHandedOutAgain()
	{
		var manager = new GameObject("weapons").AddComponent<WeaponManager>();
		var prefab = Add<AmmoBox>(null, 0, 0, 0);
		prefab.WeaponType = E_WeaponType.Shotgun;
		prefab.gameObject.SetActive(false);
		manager.ClipPrefabs = new[] { prefab };
		AmmoBox box = Add<AmmoBox>(m_Zone, 10, 0, 0);
		AgentHuman agent = Human(0, 0, false);
		Engine.Frame();

		m_Zone.RegisterDroppedAmmoClip(E_WeaponType.Shotgun, new Vector3(1.2f, 0, 0));
		// measured from the controller's side, 0.5 m out
		Assert.Null(m_Zone.GetNearestDroppedAmmoClip(agent, 0.6f));
		// The dropped clip lies 1.2 m away, and less the 0.5 m that leaves 0.7, which is beyond
		// 0.6 but within 1.
		AmmoBox clip = m_Zone.GetNearestDroppedAmmoClip(agent, 1);
		// The clip found is an active object other than the prefab.
		Assert.NotSame(prefab, clip);
		Assert.True(clip.gameObject.activeSelf);
		m_Zone.UnRegisterDroppedAmmoClip(clip);
		Assert.False(clip.gameObject.activeSelf);
		Assert.Null(m_Zone.GetNearestDroppedAmmoClip(agent, 1));
		// Unregistering hides the clip and hands it back to the manager, which gives out the same
		// object next.
		Assert.Same(clip, manager.GetAmmo(E_WeaponType.Shotgun));

		agent.transform.position = new Vector3(9, 0, 0);
		// With the agent at x 9, the placed box at x 10 is 0.5 m past the 0.5 m side, within 1.
		Assert.Same(box, m_Zone.GetNearestDroppedAmmoClip(agent, 1));
		m_Zone.Disable();
		// A disabled zone offers no clips, and enabling it offers the box again.
		Assert.Null(m_Zone.GetNearestDroppedAmmoClip(agent, 1));
		m_Zone.Enable();
		Assert.Same(box, m_Zone.GetNearestDroppedAmmoClip(agent, 1));
	}

	// at the zone's origin: 100 at the centre of a 4 m blast
	GameObject Mine()
	{
		// The mine gets an audio source for its pip sound, a 1 s countdown clip, a child plane
		// renderer, an inactive explosion, and a wreck object to show when it is destroyed.
		var go = new GameObject("mine", typeof(AudioSource), typeof(Animation));
		go.transform.parent = m_Zone.transform;
		new GameObject("mine_plane", typeof(MeshRenderer)).transform.parent = go.transform;
		go.GetComponent<Animation>().clip = new AnimationClip("countdown", 1);
		var mine = go.AddComponent<Mine>();
		mine.m_Explosion = Add<Explosion>(null, 0, 0, 0);
		mine.m_Explosion.gameObject.SetActive(false);
		mine.m_MaxDamage = 100;
		mine.m_DamageRadius = 4;
		mine.m_PipSound = new AudioClip("pip", 0.1f);
		mine.m_ShowObjectsOnDestroy = new[] { new GameObject("wreck") };
		return go;
	}

	[Fact]
	public void MineSeesOnlyChestsInItsHeightWindowWhileTheRingGrows()
	{
		GameObject mine = Mine();
		AgentHuman player = Human(3, 0, false, true, 1.5f);
		Animation countdown = mine.GetComponent<Animation>();

		// the chest 3 m above the mine, then 0.3 m
		Engine.RunFor(3.4f);
		Assert.False(countdown.isPlaying);
		player.transform.position = new Vector3(1, -1.2f, 0);
		Engine.RunFor(0.3f);
		Assert.False(countdown.isPlaying);
		// the ring has ended: nothing until the next pip, 3 s after the first
		player.transform.position = new Vector3(1, 0, 0);
		// 3.4 + 0.3 + 1.6 = 5.3 s, which is before the next pip at 5.5 s. By 5.8 s the countdown
		// is playing.
		Engine.RunFor(1.6f);
		Assert.False(countdown.isPlaying);
		Engine.RunFor(0.5f);
		Assert.True(countdown.isPlaying);
	}

	// an inactive turret that the zone's spawn point places at (x, 0, 20), its hit zone 1.5 m up, twice as hard
	LightTurret Turret(float x = 4)
	{
		var go = new GameObject("turret");
		go.SetActive(false);
		var anim = go.AddComponent<Animation>();
		go.AddComponent<AudioSource>();
		var weapon = go.AddComponent<LightTurretWeapon>();
		weapon.ClipSize = 5;
		weapon.FireDelay = 0.1f;
		var t = go.AddComponent<LightTurret>();
		foreach (string n in new[] { "spawn", "reload", "destroy", "l1", "r1", "i1", "l2", "r2", "i2" })
			anim.AddClip(new AnimationClip(n, 1), n);
		t.m_AnimInfo.SpawnAnim = anim.GetClip("spawn");
		t.m_AnimInfo.Reload = anim.GetClip("reload");
		t.m_AnimInfo.Destroy = anim.GetClip("destroy");
		t.m_AnimInfo.MovePhase1 = new LightTurret.AnimInfo.MoveAnimInfo { Left = anim.GetClip("l1"), Right = anim.GetClip("r1"), Idle = anim.GetClip("i1") };
		t.m_AnimInfo.MovePhase2 = new LightTurret.AnimInfo.MoveAnimInfo { Left = anim.GetClip("l2"), Right = anim.GetClip("r2"), Idle = anim.GetClip("i2") };
		t.m_SoundInfo.Shot = new AudioClip("shot", 0.1f);
		t.m_SoundInfo.Reload = new AudioClip("reload", 0.5f);
		HitZone zone = Add<HitZone>(t, 0, 1.5f, 0);
		// Damage on this hit zone is doubled, and the collider gives shots something to hit.
		zone.DamageModifier = 2;
		zone.gameObject.AddComponent<BoxCollider>();
		Add<SpawnPoint>(m_Zone, x, 0, 20).Agent = go;
		return t;
	}

	static bool Plays(LightTurret t, params string[] names) { return names.Any(t.animation.IsPlaying); }

	[Fact]
	public void LevelSpawnsItsTurretAndTheShotsAndTheMineBlastReachTheirTargets()
	{
		GameObject mine = Mine();
		LightTurret turret = Turret();
		AgentHuman player = Gunner(0, -6, 100);
		AgentHuman enemy = Human(0, -50, false);
		enemy.BlackBoard.Health = 10;
		enemy.gameObject.SetActive(false);
		SpawnPoint spawn = Add<SpawnPoint>(m_Zone, 3, 0, 14);
		spawn.Transform.rotation = Quaternion.Euler(0, 180, 0);
		spawn.Agent = enemy.gameObject;
		Engine.RunFrames(2);
		Assert.Equal(new Vector3(3, 0, 14), enemy.Position);
		Assert.Equal(180, enemy.Transform.eulerAngles.y, 3);
		// The spawn restores full health despite the 10 set earlier.
		Assert.Equal(1, enemy.HealthPercent);
		Assert.Contains(enemy, m_Zone.Enemies);
		Assert.Equal(new Vector3(4, 0, 20), turret.Position);
		// The enemy human is about 4.1 m from this point, so only the turret, 2 m away, can make
		// this true.
		Assert.True(m_Zone.IsEnemyInRange(new Vector3(4, 0, 18), 3));

		Shoot(player, 4, 20);
		// 100 doubled is 200 taken from 1000, which leaves 0.8.
		Assert.Equal(0.8f, turret.HealthPercent, 3);
		Assert.Equal(9, player.WeaponComponent.GetWeapon(E_WeaponType.SMG).Clip);

		// out of the mine's 5 m, then into it: the ring of the first pip (2.5 s) reaches 3 m and the countdown (1 s) runs
		Engine.RunFor(2);
		Assert.Equal(100, player.BlackBoard.Health);
		player.Transform.position = new Vector3(3, 0, 0);
		Engine.RunFor(3);
		Assert.False(mine.activeSelf);
		Assert.True(mine.GetComponent<Mine>().m_ShowObjectsOnDestroy[0].activeSelf);
		// 3 m from the mine in a 4 m radius
		Assert.Equal(75, player.BlackBoard.Health, 3);
		Assert.Equal(0.8f, turret.HealthPercent, 3);
	}

	[Fact]
	public void TurretSpawnsFightsInTwoPhasesDiesAndTakesNoMoreHits()
	{
		LightTurret turret = Turret();
		// one left without its reload and destroy clips spawns all the same
		LightTurret bare = Turret(-20);
		bare.m_AnimInfo.Reload = bare.m_AnimInfo.Destroy = null;
		AgentHuman player = Gunner(4, 0, 300);
		Engine.RunFor(0.5f);
		Assert.True(Plays(turret, "spawn") && Plays(bare, "spawn"));
		Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
		// No sound has played by 0.5 s, so firing has not begun.
		Assert.Empty(turret.audio.OneShots);

		// firing from 0.7 s, a clip of 5 in 0.4 s, then the reload
		Engine.RunFor(1);
		Assert.True(Plays(turret, "l1", "r1", "i1"));
		Assert.Equal(5, turret.audio.OneShots.Count(c => c.name == "shot"));
		Assert.True(turret.IsReloading());
		Assert.Contains(turret.m_SoundInfo.Reload, turret.audio.OneShots);

		// 300 twice as hard: 400 left, below the second phase's 500
		Shoot(player, 4, 20);
		Engine.RunFor(1);
		Assert.True(Plays(turret, "l2", "r2", "i2"));

		// half of 1000 at 5 m of 10, twice as hard
		var explosion = Add<Explosion>(null, 4, 1.5f, 25);
		explosion.damage = 1000;
		explosion.damageRadius = 10;
		Engine.Frame();
		Assert.False(explosion.gameObject.activeSelf);
		// The blast sits 5 m from the hit zone at (4, 1.5, 20). Its 500 doubled is 1000, which
		// takes the remaining 400 to -600, or -0.6.
		Assert.Equal(-0.6f, turret.HealthPercent, 3);
		Assert.True(Plays(turret, "destroy"));
		// Death also disables the turret's weapon.
		Assert.False(turret.GetComponent<LightTurretWeapon>().enabled);
		// the dead take no hits
		Shoot(player, 4, 20);
		Assert.Equal(-0.6f, turret.HealthPercent, 3);

		// Returning the agent to the mission deactivates it and stops its animation.
		Mission.Instance.ReturnAgent(turret.GameObject);
		Assert.False(turret.gameObject.activeSelf);
		Assert.False(turret.animation.isPlaying);
	}
}
