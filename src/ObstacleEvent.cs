/*
 * Forwards the NGUI event to the assigned FurnitureManager's HarvestCoin; nothing happens if no
 * manager is assigned.
 */
using UnityEngine;

/// <summary>
/// 障害物用のNGUIイベント通知を受け取る
/// </summary>
public class ObstacleEvent : MonoBehaviour {
    //! 通知を受けたらコインを取りに行く
    [System.NonSerialized]
    public FurnitureManager furnitureManager;

	//! NGUIイベント受信（通知先はFurnitureManager）
    public void Event() {
        if (furnitureManager != null) furnitureManager.HarvestCoin();
    }
}
