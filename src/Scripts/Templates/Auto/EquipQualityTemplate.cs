/*
 * Holds one seven-column record that Read decodes in a fixed order from a BinaryReader.
 */
using System.IO;

public class EquipQualityTemplate {
	private int _template_id;
	public int template_id { get { return _template_id; } set { _template_id = value; } }
	
	private int _quality;
	public int quality { get { return _quality; } set { _quality = value; } }
	
	private int _need_level;
	public int need_level { get { return _need_level; } set { _need_level = value; } }
	
	private int _need_strengthen_lv;
	public int need_strengthen_lv { get { return _need_strengthen_lv; } set { _need_strengthen_lv = value; } }
	
	private int _strengthen_up;
	public int strengthen_up { get { return _strengthen_up; } set { _strengthen_up = value; } }
	
	private string _equip_attr;
	public string equip_attr { get { return _equip_attr; } set { _equip_attr = value; } }
	
	private string _cost;
	public string cost { get { return _cost; } set { _cost = value; } }
	
	/// <summary>
	/// The five Int32 columns come first, taking 20 bytes, then the two strings. equip_attr and
	/// cost are kept raw and are not parsed here. Reordering these calls misaligns every later
	/// field.
	/// </summary>
	public static EquipQualityTemplate Read(BinaryReader reader) {
		EquipQualityTemplate template = new EquipQualityTemplate();
		template.template_id = reader.ReadInt32();
		template.quality = reader.ReadInt32();
		template.need_level = reader.ReadInt32();
		template.need_strengthen_lv = reader.ReadInt32();
		template.strengthen_up = reader.ReadInt32();
		template.equip_attr = reader.ReadString();
		template.cost = reader.ReadString();
		return template;
	}
}
