/*
 * Editor drawing helpers for map points: one draws a wire box rotated about the vertical axis, the
 * other picks a gizmo icon image by point type.
 */
using UnityEngine;

public static class GizmosUtils{

    private const string MAP_ICON = "MapIcon/";

    //Vẽ 1 hộp dựa trên position tâm, góc quay xung quanh trục y và size
    public static void DrawWireCube(Vector3 position, float rotation, Vector3 size) {
        // Quaternion.Euler takes degrees, and the yaw is negated, so a rotation of 90 turns the
        // box by -90 degrees about Y; the scale stays at 1 so that size alone sets the box
        // extents.
        Matrix4x4 rotationMatrix = Matrix4x4.TRS(position, Quaternion.Euler(0, -rotation, 0), new Vector3(1, 1, 1));
        // The matrix stays set after this method returns, so any later Gizmos call in the same
        // draw is placed in this box's frame unless the caller resets Gizmos.matrix.
        Gizmos.matrix = rotationMatrix;
        // The box is drawn at the local origin because the matrix already moves it to position and
        // rotates it.
        Gizmos.DrawWireCube(Vector3.zero, size);
    }

    public static void DrawIcon(Vector3 pos, PointType pointType) {
        // Each case names an icon file that Unity looks up under the project's Gizmos folder; for
        // example, REGION_POINT becomes "MapIcon/icon-region-point.psd". A PointType with no case
        // here draws nothing.
        switch (pointType){
            case PointType.ENEMY_GROUP:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-enemy-group.psd");
                break;
            case PointType.MAP_JUMP:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-map-jump.psd");
                break;
            case PointType.START_POINT:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-start-point.psd");
                break;
            case PointType.GIMMICK:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-gimmick-point.psd");
                break;
            case PointType.SAVE_POINT:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-save-point.psd");
                break;
            case PointType.NPC_POINT:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-npc-point.psd");
                break;
            case PointType.SAFE_ZONE:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-safe-zone.psd");
                break;
            case PointType.SOUND_POINT_BGM:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-sound-bgm.psd");
                break;
            case PointType.SOUND_POINT_SFX:
                Gizmos.DrawIcon(pos, MAP_ICON + "icon-sound-sfx.psd");
                break;
			case PointType.REGION_POINT:
				Gizmos.DrawIcon(pos, MAP_ICON + "icon-region-point.psd");
				break;
        }
    }

}
