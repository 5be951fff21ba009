/*
 * Holds one eleven-column record of ints and strings that Read decodes in a fixed order from a
 * BinaryReader. The image names and colour values stay raw strings, with no parsing or validation
 * here.
 */
using System.IO;

public class ChatChannelTemplate {
	private int _channel_id;
	public int channel_id { get { return _channel_id; } set { _channel_id = value; } }
	
	private int _sub_channel;
	public int sub_channel { get { return _sub_channel; } set { _sub_channel = value; } }
	
	private string _name;
	public string name { get { return _name; } set { _name = value; } }
	
	private int _level;
	public int level { get { return _level; } set { _level = value; } }
	
	private int _intervals;
	public int intervals { get { return _intervals; } set { _intervals = value; } }
	
	private string _image;
	public string image { get { return _image; } set { _image = value; } }
	
	private string _talk_image;
	public string talk_image { get { return _talk_image; } set { _talk_image = value; } }
	
	private string _text_title_color;
	public string text_title_color { get { return _text_title_color; } set { _text_title_color = value; } }
	
	private string _text_small_color;
	public string text_small_color { get { return _text_small_color; } set { _text_small_color = value; } }
	
	private int _max_size_id;
	public int max_size_id { get { return _max_size_id; } set { _max_size_id = value; } }
	
	private int _min_size_id;
	public int min_size_id { get { return _min_size_id; } set { _min_size_id = value; } }
	
	/// <summary>
	/// The field order must match the file byte for byte. Swapping two ReadInt32 calls silently
	/// misassigns values, and swapping an int with a string misaligns every later field. The six
	/// Int32 columns take 24 bytes, and the five strings add their length-prefixed bytes.
	/// </summary>
	public static ChatChannelTemplate Read(BinaryReader reader) {
		ChatChannelTemplate template = new ChatChannelTemplate();
		template.channel_id = reader.ReadInt32();
		template.sub_channel = reader.ReadInt32();
		template.name = reader.ReadString();
		template.level = reader.ReadInt32();
		template.intervals = reader.ReadInt32();
		template.image = reader.ReadString();
		template.talk_image = reader.ReadString();
		template.text_title_color = reader.ReadString();
		template.text_small_color = reader.ReadString();
		template.max_size_id = reader.ReadInt32();
		template.min_size_id = reader.ReadInt32();
		return template;
	}
}
