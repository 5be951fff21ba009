/*
 * Declares protobuf-net contracts for items: the listing message sc_12001 of item_info records,
 * numbered classes 12002 to 12202, and the nested cloth_info, equip_info, equip_attr, goods_info
 * and dye_info records. The numbered classes carry item ids, counts, result values and item
 * snapshots. item_info is the shared record: sc_12101 and sc_12102 reuse it, and it optionally
 * embeds cloth_info and equip_info. Item ids are 64-bit and the other numbers 32-bit, all varint
 * encoded. Repeated members are getter-only lists that deserialization fills by appending.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// Required update_flag, an optional notice_type and a repeated item_info list. With
	/// notice_type 0, no items and an update_flag below 128, the whole message is two bytes: 0x08
	/// and the flag.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12001")]
	public class sc_12001 : IExtensible {
		private int _update_flag;

		[ProtoMember(1, IsRequired = true, Name=@"update_flag", DataFormat = DataFormat.TwosComplement)]
		public int update_flag
		{
			get { return _update_flag; }
			set { _update_flag = value; }
		}
		private int _notice_type = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"notice_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int notice_type
		{
			get { return _notice_type; }
			set { _notice_type = value; }
		}
		/// <summary>
		/// Each item_info is written with key 0x1A and its own length prefix. Deserializing into a
		/// reused sc_12001 appends to the items already present.
		/// </summary>
		private readonly List<item_info> _item_list = new List<item_info>();

		[ProtoMember(3, Name=@"item_list", DataFormat = DataFormat.Default)]
		public List<item_info> item_list
		{
			get { return _item_list; }
		}
		/// <summary>
		/// Keeps fields this build does not know in a lazily created buffer, so a decoded and
		/// re-encoded sc_12001 still carries them.
		/// </summary>
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// The first three fields are required and always serialized; the rest are optional. An item
	/// with every optional member at its default costs only tags 1 to 3 and their values.
	/// </summary>
	[Serializable, ProtoContract(Name=@"item_info")]
	public class item_info : IExtensible {
		/// <summary>
		/// 64-bit instance id, separate from the 32-bit template_id. Ids above int.MaxValue still
		/// fit, while a negative id takes ten varint bytes.
		/// </summary>
		private long _item_id;

		[ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public long item_id
		{
			get { return _item_id; }
			set { _item_id = value; }
		}
		private int _template_id;

		[ProtoMember(2, IsRequired = true, Name=@"template_id", DataFormat = DataFormat.TwosComplement)]
		public int template_id
		{
			get { return _template_id; }
			set { _template_id = value; }
		}
		private int _amount;

		[ProtoMember(3, IsRequired = true, Name=@"amount", DataFormat = DataFormat.TwosComplement)]
		public int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}
		/// <summary>
		/// Optional and omitted at 0, so a decoded 0 cannot tell an explicit 0 from an absent
		/// field; strength_level below behaves the same way.
		/// </summary>
		private int _stage = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"stage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int stage
		{
			get { return _stage; }
			set { _stage = value; }
		}
		private int _strength_level = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"strength_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int strength_level
		{
			get { return _strength_level; }
			set { _strength_level = value; }
		}
		/// <summary>
		/// Optional bool: only true is written (0x30 0x01), because false equals the DefaultValue.
		/// </summary>
		private bool _is_new_get = default(bool);

		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"is_new_get", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(default(bool))]
		public bool is_new_get
		{
			get { return _is_new_get; }
			set { _is_new_get = value; }
		}
		/// <summary>
		/// Likewise written, as 0x38 0x01, only when true.
		/// </summary>
		private bool _is_equip = default(bool);

		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"is_equip", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(default(bool))]
		public bool is_equip
		{
			get { return _is_equip; }
			set { _is_equip = value; }
		}
		/// <summary>
		/// Optional nested message, null by default and written only when set. Readers must
		/// null-check it before use, and the same holds for equip_info below.
		/// </summary>
		private cloth_info _cloth_info = null;

		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"cloth_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public cloth_info cloth_info
		{
			get { return _cloth_info; }
			set { _cloth_info = value; }
		}
		/// <summary>
		/// When present, key 0x4A (tag 9, length-delimited) precedes the embedded bytes. An
		/// equip_info whose two lists are both empty is still written, as 0x4A 0x00.
		/// </summary>
		private equip_info _equip_info = null;

		[global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"equip_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public equip_info equip_info
		{
			get { return _equip_info; }
			set { _equip_info = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Two required ints, so any cloth_info present is at least four bytes: keys 0x08 and 0x10,
	/// each followed by one varint byte for values below 128.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cloth_info")]
	public class cloth_info : IExtensible {
		private int _color;

		[ProtoMember(1, IsRequired = true, Name=@"color", DataFormat = DataFormat.TwosComplement)]
		public int color
		{
			get { return _color; }
			set { _color = value; }
		}
		private int _suit_id;

		[ProtoMember(2, IsRequired = true, Name=@"suit_id", DataFormat = DataFormat.TwosComplement)]
		public int suit_id
		{
			get { return _suit_id; }
			set { _suit_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Two independent repeated lists of the same equip_attr type, told apart only by tag 1 or 2.
	/// Swapping the tags would silently swap base_attr and extra_attr for every other reader.
	/// </summary>
	[Serializable, ProtoContract(Name=@"equip_info")]
	public class equip_info : IExtensible {
		private readonly List<equip_attr> _base_attr = new List<equip_attr>();

		[ProtoMember(1, Name=@"base_attr", DataFormat = DataFormat.Default)]
		public List<equip_attr> base_attr
		{
			get { return _base_attr; }
		}
		private readonly List<equip_attr> _extra_attr = new List<equip_attr>();

		[ProtoMember(2, Name=@"extra_attr", DataFormat = DataFormat.Default)]
		public List<equip_attr> extra_attr
		{
			get { return _extra_attr; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A pair of required ints. For attr 2 and attr_val 150 the body is 08 02 10 96 01, with 150
	/// needing two varint bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"equip_attr")]
	public class equip_attr : IExtensible {
		private int _attr;

		[ProtoMember(1, IsRequired = true, Name=@"attr", DataFormat = DataFormat.TwosComplement)]
		public int attr
		{
			get { return _attr; }
			set { _attr = value; }
		}
		private int _attr_val;

		[ProtoMember(2, IsRequired = true, Name=@"attr_val", DataFormat = DataFormat.TwosComplement)]
		public int attr_val
		{
			get { return _attr_val; }
			set { _attr_val = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// All three fields are required, so type, id and use_cnt are sent even when zero. id is 64-bit
	/// while the other two are 32-bit.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12002")]
	public class cs_12002 : IExtensible {
		private int _type;

		[ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private long _id;

		[ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _use_cnt;

		[ProtoMember(3, IsRequired = true, Name=@"use_cnt", DataFormat = DataFormat.TwosComplement)]
		public int use_cnt
		{
			get { return _use_cnt; }
			set { _use_cnt = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Required result plus an optional template_id that disappears from the bytes when 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12002")]
	public class sc_12002 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		/// <summary>
		/// Reads back as 0 whenever the sender left it out.
		/// </summary>
		private int _template_id = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"template_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int template_id
		{
			get { return _template_id; }
			set { _template_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Required item_id and sell_cnt; a sell_cnt of 0 is still written because the member is
	/// required.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12003")]
	public class cs_12003 : IExtensible {
		private long _item_id;

		[ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public long item_id
		{
			get { return _item_id; }
			set { _item_id = value; }
		}
		private int _sell_cnt;

		[ProtoMember(2, IsRequired = true, Name=@"sell_cnt", DataFormat = DataFormat.TwosComplement)]
		public int sell_cnt
		{
			get { return _sell_cnt; }
			set { _sell_cnt = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_12003")]
	public class sc_12003 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Field-less contract; its serialized body is empty apart from any retained extension data.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12004")]
	public class cs_12004 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Repeated int64 ids, written unpacked: each id is its own key 0x08 plus its varint. Ids 7 and
	/// 9 encode as 08 07 08 09, and an empty list writes nothing.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12005")]
	public class cs_12005 : IExtensible {
		private readonly List<long> _item_id = new List<long>();

		[ProtoMember(1, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public List<long> item_id
		{
			get { return _item_id; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_12005")]
	public class sc_12005 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		/// <summary>
		/// The ids sit under tag 2 here because tag 1 holds result, so each encoded id uses key
		/// 0x10 instead of the 0x08 used in cs_12005.
		/// </summary>
		private readonly List<long> _item_id = new List<long>();

		[ProtoMember(2, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public List<long> item_id
		{
			get { return _item_id; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A single required 64-bit id; even 0 is written, as 08 00.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12100")]
	public class cs_12100 : IExtensible {
		private long _item_id;

		[ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public long item_id
		{
			get { return _item_id; }
			set { _item_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Only a required result, so a result of 0 still encodes as 08 00.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12100")]
	public class sc_12100 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_12101")]
	public class cs_12101 : IExtensible {
		private long _item_id;

		[ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public long item_id
		{
			get { return _item_id; }
			set { _item_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Required result with two optional item_info snapshots. Either may be null after decoding if
	/// the sender omitted it.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12101")]
	public class sc_12101 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private item_info _old_item = null;

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"old_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public item_info old_item
		{
			get { return _old_item; }
			set { _old_item = value; }
		}
		private item_info _new_item = null;

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"new_item", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public item_info new_item
		{
			get { return _new_item; }
			set { _new_item = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Two required 64-bit ids that the receiver tells apart only by tag 1 and tag 2, so assigning
	/// the values to the wrong members changes which item is which.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12102")]
	public class cs_12102 : IExtensible {
		private long _old_item_id;

		[ProtoMember(1, IsRequired = true, Name=@"old_item_id", DataFormat = DataFormat.TwosComplement)]
		public long old_item_id
		{
			get { return _old_item_id; }
			set { _old_item_id = value; }
		}
		private long _new_item_id;

		[ProtoMember(2, IsRequired = true, Name=@"new_item_id", DataFormat = DataFormat.TwosComplement)]
		public long new_item_id
		{
			get { return _new_item_id; }
			set { _new_item_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Required result plus two optional item_info snapshots. Each stays null when its tag is
	/// absent.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12102")]
	public class sc_12102 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private item_info _new_item_former_info = null;

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"new_item_former_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public item_info new_item_former_info
		{
			get { return _new_item_former_info; }
			set { _new_item_former_info = value; }
		}
		private item_info _new_item_later_info = null;

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"new_item_later_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public item_info new_item_later_info
		{
			get { return _new_item_later_info; }
			set { _new_item_later_info = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Same unpacked repeated int64 layout under tag 1 as cs_12005.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12103")]
	public class cs_12103 : IExtensible {
		private readonly List<long> _item_id = new List<long>();

		[ProtoMember(1, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public List<long> item_id
		{
			get { return _item_id; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Result-only reply with the same single required field as sc_12100.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12103")]
	public class sc_12103 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Required shop_id, then goods_info entries appended in wire order. With no goods only tag 1
	/// is written.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12200")]
	public class sc_12200 : IExtensible {
		private int _shop_id;

		[ProtoMember(1, IsRequired = true, Name=@"shop_id", DataFormat = DataFormat.TwosComplement)]
		public int shop_id
		{
			get { return _shop_id; }
			set { _shop_id = value; }
		}
		private readonly List<goods_info> _info = new List<goods_info>();

		[ProtoMember(2, Name=@"info", DataFormat = DataFormat.Default)]
		public List<goods_info> info
		{
			get { return _info; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// goods_id and num are required. suit_id is optional and dropped when 0, so readers see 0 both
	/// for an explicit 0 and for an absent field.
	/// </summary>
	[Serializable, ProtoContract(Name=@"goods_info")]
	public class goods_info : IExtensible {
		private int _goods_id;

		[ProtoMember(1, IsRequired = true, Name=@"goods_id", DataFormat = DataFormat.TwosComplement)]
		public int goods_id
		{
			get { return _goods_id; }
			set { _goods_id = value; }
		}
		private int _num;

		[ProtoMember(2, IsRequired = true, Name=@"num", DataFormat = DataFormat.TwosComplement)]
		public int num
		{
			get { return _num; }
			set { _num = value; }
		}
		private int _suit_id = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"suit_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int suit_id
		{
			get { return _suit_id; }
			set { _suit_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Repeated goods_info under tag 1 and a required is_use_now under tag 2. is_use_now is an int
	/// rather than a bool, so values other than 0 and 1 survive encoding unchanged.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12201")]
	public class cs_12201 : IExtensible {
		private readonly List<goods_info> _info = new List<goods_info>();

		[ProtoMember(1, Name=@"info", DataFormat = DataFormat.Default)]
		public List<goods_info> info
		{
			get { return _info; }
		}
		private int _is_use_now;

		[ProtoMember(2, IsRequired = true, Name=@"is_use_now", DataFormat = DataFormat.TwosComplement)]
		public int is_use_now
		{
			get { return _is_use_now; }
			set { _is_use_now = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_12201")]
	public class sc_12201 : IExtensible {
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
	/// Carries only a list of dye_info entries; an empty list produces an empty message body.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_12202")]
	public class cs_12202 : IExtensible {
		private readonly List<dye_info> _dye = new List<dye_info>();

		[ProtoMember(1, Name=@"dye", DataFormat = DataFormat.Default)]
		public List<dye_info> dye
		{
			get { return _dye; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Pairs a 64-bit item id with a 32-bit color_index, both required and varint encoded.
	/// </summary>
	[Serializable, ProtoContract(Name=@"dye_info")]
	public class dye_info : IExtensible {
		private long _item_id;

		[ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = DataFormat.TwosComplement)]
		public long item_id
		{
			get { return _item_id; }
			set { _item_id = value; }
		}
		/// <summary>
		/// Written even when 0; a value of 2 encodes as 10 02.
		/// </summary>
		private int _color_index;

		[ProtoMember(2, IsRequired = true, Name=@"color_index", DataFormat = DataFormat.TwosComplement)]
		public int color_index
		{
			get { return _color_index; }
			set { _color_index = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Result-only reply, encoded as key 0x08 plus the varint of ret.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_12202")]
	public class sc_12202 : IExtensible {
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
}
