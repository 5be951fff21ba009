/*
 * Pairs monster_id with a conversation string kept raw. Read takes one Int32, then one
 * length-prefixed string.
 */
using System.IO;

public class GuideBattleNpcTalkTemplate {
	private int _monster_id;
	public int monster_id { get { return _monster_id; } set { _monster_id = value; } }
	
	private string _conversation;
	public string conversation { get { return _conversation; } set { _conversation = value; } }
	
	public static GuideBattleNpcTalkTemplate Read(BinaryReader reader) {
		GuideBattleNpcTalkTemplate template = new GuideBattleNpcTalkTemplate();
		template.monster_id = reader.ReadInt32();
		template.conversation = reader.ReadString();
		return template;
	}
}
