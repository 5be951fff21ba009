/*
 * Decodes one mail record from a BinaryReader: five Int32 values, then the sender, title and
 * content strings, stored in plain properties without further processing.
 */
using System.IO;

public class MailTemplate {
	private int _mail_id;
	public int mail_id { get { return _mail_id; } set { _mail_id = value; } }
	
	private int _type;
	public int type { get { return _type; } set { _type = value; } }
	
	private int _group_id;
	public int group_id { get { return _group_id; } set { _group_id = value; } }
	
	private int _deadtime;
	public int deadtime { get { return _deadtime; } set { _deadtime = value; } }
	
	private int _on_delete;
	public int on_delete { get { return _on_delete; } set { _on_delete = value; } }
	
	private string _mail_from;
	public string mail_from { get { return _mail_from; } set { _mail_from = value; } }
	
	private string _mail_title;
	public string mail_title { get { return _mail_title; } set { _mail_title = value; } }
	
	private string _content;
	public string content { get { return _content; } set { _content = value; } }
	
	/// <summary>
	/// The stream fixes the field order: the 20 bytes of integers come first, so deadtime and
	/// on_delete are read before any string. Reading them in another order would give each property
	/// another column's bytes.
	/// </summary>
	public static MailTemplate Read(BinaryReader reader) {
		MailTemplate template = new MailTemplate();
		template.mail_id = reader.ReadInt32();
		template.type = reader.ReadInt32();
		template.group_id = reader.ReadInt32();
		template.deadtime = reader.ReadInt32();
		template.on_delete = reader.ReadInt32();
		template.mail_from = reader.ReadString();
		template.mail_title = reader.ReadString();
		template.content = reader.ReadString();
		return template;
	}
}
