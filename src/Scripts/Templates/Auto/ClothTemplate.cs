/*
 * Holds one five-column record that Read decodes in a fixed order from a BinaryReader.
 */
using System.IO;

public class ClothTemplate {
	private int _template_id;
	public int template_id { get { return _template_id; } set { _template_id = value; } }
	
	private int _sex;
	public int sex { get { return _sex; } set { _sex = value; } }
	
	private string _name;
	public string name { get { return _name; } set { _name = value; } }
	
	private int _avatar_id;
	public int avatar_id { get { return _avatar_id; } set { _avatar_id = value; } }
	
	private string _description;
	public string description { get { return _description; } set { _description = value; } }
	
	/// <summary>
	/// Reads int, int, string, int, string. sex and avatar_id are kept as raw ints with no range
	/// check, and a short stream throws EndOfStreamException.
	/// </summary>
	public static ClothTemplate Read(BinaryReader reader) {
		ClothTemplate template = new ClothTemplate();
		template.template_id = reader.ReadInt32();
		template.sex = reader.ReadInt32();
		template.name = reader.ReadString();
		template.avatar_id = reader.ReadInt32();
		template.description = reader.ReadString();
		return template;
	}
}
