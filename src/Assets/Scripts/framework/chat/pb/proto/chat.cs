/*
 * Protobuf-net message contracts for chat. The chat type holds a channel, a type, a list of
 * textcontent parts, an optional user_brief_chat sender and optional voice fields. sc_15004
 * carries a list of chat records, and sc_15006 nests sub_channel_state entries, while the other
 * types are flat int, string and byte fields. The ProtoMember tag numbers fix the wire layout, so
 * changing a tag breaks compatibility with the other side. The only per-instance state beyond the
 * fields is the extension object, which keeps fields with unknown tags.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace pb
{
  /// <summary>
  /// Wire name "chat": channel and type are required tags 1 and 2, and tags 3 to 6 are optional or
  /// repeated.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="chat")]
  [Serializable]
  public class chat : IExtensible
    {
    public chat() {}
    
    /// <summary>
    /// No initializer, so a new chat holds 0 here; as a required member it is written even when 0.
    /// </summary>
    private int _channel;
    /// <summary>
    /// TwosComplement writes the int as a plain varint, so a negative value takes ten bytes on the
    /// wire instead of a zigzag encoding.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private int _type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Readonly with no setter: protobuf-net fills a repeated field by adding to the list the
    /// getter returns, so reading into an instance that already has parts appends to them. An empty
    /// list writes nothing for tag 3.
    /// </summary>
    private readonly List<textcontent> _content = new List<textcontent>();
    [global::ProtoBuf.ProtoMember(3, Name="content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<textcontent> content
    {
      get { return _content; }
    }
  
    /// <summary>
    /// Stays null when tag 4 is absent from the input, so readers must check it before use; a null
    /// value is not written.
    /// </summary>
    private user_brief_chat _user_send = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="user_send", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public user_brief_chat user_send
    {
      get { return _user_send; }
      set { _user_send = value; }
    }
    /// <summary>
    /// Because the DefaultValue matches the initializer, a voice_id of 0 is skipped when writing,
    /// and a receiver cannot tell 0 apart from a missing tag 5.
    /// </summary>
    private int _voice_id = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="voice_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int voice_id
    {
      get { return _voice_id; }
      set { _voice_id = value; }
    }
    private int _voice_time = default(int);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="voice_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int voice_time
    {
      get { return _voice_time; }
      set { _voice_time = value; }
    }
    /// <summary>
    /// Holds any fields whose tags this class does not declare, so they survive a read and
    /// re-write. GetExtensionObject creates it lazily only when createIfMissing is true.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// A single repeated field of chat records under tag 1; an empty message decodes to an empty msg
  /// list, never null.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15004")]
  [Serializable]
  public class sc_15004 : IExtensible
    {
    public sc_15004() {}
    
    private readonly List<chat> _msg = new List<chat>();
    [global::ProtoBuf.ProtoMember(1, Name="msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<chat> msg
    {
      get { return _msg; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries only a required voice_id.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="cs_15005")]
  [Serializable]
  public class cs_15005 : IExtensible
    {
    public cs_15005() {}
    
    private int _voice_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="voice_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int voice_id
    {
      get { return _voice_id; }
      set { _voice_id = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// ret is required, and voice_id, voice and text are optional and are left out when they equal
  /// their defaults.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15005")]
  [Serializable]
  public class sc_15005 : IExtensible
    {
    public sc_15005() {}
    
    private int _ret;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ret
    {
      get { return _ret; }
      set { _ret = value; }
    }
    private int _voice_id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="voice_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int voice_id
    {
      get { return _voice_id; }
      set { _voice_id = value; }
    }
    /// <summary>
    /// Written as a length-delimited byte field; it stays null when tag 3 is absent, so check it
    /// before reading its length.
    /// </summary>
    private byte[] _voice = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="voice", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] voice
    {
      get { return _voice; }
      set { _voice = value; }
    }
    /// <summary>
    /// Starts as an empty string, so a message without tag 4 reads back as "" rather than null, and
    /// an empty text is not written.
    /// </summary>
    private string _text = "";
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries only a required channel.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="cs_15006")]
  [Serializable]
  public class cs_15006 : IExtensible
    {
    public cs_15006() {}
    
    private int _channel;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// One (sub_channel, state) pair, both required; used as the element type of sc_15006.state.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sub_channel_state")]
  [Serializable]
  public class sub_channel_state : IExtensible
    {
    public sub_channel_state() {}
    
    private int _sub_channel;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="sub_channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sub_channel
    {
      get { return _sub_channel; }
      set { _sub_channel = value; }
    }
    private int _state;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// A required channel plus a repeated list of sub_channel_state entries under tag 2.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15006")]
  [Serializable]
  public class sc_15006 : IExtensible
    {
    public sc_15006() {}
    
    private int _channel;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    /// <summary>
    /// Filled by adding entries through the getter, like the other readonly repeated fields here.
    /// </summary>
    private readonly List<sub_channel_state> _state = new List<sub_channel_state>();
    [global::ProtoBuf.ProtoMember(2, Name="state", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<sub_channel_state> state
    {
      get { return _state; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Same layout as cs_15008: required channel and sub_channel under tags 1 and 2.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="cs_15007")]
  [Serializable]
  public class cs_15007 : IExtensible
    {
    public cs_15007() {}
    
    private int _channel;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private int _sub_channel;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="sub_channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sub_channel
    {
      get { return _sub_channel; }
      set { _sub_channel = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// Carries only a required ret.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15007")]
  [Serializable]
  public class sc_15007 : IExtensible
    {
    public sc_15007() {}
    
    private int _ret;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ret
    {
      get { return _ret; }
      set { _ret = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::ProtoBuf.ProtoContract(Name="cs_15008")]
  [Serializable]
  public class cs_15008 : IExtensible
    {
    public cs_15008() {}
    
    private int _channel;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private int _sub_channel;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="sub_channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sub_channel
    {
      get { return _sub_channel; }
      set { _sub_channel = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// ret, channel and sub_channel are all required, under tags 1, 2 and 3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15008")]
  [Serializable]
  public class sc_15008 : IExtensible
    {
    public sc_15008() {}
    
    private int _ret;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="ret", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ret
    {
      get { return _ret; }
      set { _ret = value; }
    }
    private int _channel;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private int _sub_channel;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="sub_channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sub_channel
    {
      get { return _sub_channel; }
      set { _sub_channel = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A required notice_id and a repeated list of strings under tag 2.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15310")]
  [Serializable]
  public class sc_15310 : IExtensible
    {
    public sc_15310() {}
    
    private int _notice_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="notice_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int notice_id
    {
      get { return _notice_id; }
      set { _notice_id = value; }
    }
    private readonly List<string> _content = new List<string>();
    [global::ProtoBuf.ProtoMember(2, Name="content", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> content
    {
      get { return _content; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A required int type and a required string value. value has no initializer, so it is null until
  /// set.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="param")]
  [Serializable]
  public class param : IExtensible
    {
    public param() {}
    
    private int _type;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private string _value;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="value", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string value
    {
      get { return _value; }
      set { _value = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
  }
  
  /// <summary>
  /// A required invite_id, a required sender and a repeated list of param entries.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name="sc_15311")]
  [Serializable]
  public class sc_15311 : IExtensible
    {
    public sc_15311() {}
    
    private int _invite_id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="invite_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int invite_id
    {
      get { return _invite_id; }
      set { _invite_id = value; }
    }
    /// <summary>
    /// Unlike chat.user_send, this sender is required and has no null default.
    /// </summary>
    private user_brief_chat _user_send;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="user_send", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public user_brief_chat user_send
    {
      get { return _user_send; }
      set { _user_send = value; }
    }
    private readonly List<param> _params = new List<param>();
    [global::ProtoBuf.ProtoMember(3, Name="params", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<param> @params
    {
      get { return _params; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
    
}
