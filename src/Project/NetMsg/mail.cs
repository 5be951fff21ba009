/*
 * Defines protobuf-net message contracts numbered 14001 to 14015. They carry a list of treasure
 * boxes, a box_id with an is_cost flag, award entries, and a list of mails along with requests and
 * replies keyed by 64-bit mail uids. Each class only holds data. The serializer reads and writes
 * the properties by their ProtoMember tag numbers, so the tags, not the C# property names, define
 * the wire format. award_info is shared by sc_14002 and mail. Every class implements IExtensible,
 * so fields with unknown tags are kept through a decode and re-encode.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// Has no members besides the extension store, so an instance encodes to zero bytes unless
	/// extension data was attached.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_14001")]
	public class cs_14001 : IExtensible {
		/// <summary>
		/// Holds decoded fields that match no ProtoMember tag. It stays null until something asks
		/// for it with createIfMissing true; every class below repeats this pattern.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// An explicit interface implementation, so it is reachable only through an IExtensible
		/// reference. Extensible.GetExtensionObject creates the store in the ref field lazily, only
		/// when createIfMissing is true.
		/// </summary>
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Wraps a repeated list of treasure_box entries on tag 1.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_14001")]
	public class sc_14001 : IExtensible {
		/// <summary>
		/// Readonly and created up front, so box_list is never null and has no setter. protobuf-net
		/// adds decoded elements to this existing list, so decoding into a reused instance appends
		/// to old entries, and callers fill it with Add.
		/// </summary>
		private readonly List<treasure_box> _box_list = new List<treasure_box>();

		/// <summary>
		/// A repeated field without IsPacked, so each treasure_box is written as its own
		/// length-delimited entry under tag 1. An empty list writes nothing.
		/// </summary>
		[ProtoMember(1, Name=@"box_list", DataFormat = DataFormat.Default)]
		public List<treasure_box> box_list
		{
			get { return _box_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// All eight int members are required, so each one is written on encode even when it holds 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"treasure_box")]
	public class treasure_box : IExtensible {
		private int _box_id;

		/// <summary>
		/// TwosComplement writes an int as a plain varint: 300 takes two bytes, and any negative
		/// value is sign-extended to ten bytes.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"box_id", DataFormat = DataFormat.TwosComplement)]
		public int box_id
		{
			get { return _box_id; }
			set { _box_id = value; }
		}
		private int _box_type;

		[ProtoMember(2, IsRequired = true, Name=@"box_type", DataFormat = DataFormat.TwosComplement)]
		public int box_type
		{
			get { return _box_type; }
			set { _box_type = value; }
		}
		private int _box_stage;

		[ProtoMember(3, IsRequired = true, Name=@"box_stage", DataFormat = DataFormat.TwosComplement)]
		public int box_stage
		{
			get { return _box_stage; }
			set { _box_stage = value; }
		}
		private int _arean_stage;

		[ProtoMember(4, IsRequired = true, Name=@"arean_stage", DataFormat = DataFormat.TwosComplement)]
		public int arean_stage
		{
			get { return _arean_stage; }
			set { _arean_stage = value; }
		}
		private int _open_times;

		[ProtoMember(5, IsRequired = true, Name=@"open_times", DataFormat = DataFormat.TwosComplement)]
		public int open_times
		{
			get { return _open_times; }
			set { _open_times = value; }
		}
		private int _next_open_time;

		[ProtoMember(6, IsRequired = true, Name=@"next_open_time", DataFormat = DataFormat.TwosComplement)]
		public int next_open_time
		{
			get { return _next_open_time; }
			set { _next_open_time = value; }
		}
		private int _progress;

		[ProtoMember(7, IsRequired = true, Name=@"progress", DataFormat = DataFormat.TwosComplement)]
		public int progress
		{
			get { return _progress; }
			set { _progress = value; }
		}
		private int _index;

		[ProtoMember(8, IsRequired = true, Name=@"index", DataFormat = DataFormat.TwosComplement)]
		public int index
		{
			get { return _index; }
			set { _index = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Both members are required, so is_cost is written even when false.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_14002")]
	public class cs_14002 : IExtensible {
		private int _box_id;

		[ProtoMember(1, IsRequired = true, Name=@"box_id", DataFormat = DataFormat.TwosComplement)]
		public int box_id
		{
			get { return _box_id; }
			set { _box_id = value; }
		}
		private bool _is_cost;

		/// <summary>
		/// The Default format for bool writes a one-byte varint, 0 or 1, after the tag.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"is_cost", DataFormat = DataFormat.Default)]
		public bool is_cost
		{
			get { return _is_cost; }
			set { _is_cost = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// result is required and always written. award_list may be empty, and then it adds no bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_14002")]
	public class sc_14002 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		/// <summary>
		/// Follows the same get-only list rule as _box_list: it is never null, and decoding into a
		/// reused instance adds to what the list already holds.
		/// </summary>
		private readonly List<award_info> _award_list = new List<award_info>();

		[ProtoMember(2, Name=@"award_list", DataFormat = DataFormat.Default)]
		public List<award_info> award_list
		{
			get { return _award_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Used by sc_14002.award_list and mail.items. template_id and amount are required; add_amount
	/// is optional.
	/// </summary>
	[Serializable, ProtoContract(Name=@"award_info")]
	public class award_info : IExtensible {
		private int _template_id;

		[ProtoMember(1, IsRequired = true, Name=@"template_id", DataFormat = DataFormat.TwosComplement)]
		public int template_id
		{
			get { return _template_id; }
			set { _template_id = value; }
		}
		private int _amount;

		[ProtoMember(2, IsRequired = true, Name=@"amount", DataFormat = DataFormat.TwosComplement)]
		public int amount
		{
			get { return _amount; }
			set { _amount = value; }
		}
		private int _add_amount = default(int);

		/// <summary>
		/// Optional with DefaultValue 0. protobuf-net skips writing the field when it equals 0, and
		/// a message without tag 3 leaves it at 0, so a sent 0 and a missing field read the same.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"add_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int add_amount
		{
			get { return _add_amount; }
			set { _add_amount = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// An empty mail_list encodes to zero bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_14010")]
	public class sc_14010 : IExtensible {
		private readonly List<mail> _mail_list = new List<mail>();

		[ProtoMember(1, Name=@"mail_list", DataFormat = DataFormat.Default)]
		public List<mail> mail_list
		{
			get { return _mail_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// mail_uid, mail_id, create_time, deadtime, is_receive and read are required. message_title is
	/// optional, and content and items are repeated.
	/// </summary>
	[Serializable, ProtoContract(Name=@"mail")]
	public class mail : IExtensible {
		/// <summary>
		/// The uid is a 64-bit long while mail_id is an int. The uid fields in cs_14011, sc_14012,
		/// cs_14013 and sc_14013 use long as well.
		/// </summary>
		private long _mail_uid;

		[ProtoMember(1, IsRequired = true, Name=@"mail_uid", DataFormat = DataFormat.TwosComplement)]
		public long mail_uid
		{
			get { return _mail_uid; }
			set { _mail_uid = value; }
		}
		private int _mail_id;

		[ProtoMember(2, IsRequired = true, Name=@"mail_id", DataFormat = DataFormat.TwosComplement)]
		public int mail_id
		{
			get { return _mail_id; }
			set { _mail_id = value; }
		}
		private string _message_title = "";

		/// <summary>
		/// With DefaultValue "", an empty title is not written. Because the field starts as "", a
		/// fresh or decoded mail that lacks tag 3 returns "" rather than null.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"message_title", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string message_title
		{
			get { return _message_title; }
			set { _message_title = value; }
		}
		/// <summary>
		/// Repeated strings, each written under tag 4 in list order, and decoded back in that
		/// order.
		/// </summary>
		private readonly List<string> _content = new List<string>();

		[ProtoMember(4, Name=@"content", DataFormat = DataFormat.Default)]
		public List<string> content
		{
			get { return _content; }
		}
		private int _create_time;

		[ProtoMember(5, IsRequired = true, Name=@"create_time", DataFormat = DataFormat.TwosComplement)]
		public int create_time
		{
			get { return _create_time; }
			set { _create_time = value; }
		}
		private int _deadtime;

		[ProtoMember(6, IsRequired = true, Name=@"deadtime", DataFormat = DataFormat.TwosComplement)]
		public int deadtime
		{
			get { return _deadtime; }
			set { _deadtime = value; }
		}
		private int _is_receive;

		[ProtoMember(7, IsRequired = true, Name=@"is_receive", DataFormat = DataFormat.TwosComplement)]
		public int is_receive
		{
			get { return _is_receive; }
			set { _is_receive = value; }
		}
		private int _read;

		[ProtoMember(8, IsRequired = true, Name=@"read", DataFormat = DataFormat.TwosComplement)]
		public int read
		{
			get { return _read; }
			set { _read = value; }
		}
		/// <summary>
		/// Reuses award_info, so each item follows the same add_amount default rule.
		/// </summary>
		private readonly List<award_info> _items = new List<award_info>();

		[ProtoMember(9, Name=@"items", DataFormat = DataFormat.Default)]
		public List<award_info> items
		{
			get { return _items; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Despite the singular name, mail_uid is a repeated long. One message can list several uids,
	/// each written as its own unpacked varint under tag 1.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_14011")]
	public class cs_14011 : IExtensible {
		private readonly List<long> _mail_uid = new List<long>();

		[ProtoMember(1, Name=@"mail_uid", DataFormat = DataFormat.TwosComplement)]
		public List<long> mail_uid
		{
			get { return _mail_uid; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries only a required ret, written even when 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_14011")]
	public class sc_14011 : IExtensible {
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
	/// Pairs a required ret with one required long mail_uid.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_14012")]
	public class sc_14012 : IExtensible {
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		private long _mail_uid;

		[ProtoMember(2, IsRequired = true, Name=@"mail_uid", DataFormat = DataFormat.TwosComplement)]
		public long mail_uid
		{
			get { return _mail_uid; }
			set { _mail_uid = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Same shape as cs_14011: a repeated, unpacked long list under the wire name mail_uid.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_14013")]
	public class cs_14013 : IExtensible {
		private readonly List<long> _mail_uid = new List<long>();

		[ProtoMember(1, Name=@"mail_uid", DataFormat = DataFormat.TwosComplement)]
		public List<long> mail_uid
		{
			get { return _mail_uid; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Adds a repeated mail_uids list on tag 2 next to ret. The list may be empty.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_14013")]
	public class sc_14013 : IExtensible {
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		private readonly List<long> _mail_uids = new List<long>();

		[ProtoMember(2, Name=@"mail_uids", DataFormat = DataFormat.TwosComplement)]
		public List<long> mail_uids
		{
			get { return _mail_uids; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Empty like cs_14001, so it encodes to zero bytes unless extension data was attached.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_14015")]
	public class cs_14015 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
