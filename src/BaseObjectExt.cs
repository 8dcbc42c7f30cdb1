using System;
using UnityEngine;

public static class BaseObjectExt {
    //Cờ đánh dấu nhân vật đang di chuyển
    public static bool IsMovingCharacter = false;

    //Phương thức di chuyển của nhân vật
    public static void Move(this BaseObjectView baseObject, float speed, float x, float z, Action onReachDestination = null)
    {

        if (baseObject == null) {
            Logger.LogError("Base Object Null");
            return;
        }

		//Lấy transform của đối tượng được truyền vào
		//Lấy animation, set speed để bắt đầu di chuyển
		TransformViewComponent component = baseObject.ViewComponent<TransformViewComponent>();
		if (component == null) {
            Logger.LogError("Base Object => TranformOverride => Null");
            return;   
        }
        // The flag is shared by all objects, so overlapping moves clear it when the first one
        // finishes.
        IsMovingCharacter = true;
		baseObject.ViewComponent<AnimationViewComponent>().SetFloat(AnimatorParameter.SPEED, speed);
		// The completion callback resets the animator speed and flag before the caller's callback,
		// so the callback sees the idle state.
		component.Move(speed, x, z, () => {
			baseObject.ViewComponent<AnimationViewComponent>().SetFloat(AnimatorParameter.SPEED, 0f);
			IsMovingCharacter = false;
			if (onReachDestination != null) onReachDestination();
		});
    }
    //Dừng di chuyển nhân vật
    public static void StopMove(this BaseObjectView baseObject) {
        //Lấy transform của đối tượng được truyền vào,
        //lấy animation, set speed trở về 0 -- trở về trạng thái IDLE
        baseObject.TransformViewComponent.StopMove();
        baseObject.ViewComponent<AnimationViewComponent>().SetFloat(AnimatorParameter.SPEED, 0);
    }

    public static ResourceRequest Instantiate(this BaseObjectModel model, Action<BaseObjectView> view) {
        // With no MasterID nothing loads and the callback never runs.
        if (model.MasterID == null) return null;
        //Lấy ModleFactory từ Model
        ModelFactory factory = ModelFactory.By(model.MasterID);
        //Lấy đường dẫn từ biến kể từ Assets
        string path = factory.ResPathOf(model);
        //Loagd resource rồi gọi phương thức view với dữ liệu sinh ra
        // sau khi thành công
        return GM.Res.LoadAsync<BaseObjectView>(path, rs => {
            Logger.Log(null, "["+model.MasterID+"] - Path", "=> {0} - {1}", path, rs);
            BaseObjectView _view = GameObject.Instantiate(rs);
            view(_view);
        });
    }
}
