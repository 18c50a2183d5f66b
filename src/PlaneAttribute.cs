/*
 * One paintable plane of a downloaded scene (floor, wall, ...), set on the scene's objects in the
 * bundle. Its GameObject carries the MeshRenderer whose material gets the tile texture.
 */
using UnityEngine;

public class PlaneAttribute : MonoBehaviour
{
    /// <summary>
    /// 平面Id（场景内唯一）
    /// </summary>
    public int id;
    /// <summary>
    /// 名称：[0] 中文，[1] 英文
    /// </summary>
    public string[] names;
    /// <summary>
    /// 室内平面按 600 毫米、室外按 1000 毫米计算瓷砖数量
    /// </summary>
    public State state;
    /// <summary>
    /// 摄像机看向的点
    /// </summary>
    public Transform centerPoint;
}
