/*
 * Declares protobuf-net message contracts. ProtoBuf's serializer reads and writes instances of
 * these classes through their attributes, and no code here drives that. On the wire, each member
 * is identified only by its integer tag, so the C# name and the declaration order of a property do
 * not change the encoding. None of the classes calls another, but some hold others as fields or
 * lists: cs_10001 carries a device_info, and several replies carry role_info, user_info or
 * model_info_send lists, or role, attribute or game_data objects. Every class implements
 * IExtensible, so fields with tags it does not declare are kept per instance and written back out.
 * Required members are written even when they hold zero or empty values, while optional ones are
 * skipped when they equal their declared default.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// Declares no members, so an instance serializes to zero bytes unless unknown fields were
	/// captured in extensionObject. A receiver cannot tell it apart from the other empty messages
	/// here by payload alone.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_10000")]
	public class cs_10000 : IExtensible {
		/// <summary>
		/// Starts null. Extensible.GetExtensionObject allocates it only when called with
		/// createIfMissing true, so an instance that never meets an undeclared tag never allocates
		/// it.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so it is reachable only through an IExtensible
		/// reference. Passing the field by ref lets the helper store a newly created extension
		/// object back into this instance.
		/// </summary>
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Tags 1 to 7 are required and tags 8 to 11 are optional. Renumbering any tag breaks
	/// compatibility with whatever reads these bytes, while renaming or reordering the properties
	/// does not.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_10001")]
	public class cs_10001 : IExtensible {
		/// <summary>
		/// Has no initializer, so a fresh instance holds null here, unlike the optional strings
		/// below, which start as "".
		/// </summary>
		private string _account_name;

		[ProtoMember(1, IsRequired = true, Name=@"account_name", DataFormat = DataFormat.Default)]
		public string account_name
		{
			get { return _account_name; }
			set { _account_name = value; }
		}
		private int _platform_id;

		/// <summary>
		/// TwosComplement writes a plain varint: values 0 to 127 take one byte, but a negative
		/// value such as -1 is sign-extended to 64 bits and takes ten bytes.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"platform_id", DataFormat = DataFormat.TwosComplement)]
		public int platform_id
		{
			get { return _platform_id; }
			set { _platform_id = value; }
		}
		private string _platform_name;

		[ProtoMember(3, IsRequired = true, Name=@"platform_name", DataFormat = DataFormat.Default)]
		public string platform_name
		{
			get { return _platform_name; }
			set { _platform_name = value; }
		}
		private int _server_id;

		[ProtoMember(4, IsRequired = true, Name=@"server_id", DataFormat = DataFormat.TwosComplement)]
		public int server_id
		{
			get { return _server_id; }
			set { _server_id = value; }
		}
		private string _sign;

		[ProtoMember(5, IsRequired = true, Name=@"sign", DataFormat = DataFormat.Default)]
		public string sign
		{
			get { return _sign; }
			set { _sign = value; }
		}
		private string _suid;

		[ProtoMember(6, IsRequired = true, Name=@"suid", DataFormat = DataFormat.Default)]
		public string suid
		{
			get { return _suid; }
			set { _suid = value; }
		}
		private int _time;

		/// <summary>
		/// Held as a 32-bit int, so only values from -2147483648 to 2147483647 fit.
		/// sc_10004.server_now uses a long instead.
		/// </summary>
		[ProtoMember(7, IsRequired = true, Name=@"time", DataFormat = DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		/// <summary>
		/// The initializer and the DefaultValue attribute must agree. protobuf-net skips writing
		/// the field when it equals "", and when the field is absent it leaves the initializer's
		/// value in place, so "" round-trips. If only one of the two changed, an omitted field
		/// would read back differently from what was set.
		/// </summary>
		private string _ext = "";

		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"ext", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string ext
		{
			get { return _ext; }
			set { _ext = value; }
		}
		/// <summary>
		/// Zero is never written and is restored by this initializer on read, so the reader cannot
		/// distinguish an explicit 0 from an absent field.
		/// </summary>
		private int _md5_mode = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"md5_mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int md5_mode
		{
			get { return _md5_mode; }
			set { _md5_mode = value; }
		}
		/// <summary>
		/// Travels independently of the required int server_id at tag 4, and nothing in this class
		/// keeps the two consistent.
		/// </summary>
		private string _server_id_str = "";

		[global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"server_id_str", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string server_id_str
		{
			get { return _server_id_str; }
			set { _server_id_str = value; }
		}
		/// <summary>
		/// A null default means the nested device_info is left out entirely when unset. When it is
		/// set, it is written as a length-delimited sub-message under tag 11.
		/// </summary>
		private device_info _device = null;

		[global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name=@"device", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public device_info device
		{
			get { return _device; }
			set { _device = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Every member is an optional string defaulting to "", so an instance with nothing set
	/// serializes to zero bytes, and any field not sent reads back as "" rather than null.
	/// </summary>
	[Serializable, ProtoContract(Name=@"device_info")]
	public class device_info : IExtensible {
		private string _device_code = "";

		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"device_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string device_code
		{
			get { return _device_code; }
			set { _device_code = value; }
		}
		private string _os = "";

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"os", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string os
		{
			get { return _os; }
			set { _os = value; }
		}
		private string _did = "";

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"did", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string did
		{
			get { return _did; }
			set { _did = value; }
		}
		private string _nm = "";

		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"nm", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string nm
		{
			get { return _nm; }
			set { _nm = value; }
		}
		private string _game_version = "";

		[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name=@"game_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string game_version
		{
			get { return _game_version; }
			set { _game_version = value; }
		}
		private string _screen = "";

		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"screen", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string screen
		{
			get { return _screen; }
			set { _screen = value; }
		}
		/// <summary>
		/// A string at tag 7, unrelated to cs_10001.device, which is a device_info object at tag
		/// 11. The two share a name but differ in type.
		/// </summary>
		private string _device = "";

		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"device", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string device
		{
			get { return _device; }
			set { _device = value; }
		}
		private string _os_version = "";

		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"os_version", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string os_version
		{
			get { return _os_version; }
			set { _os_version = value; }
		}
		private string _device_type = "";

		[global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"device_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string device_type
		{
			get { return _device_type; }
			set { _device_type = value; }
		}
		private string _mno = "";

		[global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"mno", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string mno
		{
			get { return _mno; }
			set { _mno = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// result is required, role_list is repeated and show_info is optional, so a valid message
	/// always carries result but may carry no roles.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_10001")]
	public class sc_10001 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		/// <summary>
		/// The list is readonly and its property has only a getter, so protobuf-net fills it by
		/// calling Add on this instance instead of assigning a new list. Deserializing into an
		/// object that already holds entries appends to them. An empty list writes nothing, and
		/// each entry is written as its own tag-2 sub-message.
		/// </summary>
		private readonly List<role_info> _role_list = new List<role_info>();

		[ProtoMember(2, Name=@"role_list", DataFormat = DataFormat.Default)]
		public List<role_info> role_list
		{
			get { return _role_list; }
		}
		private string _show_info = "";

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"show_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string show_info
		{
			get { return _show_info; }
			set { _show_info = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// All three fields are required. sex and career are plain ints with no range check here, so
	/// any int value is serialized as given.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_10002")]
	public class cs_10002 : IExtensible {
		private string _nick_name;

		[ProtoMember(1, IsRequired = true, Name=@"nick_name", DataFormat = DataFormat.Default)]
		public string nick_name
		{
			get { return _nick_name; }
			set { _nick_name = value; }
		}
		private int _sex;

		[ProtoMember(2, IsRequired = true, Name=@"sex", DataFormat = DataFormat.TwosComplement)]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		private int _career;

		[ProtoMember(3, IsRequired = true, Name=@"career", DataFormat = DataFormat.TwosComplement)]
		public int career
		{
			get { return _career; }
			set { _career = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10002")]
	public class sc_10002 : IExtensible {
		/// <summary>
		/// Occupies tag 1 as a required int, exactly like sc_10001.result, so the two status fields
		/// encode identically and only the message type tells them apart.
		/// </summary>
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		/// <summary>
		/// Same list pattern as sc_10001.role_list, with the same append-on-read behaviour.
		/// </summary>
		private readonly List<role_info> _role_list = new List<role_info>();

		[ProtoMember(2, Name=@"role_list", DataFormat = DataFormat.Default)]
		public List<role_info> role_list
		{
			get { return _role_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Has no fields, like cs_10000, so it also serializes to zero bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_10003")]
	public class cs_10003 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10003")]
	public class sc_10003 : IExtensible {
		/// <summary>
		/// The type is role, not role_info. role_info is the name of the element type used in the
		/// role lists, so this property and that type must not be confused when editing.
		/// </summary>
		private role _role_info = null;

		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"role_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public role role_info
		{
			get { return _role_info; }
			set { _role_info = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10004")]
	public class cs_10004 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// All three fields are required, so even zero values are written.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_10004")]
	public class sc_10004 : IExtensible {
		private int _time_zone;

		[ProtoMember(1, IsRequired = true, Name=@"time_zone", DataFormat = DataFormat.TwosComplement)]
		public int time_zone
		{
			get { return _time_zone; }
			set { _time_zone = value; }
		}
		private int _permission;

		[ProtoMember(2, IsRequired = true, Name=@"permission", DataFormat = DataFormat.TwosComplement)]
		public int permission
		{
			get { return _permission; }
			set { _permission = value; }
		}
		/// <summary>
		/// A long varint: positive values up to 2^63-1 take at most nine bytes, and negative values
		/// take ten.
		/// </summary>
		private long _server_now;

		[ProtoMember(3, IsRequired = true, Name=@"server_now", DataFormat = DataFormat.TwosComplement)]
		public long server_now
		{
			get { return _server_now; }
			set { _server_now = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10006")]
	public class sc_10006 : IExtensible {
		private int _reason;

		/// <summary>
		/// Required, so a reason of 0 is still written as the two bytes 0x08 0x00. The key byte is
		/// (tag 1 &lt;&lt; 3) | varint wire type 0.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"reason", DataFormat = DataFormat.TwosComplement)]
		public int reason
		{
			get { return _reason; }
			set { _reason = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10009")]
	public class cs_10009 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// All three fields are optional. fight_attribute and data_info stay null unless the payload
	/// contains them, so readers need to check them for null before use.
	/// </summary>
	[Serializable, ProtoContract(Name=@"sc_10009")]
	public class sc_10009 : IExtensible {
		private attribute _fight_attribute = null;

		[global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"fight_attribute", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public attribute fight_attribute
		{
			get { return _fight_attribute; }
			set { _fight_attribute = value; }
		}
		private game_data _data_info = null;

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"data_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public game_data data_info
		{
			get { return _data_info; }
			set { _data_info = value; }
		}
		/// <summary>
		/// Omitted when equal to "", so a reader sees "" both for an empty introduction and for one
		/// that was never sent.
		/// </summary>
		private string _introduction = "";

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"introduction", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string introduction
		{
			get { return _introduction; }
			set { _introduction = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10010")]
	public class sc_10010 : IExtensible {
		/// <summary>
		/// Repeated user_info entries, filled through Add on this readonly list, so reading into a
		/// reused instance appends to its existing entries.
		/// </summary>
		private readonly List<user_info> _info_list = new List<user_info>();

		[ProtoMember(1, Name=@"info_list", DataFormat = DataFormat.Default)]
		public List<user_info> info_list
		{
			get { return _info_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// type is a 32-bit int and value a 64-bit long. Both are required and always present, while
	/// notice_type is dropped whenever it is 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"user_info")]
	public class user_info : IExtensible {
		private int _type;

		[ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private long _value;

		[ProtoMember(2, IsRequired = true, Name=@"value", DataFormat = DataFormat.TwosComplement)]
		public long value
		{
			get { return _value; }
			set { _value = value; }
		}
		private int _notice_type = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"notice_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int notice_type
		{
			get { return _notice_type; }
			set { _notice_type = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10011")]
	public class sc_10011 : IExtensible {
		/// <summary>
		/// Repeated model_info_send entries, with the same readonly, append-on-read list pattern as
		/// the other lists here.
		/// </summary>
		private readonly List<model_info_send> _info_list = new List<model_info_send>();

		[ProtoMember(1, Name=@"info_list", DataFormat = DataFormat.Default)]
		public List<model_info_send> info_list
		{
			get { return _info_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// type and avator_id are required, so both are written even when 0. color_index is written
	/// only when it is non-zero.
	/// </summary>
	[Serializable, ProtoContract(Name=@"model_info_send")]
	public class model_info_send : IExtensible {
		private int _type;

		[ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private int _avator_id;

		[ProtoMember(2, IsRequired = true, Name=@"avator_id", DataFormat = DataFormat.TwosComplement)]
		public int avator_id
		{
			get { return _avator_id; }
			set { _avator_id = value; }
		}
		private int _color_index = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"color_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int color_index
		{
			get { return _color_index; }
			set { _color_index = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10012")]
	public class cs_10012 : IExtensible {
		/// <summary>
		/// Required and uninitialized, so it starts as null on a fresh instance.
		/// </summary>
		private string _new_name;

		[ProtoMember(1, IsRequired = true, Name=@"new_name", DataFormat = DataFormat.Default)]
		public string new_name
		{
			get { return _new_name; }
			set { _new_name = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10012")]
	public class sc_10012 : IExtensible {
		private int _result;

		[ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
		public int result
		{
			get { return _result; }
			set { _result = value; }
		}
		/// <summary>
		/// Unlike cs_10012.new_name, this one is optional with a "" default, so when it is absent
		/// it reads back as "" rather than null.
		/// </summary>
		private string _new_name = "";

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"new_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string new_name
		{
			get { return _new_name; }
			set { _new_name = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10013")]
	public class cs_10013 : IExtensible {
		/// <summary>
		/// Another empty message that encodes to zero bytes.
		/// </summary>
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10013")]
	public class sc_10013 : IExtensible {
		private int _change_times;

		/// <summary>
		/// Required int, so even a count of 0 is sent, as 0x08 0x00.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"change_times", DataFormat = DataFormat.TwosComplement)]
		public int change_times
		{
			get { return _change_times; }
			set { _change_times = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10014")]
	public class sc_10014 : IExtensible {
		/// <summary>
		/// Single required int under tag 1. Values 0 to 127 encode in one byte after the 0x08 key,
		/// and 128 needs two bytes (0x80 0x01).
		/// </summary>
		private int _guide_times;

		[ProtoMember(1, IsRequired = true, Name=@"guide_times", DataFormat = DataFormat.TwosComplement)]
		public int guide_times
		{
			get { return _guide_times; }
			set { _guide_times = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_10015")]
	public class sc_10015 : IExtensible {
		/// <summary>
		/// Single required int under tag 1, encoded the same way as guide_times, so the two
		/// messages are distinguished only by their type.
		/// </summary>
		private int _fire_round;

		[ProtoMember(1, IsRequired = true, Name=@"fire_round", DataFormat = DataFormat.TwosComplement)]
		public int fire_round
		{
			get { return _fire_round; }
			set { _fire_round = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"cs_10016")]
	public class cs_10016 : IExtensible {
		/// <summary>
		/// Required TwosComplement int, so a negative group_id still costs ten bytes after the key
		/// byte.
		/// </summary>
		private int _group_id;

		[ProtoMember(1, IsRequired = true, Name=@"group_id", DataFormat = DataFormat.TwosComplement)]
		public int group_id
		{
			get { return _group_id; }
			set { _group_id = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
