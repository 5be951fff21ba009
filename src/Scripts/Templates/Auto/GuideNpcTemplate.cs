/*
 * Holds one six-column record that Read decodes in a fixed order from a BinaryReader.
 */
using System.IO;

public class GuideNpcTemplate {
	private int _npc_id;
	public int npc_id { get { return _npc_id; } set { _npc_id = value; } }
	
	private int _npc_model_id;
	public int npc_model_id { get { return _npc_model_id; } set { _npc_model_id = value; } }
	
	private string _name;
	public string name { get { return _name; } set { _name = value; } }
	
	private string _pos;
	public string pos { get { return _pos; } set { _pos = value; } }
	
	private string _rot;
	public string rot { get { return _rot; } set { _rot = value; } }
	
	private string _scale;
	public string scale { get { return _scale; } set { _scale = value; } }
	
	/// <summary>
	/// Reads two Int32 values, then four length-prefixed strings. pos, rot and scale stay raw text,
	/// and nothing here turns them into vectors or checks their format.
	/// </summary>
	public static GuideNpcTemplate Read(BinaryReader reader) {
		GuideNpcTemplate template = new GuideNpcTemplate();
		template.npc_id = reader.ReadInt32();
		template.npc_model_id = reader.ReadInt32();
		template.name = reader.ReadString();
		template.pos = reader.ReadString();
		template.rot = reader.ReadString();
		template.scale = reader.ReadString();
		return template;
	}
}
