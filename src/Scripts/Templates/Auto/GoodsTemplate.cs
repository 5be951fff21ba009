/*
 * Holds one four-column record that Read decodes in a fixed order.
 */
using System.IO;

public class GoodsTemplate {
	private int _goods_id;
	public int goods_id { get { return _goods_id; } set { _goods_id = value; } }
	
	private int _item_id;
	public int item_id { get { return _item_id; } set { _item_id = value; } }
	
	private string _cost;
	public string cost { get { return _cost; } set { _cost = value; } }
	
	private int _arena_stage;
	public int arena_stage { get { return _arena_stage; } set { _arena_stage = value; } }
	
	/// <summary>
	/// The cost string sits between item_id and arena_stage, so arena_stage is read only after the
	/// string's length-prefixed bytes.
	/// </summary>
	public static GoodsTemplate Read(BinaryReader reader) {
		GoodsTemplate template = new GoodsTemplate();
		template.goods_id = reader.ReadInt32();
		template.item_id = reader.ReadInt32();
		template.cost = reader.ReadString();
		template.arena_stage = reader.ReadInt32();
		return template;
	}
}
