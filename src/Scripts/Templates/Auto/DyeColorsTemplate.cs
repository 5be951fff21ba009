/*
 * Pairs color_id with an unparsed color string. Read takes one Int32, then one length-prefixed
 * string.
 */
using System.IO;

public class DyeColorsTemplate {
	private int _color_id;
	public int color_id { get { return _color_id; } set { _color_id = value; } }
	
	private string _color;
	public string color { get { return _color; } set { _color = value; } }
	
	public static DyeColorsTemplate Read(BinaryReader reader) {
		DyeColorsTemplate template = new DyeColorsTemplate();
		template.color_id = reader.ReadInt32();
		template.color = reader.ReadString();
		return template;
	}
}
