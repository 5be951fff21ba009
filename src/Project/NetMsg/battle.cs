/*
 * Declares protobuf-net message contracts in namespace pb, one class per message, each with
 * numbered fields and an extension slot. When protobuf-net deserializes, scalar fields are filled
 * through setters and repeated items are appended to the read-only lists behind getter-only
 * properties, so lists start empty and are never replaced. Messages nest: sc_11019 carries
 * fight_action entries that carry fight_effect entries, and sc_11011 and sc_11019 carry update_obj
 * entries holding obj_attr key/value pairs. Every scalar field except fight_effect.extra is marked
 * IsRequired, which makes protobuf-net write it even when it holds its default.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// protobuf-net encodes enums as their integer value, here 1 and 2, so renaming a member leaves
	/// the bytes unchanged but renumbering one does not.
	/// </summary>
	[ProtoContract(Name=@"BATTLE_SEQ_TYPE")]
	public enum BATTLE_SEQ_TYPE {
		[ProtoEnum(Name=@"BATTLE_SEQ_PVE")]
		BATTLE_SEQ_PVE = 1,
		[ProtoEnum(Name=@"BATTLE_SEQ_PVP")]
		BATTLE_SEQ_PVP = 2,
	}

	/// <summary>
	/// A list of update_obj records under field 1; each element is written as its own
	/// length-delimited entry with key byte 0A, and an empty list writes nothing, so the whole
	/// message can be zero bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11011")]
	public class sc_11011 : IExtensible {
		/// <summary>
		/// Readonly and exposed without a setter, so protobuf-net fills it by adding items to this
		/// same list rather than assigning a new one.
		/// </summary>
		private readonly List<update_obj> _list = new List<update_obj>();

		/// <summary>
		/// DataFormat.Default for a message list means each update_obj is length-prefixed rather
		/// than written as a group.
		/// </summary>
		[ProtoMember(1, Name=@"list", DataFormat = DataFormat.Default)]
		public List<update_obj> list
		{
			get { return _list; }
		}
		/// <summary>
		/// Holds fields the contract does not declare; protobuf-net keeps unknown field numbers
		/// read from the wire here and writes them back on serialization.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly, so it is reachable only through an IExtensible reference;
		/// Extensible.GetExtensionObject creates the store lazily when createIfMissing is true.
		/// </summary>
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// One object's changes: a required obj_id plus any number of obj_attr key/value pairs.
	/// </summary>
	[Serializable, ProtoContract(Name=@"update_obj")]
	public class update_obj : IExtensible {
		private int _obj_id;

		/// <summary>
		/// Required, so obj_id is written even when 0 (bytes 08 00); TwosComplement makes it a
		/// plain varint, e.g. 300 becomes 08 AC 02, and a negative id takes ten bytes after the
		/// key.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private readonly List<obj_attr> _info = new List<obj_attr>();

		/// <summary>
		/// Field 2 list of nested obj_attr messages, each length-prefixed under key 12; items
		/// decode in wire order.
		/// </summary>
		[ProtoMember(2, Name=@"info", DataFormat = DataFormat.Default)]
		public List<obj_attr> info
		{
			get { return _info; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A single integer pair; both fields are required, so the smallest encoding is 08 00 10 00,
	/// four bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"obj_attr")]
	public class obj_attr : IExtensible {
		private int _key;

		/// <summary>
		/// Example: key 3 with val 150 encodes as 08 03 10 96 01, so inside update_obj it appears
		/// as 12 05 followed by those five bytes.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = DataFormat.TwosComplement)]
		public int key
		{
			get { return _key; }
			set { _key = value; }
		}
		private int _val;

		[ProtoMember(2, IsRequired = true, Name=@"val", DataFormat = DataFormat.TwosComplement)]
		public int val
		{
			get { return _val; }
			set { _val = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// No fields: serializes to zero bytes, and any fields present on the wire land only in the
	/// extension store.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11012")]
	public class cs_11012 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries one required int ret, written even when 0 as the two bytes 08 00.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11012")]
	public class sc_11012 : IExtensible {
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Another field-less message, identical on the wire to cs_11012; only the contract name tells
	/// them apart, and protobuf does not send that name.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11013")]
	public class cs_11013 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Same layout as sc_11012: one required ret at field 1.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11013")]
	public class sc_11013 : IExtensible {
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A single required bool is_auto; DataFormat.Default encodes a bool as a one-byte varint, so
	/// true gives 08 01 and false 08 00.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11014")]
	public class cs_11014 : IExtensible {
		private bool _is_auto;

		[ProtoMember(1, IsRequired = true, Name=@"is_auto", DataFormat = DataFormat.Default)]
		public bool is_auto
		{
			get { return _is_auto; }
			set { _is_auto = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Same single-ret layout as sc_11012 and sc_11013, so the bytes alone do not show which of the
	/// three was sent.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11014")]
	public class sc_11014 : IExtensible {
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// obj_id at field 1 and is_auto at field 2, both required; obj_id 7 with is_auto true encodes
	/// as 08 07 10 01.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11015")]
	public class sc_11015 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private bool _is_auto;

		[ProtoMember(2, IsRequired = true, Name=@"is_auto", DataFormat = DataFormat.Default)]
		public bool is_auto
		{
			get { return _is_auto; }
			set { _is_auto = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Five required scalars: ints x, y, bullet_id and tg_obj_id plus bool is_border at field 4.
	/// Every field is written, so even an all-default message costs ten bytes, two per field.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11016")]
	public class cs_11016 : IExtensible {
		private int _x;

		/// <summary>
		/// x and y are plain varints; a negative value takes ten bytes after its key because
		/// TwosComplement sign-extends to 64 bits.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"x", DataFormat = DataFormat.TwosComplement)]
		public int x
		{
			get { return _x; }
			set { _x = value; }
		}
		private int _y;

		[ProtoMember(2, IsRequired = true, Name=@"y", DataFormat = DataFormat.TwosComplement)]
		public int y
		{
			get { return _y; }
			set { _y = value; }
		}
		private int _bullet_id;

		[ProtoMember(3, IsRequired = true, Name=@"bullet_id", DataFormat = DataFormat.TwosComplement)]
		public int bullet_id
		{
			get { return _bullet_id; }
			set { _bullet_id = value; }
		}
		private bool _is_border;

		/// <summary>
		/// A bool at field 4: true costs 20 01.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name=@"is_border", DataFormat = DataFormat.Default)]
		public bool is_border
		{
			get { return _is_border; }
			set { _is_border = value; }
		}
		private int _tg_obj_id;

		/// <summary>
		/// Field 5, key 28; tg_obj_id 150 encodes as 28 96 01.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name=@"tg_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int tg_obj_id
		{
			get { return _tg_obj_id; }
			set { _tg_obj_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Thirteen fields numbered 1 to 13; all are required scalars except obj_id_list at field 8,
	/// which is repeated and may be empty.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11016")]
	public class sc_11016 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private int _x;

		[ProtoMember(2, IsRequired = true, Name=@"x", DataFormat = DataFormat.TwosComplement)]
		public int x
		{
			get { return _x; }
			set { _x = value; }
		}
		private int _y;

		[ProtoMember(3, IsRequired = true, Name=@"y", DataFormat = DataFormat.TwosComplement)]
		public int y
		{
			get { return _y; }
			set { _y = value; }
		}
		private int _origx;

		/// <summary>
		/// origx and origy at fields 4 and 5 sit beside x and y at 2 and 3; swapping any two field
		/// numbers would silently swap values between old and new readers.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name=@"origx", DataFormat = DataFormat.TwosComplement)]
		public int origx
		{
			get { return _origx; }
			set { _origx = value; }
		}
		private int _origy;

		[ProtoMember(5, IsRequired = true, Name=@"origy", DataFormat = DataFormat.TwosComplement)]
		public int origy
		{
			get { return _origy; }
			set { _origy = value; }
		}
		private int _bullet_id;

		[ProtoMember(6, IsRequired = true, Name=@"bullet_id", DataFormat = DataFormat.TwosComplement)]
		public int bullet_id
		{
			get { return _bullet_id; }
			set { _bullet_id = value; }
		}
		private bool _is_border;

		[ProtoMember(7, IsRequired = true, Name=@"is_border", DataFormat = DataFormat.Default)]
		public bool is_border
		{
			get { return _is_border; }
			set { _is_border = value; }
		}
		private readonly List<int> _obj_id_list = new List<int>();

		/// <summary>
		/// No IsPacked, so each entry is written with its own key: [4, 9] becomes 40 04 40 09.
		/// </summary>
		[ProtoMember(8, Name=@"obj_id_list", DataFormat = DataFormat.TwosComplement)]
		public List<int> obj_id_list
		{
			get { return _obj_id_list; }
		}
		private int _skill_id;

		/// <summary>
		/// Numbering continues after the list, so field numbers, not property order, decide the
		/// wire layout; keep them unchanged to stay readable by existing senders.
		/// </summary>
		[ProtoMember(9, IsRequired = true, Name=@"skill_id", DataFormat = DataFormat.TwosComplement)]
		public int skill_id
		{
			get { return _skill_id; }
			set { _skill_id = value; }
		}
		private int _display_id;

		[ProtoMember(10, IsRequired = true, Name=@"display_id", DataFormat = DataFormat.TwosComplement)]
		public int display_id
		{
			get { return _display_id; }
			set { _display_id = value; }
		}
		private int _sex;

		[ProtoMember(11, IsRequired = true, Name=@"sex", DataFormat = DataFormat.TwosComplement)]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		private int _weapon;

		[ProtoMember(12, IsRequired = true, Name=@"weapon", DataFormat = DataFormat.TwosComplement)]
		public int weapon
		{
			get { return _weapon; }
			set { _weapon = value; }
		}
		private int _surface;

		[ProtoMember(13, IsRequired = true, Name=@"surface", DataFormat = DataFormat.TwosComplement)]
		public int surface
		{
			get { return _surface; }
			set { _surface = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Only a required obj_id; obj_id 1 encodes as 08 01.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11018")]
	public class cs_11018 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Two repeated message fields: fight_action entries under field 1 (key 0A) and update_obj
	/// entries under field 2 (key 12); either may be empty, and an instance with both empty
	/// serializes to nothing.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11019")]
	public class sc_11019 : IExtensible {
		private readonly List<fight_action> _action_list = new List<fight_action>();

		/// <summary>
		/// Items keep wire order, so actions decode in the order the sender wrote them.
		/// </summary>
		[ProtoMember(1, Name=@"action_list", DataFormat = DataFormat.Default)]
		public List<fight_action> action_list
		{
			get { return _action_list; }
		}
		private readonly List<update_obj> _list = new List<update_obj>();

		[ProtoMember(2, Name=@"list", DataFormat = DataFormat.Default)]
		public List<update_obj> list
		{
			get { return _list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Nests a third level: each action has required obj_id and action_type, then a list of
	/// fight_effect messages at field 3, each prefixed with key 1A and its length.
	/// </summary>
	[Serializable, ProtoContract(Name=@"fight_action")]
	public class fight_action : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private int _action_type;

		/// <summary>
		/// A plain int, not a contract enum, so any value decodes without a mapping check.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"action_type", DataFormat = DataFormat.TwosComplement)]
		public int action_type
		{
			get { return _action_type; }
			set { _action_type = value; }
		}
		private readonly List<fight_effect> _effect_list = new List<fight_effect>();

		[ProtoMember(3, Name=@"effect_list", DataFormat = DataFormat.Default)]
		public List<fight_effect> effect_list
		{
			get { return _effect_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// effect_type and effect_value are required; extra is optional with a declared default of 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"fight_effect")]
	public class fight_effect : IExtensible {
		private int _effect_type;

		[ProtoMember(1, IsRequired = true, Name=@"effect_type", DataFormat = DataFormat.TwosComplement)]
		public int effect_type
		{
			get { return _effect_type; }
			set { _effect_type = value; }
		}
		private int _effect_value;

		[ProtoMember(2, IsRequired = true, Name=@"effect_value", DataFormat = DataFormat.TwosComplement)]
		public int effect_value
		{
			get { return _effect_value; }
			set { _effect_value = value; }
		}
		private int _extra = default(int);

		/// <summary>
		/// Not required and defaulted to 0, matching the field initializer, so protobuf-net skips
		/// it when it is 0 and leaves 0 when absent: extra 5 adds 18 05, extra 0 adds nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"extra", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int extra
		{
			get { return _extra; }
			set { _extra = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Single required int wind at field 1; a negative value costs ten bytes after key 08.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11020")]
	public class sc_11020 : IExtensible {
		private int _wind;

		[ProtoMember(1, IsRequired = true, Name=@"wind", DataFormat = DataFormat.TwosComplement)]
		public int wind
		{
			get { return _wind; }
			set { _wind = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Wraps a repeated list of fight_skill messages at field 1.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11021")]
	public class sc_11021 : IExtensible {
		/// <summary>
		/// Each fight_skill becomes 0A, a length byte and at least twelve bytes of fields.
		/// </summary>
		private readonly List<fight_skill> _skill_list = new List<fight_skill>();

		[ProtoMember(1, Name=@"skill_list", DataFormat = DataFormat.Default)]
		public List<fight_skill> skill_list
		{
			get { return _skill_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Six required ints numbered 1 to 6; a skill with every field 0 still encodes as twelve bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"fight_skill")]
	public class fight_skill : IExtensible {
		private int _skill_id;

		[ProtoMember(1, IsRequired = true, Name=@"skill_id", DataFormat = DataFormat.TwosComplement)]
		public int skill_id
		{
			get { return _skill_id; }
			set { _skill_id = value; }
		}
		private int _slot;

		[ProtoMember(2, IsRequired = true, Name=@"slot", DataFormat = DataFormat.TwosComplement)]
		public int slot
		{
			get { return _slot; }
			set { _slot = value; }
		}
		private int _pre_cd;

		[ProtoMember(3, IsRequired = true, Name=@"pre_cd", DataFormat = DataFormat.TwosComplement)]
		public int pre_cd
		{
			get { return _pre_cd; }
			set { _pre_cd = value; }
		}
		private int _round_cd;

		[ProtoMember(4, IsRequired = true, Name=@"round_cd", DataFormat = DataFormat.TwosComplement)]
		public int round_cd
		{
			get { return _round_cd; }
			set { _round_cd = value; }
		}
		private int _match_max;

		[ProtoMember(5, IsRequired = true, Name=@"match_max", DataFormat = DataFormat.TwosComplement)]
		public int match_max
		{
			get { return _match_max; }
			set { _match_max = value; }
		}
		private int _type;

		/// <summary>
		/// Field 6, key 30; type 2 encodes as 30 02.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// One required int dir; dir -1 would encode as 08 followed by ten bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11022")]
	public class cs_11022 : IExtensible {
		private int _dir;

		[ProtoMember(1, IsRequired = true, Name=@"dir", DataFormat = DataFormat.TwosComplement)]
		public int dir
		{
			get { return _dir; }
			set { _dir = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Four required ints, sp_obj_id, tg_obj_id, radius and rate, at fields 1 to 4; rate 150
	/// encodes as 20 96 01.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11023")]
	public class sc_11023 : IExtensible {
		private int _sp_obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"sp_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int sp_obj_id
		{
			get { return _sp_obj_id; }
			set { _sp_obj_id = value; }
		}
		private int _tg_obj_id;

		[ProtoMember(2, IsRequired = true, Name=@"tg_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int tg_obj_id
		{
			get { return _tg_obj_id; }
			set { _tg_obj_id = value; }
		}
		private int _radius;

		/// <summary>
		/// radius 1000 encodes as 18 E8 07.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name=@"radius", DataFormat = DataFormat.TwosComplement)]
		public int radius
		{
			get { return _radius; }
			set { _radius = value; }
		}
		private int _rate;

		[ProtoMember(4, IsRequired = true, Name=@"rate", DataFormat = DataFormat.TwosComplement)]
		public int rate
		{
			get { return _rate; }
			set { _rate = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// An int followed by two required strings; strings are length-prefixed UTF-8, so tg_name "ab"
	/// at field 3 is 1A 02 61 62.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11024")]
	public class sc_11024 : IExtensible {
		private int _sp_obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"sp_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int sp_obj_id
		{
			get { return _sp_obj_id; }
			set { _sp_obj_id = value; }
		}
		private string _sp_name;

		/// <summary>
		/// The length prefix counts bytes, not characters, and a non-ASCII character takes two to
		/// four bytes.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"sp_name", DataFormat = DataFormat.Default)]
		public string sp_name
		{
			get { return _sp_name; }
			set { _sp_name = value; }
		}
		private string _tg_name;

		[ProtoMember(3, IsRequired = true, Name=@"tg_name", DataFormat = DataFormat.Default)]
		public string tg_name
		{
			get { return _tg_name; }
			set { _tg_name = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// sp_obj_id, tg_obj_id, dir and time, all required ints at fields 1 to 4; it shares its first
	/// three fields with sc_11026, which lacks time.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11025")]
	public class sc_11025 : IExtensible {
		private int _sp_obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"sp_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int sp_obj_id
		{
			get { return _sp_obj_id; }
			set { _sp_obj_id = value; }
		}
		private int _tg_obj_id;

		[ProtoMember(2, IsRequired = true, Name=@"tg_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int tg_obj_id
		{
			get { return _tg_obj_id; }
			set { _tg_obj_id = value; }
		}
		private int _dir;

		[ProtoMember(3, IsRequired = true, Name=@"dir", DataFormat = DataFormat.TwosComplement)]
		public int dir
		{
			get { return _dir; }
			set { _dir = value; }
		}
		private int _time;

		/// <summary>
		/// Field 4, key 20, present only in sc_11025.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name=@"time", DataFormat = DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Same first three fields as sc_11025; decoding sc_11025 bytes with this class would keep time
	/// in the extension store.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11026")]
	public class sc_11026 : IExtensible {
		private int _sp_obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"sp_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int sp_obj_id
		{
			get { return _sp_obj_id; }
			set { _sp_obj_id = value; }
		}
		private int _tg_obj_id;

		[ProtoMember(2, IsRequired = true, Name=@"tg_obj_id", DataFormat = DataFormat.TwosComplement)]
		public int tg_obj_id
		{
			get { return _tg_obj_id; }
			set { _tg_obj_id = value; }
		}
		private int _dir;

		[ProtoMember(3, IsRequired = true, Name=@"dir", DataFormat = DataFormat.TwosComplement)]
		public int dir
		{
			get { return _dir; }
			set { _dir = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// obj_id, skill_id, display_id, sex and weapon as required ints 1 to 5; sc_11016 carries the
	/// same names at fields 1 and 9 to 12, so the two are not wire-compatible.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11027")]
	public class sc_11027 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private int _skill_id;

		[ProtoMember(2, IsRequired = true, Name=@"skill_id", DataFormat = DataFormat.TwosComplement)]
		public int skill_id
		{
			get { return _skill_id; }
			set { _skill_id = value; }
		}
		private int _display_id;

		[ProtoMember(3, IsRequired = true, Name=@"display_id", DataFormat = DataFormat.TwosComplement)]
		public int display_id
		{
			get { return _display_id; }
			set { _display_id = value; }
		}
		private int _sex;

		[ProtoMember(4, IsRequired = true, Name=@"sex", DataFormat = DataFormat.TwosComplement)]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		private int _weapon;

		[ProtoMember(5, IsRequired = true, Name=@"weapon", DataFormat = DataFormat.TwosComplement)]
		public int weapon
		{
			get { return _weapon; }
			set { _weapon = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A repeated list of fight_object messages at field 1; an empty list encodes as zero bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11028")]
	public class sc_11028 : IExtensible {
		private readonly List<fight_object> _obj_list = new List<fight_object>();

		[ProtoMember(1, Name=@"obj_list", DataFormat = DataFormat.Default)]
		public List<fight_object> obj_list
		{
			get { return _obj_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// obj_id and a repeated int buff_list, written unpacked as one 10 xx pair per entry.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11029")]
	public class sc_11029 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private readonly List<int> _buff_list = new List<int>();

		/// <summary>
		/// An empty buff_list writes nothing, so a message with obj_id 4 and no buffs is just 08
		/// 04.
		/// </summary>
		[ProtoMember(2, Name=@"buff_list", DataFormat = DataFormat.TwosComplement)]
		public List<int> buff_list
		{
			get { return _buff_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Field-for-field the same as sc_11029, so their bytes are identical for identical values.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11030")]
	public class sc_11030 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private readonly List<int> _buff_list = new List<int>();

		[ProtoMember(2, Name=@"buff_list", DataFormat = DataFormat.TwosComplement)]
		public List<int> buff_list
		{
			get { return _buff_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// obj_id and a single buff_id, both required; obj_id 2 and buff_id 300 encode as 08 02 10 AC
	/// 02.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11031")]
	public class sc_11031 : IExtensible {
		private int _obj_id;

		[ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = DataFormat.TwosComplement)]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}
		private int _buff_id;

		[ProtoMember(2, IsRequired = true, Name=@"buff_id", DataFormat = DataFormat.TwosComplement)]
		public int buff_id
		{
			get { return _buff_id; }
			set { _buff_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// One required int type at field 1.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11098")]
	public class sc_11098 : IExtensible {
		private int _type;

		[ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Two required ints, system and result, then repeated fight_result and award_info lists at
	/// fields 3 and 4 (keys 1A and 22).
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_11099")]
	public class sc_11099 : IExtensible {
		private int _system;

		[ProtoMember(1, IsRequired = true, Name=@"system", DataFormat = DataFormat.TwosComplement)]
		public int system
		{
			get { return _system; }
			set { _system = value; }
		}
		private int _result;

		[ProtoMember(2, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private readonly List<fight_result> _end_result = new List<fight_result>();

		/// <summary>
		/// Each fight_result is nested with key 1A and its byte length; several entries follow one
		/// another, each with its own key.
		/// </summary>
		[ProtoMember(3, Name=@"end_result", DataFormat = DataFormat.Default)]
		public List<fight_result> end_result
		{
			get { return _end_result; }
		}
		private readonly List<award_info> _award = new List<award_info>();

		/// <summary>
		/// award_info items at field 4, key 22; like end_result the list is never null, only empty.
		/// </summary>
		[ProtoMember(4, Name=@"award", DataFormat = DataFormat.Default)]
		public List<award_info> award
		{
			get { return _award; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// user_id is a long, then required ints and a string, plus repeated title_id ints and
	/// model_info_send messages.
	/// </summary>
	[Serializable, ProtoContract(Name=@"fight_result")]
	public class fight_result : IExtensible {
		private long _user_id;

		/// <summary>
		/// Being a long, user_id keeps all 64 bits, so values above 2147483647 are valid here,
		/// unlike in the int fields.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private string _user_name;

		/// <summary>
		/// Required string; UTF-8 with a byte-count prefix under key 12.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"user_name", DataFormat = DataFormat.Default)]
		public string user_name
		{
			get { return _user_name; }
			set { _user_name = value; }
		}
		private int _camp_id;

		/// <summary>
		/// camp_id through arena_score are fields 3 to 7, all required, so each costs at least two
		/// bytes even at 0.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name=@"camp_id", DataFormat = DataFormat.TwosComplement)]
		public int camp_id
		{
			get { return _camp_id; }
			set { _camp_id = value; }
		}
		private int _kill_num;

		[ProtoMember(4, IsRequired = true, Name=@"kill_num", DataFormat = DataFormat.TwosComplement)]
		public int kill_num
		{
			get { return _kill_num; }
			set { _kill_num = value; }
		}
		private int _hurt;

		[ProtoMember(5, IsRequired = true, Name=@"hurt", DataFormat = DataFormat.TwosComplement)]
		public int hurt
		{
			get { return _hurt; }
			set { _hurt = value; }
		}
		private int _hit_rate;

		[ProtoMember(6, IsRequired = true, Name=@"hit_rate", DataFormat = DataFormat.TwosComplement)]
		public int hit_rate
		{
			get { return _hit_rate; }
			set { _hit_rate = value; }
		}
		private int _arena_score;

		[ProtoMember(7, IsRequired = true, Name=@"arena_score", DataFormat = DataFormat.TwosComplement)]
		public int arena_score
		{
			get { return _arena_score; }
			set { _arena_score = value; }
		}
		private readonly List<int> _title_id = new List<int>();

		/// <summary>
		/// Unpacked repeated ints under key 40, one per entry.
		/// </summary>
		[ProtoMember(8, Name=@"title_id", DataFormat = DataFormat.TwosComplement)]
		public List<int> title_id
		{
			get { return _title_id; }
		}
		private readonly List<model_info_send> _info_list = new List<model_info_send>();

		/// <summary>
		/// model_info_send messages at field 9, key 4A; each is length-prefixed.
		/// </summary>
		[ProtoMember(9, Name=@"info_list", DataFormat = DataFormat.Default)]
		public List<model_info_send> info_list
		{
			get { return _info_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// id and layer, both required ints at fields 1 and 2; id 5 with layer 1 encodes as 08 05 10
	/// 01.
	/// </summary>
	[Serializable, ProtoContract(Name=@"bullet_index")]
	public class bullet_index : IExtensible {
		private int _id;

		[ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _layer;

		[ProtoMember(2, IsRequired = true, Name=@"layer", DataFormat = DataFormat.TwosComplement)]
		public int layer
		{
			get { return _layer; }
			set { _layer = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A single required buff_id at field 1, so buff_id 0 still encodes as 08 00.
	/// </summary>
	[Serializable, ProtoContract(Name=@"fight_buff")]
	public class fight_buff : IExtensible {
		private int _buff_id;

		[ProtoMember(1, IsRequired = true, Name=@"buff_id", DataFormat = DataFormat.TwosComplement)]
		public int buff_id
		{
			get { return _buff_id; }
			set { _buff_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
