/*
 * Holds level, exp and an unparsed fight_attribute string. Read takes two Int32 values, then one
 * length-prefixed string.
 */
using System.IO;

public class GrowTemplate {
	private int _level;
	public int level { get { return _level; } set { _level = value; } }
	
	private int _exp;
	public int exp { get { return _exp; } set { _exp = value; } }
	
	private string _fight_attribute;
	public string fight_attribute { get { return _fight_attribute; } set { _fight_attribute = value; } }
	
	public static GrowTemplate Read(BinaryReader reader) {
		GrowTemplate template = new GrowTemplate();
		template.level = reader.ReadInt32();
		template.exp = reader.ReadInt32();
		template.fight_attribute = reader.ReadString();
		return template;
	}
}
