/*
 * Defines protobuf-net message contracts for player and combat data: a role account record, a
 * shorter role_info summary, an attribute stat block, game_data counters, a fight_object combat
 * snapshot and a loading_object entry. Each class maps its properties to wire tags through
 * ProtoMember, so the tag number identifies a field on the wire, not the property name or its
 * position, and both ends must agree on it. The serializer builds each class through its public
 * parameterless constructor, assigns scalars through setters and fills list fields by adding to
 * the existing lists. Tags that a class does not declare are kept in its extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace pb
{
  [global::ProtoBuf.ProtoContract(Name=@"role")]
  [global::System.Serializable]
  public partial class role : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the instance here before assigning decoded fields, so any field absent
    /// from the payload keeps its C# default (0, null or false).
    /// </summary>
    public role() {}
    
    private long _user_id;
    /// <summary>
    /// Tag 1 is encoded as a plain varint because DataFormat is TwosComplement rather than ZigZag,
    /// so a negative value takes ten bytes. IsRequired makes the serializer write the field even
    /// when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long user_id
    {
      get { return _user_id; }
      set { _user_id = value; }
    }
    private int _account_id;
    /// <summary>
    /// account_id is 32-bit, unlike the 64-bit user_id on tag 1, so the two identifiers have
    /// different ranges.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"account_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int account_id
    {
      get { return _account_id; }
      set { _account_id = value; }
    }
    private string _nick_name;
    /// <summary>
    /// Strings use DataFormat.Default, which is a length-prefixed UTF-8 field, here under tag 3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"nick_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string nick_name
    {
      get { return _nick_name; }
      set { _nick_name = value; }
    }
    private int _server_id;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"server_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int server_id
    {
      get { return _server_id; }
      set { _server_id = value; }
    }
    private int _login_count;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"login_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int login_count
    {
      get { return _login_count; }
      set { _login_count = value; }
    }
    private int _sex;
    /// <summary>
    /// sex is a plain int code rather than an enum, so any integer is accepted when decoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sex
    {
      get { return _sex; }
      set { _sex = value; }
    }
    private int _level;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    /// <summary>
    /// exp is a 32-bit int, so experience beyond int.MaxValue (2,147,483,647) cannot be carried in
    /// this field.
    /// </summary>
    private int _exp;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    /// <summary>
    /// first_day is the only optional field in role. With IsRequired false and a DefaultValue of
    /// false, the serializer omits it while it is false. A receiver that finds no tag 9 keeps the
    /// false set by this initializer. The initializer and the DefaultValue attribute must agree, or
    /// an omitted value would read back differently from what was sent.
    /// </summary>
    private bool _first_day = (bool)false;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"first_day", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue((bool)false)]
    public bool first_day
    {
      get { return _first_day; }
      set { _first_day = value; }
    }
    /// <summary>
    /// Stores fields whose tags this class does not declare. It stays null until protobuf-net asks
    /// for it with createIfMissing true, and it keeps such data so it can be written back rather
    /// than dropped.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Because this is an explicit interface implementation, the accessor is reachable only through
    /// an IExtensible reference, not as a public member of role.
    /// </summary>
    global:: ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::ProtoBuf.ProtoContract(Name=@"role_info")]
  [global::System.Serializable]
  public partial class role_info : global::ProtoBuf.IExtensible
  {
    public role_info() {}
    
    /// <summary>
    /// role_info repeats user_id, nick_name, sex and level from role, but nick_name, sex and level
    /// sit under different tags (nick_name 2 here vs 3 in role, sex 3 vs 6, level 5 vs 7). Decoding
    /// one type as the other would put values into the wrong properties.
    /// </summary>
    private long _user_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long user_id
    {
      get { return _user_id; }
      set { _user_id = value; }
    }
    private string _nick_name;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nick_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string nick_name
    {
      get { return _nick_name; }
      set { _nick_name = value; }
    }
    private int _sex;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sex
    {
      get { return _sex; }
      set { _sex = value; }
    }
    private int _career;
    /// <summary>
    /// career appears here and in fight_object (tag 8) but not in role.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"career", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int career
    {
      get { return _career; }
      set { _career = value; }
    }
    private int _level;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    /// <summary>
    /// Same unknown-field store as in role; each message class keeps its own.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global:: ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::ProtoBuf.ProtoContract(Name=@"attribute")]
  [global::System.Serializable]
  public partial class attribute : global::ProtoBuf.IExtensible
  {
    public attribute() {}
    
    /// <summary>
    /// All seventeen stats are required 32-bit varints on tags 1 to 17 in declaration order, and a
    /// stat left at 0 is still written.
    /// </summary>
    private int _hp;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int hp
    {
      get { return _hp; }
      set { _hp = value; }
    }
    private int _dmg;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dmg", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dmg
    {
      get { return _dmg; }
      set { _dmg = value; }
    }
    private int _atk;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"atk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int atk
    {
      get { return _atk; }
      set { _atk = value; }
    }
    private int _def;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"def", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int def
    {
      get { return _def; }
      set { _def = value; }
    }
    private int _armor;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"armor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int armor
    {
      get { return _armor; }
      set { _armor = value; }
    }
    private int _agility;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"agility", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int agility
    {
      get { return _agility; }
      set { _agility = value; }
    }
    private int _crit;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"crit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int crit
    {
      get { return _crit; }
      set { _crit = value; }
    }
    /// <summary>
    /// crit_res (tag 8) and crit_inc (tag 9) are separate fields from crit (tag 7), and nothing in
    /// this class ties their values together.
    /// </summary>
    private int _crit_res;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"crit_res", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int crit_res
    {
      get { return _crit_res; }
      set { _crit_res = value; }
    }
    private int _crit_inc;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"crit_inc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int crit_inc
    {
      get { return _crit_inc; }
      set { _crit_inc = value; }
    }
    private int _dmg_inc;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"dmg_inc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dmg_inc
    {
      get { return _dmg_inc; }
      set { _dmg_inc = value; }
    }
    private int _def_inc;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"def_inc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int def_inc
    {
      get { return _def_inc; }
      set { _def_inc = value; }
    }
    /// <summary>
    /// fury here is a single value, whereas fight_object carries separate cur_fury and total_fury
    /// fields.
    /// </summary>
    private int _fury;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"fury", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fury
    {
      get { return _fury; }
      set { _fury = value; }
    }
    private int _strength;
    [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int strength
    {
      get { return _strength; }
      set { _strength = value; }
    }
    private int _radius;
    [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"radius", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int radius
    {
      get { return _radius; }
      set { _radius = value; }
    }
    /// <summary>
    /// act and act_rate reappear in fight_object as cur_act (tag 18) and act_rate (tag 19), so the
    /// tag numbers differ between the two messages.
    /// </summary>
    private int _act;
    [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"act", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int act
    {
      get { return _act; }
      set { _act = value; }
    }
    private int _act_rate;
    [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"act_rate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int act_rate
    {
      get { return _act_rate; }
      set { _act_rate = value; }
    }
    /// <summary>
    /// surface holds the highest tag, 17. A new stat must take an unused tag, because reusing one
    /// would make older payloads decode into the wrong property.
    /// </summary>
    private int _surface;
    [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"surface", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int surface
    {
      get { return _surface; }
      set { _surface = value; }
    }
    /// <summary>
    /// Unknown-field store for attribute, created on demand.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global:: ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::ProtoBuf.ProtoContract(Name=@"game_data")]
  [global::System.Serializable]
  public partial class game_data : global::ProtoBuf.IExtensible
  {
    public game_data() {}
    
    /// <summary>
    /// Twelve required int counters on tags 1 to 12. Every counter is written even when zero, so an
    /// encoded game_data always carries all twelve.
    /// </summary>
    private int _arena_times;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"arena_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int arena_times
    {
      get { return _arena_times; }
      set { _arena_times = value; }
    }
    private int _quadra_kill;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"quadra_kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int quadra_kill
    {
      get { return _quadra_kill; }
      set { _quadra_kill = value; }
    }
    private int _mvp_times;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"mvp_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mvp_times
    {
      get { return _mvp_times; }
      set { _mvp_times = value; }
    }
    /// <summary>
    /// best_prize (tag 4) and current_prize (tag 7) are independent fields, and nothing here keeps
    /// one at least as large as the other.
    /// </summary>
    private int _best_prize;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"best_prize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int best_prize
    {
      get { return _best_prize; }
      set { _best_prize = value; }
    }
    private int _triple_kill;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"triple_kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int triple_kill
    {
      get { return _triple_kill; }
      set { _triple_kill = value; }
    }
    private int _lose_mvp_times;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"lose_mvp_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lose_mvp_times
    {
      get { return _lose_mvp_times; }
      set { _lose_mvp_times = value; }
    }
    private int _current_prize;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"current_prize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int current_prize
    {
      get { return _current_prize; }
      set { _current_prize = value; }
    }
    private int _double_kill;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"double_kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int double_kill
    {
      get { return _double_kill; }
      set { _double_kill = value; }
    }
    private int _sharpshooter;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"sharpshooter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sharpshooter
    {
      get { return _sharpshooter; }
      set { _sharpshooter = value; }
    }
    private int _total_kill;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"total_kill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int total_kill
    {
      get { return _total_kill; }
      set { _total_kill = value; }
    }
    /// <summary>
    /// average_hit holds only whole numbers, so a fractional average must be rounded or scaled
    /// before it is set.
    /// </summary>
    private int _average_hit;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"average_hit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int average_hit
    {
      get { return _average_hit; }
      set { _average_hit = value; }
    }
    private int _win_times;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"win_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int win_times
    {
      get { return _win_times; }
      set { _win_times = value; }
    }
    /// <summary>
    /// Unknown-field store for game_data.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global:: ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::ProtoBuf.ProtoContract(Name=@"fight_object")]
  [global::System.Serializable]
  public partial class fight_object : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Constructing a fight_object also allocates its three empty lists through the field
    /// initializers. Because these are readonly fields with no setters, skill_list, buff_list and
    /// model_list are never null.
    /// </summary>
    public fight_object() {}
    
    /// <summary>
    /// obj_id (int, tag 1) and unique_id (long, tag 4) are separate identifiers of different
    /// widths.
    /// </summary>
    private int _obj_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"obj_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int obj_id
    {
      get { return _obj_id; }
      set { _obj_id = value; }
    }
    private int _type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _name;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private long _unique_id;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"unique_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long unique_id
    {
      get { return _unique_id; }
      set { _unique_id = value; }
    }
    private int _room_id;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"room_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int room_id
    {
      get { return _room_id; }
      set { _room_id = value; }
    }
    /// <summary>
    /// x and y are whole-number coordinates sent as plain varints, so a negative position costs ten
    /// bytes per axis on the wire.
    /// </summary>
    private int _x;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    private int _y;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    private int _career;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"career", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int career
    {
      get { return _career; }
      set { _career = value; }
    }
    private int _sex;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sex
    {
      get { return _sex; }
      set { _sex = value; }
    }
    private int _level;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private int _dir;
    [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name=@"dir", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dir
    {
      get { return _dir; }
      set { _dir = value; }
    }
    /// <summary>
    /// alive_state is an int rather than a bool, so it can carry more than two states.
    /// </summary>
    private int _alive_state;
    [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name=@"alive_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int alive_state
    {
      get { return _alive_state; }
      set { _alive_state = value; }
    }
    private bool _is_auto;
    /// <summary>
    /// is_auto is a required bool encoded as a 0/1 varint and written even when false, unlike the
    /// optional role.first_day.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name=@"is_auto", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool is_auto
    {
      get { return _is_auto; }
      set { _is_auto = value; }
    }
    /// <summary>
    /// cur_hp and total_hp travel as independent fields, and the message does not enforce cur_hp
    /// &lt;= total_hp; the same holds for cur_fury and total_fury.
    /// </summary>
    private int _cur_hp;
    [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name=@"cur_hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cur_hp
    {
      get { return _cur_hp; }
      set { _cur_hp = value; }
    }
    private int _total_hp;
    [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name=@"total_hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int total_hp
    {
      get { return _total_hp; }
      set { _total_hp = value; }
    }
    private int _cur_fury;
    [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name=@"cur_fury", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cur_fury
    {
      get { return _cur_fury; }
      set { _cur_fury = value; }
    }
    private int _total_fury;
    [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name=@"total_fury", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int total_fury
    {
      get { return _total_fury; }
      set { _total_fury = value; }
    }
    private int _cur_act;
    [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name=@"cur_act", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int cur_act
    {
      get { return _cur_act; }
      set { _cur_act = value; }
    }
    private int _act_rate;
    [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name=@"act_rate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int act_rate
    {
      get { return _act_rate; }
      set { _act_rate = value; }
    }
    /// <summary>
    /// strength here is tag 20, while attribute.strength is tag 13.
    /// </summary>
    private int _strength;
    [global::ProtoBuf.ProtoMember(20, IsRequired = true, Name=@"strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int strength
    {
      get { return _strength; }
      set { _strength = value; }
    }
    /// <summary>
    /// Repeated int field on tag 21 without IsPacked, so each skill id is written as its own
    /// tag-plus-varint entry, and an empty list writes nothing. The list has no setter:
    /// protobuf-net adds decoded items to this existing instance, and callers fill it with Add
    /// rather than assigning a new list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _skill_list = new global::System.Collections.Generic.List<int>();
    [global::ProtoBuf.ProtoMember(21, Name=@"skill_list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> skill_list
    {
      get { return _skill_list; }
    }
  
    /// <summary>
    /// Each buff is encoded as its own length-delimited nested message under tag 22, in list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<fight_buff> _buff_list = new global::System.Collections.Generic.List<fight_buff>();
    [global::ProtoBuf.ProtoMember(22, Name=@"buff_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<fight_buff> buff_list
    {
      get { return _buff_list; }
    }
  
    /// <summary>
    /// Same model list shape as loading_object.model_list, but on tag 23 here and tag 4 there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<model_info_send> _model_list = new global::System.Collections.Generic.List<model_info_send>();
    [global::ProtoBuf.ProtoMember(23, Name=@"model_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<model_info_send> model_list
    {
      get { return _model_list; }
    }
  
    /// <summary>
    /// kill_num takes tag 24, after the three list tags. A required scalar may follow repeated
    /// fields because decoding matches fields by tag, not by position.
    /// </summary>
    private int _kill_num;
    [global::ProtoBuf.ProtoMember(24, IsRequired = true, Name=@"kill_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int kill_num
    {
      get { return _kill_num; }
      set { _kill_num = value; }
    }
    /// <summary>
    /// Unknown-field store for fight_object.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global:: ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::ProtoBuf.ProtoContract(Name=@"loading_object")]
  [global::System.Serializable]
  public partial class loading_object : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Also allocates the empty model_list, so that list is never null.
    /// </summary>
    public loading_object() {}
    
    /// <summary>
    /// loading_object shares unique_id, name, level and model_list with fight_object, but under
    /// different tags (unique_id 1 vs 4, name 2 vs 3, level 3 vs 10, model_list 4 vs 23). The two
    /// types therefore cannot be decoded as each other.
    /// </summary>
    private long _unique_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"unique_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long unique_id
    {
      get { return _unique_id; }
      set { _unique_id = value; }
    }
    private string _name;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private int _level;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    private readonly global::System.Collections.Generic.List<model_info_send> _model_list = new global::System.Collections.Generic.List<model_info_send>();
    [global::ProtoBuf.ProtoMember(4, Name=@"model_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<model_info_send> model_list
    {
      get { return _model_list; }
    }
  
    /// <summary>
    /// score and object_type follow the list on tags 5 and 6, and both are required, so they are
    /// written even when 0.
    /// </summary>
    private int _score;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int score
    {
      get { return _score; }
      set { _score = value; }
    }
    /// <summary>
    /// object_type is a plain int code, and this message does not interpret its values.
    /// </summary>
    private int _object_type;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"object_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int object_type
    {
      get { return _object_type; }
      set { _object_type = value; }
    }
    /// <summary>
    /// Unknown-field store for loading_object, created on demand like the others.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global:: ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
