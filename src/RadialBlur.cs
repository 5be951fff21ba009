/*
 * Stores two public inspector floats, blurStrength 2.2 and blurWidth 1.0 by default.
 */
using UnityEngine;

/// <summary>
/// 镜头中心点模糊脚本，挂在镜头上，参数交给[WarHero/RadialBlur]shader
/// </summary>
public class RadialBlur : MonoBehaviour
{
	public float blurStrength = 2.2f;

	public float blurWidth = 1.0f;
}
