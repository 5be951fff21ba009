/*
 * Holds one item record and decodes it in Read from a BinaryReader, one property per value, in a
 * fixed stream order. No column is parsed further, so every value stays as the raw Int32 or string
 * it was stored as.
 */
using System.IO;

public class ItemTemplate {
	private int _template_id;
	public int template_id { get { return _template_id; } set { _template_id = value; } }
	
	private string _name;
	public string name { get { return _name; } set { _name = value; } }
	
	private int _icon;
	public int icon { get { return _icon; } set { _icon = value; } }
	
	private string _description;
	public string description { get { return _description; } set { _description = value; } }
	
	private int _category_id;
	public int category_id { get { return _category_id; } set { _category_id = value; } }
	
	private int _sub_category_id;
	public int sub_category_id { get { return _sub_category_id; } set { _sub_category_id = value; } }
	
	private string _category_desc;
	public string category_desc { get { return _category_desc; } set { _category_desc = value; } }
	
	private int _special_bag_id;
	public int special_bag_id { get { return _special_bag_id; } set { _special_bag_id = value; } }
	
	private int _quality;
	public int quality { get { return _quality; } set { _quality = value; } }
	
	private int _level;
	public int level { get { return _level; } set { _level = value; } }
	
	private int _max_count;
	public int max_count { get { return _max_count; } set { _max_count = value; } }
	
	private int _need_level;
	public int need_level { get { return _need_level; } set { _need_level = value; } }
	
	private int _need_sex;
	public int need_sex { get { return _need_sex; } set { _need_sex = value; } }
	
	/// <summary>
	/// can_sell, can_sell_batch and can_use are Int32 properties, so code that tests them compares
	/// numbers. Each takes 4 bytes in the stream.
	/// </summary>
	private int _can_sell;
	public int can_sell { get { return _can_sell; } set { _can_sell = value; } }
	
	private int _can_sell_batch;
	public int can_sell_batch { get { return _can_sell_batch; } set { _can_sell_batch = value; } }
	
	private int _sell_price;
	public int sell_price { get { return _sell_price; } set { _sell_price = value; } }
	
	private int _sell_type;
	public int sell_type { get { return _sell_type; } set { _sell_type = value; } }
	
	private int _can_use;
	public int can_use { get { return _can_use; } set { _can_use = value; } }
	
	private string _use_effect;
	public string use_effect { get { return _use_effect; } set { _use_effect = value; } }
	
	private string _obtainment;
	public string obtainment { get { return _obtainment; } set { _obtainment = value; } }
	
	private string _use_pars;
	public string use_pars { get { return _use_pars; } set { _use_pars = value; } }
	
	/// <summary>
	/// Reads fifteen Int32 values (60 bytes) and six length-prefixed strings per record, in the
	/// order below. Every read depends on the ones before it, so reordering or dropping a line
	/// misaligns all later fields. A short stream makes BinaryReader throw EndOfStreamException.
	/// </summary>
	public static ItemTemplate Read(BinaryReader reader) {
		ItemTemplate template = new ItemTemplate();
		template.template_id = reader.ReadInt32();
		template.name = reader.ReadString();
		template.icon = reader.ReadInt32();
		template.description = reader.ReadString();
		// category_id, sub_category_id and category_desc are read back to back, so the string
		// comes after both integers in the stream, not before.
		template.category_id = reader.ReadInt32();
		template.sub_category_id = reader.ReadInt32();
		template.category_desc = reader.ReadString();
		template.special_bag_id = reader.ReadInt32();
		template.quality = reader.ReadInt32();
		template.level = reader.ReadInt32();
		template.max_count = reader.ReadInt32();
		template.need_level = reader.ReadInt32();
		template.need_sex = reader.ReadInt32();
		template.can_sell = reader.ReadInt32();
		template.can_sell_batch = reader.ReadInt32();
		template.sell_price = reader.ReadInt32();
		template.sell_type = reader.ReadInt32();
		template.can_use = reader.ReadInt32();
		template.use_effect = reader.ReadString();
		template.obtainment = reader.ReadString();
		template.use_pars = reader.ReadString();
		return template;
	}
}
