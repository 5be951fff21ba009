/*
 * Declares the msgID enum and protobuf-net contracts numbered 13014 and 13900, including the
 * user_temp_info record nested in sc_13900. Each enum member uses its own number as its value, and
 * CS_13014 and CS_13900 share numbers with classes in this file. As with the other message files,
 * tags fix wire positions, required members are always written, and optional members are dropped
 * when they equal their DefaultValue.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb {
	/// <summary>
	/// Values are sparse: 13006, 13008, 13009 and 13013 are not defined, and the last member jumps
	/// to 13900. Code must not assume consecutive numbers or step from one member to the next by
	/// adding 1.
	/// </summary>
	[ProtoContract(Name=@"msgID")]
	public enum msgID {
		[ProtoEnum(Name=@"CS_13001")]
		CS_13001 = 13001,
		[ProtoEnum(Name=@"CS_13002")]
		CS_13002 = 13002,
		[ProtoEnum(Name=@"CS_13003")]
		CS_13003 = 13003,
		[ProtoEnum(Name=@"CS_13004")]
		CS_13004 = 13004,
		[ProtoEnum(Name=@"CS_13005")]
		CS_13005 = 13005,
		[ProtoEnum(Name=@"CS_13007")]
		CS_13007 = 13007,
		[ProtoEnum(Name=@"CS_13010")]
		CS_13010 = 13010,
		[ProtoEnum(Name=@"CS_13011")]
		CS_13011 = 13011,
		[ProtoEnum(Name=@"CS_13012")]
		CS_13012 = 13012,
		[ProtoEnum(Name=@"CS_13014")]
		CS_13014 = 13014,
		[ProtoEnum(Name=@"CS_13900")]
		CS_13900 = 13900,
	}

	[Serializable, ProtoContract(Name=@"sc_13014")]
	public class sc_13014 : IExtensible {
		private int _ret;

		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		/// <summary>
		/// Optional with default 0, so a zero remain_cd omits tag 2 and reads back as 0.
		/// </summary>
		private int _remain_cd = default(int);

		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"remain_cd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValueAttribute(default(int))]
		public int remain_cd
		{
			get { return _remain_cd; }
			set { _remain_cd = value; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Has no fields, so it serializes to zero bytes unless its extension buffer holds unknown
	/// fields captured by an earlier decode.
	/// </summary>
	[Serializable, ProtoContract(Name=@"cs_13900")]
	public class cs_13900 : IExtensible {
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"sc_13900")]
	public class sc_13900 : IExtensible {
		/// <summary>
		/// Getter-only repeated list. An empty list writes nothing, and decoding into a reused
		/// instance appends to the users already present.
		/// </summary>
		private readonly List<user_temp_info> _users = new List<user_temp_info>();

		[ProtoMember(1, Name=@"users", DataFormat = DataFormat.Default)]
		public List<user_temp_info> users
		{
			get { return _users; }
		}
		IExtension extensionObject;
		IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name=@"user_temp_info")]
	public class user_temp_info : IExtensible {
		private long _user_id;

		[ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = DataFormat.TwosComplement)]
		public long user_id
		{
			get { return _user_id; }
			set { _user_id = value; }
		}
		private string _name;

		[ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private int _level;

		[ProtoMember(3, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private int _score;

		[ProtoMember(4, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		private int _cup_stage;

		[ProtoMember(5, IsRequired = true, Name=@"cup_stage", DataFormat = DataFormat.TwosComplement)]
		public int cup_stage
		{
			get { return _cup_stage; }
			set { _cup_stage = value; }
		}
		/// <summary>
		/// Optional with an empty-string default, so a guild_name of "" sends no tag 6 and an
		/// absent tag reads back as "".
		/// </summary>
		private string _guild_name = "";

		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"guild_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValueAttribute("")]
		public string guild_name
		{
			get { return _guild_name; }
			set { _guild_name = value; }
		}
		/// <summary>
		/// Required even though it follows an optional member, since requiredness and tag number
		/// are independent. protobuf-net writes members in tag order, so state goes out after
		/// guild_name.
		/// </summary>
		private int _state;

		[ProtoMember(7, IsRequired = true, Name=@"state", DataFormat = DataFormat.TwosComplement)]
		public int state
		{
			get { return _state; }
			set { _state = value; }
		}
		/// <summary>
		/// Same element type as user_brief_chat.info_list; appended to on deserialize.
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
}
