/*
 * Stores one public inspector Color, white by default, with no behaviour.
 */
using UnityEngine;

/// <summary>
/// 镜头颜色混合脚本，挂在镜头上，颜色交给[WarHeros/ScreenColorMix]shader
/// </summary>
public class ScreenColorMix : MonoBehaviour
{
	public Color color = Color.white;
}
