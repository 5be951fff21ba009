/*
 * Holds one six-column record that Read decodes in a fixed order from a BinaryReader.
 */
using System.IO;

public class EquipTemplate {
	private int _template_id;
	public int template_id { get { return _template_id; } set { _template_id = value; } }
	
	private string _basic_attr;
	public string basic_attr { get { return _basic_attr; } set { _basic_attr = value; } }
	
	private int _base_quality;
	public int base_quality { get { return _base_quality; } set { _base_quality = value; } }
	
	private int _base_strengthen;
	public int base_strengthen { get { return _base_strengthen; } set { _base_strengthen = value; } }
	
	private int _max_quality;
	public int max_quality { get { return _max_quality; } set { _max_quality = value; } }
	
	private int _power_skill;
	public int power_skill { get { return _power_skill; } set { _power_skill = value; } }
	
	/// <summary>
	/// The string basic_attr sits second, between template_id and base_quality, so the order is
	/// int, string, then four ints. Moving it would shift every later read and corrupt the record.
	/// </summary>
	public static EquipTemplate Read(BinaryReader reader) {
		EquipTemplate template = new EquipTemplate();
		template.template_id = reader.ReadInt32();
		template.basic_attr = reader.ReadString();
		template.base_quality = reader.ReadInt32();
		template.base_strengthen = reader.ReadInt32();
		template.max_quality = reader.ReadInt32();
		template.power_skill = reader.ReadInt32();
		return template;
	}
}
