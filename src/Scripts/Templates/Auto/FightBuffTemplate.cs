/*
 * Holds buff_id and buff_display. Read consumes two Int32 values, exactly eight bytes, in that
 * order.
 */
using System.IO;

public class FightBuffTemplate {
	private int _buff_id;
	public int buff_id { get { return _buff_id; } set { _buff_id = value; } }
	
	private int _buff_display;
	public int buff_display { get { return _buff_display; } set { _buff_display = value; } }
	
	public static FightBuffTemplate Read(BinaryReader reader) {
		FightBuffTemplate template = new FightBuffTemplate();
		template.buff_id = reader.ReadInt32();
		template.buff_display = reader.ReadInt32();
		return template;
	}
}
