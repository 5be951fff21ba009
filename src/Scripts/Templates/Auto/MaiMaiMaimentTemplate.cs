/*
 * Decodes one record of seven Int32 values followed by two strings from a BinaryReader into plain
 * get/set properties, with no parsing or validation.
 */
using System.IO;

public class MaiMaiMaimentTemplate {
	private int _type;
	public int type { get { return _type; } set { _type = value; } }
	
	private int _id;
	public int id { get { return _id; } set { _id = value; } }
	
	private int _show_id;
	public int show_id { get { return _show_id; } set { _show_id = value; } }
	
	private int _cost_type;
	public int cost_type { get { return _cost_type; } set { _cost_type = value; } }
	
	private int _price;
	public int price { get { return _price; } set { _price = value; } }
	
	private int _reward;
	public int reward { get { return _reward; } set { _reward = value; } }
	
	private int _other_reward;
	public int other_reward { get { return _other_reward; } set { _other_reward = value; } }
	
	private string _icon;
	public string icon { get { return _icon; } set { _icon = value; } }
	
	private string _platform;
	public string platform { get { return _platform; } set { _platform = value; } }
	
	/// <summary>
	/// The seven integers take the first 28 bytes of the record, and icon and platform follow as
	/// length-prefixed strings. Any change to the integer count moves the point where both strings
	/// are read from.
	/// </summary>
	public static MaiMaiMaimentTemplate Read(BinaryReader reader) {
		MaiMaiMaimentTemplate template = new MaiMaiMaimentTemplate();
		template.type = reader.ReadInt32();
		template.id = reader.ReadInt32();
		template.show_id = reader.ReadInt32();
		template.cost_type = reader.ReadInt32();
		template.price = reader.ReadInt32();
		template.reward = reader.ReadInt32();
		template.other_reward = reader.ReadInt32();
		// icon is read as a string here, unlike the Int32 icon columns read by the item template.
		template.icon = reader.ReadString();
		template.platform = reader.ReadString();
		return template;
	}
}
