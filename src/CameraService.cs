/*
 * Looks up camera master records by numeric id through a static accessor that asks CrudFactory on
 * every read.
 */
using System;
using ObreBex;
using Object = UnityEngine.Object;

public class CameraService 
{
	public static IMasterCrud<MasterCamera> CameraCrud {
		get {
			return CrudFactory.GetMasterCrud<MasterCamera> ();
		}
	}

	public CameraService ()
	{
		this.Init ();
	}

	public void Init ()
	{

	}

	public MasterCamera GetCameraById (long id)
	{
		return CameraCrud.Find (id);
	}
}
