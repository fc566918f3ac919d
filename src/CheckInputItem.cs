/*
 * Defines a contract for input-checking objects, each reporting a float input score.
 */
using UnityEngine;
using DRADELIX;
using DG.Tweening;

/// <summary>
/// 检查输入物体都需要继承这个类
/// </summary>

public interface CheckInputItem
{

     float GetInputScore();
}
