/*
 * Pairs talk_id with a raw conversation string. Read takes one Int32, then one length-prefixed
 * string.
 */
using System.IO;

public class GuideNpcTalkTemplate {
	private int _talk_id;
	public int talk_id { get { return _talk_id; } set { _talk_id = value; } }
	
	private string _conversation;
	public string conversation { get { return _conversation; } set { _conversation = value; } }
	
	public static GuideNpcTalkTemplate Read(BinaryReader reader) {
		GuideNpcTalkTemplate template = new GuideNpcTalkTemplate();
		template.talk_id = reader.ReadInt32();
		template.conversation = reader.ReadString();
		return template;
	}
}
