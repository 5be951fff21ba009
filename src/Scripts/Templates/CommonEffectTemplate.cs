/// <summary>
/// 通用特效id
/// </summary>
public class CommonEffectTemplate {
	public const int STEP_EFFECT_JUJIN11040 = 11040;
}
