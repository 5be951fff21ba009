/*
 * Wraps a single id; Read consumes exactly four bytes per record.
 */
using System.IO;

public class FightBuffDisplayTemplate {
	private int _id;
	public int id { get { return _id; } set { _id = value; } }
	
	public static FightBuffDisplayTemplate Read(BinaryReader reader) {
		FightBuffDisplayTemplate template = new FightBuffDisplayTemplate();
		template.id = reader.ReadInt32();
		return template;
	}
}
