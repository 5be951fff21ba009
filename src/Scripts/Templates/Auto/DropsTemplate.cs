/*
 * Wraps a single drop_id; Read consumes exactly four bytes per record.
 */
using System.IO;

public class DropsTemplate {
	private int _drop_id;
	public int drop_id { get { return _drop_id; } set { _drop_id = value; } }
	
	public static DropsTemplate Read(BinaryReader reader) {
		DropsTemplate template = new DropsTemplate();
		template.drop_id = reader.ReadInt32();
		return template;
	}
}
