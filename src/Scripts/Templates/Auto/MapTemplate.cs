/*
 * Decodes one map record from a BinaryReader, reading integers and strings alternately in a fixed
 * order and storing each in a plain property. Columns such as born_point and map_camera_init_pos
 * are kept as raw strings, and nothing here splits them into parts.
 */
using System.IO;

public class MapTemplate {
	private int _map_id;
	public int map_id { get { return _map_id; } set { _map_id = value; } }
	
	private string _map_name;
	public string map_name { get { return _map_name; } set { _map_name = value; } }
	
	private int _map_type;
	public int map_type { get { return _map_type; } set { _map_type = value; } }
	
	private int _scene_id;
	public int scene_id { get { return _scene_id; } set { _scene_id = value; } }
	
	private string _born_point;
	public string born_point { get { return _born_point; } set { _born_point = value; } }
	
	private int _bgm;
	public int bgm { get { return _bgm; } set { _bgm = value; } }
	
	private string _icon;
	public string icon { get { return _icon; } set { _icon = value; } }
	
	private string _map_limination;
	public string map_limination { get { return _map_limination; } set { _map_limination = value; } }
	
	private string _map_camera;
	public string map_camera { get { return _map_camera; } set { _map_camera = value; } }
	
	private int _map_special;
	public int map_special { get { return _map_special; } set { _map_special = value; } }
	
	private string _map_camera_init_pos;
	public string map_camera_init_pos { get { return _map_camera_init_pos; } set { _map_camera_init_pos = value; } }
	
	/// <summary>
	/// Five Int32 values and six length-prefixed strings are interleaved, so where each field
	/// starts depends on the lengths of the strings before it. The reads below must follow the
	/// data's order exactly, and a stream that ends early makes BinaryReader throw
	/// EndOfStreamException.
	/// </summary>
	public static MapTemplate Read(BinaryReader reader) {
		MapTemplate template = new MapTemplate();
		template.map_id = reader.ReadInt32();
		template.map_name = reader.ReadString();
		template.map_type = reader.ReadInt32();
		template.scene_id = reader.ReadInt32();
		template.born_point = reader.ReadString();
		template.bgm = reader.ReadInt32();
		template.icon = reader.ReadString();
		template.map_limination = reader.ReadString();
		template.map_camera = reader.ReadString();
		template.map_special = reader.ReadInt32();
		template.map_camera_init_pos = reader.ReadString();
		return template;
	}
}
