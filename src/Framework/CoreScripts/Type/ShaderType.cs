/// <summary>
/// Shader choices: the original shader, unlit color or unlit grey.
/// </summary>
public enum ShaderType
{
    Original,
    Unlit_Color,
    Unlit_Grey
}
