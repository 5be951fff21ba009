/*
 * Declares protobuf-net message contracts for chat: classes numbered 15001 and 15002, plus the
 * nested textcontent, user_brief_chat and sys_update records. Each class is a plain property bag.
 * Its ProtoMember tags fix the wire field numbers, so a tag cannot be renumbered or reused without
 * breaking every peer that reads these bytes. Required members are written on every serialize,
 * even at their default value. Optional members with a DefaultValue are skipped when equal to it
 * and keep their initializer value when absent on read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// Carries one required string under tag 1. Its backing field starts null, unlike the optional
	/// real_region in user_brief_chat, which starts as an empty string.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_15001")]
	public class cs_15001 : IExtensible {
		private string _real_region;

		[ProtoMember(1, IsRequired = true, Name=@"real_region", DataFormat = DataFormat.Default)]
		public string real_region
		{
			get { return _real_region; }
			set { _real_region = value; }
		}
		/// <summary>
		/// Holds the buffer for fields this build does not recognise, so they survive a decode and
		/// re-encode. It stays null until protobuf-net asks for it with createIfMissing set, so a
		/// message with no unknown fields allocates nothing extra.
		/// </summary>
		IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly, so it is reachable only through an IExtensible reference.
		/// Extensible.GetExtensionObject creates the buffer on demand through the ref argument;
		/// with createIfMissing false it returns the current value, which may be null.
		/// </summary>
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_15001")]
	public class sc_15001 : IExtensible {
		private int _region_sub_channel;

		/// <summary>
		/// TwosComplement writes a plain varint. A value of 0 still encodes as key 0x08 then 0x00
		/// because the field is required, and 3 becomes 0x08 0x03. A negative value costs ten bytes
		/// because it is sign-extended to 64 bits.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"region_sub_channel", DataFormat = DataFormat.TwosComplement)]
		public int region_sub_channel
		{
			get { return _region_sub_channel; }
			set { _region_sub_channel = value; }
		}
		private int _public_sub_channel;

		[ProtoMember(2, IsRequired = true, Name=@"public_sub_channel", DataFormat = DataFormat.TwosComplement)]
		public int public_sub_channel
		{
			get { return _public_sub_channel; }
			set { _public_sub_channel = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Mixes required scalars with an optional voice payload and a repeated text list. A text-only
	/// message can leave voice null and voice_time 0, and then neither is written.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_15002")]
	public class cs_15002 : IExtensible {
		private int _channel;

		[ProtoMember(1, IsRequired = true, Name=@"channel", DataFormat = DataFormat.TwosComplement)]
		public int channel
		{
			get { return _channel; }
			set { _channel = value; }
		}
		private int _type;

		[ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// Written only when non-null, as key 0x1A, a length prefix and the raw bytes, so a 2-byte
		/// array adds 4 bytes to the message.
		/// </summary>
		private byte[] _voice = null;

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"voice", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute(null)]
		public byte[] voice
		{
			get { return _voice; }
			set { _voice = value; }
		}
		/// <summary>
		/// A value of 0 matches the DefaultValue and is omitted; 5 would be written as 0x20 0x05
		/// (tag 4, varint wire type).
		/// </summary>
		private int _voice_time = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"voice_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int voice_time
		{
			get { return _voice_time; }
			set { _voice_time = value; }
		}
		/// <summary>
		/// Getter-only, so the serializer adds decoded elements to this existing list instead of
		/// replacing it. Deserializing into an instance that already holds texts appends to them.
		/// Each element is written as its own key 0x2A plus a length-prefixed textcontent.
		/// </summary>
		private readonly List<textcontent> _texts = new List<textcontent>();

		[ProtoMember(5, Name=@"texts", DataFormat = DataFormat.Default)]
		public List<textcontent> texts
		{
			get { return _texts; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_15002")]
	public class sc_15002 : IExtensible {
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
	/// Required textType and value always appear on the wire; uid and color are optional and vanish
	/// from the bytes when 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"textcontent")]
	public class textcontent : IExtensible {
		private int _textType;

		[ProtoMember(1, IsRequired = true, Name=@"textType", DataFormat = DataFormat.TwosComplement)]
		public int textType
		{
			get { return _textType; }
			set { _textType = value; }
		}
		private string _value;

		[ProtoMember(2, IsRequired = true, Name=@"value", DataFormat = DataFormat.Default)]
		public string value
		{
			get { return _value; }
			set { _value = value; }
		}
		/// <summary>
		/// After decoding, a uid of 0 cannot be told apart from an absent field, since both leave
		/// the initializer value 0.
		/// </summary>
		private long _uid = default(long);

		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(long))]
		public long uid
		{
			get { return _uid; }
			set { _uid = value; }
		}
		private int _color = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int color
		{
			get { return _color; }
			set { _color = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Five required fields under tags 1 to 5, then optional real_region and gm_lv, then a repeated
	/// info_list under tag 8.
	/// </summary>
	[Serializable, ProtoContract(Name=@"user_brief_chat")]
	public class user_brief_chat : IExtensible {
		private long _user_id;

		[ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private string _user_name;

		[ProtoMember(2, IsRequired = true, Name=@"user_name", DataFormat = DataFormat.Default)]
		public string user_name
		{
			get { return _user_name; }
			set { _user_name = value; }
		}
		private int _head_id;

		[ProtoMember(3, IsRequired = true, Name=@"head_id", DataFormat = DataFormat.TwosComplement)]
		public int head_id
		{
			get { return _head_id; }
			set { _head_id = value; }
		}
		private int _level;

		[ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private int _sex;

		[ProtoMember(5, IsRequired = true, Name=@"sex", DataFormat = DataFormat.TwosComplement)]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		/// <summary>
		/// Defaults to an empty string, not null, so an absent field decodes as "" and an empty
		/// value is not written at all.
		/// </summary>
		private string _real_region = "";

		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"real_region", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string real_region
		{
			get { return _real_region; }
			set { _real_region = value; }
		}
		private int _gm_lv = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name=@"gm_lv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int gm_lv
		{
			get { return _gm_lv; }
			set { _gm_lv = value; }
		}
		/// <summary>
		/// Repeated model_info_send entries, appended on deserialize like the other getter-only
		/// lists.
		/// </summary>
		private readonly List<model_info_send> _info_list = new List<model_info_send>();

		[ProtoMember(8, Name=@"info_list", DataFormat = DataFormat.Default)]
		public List<model_info_send> info_list
		{
			get { return _info_list; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Three required fields. visual is a bool encoded as varint 0 or 1, so false still costs two
	/// bytes (0x18 0x00).
	/// </summary>
	[Serializable, ProtoContract(Name=@"sys_update")]
	public class sys_update : IExtensible {
		private int _sys_id;

		[ProtoMember(1, IsRequired = true, Name=@"sys_id", DataFormat = DataFormat.TwosComplement)]
		public int sys_id
		{
			get { return _sys_id; }
			set { _sys_id = value; }
		}
		private int _sub_id;

		[ProtoMember(2, IsRequired = true, Name=@"sub_id", DataFormat = DataFormat.TwosComplement)]
		public int sub_id
		{
			get { return _sub_id; }
			set { _sub_id = value; }
		}
		private bool _visual;

		[ProtoMember(3, IsRequired = true, Name=@"visual", DataFormat = DataFormat.Default)]
		public bool visual
		{
			get { return _visual; }
			set { _visual = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
