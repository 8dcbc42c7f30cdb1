/*
 * Gives access to stored data through CRUD interfaces from CrudFactory: one for the player's own
 * base objects and several for read-only master tables such as enemies, gimmicks, NPCs, weapons
 * and map jumps. Only the user base objects and gimmicks have helper methods here. The other
 * tables are reached through their properties.
 */
using System;
using ObreBex;
using Object = UnityEngine.Object;
using UnityEngine;
using UniRx;
using DG.Tweening;

public class BaseObjectService 
{
	/// <summary>
	/// Each property asks CrudFactory again on every read rather than holding the interface in a
	/// field.
	/// </summary>
	public IUserCrud<UserBaseObject> UserBaseObjectCrud {
		get {
			return CrudFactory.GetUserCrud<UserBaseObject> ();
		}
	}

	public IMasterCrud<MasterEnemy> EnemyCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterEnemy> ();
		}
	}

	public IMasterCrud<MasterGimmick> GimmickCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterGimmick> ();
		}
	}

	public IMasterCrud<MasterNPC> NpcCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterNPC> ();
		}
	}

	public IMasterCrud<MasterEnemyGroup> EnemyGroupCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterEnemyGroup> ();
		}
	}

	public IMasterCrud<MasterPlayer> PlayerCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterPlayer> ();
		}
	}

	public IMasterCrud<MasterPlayerLV> PlayerLVCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterPlayerLV> ();
		}
	}

	public IMasterCrud<MasterEnemyLV> EnemyLVCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterEnemyLV> ();
		}
	}

	public IMasterCrud<MasterWeapon> WeaponCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterWeapon> ();
		}
	}

	public IMasterCrud<MasterWeapon> AreaCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterWeapon> ();
		}
	}

	public IMasterCrud<MasterMapJump> MapJumpCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterMapJump> ();
		}
	}

	public BaseObjectService ()
	{
		this.Init ();
	}

	public void Init ()
	{

	}

	public UserBaseObject GetUserBaseObject (string id)
	{
		// Lookup is by string id; what comes back for an unknown id depends on the CRUD
		// implementation.
		return UserBaseObjectCrud.Find (id);
	}

	public void SaveUserBaseObject (UserBaseObject userBaseObject)
	{
		// A single call covers both new and existing records, so callers need not check first
		// whether the id is already stored.
		UserBaseObjectCrud.InsertOrUpdate (userBaseObject);
	}

	public MasterGimmick GimmickByID (string gimmickId)
	{
		return GimmickCrud.Find (gimmickId);
	}
}
