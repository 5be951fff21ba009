/*
 * Holds one five-column record that Read decodes in a fixed order from a BinaryReader.
 */
using System.IO;

public class EquipStrengthenTemplate {
	private int _template_id;
	public int template_id { get { return _template_id; } set { _template_id = value; } }
	
	private int _quality;
	public int quality { get { return _quality; } set { _quality = value; } }
	
	private int _strengthen_lv;
	public int strengthen_lv { get { return _strengthen_lv; } set { _strengthen_lv = value; } }
	
	private string _strengthen_attr;
	public string strengthen_attr { get { return _strengthen_attr; } set { _strengthen_attr = value; } }
	
	private string _strengthen_cost;
	public string strengthen_cost { get { return _strengthen_cost; } set { _strengthen_cost = value; } }
	
	/// <summary>
	/// Reads three Int32 values, 12 bytes, then two length-prefixed strings. strengthen_attr and
	/// strengthen_cost are stored unparsed.
	/// </summary>
	public static EquipStrengthenTemplate Read(BinaryReader reader) {
		EquipStrengthenTemplate template = new EquipStrengthenTemplate();
		template.template_id = reader.ReadInt32();
		template.quality = reader.ReadInt32();
		template.strengthen_lv = reader.ReadInt32();
		template.strengthen_attr = reader.ReadString();
		template.strengthen_cost = reader.ReadString();
		return template;
	}
}
