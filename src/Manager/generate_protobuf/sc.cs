/*
 * Declares protobuf-net message contracts: each class maps its properties to numbered protobuf
 * fields through ProtoMember attributes, so the ProtoBuf serializer can turn an instance into wire
 * bytes and back. The classes mostly come in pairs that share a number, one with the cs_ prefix
 * and one with sc_. Some numbers appear on one side only, and some classes declare no fields at
 * all. Every class implements IExtensible through a single extensionObject field, which keeps any
 * fields read from the wire that its contract does not declare. No method here contains logic of
 * its own, so the whole encoding follows from the attribute settings.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// Only the field numbers go on the wire; the Name strings name the contract and its fields for
	/// schema output. Renumbering a ProtoMember would leave peers built against the old numbers
	/// reading the wrong fields.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_10016")]
	public class sc_10016 : IExtensible {
		private int _ret;

		/// <summary>
		/// IsRequired makes the serializer write ret even when it is 0. With TwosComplement, a
		/// negative value such as -1 is sign-extended to 64 bits and sent as a ten-byte varint,
		/// while 0 to 127 take one byte.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		/// <summary>
		/// Optional field: with the DefaultValue of 0 below, the serializer omits group_id when it
		/// holds 0. A reader that finds no field 2 keeps this initializer's 0, so a sent 0 and an
		/// absent field look the same.
		/// </summary>
		private int _group_id = default(int);

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"group_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int group_id
		{
			get { return _group_id; }
			set { _group_id = value; }
		}	IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IExtensible
		/// reference. The field is passed by ref so the library helper can store a newly created
		/// extension back into this instance.
		/// </summary>
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// No members are declared, so a fresh instance serializes to zero bytes. Whatever it carries
	/// on the wire beyond that is only what lands in the extension object.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_10017")]
	public class cs_10017 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10017")]
	public class sc_10017 : IExtensible {
		/// <summary>
		/// Same shape as sc_10016's required ret, but without the optional second field.
		/// </summary>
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

	[Serializable, ProtoContract(Name=@"cs_10019")]
	public class cs_10019 : IExtensible {
		/// <summary>
		/// Starts as "" rather than null, so an instance read without field 1 exposes an empty
		/// string. Together with DefaultValue(""), an empty error_info is left off the wire
		/// entirely.
		/// </summary>
		private string _error_info = "";

		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"error_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string error_info
		{
			get { return _error_info; }
			set { _error_info = value; }
		}	IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10056")]
	public class cs_10056 : IExtensible {
		/// <summary>
		/// A required string with no initializer, so a new instance holds null until it is set. The
		/// optional strings in this file start at "" instead.
		/// </summary>
		private string _introduction;

		[ProtoMember(1, IsRequired = true, Name=@"introduction", DataFormat = DataFormat.Default)]
		public string introduction
		{
			get { return _introduction; }
			set { _introduction = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10056")]
	public class sc_10056 : IExtensible {
		private int _result;

		/// <summary>
		/// Required, so result is written even when it is 0. TwosComplement varint encoding keeps
		/// small non-negative codes to one byte.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		/// <summary>
		/// Optional here, although the same-named field in cs_10056 is required. An empty
		/// introduction is not sent, and the reader falls back to this "" initializer.
		/// </summary>
		private string _introduction = "";

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"introduction", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string introduction
		{
			get { return _introduction; }
			set { _introduction = value; }
		}	IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10057")]
	public class cs_10057 : IExtensible {
		/// <summary>
		/// Optional with default 0, so a sex value of 0 is never written. Any other int, including
		/// negatives, is sent as field 1.
		/// </summary>
		private int _sex = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}	IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10057")]
	public class sc_10057 : IExtensible {
		/// <summary>
		/// Required string without an initializer: it is null until assigned.
		/// </summary>
		private string _nick_name;

		[ProtoMember(1, IsRequired = true, Name=@"nick_name", DataFormat = DataFormat.Default)]
		public string nick_name
		{
			get { return _nick_name; }
			set { _nick_name = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10058")]
	public class cs_10058 : IExtensible {
		/// <summary>
		/// A long with TwosComplement is a plain varint: ids up to 127 fit in one byte and each
		/// further 7 bits adds a byte. Any negative id costs ten bytes.
		/// </summary>
		private long _user_id;

		[ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10058")]
	public class sc_10058 : IExtensible {
		/// <summary>
		/// Fields 1 and 2 are required and always written. Only ban_reason, at field 3, can be left
		/// off.
		/// </summary>
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private long _user_id;

		[ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		/// <summary>
		/// Written only when it is not the empty string. A reader that sees no field 3 keeps "", so
		/// an empty reason and an absent one cannot be told apart.
		/// </summary>
		private string _ban_reason = "";

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"ban_reason", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string ban_reason
		{
			get { return _ban_reason; }
			set { _ban_reason = value; }
		}	IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10059")]
	public class cs_10059 : IExtensible {
		/// <summary>
		/// Same layout as cs_10058: one required long at field 1.
		/// </summary>
		private long _user_id;

		[ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10059")]
	public class sc_10059 : IExtensible {
		/// <summary>
		/// Mirrors sc_10058 without the optional third field. Result and user_id are always both
		/// written.
		/// </summary>
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		private long _user_id;

		[ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10500")]
	public class sc_10500 : IExtensible {
		/// <summary>
		/// Readonly, with no setter: the serializer adds decoded items to this existing list rather
		/// than replacing it. Merging into an instance that already holds items therefore appends
		/// to them. With no IsPacked, each int is written as its own tagged varint, and an empty
		/// list writes nothing at all.
		/// </summary>
		private readonly List<int> _opened_list = new List<int>();

		[ProtoMember(1, Name=@"opened_list", DataFormat = DataFormat.TwosComplement)]
		public List<int> opened_list
		{
			get { return _opened_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10501")]
	public class sc_10501 : IExtensible {
		/// <summary>
		/// Repeated int field with the same unpacked encoding as opened_list. The items keep the
		/// order in which they were added.
		/// </summary>
		private readonly List<int> _open_list = new List<int>();

		[ProtoMember(1, Name=@"open_list", DataFormat = DataFormat.TwosComplement)]
		public List<int> open_list
		{
			get { return _open_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10510")]
	public class sc_10510 : IExtensible {
		/// <summary>
		/// Each sys_update element is written as a length-delimited nested message under field 1,
		/// repeated once per item. Since the list has no setter, it is filled in place on read.
		/// </summary>
		private readonly List<sys_update> _sys_update_list = new List<sys_update>();

		[ProtoMember(1, Name=@"sys_update_list", DataFormat = DataFormat.Default)]
		public List<sys_update> sys_update_list
		{
			get { return _sys_update_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10990")]
	public class cs_10990 : IExtensible {
		/// <summary>
		/// Required string, null until assigned, because it has no initializer.
		/// </summary>
		private string _gm_type;

		[ProtoMember(1, IsRequired = true, Name=@"gm_type", DataFormat = DataFormat.Default)]
		public string gm_type
		{
			get { return _gm_type; }
			set { _gm_type = value; }
		}
		/// <summary>
		/// Repeated strings keep their order on the wire, so positional meaning among the para
		/// entries survives a round trip. An empty list sends no field 2.
		/// </summary>
		private readonly List<string> _para = new List<string>();

		[ProtoMember(2, Name=@"para", DataFormat = DataFormat.Default)]
		public List<string> para
		{
			get { return _para; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11001")]
	public class sc_11001 : IExtensible {
		/// <summary>
		/// Both system and map_id are required ints, written even when 0.
		/// </summary>
		private int _system;

		[ProtoMember(1, IsRequired = true, Name=@"system", DataFormat = DataFormat.TwosComplement)]
		public int system
		{
			get { return _system; }
			set { _system = value; }
		}
		private int _map_id;

		[ProtoMember(2, IsRequired = true, Name=@"map_id", DataFormat = DataFormat.TwosComplement)]
		public int map_id
		{
			get { return _map_id; }
			set { _map_id = value; }
		}
		/// <summary>
		/// my_team and their_team have the same element type but separate field numbers, 3 and 4.
		/// That keeps the two lists apart on the wire even when their entries are interleaved.
		/// </summary>
		private readonly List<loading_object> _my_team = new List<loading_object>();

		[ProtoMember(3, Name=@"my_team", DataFormat = DataFormat.Default)]
		public List<loading_object> my_team
		{
			get { return _my_team; }
		}

		private readonly List<loading_object> _their_team = new List<loading_object>();

		[ProtoMember(4, Name=@"their_team", DataFormat = DataFormat.Default)]
		public List<loading_object> their_team
		{
			get { return _their_team; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Like cs_10017, this has no declared fields; a fresh instance encodes as an empty message.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_11002")]
	public class cs_11002 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11002")]
	public class sc_11002 : IExtensible {
		/// <summary>
		/// Each fight_object is a nested length-delimited message under field 1. The list is never
		/// null, because the readonly field is initialised here.
		/// </summary>
		private readonly List<fight_object> _obj_list = new List<fight_object>();

		[ProtoMember(1, Name=@"obj_list", DataFormat = DataFormat.Default)]
		public List<fight_object> obj_list
		{
			get { return _obj_list; }
		}
		/// <summary>
		/// A bool with DataFormat.Default is sent as a varint 0 or 1. Because it is required, false
		/// is still written.
		/// </summary>
		private bool _can_quit;

		[ProtoMember(2, IsRequired = true, Name=@"can_quit", DataFormat = DataFormat.Default)]
		public bool can_quit
		{
			get { return _can_quit; }
			set { _can_quit = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_11003")]
	public class cs_11003 : IExtensible {
		/// <summary>
		/// Nothing here limits percent to any range: any int, including negatives or values above
		/// 100, passes through unchanged.
		/// </summary>
		private int _percent;

		[ProtoMember(1, IsRequired = true, Name=@"percent", DataFormat = DataFormat.TwosComplement)]
		public int percent
		{
			get { return _percent; }
			set { _percent = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11003")]
	public class sc_11003 : IExtensible {
		/// <summary>
		/// Pairs a long user_id with the same required percent field that cs_11003 carries, at
		/// field 2 instead of field 1.
		/// </summary>
		private long _user_id;

		[ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private int _percent;

		[ProtoMember(2, IsRequired = true, Name=@"percent", DataFormat = DataFormat.TwosComplement)]
		public int percent
		{
			get { return _percent; }
			set { _percent = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11004")]
	public class sc_11004 : IExtensible {
		/// <summary>
		/// Only type is always present. Time and obj_id are dropped from the wire when they are 0,
		/// so a reader gets 0 for both unsent and zero-valued fields.
		/// </summary>
		private int _type;

		[ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private int _time = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		private int _obj_id = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"obj_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int obj_id
		{
			get { return _obj_id; }
			set { _obj_id = value; }
		}	IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_11005")]
	public class cs_11005 : IExtensible {
		/// <summary>
		/// Single required int at field 1.
		/// </summary>
		private int _skill_id;

		[ProtoMember(1, IsRequired = true, Name=@"skill_id", DataFormat = DataFormat.TwosComplement)]
		public int skill_id
		{
			get { return _skill_id; }
			set { _skill_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11005")]
	public class sc_11005 : IExtensible {
		/// <summary>
		/// Required ret, as in the other single-field reply contracts here.
		/// </summary>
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

	[Serializable, ProtoContract(Name=@"sc_11006")]
	public class sc_11006 : IExtensible {
		/// <summary>
		/// obj_id and skill_id are both required; neither can be omitted on write.
		/// </summary>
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
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_11007")]
	public class cs_11007 : IExtensible {
		/// <summary>
		/// Required coordinates: 0 is still written. A negative x or y takes ten bytes under
		/// TwosComplement, where ZigZag would have kept small negatives short.
		/// </summary>
		private int _x;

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
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11007")]
	public class sc_11007 : IExtensible {
		/// <summary>
		/// Single required int result field at number 1.
		/// </summary>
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

	[Serializable, ProtoContract(Name=@"sc_11008")]
	public class sc_11008 : IExtensible {
		/// <summary>
		/// The largest contract here: fields 1 to 8, with the repeated bullet_list at 7 between
		/// required ints. Reading matches fields by number, not by declaration order, so reordering
		/// these properties is harmless as long as the numbers stay.
		/// </summary>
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
		private int _sex;

		[ProtoMember(4, IsRequired = true, Name=@"sex", DataFormat = DataFormat.TwosComplement)]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		private int _skill_id;

		[ProtoMember(5, IsRequired = true, Name=@"skill_id", DataFormat = DataFormat.TwosComplement)]
		public int skill_id
		{
			get { return _skill_id; }
			set { _skill_id = value; }
		}
		private int _display_id;

		[ProtoMember(6, IsRequired = true, Name=@"display_id", DataFormat = DataFormat.TwosComplement)]
		public int display_id
		{
			get { return _display_id; }
			set { _display_id = value; }
		}
		/// <summary>
		/// Repeated nested messages at field 7, filled in place because there is no setter. An
		/// empty list adds no bytes, while every other field of this message is required.
		/// </summary>
		private readonly List<bullet_index> _bullet_list = new List<bullet_index>();

		[ProtoMember(7, Name=@"bullet_list", DataFormat = DataFormat.Default)]
		public List<bullet_index> bullet_list
		{
			get { return _bullet_list; }
		}
		/// <summary>
		/// Field 8 follows the list, but its encoding is independent of it: the required int is
		/// written even when it is 0.
		/// </summary>
		private int _weapon;

		[ProtoMember(8, IsRequired = true, Name=@"weapon", DataFormat = DataFormat.TwosComplement)]
		public int weapon
		{
			get { return _weapon; }
			set { _weapon = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_11009")]
	public class cs_11009 : IExtensible {
		/// <summary>
		/// Same obj_id, x and y at fields 1 to 3 as sc_11010, plus the is_fall flag at 4.
		/// </summary>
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
		/// <summary>
		/// Required bool, so false is written explicitly as a varint 0 rather than being omitted.
		/// </summary>
		private bool _is_fall;

		[ProtoMember(4, IsRequired = true, Name=@"is_fall", DataFormat = DataFormat.Default)]
		public bool is_fall
		{
			get { return _is_fall; }
			set { _is_fall = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_11009")]
	public class sc_11009 : IExtensible {
		/// <summary>
		/// Single required int ret, encoded like the other ret fields in this file.
		/// </summary>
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

	[Serializable, ProtoContract(Name=@"sc_11010")]
	public class sc_11010 : IExtensible {
		/// <summary>
		/// Carries the same three required ints as the first fields of sc_11008, using the same
		/// field numbers 1 to 3.
		/// </summary>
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
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
