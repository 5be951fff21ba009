/*
 * Holds one guide record decoded from a binary table. Read builds it by pulling each value from a
 * BinaryReader in a fixed order and assigning it through the matching property. Six string columns
 * are kept twice: as the raw text read from the stream, and as a list that TemplateUtil produces
 * from that text right after the read. The properties are plain get/set pairs with no checks, so
 * each parsed list matches its raw string only as Read leaves them.
 */
using System.IO;
using System.Collections.Generic;

public class GuideSystemTemplate {
	private int _guide_id;
	public int guide_id { get { return _guide_id; } set { _guide_id = value; } }
	
	private int _next_id;
	public int next_id { get { return _next_id; } set { _next_id = value; } }
	
	private int _prev_id;
	public int prev_id { get { return _prev_id; } set { _prev_id = value; } }
	
	private int _group;
	public int group { get { return _group; } set { _group = value; } }
	
	private string _guide_name;
	public string guide_name { get { return _guide_name; } set { _guide_name = value; } }
	
	private string _guide_type;
	public string guide_type { get { return _guide_type; } set { _guide_type = value; } }
	
	private string _panel_parent_name;
	public string panel_parent_name { get { return _panel_parent_name; } set { _panel_parent_name = value; } }
	
	private string _panel_name;
	public string panel_name { get { return _panel_name; } set { _panel_name = value; } }
	
	private string _target_name;
	public string target_name { get { return _target_name; } set { _target_name = value; } }
	
	private string _target_name_tail;
	public string target_name_tail { get { return _target_name_tail; } set { _target_name_tail = value; } }
	
	private string _condition;
	public string condition { get { return _condition; } set { _condition = value; } }
	
	/// <summary>
	/// condition_2dList is filled once in Read from condition. Assigning condition later does not
	/// rebuild it, so code that changes one must also set the other.
	/// </summary>
	private List<string[]> _condition_2dList;
	public List<string[]> condition_2dList { get { return _condition_2dList; } set { _condition_2dList = value; } }
	
	private string _complete_condition;
	public string complete_condition { get { return _complete_condition; } set { _complete_condition = value; } }
	
	private List<string[]> _complete_condition_2dList;
	public List<string[]> complete_condition_2dList { get { return _complete_condition_2dList; } set { _complete_condition_2dList = value; } }
	
	private string _uiClose;
	public string uiClose { get { return _uiClose; } set { _uiClose = value; } }
	
	private int _show_mask;
	public int show_mask { get { return _show_mask; } set { _show_mask = value; } }
	
	private string _guide_fail_msg;
	public string guide_fail_msg { get { return _guide_fail_msg; } set { _guide_fail_msg = value; } }
	
	private string _npc_dialog;
	public string npc_dialog { get { return _npc_dialog; } set { _npc_dialog = value; } }
	
	private string _dialog_offset;
	public string dialog_offset { get { return _dialog_offset; } set { _dialog_offset = value; } }
	
	/// <summary>
	/// dialog_offset_1dList, finger_offset_1dList and finger_tween_1dList come from
	/// TemplateUtil.ParseFieldToList and are flat lists. condition, complete_condition and
	/// effect_offset go through ParseFieldTo2DList instead and hold one string array per entry.
	/// </summary>
	private List<string> _dialog_offset_1dList;
	public List<string> dialog_offset_1dList { get { return _dialog_offset_1dList; } set { _dialog_offset_1dList = value; } }
	
	private string _finger_sprite_name;
	public string finger_sprite_name { get { return _finger_sprite_name; } set { _finger_sprite_name = value; } }
	
	private int _finger_direction;
	public int finger_direction { get { return _finger_direction; } set { _finger_direction = value; } }
	
	private string _finger_offset;
	public string finger_offset { get { return _finger_offset; } set { _finger_offset = value; } }
	
	private List<string> _finger_offset_1dList;
	public List<string> finger_offset_1dList { get { return _finger_offset_1dList; } set { _finger_offset_1dList = value; } }
	
	private string _finger_tween;
	public string finger_tween { get { return _finger_tween; } set { _finger_tween = value; } }
	
	private List<string> _finger_tween_1dList;
	public List<string> finger_tween_1dList { get { return _finger_tween_1dList; } set { _finger_tween_1dList = value; } }
	
	private int _effect_id;
	public int effect_id { get { return _effect_id; } set { _effect_id = value; } }
	
	private string _effect_offset;
	public string effect_offset { get { return _effect_offset; } set { _effect_offset = value; } }
	
	private List<string[]> _effect_offset_2dList;
	public List<string[]> effect_offset_2dList { get { return _effect_offset_2dList; } set { _effect_offset_2dList = value; } }
	
	private int _pre_talk_id;
	public int pre_talk_id { get { return _pre_talk_id; } set { _pre_talk_id = value; } }
	
	private int _after_talk_id;
	public int after_talk_id { get { return _after_talk_id; } set { _after_talk_id = value; } }
	
	private string _explore;
	public string explore { get { return _explore; } set { _explore = value; } }
	
	private string _item_id;
	public string item_id { get { return _item_id; } set { _item_id = value; } }
	
	private int _effect_mask;
	public int effect_mask { get { return _effect_mask; } set { _effect_mask = value; } }
	
	/// <summary>
	/// Reads exactly one record: ten Int32 values (4 bytes each, 40 bytes in all) and eighteen
	/// length-prefixed strings, interleaved in the order below. The order must match the data byte
	/// for byte, because swapping two lines or adding a field here without changing the data shifts
	/// every later read. A stream that ends early makes BinaryReader throw EndOfStreamException, so
	/// no partial template is returned. The reader is left just past the record, so repeated calls
	/// walk consecutive records.
	/// </summary>
	public static GuideSystemTemplate Read(BinaryReader reader) {
		GuideSystemTemplate template = new GuideSystemTemplate();
		template.guide_id = reader.ReadInt32();
		template.next_id = reader.ReadInt32();
		template.prev_id = reader.ReadInt32();
		template.group = reader.ReadInt32();
		template.guide_name = reader.ReadString();
		template.guide_type = reader.ReadString();
		template.panel_parent_name = reader.ReadString();
		template.panel_name = reader.ReadString();
		template.target_name = reader.ReadString();
		template.target_name_tail = reader.ReadString();
		template.condition = reader.ReadString();
		// Each list is parsed right after its raw string is read, so it is derived from the value
		// just assigned. The parse consumes no stream bytes and does not change the field order.
		template.condition_2dList = TemplateUtil.ParseFieldTo2DList(template.condition);
		template.complete_condition = reader.ReadString();
		template.complete_condition_2dList = TemplateUtil.ParseFieldTo2DList(template.complete_condition);
		template.uiClose = reader.ReadString();
		// show_mask sits between uiClose and guide_fail_msg in the stream, so it is read here
		// rather than together with the other integers.
		template.show_mask = reader.ReadInt32();
		template.guide_fail_msg = reader.ReadString();
		template.npc_dialog = reader.ReadString();
		template.dialog_offset = reader.ReadString();
		template.dialog_offset_1dList = TemplateUtil.ParseFieldToList(template.dialog_offset);
		template.finger_sprite_name = reader.ReadString();
		template.finger_direction = reader.ReadInt32();
		template.finger_offset = reader.ReadString();
		template.finger_offset_1dList = TemplateUtil.ParseFieldToList(template.finger_offset);
		template.finger_tween = reader.ReadString();
		template.finger_tween_1dList = TemplateUtil.ParseFieldToList(template.finger_tween);
		template.effect_id = reader.ReadInt32();
		template.effect_offset = reader.ReadString();
		template.effect_offset_2dList = TemplateUtil.ParseFieldTo2DList(template.effect_offset);
		template.pre_talk_id = reader.ReadInt32();
		template.after_talk_id = reader.ReadInt32();
		template.explore = reader.ReadString();
		template.item_id = reader.ReadString();
		// This is the final read of the record, so the reader position after it is where the next
		// record starts.
		template.effect_mask = reader.ReadInt32();
		return template;
	}
}
