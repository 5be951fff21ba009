/*
 * Holds one four-column record that Read decodes from a BinaryReader in a fixed order.
 */
using System.IO;

public class ChatChannelAreaTemplate {
	private int _channel_id;
	public int channel_id { get { return _channel_id; } set { _channel_id = value; } }
	
	private int _channel_category_id;
	public int channel_category_id { get { return _channel_category_id; } set { _channel_category_id = value; } }
	
	private string _channel_local;
	public string channel_local { get { return _channel_local; } set { _channel_local = value; } }
	
	private int _seq;
	public int seq { get { return _seq; } set { _seq = value; } }
	
	/// <summary>
	/// Reads int, int, a length-prefixed string, then int, each Int32 taking four little-endian
	/// bytes. This order must match the file, and the reader is left at the next record.
	/// </summary>
	public static ChatChannelAreaTemplate Read(BinaryReader reader) {
		ChatChannelAreaTemplate template = new ChatChannelAreaTemplate();
		template.channel_id = reader.ReadInt32();
		template.channel_category_id = reader.ReadInt32();
		template.channel_local = reader.ReadString();
		template.seq = reader.ReadInt32();
		return template;
	}
}
