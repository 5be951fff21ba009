/*
 * Declares protobuf-net message contracts that the ProtoBuf runtime writes to and reads from
 * protocol buffer bytes; none of the classes holds any logic beyond storing values. Each class
 * pairs private backing fields with public properties whose ProtoMember attribute gives the wire
 * field number, and the runtime reads and writes through those properties. Messages nest: sc_12300
 * carries a repeated list of skill_props_info, sc_13003 a list of player_info, and sc_13004 a
 * single optional player_info. Every class implements IExtensible, so fields the runtime does not
 * recognise are kept in a per-instance extension object rather than dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using ProtoBuf.Meta;
namespace pb
{
    /// <summary>
    /// Element type of sc_12300's info list. All five members are marked required, so protobuf-net
    /// writes each one even when it holds 0 or false, and every element carries the same five
    /// fields on the wire. For example, skill_id 5 at field 1 is written as the key byte 0x08
    /// (field number shifted left three bits, wire type 0) followed by the varint 0x05.
    /// </summary>
    [Serializable, ProtoContract(Name = @"skill_props_info")]
    public class skill_props_info : IExtensible
    {
        private int _skill_id;
        private bool _is_open;
        private bool _is_equip;
        private int _skill_index;
        private bool _is_active;
        /// <summary>
        /// Holds fields read from the wire that match no ProtoMember tag. It starts null and is
        /// created only when Extensible.GetExtensionObject is called with createIfMissing true, so
        /// a message without unknown fields carries no extra storage.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Tag numbers, not property names or declaration order, decide wire compatibility.
        /// Changing the 1 here, or reusing it for another member, would make bytes written by the
        /// other side land in the wrong property. TwosComplement is the plain varint form, so a
        /// negative id is sign-extended and costs ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"skill_id", DataFormat = DataFormat.TwosComplement)]
        public int skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }
        /// <summary>
        /// Bools use the default varint form: true at field 2 is the pair 0x10 0x01. Because the
        /// member is required, false is still sent as 0x10 0x00 rather than omitted.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"is_open", DataFormat = DataFormat.Default)]
        public bool is_open
        {
            get { return _is_open; }
            set { _is_open = value; }
        }
        [ProtoMember(3, IsRequired = true, Name = @"is_equip", DataFormat = DataFormat.Default)]
        public bool is_equip
        {
            get { return _is_equip; }
            set { _is_equip = value; }
        }
        [ProtoMember(4, IsRequired = true, Name = @"skill_index", DataFormat = DataFormat.TwosComplement)]
        public int skill_index
        {
            get { return _skill_index; }
            set { _skill_index = value; }
        }
        [ProtoMember(5, IsRequired = true, Name = @"is_active", DataFormat = DataFormat.Default)]
        public bool is_active
        {
            get { return _is_active; }
            set { _is_active = value; }
        }
        /// <summary>
        /// Explicit interface implementation called by the protobuf-net runtime. The ref argument
        /// lets the helper create the store in extensionObject on first need and return that same
        /// instance afterwards. With createIfMissing false on a message that never held unknown
        /// data, it returns null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Has no data members, so an instance serializes to zero bytes unless it carries unknown
    /// fields kept from an earlier read. Empty bytes contain nothing that identifies the type, so
    /// the receiving side must know from outside the payload which class to deserialize into.
    /// </summary>
    [Serializable, ProtoContract(Name = @"cs_12300")]
    public class cs_12300 : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_12300")]
    public class sc_12300 : IExtensible
    {
        /// <summary>
        /// Readonly and exposed only through a getter, so protobuf-net fills it by adding to the
        /// existing instance during deserialization. The list is never null. Reading into an object
        /// that already holds entries appends the new ones after them rather than replacing them.
        /// </summary>
        private readonly List<skill_props_info> _info = new List<skill_props_info>();

        private int _type;
        private int _blank;
        private IExtension extensionObject;

        /// <summary>
        /// protobuf-net emits members in tag order, so type goes out first, then the list, then
        /// blank. Both type and blank are required and are written even when they are 0.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Not required and repeated. Each element is written as its own field 2 record: key 0x12,
        /// a length, then the element's bytes. An empty list writes nothing, and a reader then sees
        /// an empty list.
        /// </summary>
        [ProtoMember(2, Name = @"info", DataFormat = DataFormat.Default)]
        public List<skill_props_info> info
        {
            get { return _info; }
        }
        [ProtoMember(3, IsRequired = true, Name = @"blank", DataFormat = DataFormat.TwosComplement)]
        public int blank
        {
            get { return _blank; }
            set { _blank = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Single-field message. A skill_id of 300 encodes as 0x08 0xAC 0x02: 300 needs nine bits, so
    /// the low seven bits go out first with the continuation bit set (0xAC), followed by the
    /// remaining bits (0x02).
    /// </summary>
    [Serializable, ProtoContract(Name = @"cs_12301")]
    public class cs_12301 : IExtensible
    {
        private int _skill_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"skill_id", DataFormat = DataFormat.TwosComplement)]
        public int skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Both members are required plain varints and are written unconditionally. A negative ret such
    /// as -1 takes ten bytes on the wire, because TwosComplement sign-extends it to 64 bits before
    /// encoding.
    /// </summary>
    [Serializable, ProtoContract(Name = @"sc_12301")]
    public class sc_12301 : IExtensible
    {
        private int _ret;
        private int _old_skill_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"old_skill_id", DataFormat = DataFormat.TwosComplement)]
        public int old_skill_id
        {
            get { return _old_skill_id; }
            set { _old_skill_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Field numbers here (skill_id 1, skill_index 2, is_equip 3) differ from the tags the same
    /// names carry in skill_props_info. Each message numbers its own fields, so code that copies
    /// values between the two types must match them by property, not by tag.
    /// </summary>
    [Serializable, ProtoContract(Name = @"cs_12302")]
    public class cs_12302 : IExtensible
    {
        private int _skill_id;
        private int _skill_index;
        private bool _is_equip;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"skill_id", DataFormat = DataFormat.TwosComplement)]
        public int skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"skill_index", DataFormat = DataFormat.TwosComplement)]
        public int skill_index
        {
            get { return _skill_index; }
            set { _skill_index = value; }
        }
        [ProtoMember(3, IsRequired = true, Name = @"is_equip", DataFormat = DataFormat.Default)]
        public bool is_equip
        {
            get { return _is_equip; }
            set { _is_equip = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Two required members. is_equip is a bool at tag 2, so the reply is at least four bytes on
    /// the wire even when ret is 0 and is_equip is false.
    /// </summary>
    [Serializable, ProtoContract(Name = @"sc_12302")]
    public class sc_12302 : IExtensible
    {
        private int _ret;
        private bool _is_equip;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"is_equip", DataFormat = DataFormat.Default)]
        public bool is_equip
        {
            get { return _is_equip; }
            set { _is_equip = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Strings are length-delimited UTF-8. A gift_code of "ab" becomes 0x0A 0x02 0x61 0x62: the key
    /// for field 1 with wire type 2, the byte count, then the bytes themselves.
    /// </summary>
    [Serializable, ProtoContract(Name = @"cs_12400")]
    public class cs_12400 : IExtensible
    {
        private string _gift_code;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"gift_code", DataFormat = DataFormat.Default)]
        public string gift_code
        {
            get { return _gift_code; }
            set { _gift_code = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_12400")]
    public class sc_12400 : IExtensible
    {
        /// <summary>
        /// Typed as the nested enum, so the runtime maps each wire number to the member carrying
        /// the same value. A freshly constructed instance holds 0, which is SUCCESS, until ret is
        /// assigned.
        /// </summary>
        private ERROR_CODE _ret;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public ERROR_CODE ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        /// <summary>
        /// The numeric values 0 through 5 are what travel on the wire. Members may be renamed
        /// without affecting the bytes, but renumbering one changes what both sides read. A new
        /// member needs a number the other side also maps.
        /// </summary>
        [ProtoContract(Name = @"ERROR_CODE")]
        public enum ERROR_CODE
        {
            [ProtoEnum(Name = @"SUCCESS")]
            SUCCESS = 0,
            [ProtoEnum(Name = @"EMPTY")]
            EMPTY = 1,
            [ProtoEnum(Name = @"CD")]
            CD = 2,
            [ProtoEnum(Name = @"USEDAYERROR")]
            USEDAYERROR = 3,
            [ProtoEnum(Name = @"USED1")]
            USED1 = 4,
            [ProtoEnum(Name = @"USED2")]
            USED2 = 5
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Another field-less message: it serializes to zero bytes plus any unknown fields it kept, so
    /// its meaning comes entirely from which type the caller serializes or deserializes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"cs_13001")]
    public class cs_13001 : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13001")]
    public class sc_13001 : IExtensible
    {
        private int _ret;
        /// <summary>
        /// The initializer must equal the DefaultValue attribute below. When room_id is skipped on
        /// write, the reader keeps whatever the initializer set. If the two differed, a sent 0
        /// would come back as the initializer's value.
        /// </summary>
        private long _room_id = (long)0;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        /// <summary>
        /// Optional with a default of 0, so protobuf-net leaves the field off the wire when room_id
        /// is 0. A reader that finds no field 2 keeps 0, so to callers an absent value and a zero
        /// value look the same.
        /// </summary>
        [DefaultValue((long)0), ProtoMember(2, IsRequired = false, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// room_id is a 64-bit varint. Values up to 127 take one byte, and the largest positive long
    /// needs nine bytes, because each byte carries seven bits of the value.
    /// </summary>
    [Serializable, ProtoContract(Name = @"cs_13002")]
    public class cs_13002 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// A result-only reply. Since ret is required, even a 0 result is sent as 0x08 0x00 rather than
    /// as an empty message.
    /// </summary>
    [Serializable, ProtoContract(Name = @"sc_13002")]
    public class sc_13002 : IExtensible
    {
        private int _ret;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Used both as an element of sc_13003's info list and as the optional kicked_user of sc_13004.
    /// It has seven required scalar members that are always written, plus a repeated info_list at
    /// tag 8.
    /// </summary>
    [Serializable, ProtoContract(Name = @"player_info")]
    public class player_info : IExtensible
    {
        /// <summary>
        /// Readonly and never null, and filled by appending during deserialization. Its element
        /// type, model_info_send, must itself be a protobuf-net contract, or serializing a
        /// player_info with a non-empty list fails.
        /// </summary>
        private readonly List<model_info_send> _info_list = new List<model_info_send>();

        private long _user_id;
        /// <summary>
        /// user_name and guild_name are length-delimited UTF-8 fields. Their byte length, not their
        /// character count, sets the size of the length prefix that precedes each one.
        /// </summary>
        private string _user_name;
        private string _guild_name;
        private int _user_lv;
        private bool _is_room_owner;
        private int _guild_position;
        private int _score;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public long user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"user_name", DataFormat = DataFormat.Default)]
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }
        [ProtoMember(3, IsRequired = true, Name = @"guild_name", DataFormat = DataFormat.Default)]
        public string guild_name
        {
            get { return _guild_name; }
            set { _guild_name = value; }
        }
        [ProtoMember(4, IsRequired = true, Name = @"user_lv", DataFormat = DataFormat.TwosComplement)]
        public int user_lv
        {
            get { return _user_lv; }
            set { _user_lv = value; }
        }
        [ProtoMember(5, IsRequired = true, Name = @"is_room_owner", DataFormat = DataFormat.Default)]
        public bool is_room_owner
        {
            get { return _is_room_owner; }
            set { _is_room_owner = value; }
        }
        [ProtoMember(6, IsRequired = true, Name = @"guild_position", DataFormat = DataFormat.TwosComplement)]
        public int guild_position
        {
            get { return _guild_position; }
            set { _guild_position = value; }
        }
        [ProtoMember(7, IsRequired = true, Name = @"score", DataFormat = DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        /// <summary>
        /// Tag 8 is the last field written. Each model_info_send entry is a length-delimited record
        /// inside the player_info's own length-delimited bytes, so every level of nesting adds
        /// another length prefix.
        /// </summary>
        [ProtoMember(8, Name = @"info_list", DataFormat = DataFormat.Default)]
        public List<model_info_send> info_list
        {
            get { return _info_list; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13003")]
    public class cs_13003 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13003")]
    public class sc_13003 : IExtensible
    {
        /// <summary>
        /// Like the other readonly lists, it is filled in place and appended to when an existing
        /// instance is deserialized into again. Callers who reuse an sc_13003 object must clear it
        /// first to avoid duplicate players.
        /// </summary>
        private readonly List<player_info> _info = new List<player_info>();

        private int _ret;
        private long _room_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        /// <summary>
        /// Written after ret and room_id as tag 3. With two players, the bytes hold two separate
        /// 0x1A records, each wrapping a player_info that in turn wraps its own info_list.
        /// </summary>
        [ProtoMember(3, Name = @"info", DataFormat = DataFormat.Default)]
        public List<player_info> info
        {
            get { return _info; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13004")]
    public class cs_13004 : IExtensible
    {
        private long _user_id;
        private IExtension extensionObject;

        /// <summary>
        /// 64-bit user_id at tag 1, required, so a 0 id is still sent as 0x08 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public long user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13004")]
    public class sc_13004 : IExtensible
    {
        private int _ret;
        private IExtension extensionObject;
        /// <summary>
        /// Null by default. With IsRequired false and DefaultValue null, a null kicked_user writes
        /// nothing, and a reader that finds no field 2 leaves it null, so callers must check for
        /// null before reading its members.
        /// </summary>
        private player_info _kicked_user = null;
        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        /// <summary>
        /// When set, the player_info is written as a length-delimited submessage under key 0x12,
        /// carrying all of its required fields and its info_list.
        /// </summary>
        [DefaultValue(null), ProtoMember(2, IsRequired = false, Name = @"kicked_user", DataFormat = DataFormat.Default)]
        public player_info kicked_user
        {
            get { return _kicked_user; }
            set { _kicked_user = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13005")]
    public class cs_13005 : IExtensible
    {
        private long _room_id;
        private long _user_id;
        private IExtension extensionObject;

        /// <summary>
        /// Two required 64-bit fields in tag order, room_id then user_id. Swapping the tags would
        /// make each side read the other's value without any error.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public long user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13005")]
    public class sc_13005 : IExtensible
    {
        private int _ret;
        private int _state;
        private long _user_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        /// <summary>
        /// state and ret are separate required ints at tags 2 and 1. The value ranges of state are
        /// not constrained here, so any int the sender sets is carried as is.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"state", DataFormat = DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [ProtoMember(3, IsRequired = true, Name = @"user_id", DataFormat = DataFormat.TwosComplement)]
        public long user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13006")]
    public class sc_13006 : IExtensible
    {
        private long _room_id;
        private string _invitor_name;
        private IExtension extensionObject;
        /// <summary>
        /// room_id is required at tag 1. invitor_name follows at tag 2 as a length-delimited UTF-8
        /// string.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"invitor_name", DataFormat = DataFormat.Default)]
        public string invitor_name
        {
            get { return _invitor_name; }
            set { _invitor_name = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13007")]
    public class cs_13007 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13007")]
    public class sc_13007 : IExtensible
    {
        private int _ret;
        private long _room_id;
        private IExtension extensionObject;

        /// <summary>
        /// Both required: ret as a 32-bit varint at tag 1 and room_id as a 64-bit varint at tag 2.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13010")]
    public class cs_13010 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        /// <summary>
        /// Single required 64-bit room_id at tag 1, encoded the same way as in the other room
        /// messages.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13010")]
    public class sc_13010 : IExtensible
    {
        private int _ret;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13011")]
    public class cs_13011 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13011")]
    public class sc_13011 : IExtensible
    {
        private long _ret;
        private IExtension extensionObject;

        /// <summary>
        /// ret is a long here, while the other replies use int. Code that assigns it to an int must
        /// cast, and values outside the int range lose their high bits.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public long ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13012")]
    public class cs_13012 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13012")]
    public class sc_13012 : IExtensible
    {
        private int _ret;
        private IExtension extensionObject;
        /// <summary>
        /// The initializer matches DefaultValue(0) on the property, so a skipped field reads back
        /// as the same 0 that caused it to be skipped.
        /// </summary>
        private int _remain_cd = (int)0;

        [ProtoMember(1, IsRequired = true, Name = @"ret", DataFormat = DataFormat.TwosComplement)]
        public int ret
        {
            get { return _ret; }
            set { _ret = value; }
        }
        /// <summary>
        /// Same rule as room_id in sc_13001: a remain_cd of 0 is left off the wire and reads back
        /// as 0, so only non-zero values cost bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"remain_cd", DataFormat = DataFormat.TwosComplement), DefaultValue((int)0)]
        public int remain_cd
        {
            get { return _remain_cd; }
            set { _remain_cd = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13013")]
    public class cs_13013 : IExtensible
    {
        private int _is_refuse;
        private IExtension extensionObject;

        /// <summary>
        /// is_refuse is an int rather than a bool. Both are varints, so 0 and 1 encode to the same
        /// bytes false and true would, but any other number is kept as is.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"is_refuse", DataFormat = DataFormat.TwosComplement)]
        public int is_refuse
        {
            get { return _is_refuse; }
            set { _is_refuse = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"sc_13013")]
    public class sc_13013 : IExtensible
    {
        private int _is_refuse;
        private IExtension extensionObject;

        /// <summary>
        /// Mirrors the request field, with the same tag and the same int type, so a value received
        /// in one can be assigned to the other unchanged.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"is_refuse", DataFormat = DataFormat.TwosComplement)]
        public int is_refuse
        {
            get { return _is_refuse; }
            set { _is_refuse = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [Serializable, ProtoContract(Name = @"cs_13014")]
    public class cs_13014 : IExtensible
    {
        private long _room_id;
        private IExtension extensionObject;

        /// <summary>
        /// Required like the other room_id fields, so a room_id of 0 is still written, as 0x08
        /// 0x00.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"room_id", DataFormat = DataFormat.TwosComplement)]
        public long room_id
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
